namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Grupo de REPs de um empregador.
    /// </summary>
    public class GrupoRep
    {
        public int grupoID { get; set; }
        public string nomeGrupo { get; set; }
        public string descGrupo { get; set; }
        public int empregadorId { get; set; }

        /// <summary>
        /// O texto com que as listas de escolha o mostram.
        /// </summary>
        public override string ToString()
        {
            return descGrupo;
        }
    }

    /// <summary>
    /// Um empregado num grupo de REPs.
    /// </summary>
    public class GrupoRepXempregados
    {
        public int grupoID { get; set; }
        public int empregadoId { get; set; }
    }
}
