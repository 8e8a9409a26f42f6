namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Um pedido de envio para um REP (linha da fila EnvioRep). TipoRegistro diz o que enviar e
    /// AcaoTemplate a operação de template (I inserir, E excluir, R recuperar, A ler).
    /// </summary>
    public class EnvioRep
    {
        public int ID { get; set; }
        public int Rep { get; set; }
        public int TipoRegistro { get; set; }
        public string AcaoTemplate { get; set; }
        public long empregadorID { get; set; }
        public bool Enviado { get; set; }
        public string Erro { get; set; }
        public string Cpf_responsavel { get; set; }
        public int ModeloFim { get; set; }
        public bool RepClient { get; set; }
    }
}
