namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// O que a tela de comunicação faz com os REPs escolhidos.
    /// </summary>
    public enum TipoComunicacao
    {
        Coleta,
        ColetaAFD,
        Configuracoes,
        ConfiguracoesEmpregadosAlteracoes,
        Relogio,
        Biometrica,
        ConfigRepClient,
        HorarioVerao
    }

    /// <summary>
    /// TipoRegistro de um pedido de envio (EnvioRep). O pedido de templates é o tipo 4.
    /// </summary>
    public enum TipoDadosEnvio
    {
        Templates = 4
    }

    /// <summary>
    /// O que uma tarefa de templates carrega ou seleciona para processar. Nulo e NENHUM são o
    /// mesmo valor: nada a processar.
    /// </summary>
    public enum ProcessoTemplates
    {
        Nulo = 0,
        NENHUM = Nulo,
        CARREGAR_EMPREGADORES,
        CARREGAR_EMPREGADOS,
        CARREGAR_TEMPLATES,
        CARREGAR_TEMPLATES_COLHER,
        SelecionarMaiorVersaoTemplates,
        SelecionarMenorVersaoTemplates,
        SelecionarTodosEmpregados,
        SelecionarEmpregadosSemVersao,
        SelecionarEmpregadosComVersao
    }
}
