namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Um empregado como está no banco; é a linha da grade de empregados da tela principal.
    /// Os números de cartão são UInt64 e ficam 0 quando o empregado não tem o cartão.
    /// </summary>
    public class Empregado
    {
        public int EmpregadoId { get; set; }
        public int EmpregadorId { get; set; }
        /// <summary>
        /// Identificador da pessoa no sistema de RH.
        /// </summary>
        public string PersonId { get; set; }
        public string Nome { get; set; }
        public string NomeExibicao { get; set; }
        public string Pis { get; set; }
        public string Cpf { get; set; }
        public ulong Cartao { get; set; }
        public ulong CartaoBarras { get; set; }
        public ulong CartaoProx { get; set; }
        public ulong Teclado { get; set; }
        public string Senha { get; set; }
        public bool VerificaBiometria { get; set; }
        public int AcaoImportacao { get; set; }
    }
}
