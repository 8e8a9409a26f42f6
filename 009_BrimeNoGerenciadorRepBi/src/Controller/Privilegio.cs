namespace BrimeNo.GerenciadorRep.Bi.Controller
{
    /// <summary>
    /// Privilégios de cadastro do operador. Cada valor é a posição de um bit na máscara
    /// PrivilegiosCadastro do operador logado.
    /// </summary>
    public enum enmPrivilegios
    {
        Empregadores = 1,
        Rep = 2
    }

    /// <summary>
    /// Privilégios de operação, na mesma máscara de bits que enmPrivilegios.
    /// </summary>
    public static class Privilegio
    {
        /// <summary>
        /// Comunicar com os REPs (a tela principal testa o mesmo bit como 6).
        /// </summary>
        public const byte Comunicar = 6;

        /// <summary>
        /// Configurar o banco de dados e as configurações gerais.
        /// </summary>
        public const byte ConfigurarBackend = 7;
    }
}
