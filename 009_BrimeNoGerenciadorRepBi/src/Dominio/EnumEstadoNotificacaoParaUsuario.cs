namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Tipo da mensagem de uma tarefa de REP, levado por NotificarParaUsuarioEventArgs. Os nomes
    /// que dizem a mesma coisa têm o mesmo valor; o padrão (0) é uma mensagem normal.
    /// </summary>
    public enum EnumEstadoNotificacaoParaUsuario
    {
        Normal = 0,
        Sucesso = Normal,
        SUCESSO = Normal,
        MensagemUsuario = Normal,
        NotificarOrigemSucesso = Normal,

        Erro = 1,
        Falha = Erro,
        FALHA = Erro,
        MensagemErro = Erro,
        FalhaConexaoBiometriaFIM = Erro,

        /// <summary>
        /// O REP não respondeu ou não concluiu a operação.
        /// </summary>
        SemResposta = 2,
        SemSucesso = SemResposta,
        NotificarOrigemSemSucesso = SemResposta,

        /// <summary>
        /// Notificação final do REP biométrico; o resultado vem em EstadoResultadoProcesso.
        /// </summary>
        NotificarOrigemFinal = 3,
        EnviadoPorRepBio = NotificarOrigemFinal,

        NenhumUsuarioBioCadastrado = 4,
        Pendente = 5,
        Inconsistencia = 6,
        Confirmacao = 7,
        ConfirmarComUsuario = Confirmacao,
        QuestionarUsuario = 8,
        NaoPossuiTabelaRep = 9,
        NaoPossuiListaEmpregados = 10,
        LimpaSetaImagemTipoPlaca = 11,
        EmpregadoJaCadastradoFIM = 12,
        AvisoPerdaTemplateFIM = 13,
        /// <summary>
        /// Informação final ao usuário (na tela do REP, o fim da identificação do terminal).
        /// </summary>
        Informativa = 14
    }
}
