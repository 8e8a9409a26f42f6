namespace BrimeNo.GerenciadorRep.Bi.Entidade.Constantes
{
    /// <summary>
    /// Tipo de uma tarefa na fila de um REP. DESCONHECIDA é o valor de uma tarefa sem tipo.
    /// A coleta automática (AFD ou NSR) é marcada com um nome e procurada com outros: a fila
    /// procura COLETAR_REG_AFD e COLETAR_NSR_SENIOR para não repetir uma coleta, e o fim da busca
    /// de NSR encerra a tarefa COLETAR. Os quatro nomes têm o mesmo valor; a coleta manual não.
    /// </summary>
    public enum TIPO_TAREFA
    {
        DESCONHECIDA = 0,

        // relógio e configurações
        ACERTO_DE_RELOGIO,
        HORARIO_DE_VERAO,
        CONFIGURACAO_FUSO_HORARIO,
        CONFIGURACAO_FORMATO_CARTAO,
        CONFIGURACAO_SENHAS,
        CONFIGURACAO_MODELO_LEITOR,
        CONFIGURACAO_BIO,
        CONFIGURACAO_GERAISINNERREP,
        CONFIG_AVANCADAS,
        CHAVE_PUBLICA,
        STATUS_IMPRESSORA,

        // empregador e empregados
        CONFIGURACAO_EMPREGADOR,
        CONFIGURACAO_EMPREGADOS,
        ATUALIZAR_EMPREGADOS,
        GERENCIADOR_CONFIG_EMPREGADORES_REPPLUS,
        GERENCIADOR_CONFIG_EMPREGADOS_REPPLUS,

        // coleta de marcações
        COLETA_AUTOMATICA,
        COLETAR = COLETA_AUTOMATICA,
        COLETAR_REG_AFD = COLETA_AUTOMATICA,
        COLETAR_NSR_SENIOR = COLETA_AUTOMATICA,
        COLETA_MANUAL,
        COLETA_AFD_REPPLUS,

        // templates biométricos
        LEITURA_TEMPLATES,
        IMPORTA_TEMPLATES,
        EXPORTA_USUARIO_BIO,
        DELETA_USUARIO_BIO,
        SOLICITAR_MODELO_BIOMETRIA,
        GERENCIADOR_TEMPLATES_REPPLUS,
        GERENCIADOR_TEMPLATES_REPPLUS_SAGEM_COLHER,
        GERENCIAR_INSERIR_TEMPLATES,
        GERENCIAR_EXPORTAR_TEMPLATES,
        GERENCIAR_EXCLUIR,
        GERENCIAR_IMPORTAR,
        TEMPLATES_RECUPERAR,
        TEMPLATES_EXCLUSAO,
        TEMPLATES_IMPORTAR,
        TEMPLATES_EXPORTAR,
        lTarefaGravarTemplate,
        lTarefaGravarTemplatesTodosEmpregados,
        lTarefaRemoverTemplate,
        lTarefaExcluirTemplate,
        lTarefaExportarTemplate
    }
}
