namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Resultado final de uma tarefa de REP, levado por NotificarParaUsuarioEventArgs. Cada tela e
    /// cada tratador escreve o estado com outro nome; os nomes que dizem a mesma coisa têm o mesmo
    /// valor. O padrão (0) é o de uma tarefa ainda em andamento.
    /// </summary>
    public enum EnumEstadoResultadoFinalProcesso
    {
        NaoFinalizado = 0,
        EmAndamento = NaoFinalizado,
        Executando = NaoFinalizado,
        PROCESSANDO = NaoFinalizado,
        AguardandoResultado = NaoFinalizado,
        AGUARDANDO_FINALIZACAO = NaoFinalizado,
        /// <summary>
        /// Os tratadores de templates só renovam a data da tarefa neste estado.
        /// </summary>
        FinalizadoSemSucesso = NaoFinalizado,

        FinalizadoComSucesso = 1,
        FINALIZADO_COM_SUCESSO = FinalizadoComSucesso,
        FinalizadoSucesso = FinalizadoComSucesso,
        ComSucesso = FinalizadoComSucesso,
        Sucesso = FinalizadoComSucesso,
        AtribuidoSucesso = FinalizadoComSucesso,
        AtribuidoSucessoCpfComZero = FinalizadoComSucesso,

        FinalizadoComFalha = 2,
        FINALIZADO_COM_FALHA = FinalizadoComFalha,
        comFalha = FinalizadoComFalha,
        Falha = FinalizadoComFalha,
        AtribuidoErro = FinalizadoComFalha,

        /// <summary>
        /// Terminou, mas o REP não tem usuário biométrico (não há templates a carregar).
        /// </summary>
        FinalizadoComSucessoSemTemplates = 3,
        nenhumUsuarioBioCadastrados = FinalizadoComSucessoSemTemplates,
        FinalizadoSucessoSemCarregarTemplates = FinalizadoComSucessoSemTemplates,

        Cancelado = 4
    }
}
