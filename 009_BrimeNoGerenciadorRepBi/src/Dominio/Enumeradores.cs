namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A REP's Online, in TipoEventoSenior's values.
    /// </summary>
    public enum SituacaoRep
    {
        Online = 2,
        Offline = 3
    }

    /// <summary>
    /// The value of a REP row's TipoConexao (column 6 of the main grid) for a REP reached by host
    /// name, whose address column then shows the host.
    /// </summary>
    public enum RepStatus
    {
        Ativo = 2
    }

    /// <summary>
    /// Card technology as the HR server sends it (Cartao.Tecnologia).
    /// </summary>
    public enum TecnologiaCartao
    {
        barras = 1,
        proximidade = 2,
        smart = 3
    }

    /// <summary>
    /// What an employee command from the HR server does (AtualizaEmpregado.Operacao); any other
    /// value removes the person from the REP.
    /// </summary>
    public enum Operacao
    {
        atualizar = 0,
        excluirCartao = 1
    }

    /// <summary>
    /// VerificacaoBio of an employee from the HR server: 1 when the REP checks the fingerprint.
    /// </summary>
    public enum ConfiguracaoBio
    {
        bioSistema = 1
    }

    /// <summary>
    /// A REP's template sending state (EstadoEnvioTemplate).
    /// </summary>
    public enum StatusTemplate
    {
        SEMTEMPLATE = 0
    }

    /// <summary>
    /// A REP's fingerprint reader (TecnologiaBiometrica); 1 is the Sagem reader.
    /// </summary>
    public enum EnumTecnologiaBiometrica
    {
        Sagem = 1
    }

    /// <summary>
    /// Card format ids (RepBase.FormatoCartaoId) with their own handling: Telematica keeps a CFG
    /// file per REP.
    /// </summary>
    public enum TipoFormatoCartao
    {
        Telematica = 8
    }
}
