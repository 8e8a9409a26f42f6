namespace BrimeNo.GerenciadorRep.Bi.Entidade.Constantes
{
    /// <summary>
    /// Estado de uma tarefa na fila de um REP. A tarefa nova ainda não iniciada aparece no código
    /// com quatro nomes (PARADO, PENDENTE, NAO_INICIADO, NAO_INICIADA): todos têm o mesmo valor,
    /// o padrão de uma tarefa recém-criada, e só uma tarefa nesse estado é iniciada.
    /// </summary>
    public enum STATUS_PROCESSO_TAREFA
    {
        PARADO = 0,
        PENDENTE = PARADO,
        NAO_INICIADO = PARADO,
        NAO_INICIADA = PARADO,
        EXECUTANDO = 1,
        EXECUTADO = 2
    }
}
