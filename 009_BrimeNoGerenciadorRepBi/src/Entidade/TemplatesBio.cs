namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Os templates de um empregado guardados no banco (TemplatesNitgen, TemplatesCama ou
    /// TemplatesSagem, conforme o leitor), em texto hexadecimal.
    /// </summary>
    public class TemplatesBio
    {
        public int EmpregadoID { get; set; }
        public int EmpregadorID { get; set; }
        public long IdBiometrico { get; set; }
        public int TipoTemplate { get; set; }
        public int NivelSeguranca { get; set; }
        public string Pis { get; set; }
        public string Senha { get; set; }
        public string Template1 { get; set; }
        public string Template2 { get; set; }
    }
}
