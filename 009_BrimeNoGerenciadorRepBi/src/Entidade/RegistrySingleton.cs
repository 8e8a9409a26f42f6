namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Parâmetros de execução que valem para todo o processo (o serviço ou o gerenciador). Há
    /// uma só instância, criada na primeira chamada de GetInstance; os valores começam no padrão
    /// do tipo até alguém os gravar.
    /// </summary>
    public class RegistrySingleton
    {
        private static readonly object trava = new object();
        private static RegistrySingleton instancia;

        private RegistrySingleton()
        {
        }

        public static RegistrySingleton GetInstance()
        {
            lock (trava)
            {
                if (instancia == null)
                {
                    instancia = new RegistrySingleton();
                }
                return instancia;
            }
        }

        /// <summary>
        /// Tempo base de espera da comunicação com os REPs, em milissegundos.
        /// </summary>
        public int TIMEOUT_BASE { get; set; }
        public int PINGINATIVO { get; set; }
        public bool REDE_REMOTA { get; set; }
        public bool UTILIZA_GRUPOS { get; set; }
    }
}
