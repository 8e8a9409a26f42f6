namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// A cópia de segurança do banco ao fechar o gerenciador: se é feita e em que pasta (vazia é a
    /// pasta Backup ao lado do programa).
    /// </summary>
    public class ManutencaoDB
    {
        public bool ManutencaoHabilitada { get; set; }
        public string CaminhoBackup { get; set; }
    }
}
