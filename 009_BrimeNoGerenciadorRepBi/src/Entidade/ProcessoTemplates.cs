namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// What a template job does on the REP (Tarefas.ExecutarTarefas, Tarefas.ProcessarTarefasTemplates,
    /// GerenciadorMeldaLix.GerenciamentoBio).
    /// </summary>
    public enum ProcessoTemplates
    {
        Nulo,
        NENHUM,
        CARREGAR_EMPREGADORES,
        CARREGAR_EMPREGADOS,
        CARREGAR_TEMPLATES,
        CARREGAR_TEMPLATES_COLHER,
        SelecionarMaiorVersaoTemplates,
        SelecionarMenorVersaoTemplates,
        SelecionarEmpregadosSemVersao,
        SelecionarEmpregadosComVersao,
        SelecionarTodosEmpregados
    }
}
