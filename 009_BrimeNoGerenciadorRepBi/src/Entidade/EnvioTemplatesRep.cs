namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Os templates de um empregado a enviar a um REP (linha de TemplatesEnvioRep). Acao é a
    /// operação (I, E, R) e os templates são texto hexadecimal.
    /// </summary>
    public class EnvioTemplatesRep
    {
        public int Rep { get; set; }
        public int empregadorID { get; set; }
        public int empregadoID { get; set; }
        public string Acao { get; set; }
        public bool Enviado { get; set; }
        public int Status { get; set; }
        public int TipoTemplate { get; set; }
        public string Nome { get; set; }
        public string Senha { get; set; }
        public ulong Cartao { get; set; }
        public string Template1 { get; set; }
        public string Template2 { get; set; }
    }
}
