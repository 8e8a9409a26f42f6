namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// A cópia de segurança do banco ao fechar o gerenciador: se é feita (na pasta Backup ao lado
    /// do programa).
    /// </summary>
    public class ManutencaoDB
    {
        public bool ManutencaoHabilitada { get; set; }
    }
}
