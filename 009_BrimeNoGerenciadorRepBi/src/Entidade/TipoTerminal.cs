namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Um tipo de terminal (modelo de REP) e, ao gravar a situação de um REP, o REP (RepId) e os
    /// seus indicadores de atualização.
    /// </summary>
    public class TipoTerminal
    {
        public int TerminalId { get; set; }
        public string Descricao { get; set; }
        public int RepId { get; set; }
        public bool RepAtualizado { get; set; }
        public bool Sincronizado { get; set; }

        /// <summary>
        /// O texto com que as listas de escolha o mostram.
        /// </summary>
        public override string ToString()
        {
            return Descricao;
        }
    }
}
