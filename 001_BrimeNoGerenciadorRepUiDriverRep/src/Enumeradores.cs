namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// O tipo de uma Mensagem: Confirmacao e Gravar pedem Sim ou Não, os outros só OK.
    /// </summary>
    public enum TipoMensagem
    {
        Erro = 1,
        Aviso,
        Confirmacao,
        Concluido,
        Gravar
    }

    /// <summary>
    /// Com que botão uma tela de cadastro abre: incluir um registro novo ou alterar um existente.
    /// </summary>
    public enum TipoBotao
    {
        Inserir,
        Alterar
    }
}
