namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Ajuste do leitor biométrico de um REP: os campos Bio* valem para os leitores Nitgen e
    /// Cama, os *Sagem para o Sagem. BioLFD e FFD dizem o tipo de leitor (um dos dois é 1).
    /// </summary>
    public class AjusteBiometrico
    {
        public int AjusteBiometricoId { get; set; }
        public int BioCaptura { get; set; }
        public int BioFiltro { get; set; }
        public int BioIdent { get; set; }
        public int BioVerif { get; set; }
        public int BioLeitor { get; set; }
        public int BioTimeOut { get; set; }
        public int BioDedoDuplicado { get; set; }
        public int BioIdentCama { get; set; }
        public int BioTimeOutCama { get; set; }
        public int IdentSagem { get; set; }
        public int VerifSagem { get; set; }
        public int TimeoutSagem { get; set; }
        public int DedoDuplicadoSagem { get; set; }
        public int AdvancedMadchine { get; set; }
        public int BioLFD { get; set; }
        public int FFD { get; set; }
    }

    /// <summary>
    /// O ajuste biométrico gravado para um REP, com a sua descrição.
    /// </summary>
    public class RepBio : AjusteBiometrico
    {
        public string BioDescricao { get; set; }
    }
}
