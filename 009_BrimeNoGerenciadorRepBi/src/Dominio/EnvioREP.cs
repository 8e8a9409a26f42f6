using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.GerenciadorRep.Ferramentas;
using EnvioRep = BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep;
using EnvioTemplatesRep = BrimeNo.GerenciadorRep.Bi.Entidade.EnvioTemplatesRep;
using UsuarioBio = BrimeNo.GerenciadorRep.Bi.Entidade.UsuarioBio;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A fila de envio para os REPs (tabela EnvioRep) e os templates a enviar a eles
    /// (TemplatesEnvioRep), mais a cópia dos templates lida de cada REP (TemplatesREPAtualizado).
    /// Um pedido é tomado por uma tarefa (Iniciado) e termina com Enviado e o texto do Erro.
    /// </summary>
    public partial class EnvioREP : AcessoBancoComando
    {
        private const string colunasEnvio = "ID, Rep, TipoRegistro, AcaoTemplate, empregadorID, Enviado, Erro, Cpf_responsavel, ModeloFim, RepClient";

        private const string colunasTemplate = "t.IdEnvioTemplate, t.empregadoID, t.empregadorID, t.Cartao, t.Nome, t.Senha, t.Acao, t.TipoTemplate, e.Pis, e.Cpf";

        /// <summary>
        /// O ID do pedido lido por último em PesquisarEnvioREPPorRep (0 quando não havia).
        /// </summary>
        public int Id { get; set; }

        #region Fila de envio

        public void InserirEnvioREP(EnvioRep envioREP)
        {
            Executar("INSERT INTO EnvioRep (Rep, TipoRegistro, AcaoTemplate, empregadorID, Enviado, Erro, Cpf_responsavel, ModeloFim, RepClient) "
                   + "VALUES (@Rep, @TipoRegistro, @AcaoTemplate, @empregadorID, @Enviado, @Erro, @Cpf_responsavel, @ModeloFim, @RepClient)",
                "Não foi possível incluir o envio do REP.",
                ValidaInteiro("@Rep", envioREP.Rep), ValidaInteiro("@TipoRegistro", envioREP.TipoRegistro),
                ValidaString("@AcaoTemplate", envioREP.AcaoTemplate), ValidaLong("@empregadorID", envioREP.empregadorID),
                ValidaBIT("@Enviado", envioREP.Enviado), ValidaString("@Erro", envioREP.Erro),
                ValidaString("@Cpf_responsavel", envioREP.Cpf_responsavel), ValidaInteiro("@ModeloFim", envioREP.ModeloFim),
                ValidaBIT("@RepClient", envioREP.RepClient));
        }

        /// <summary>
        /// Há um pedido igual (REP, tipo, ação e situação Enviado)? O empregador não conta.
        /// </summary>
        public bool ExisteEnvioRep(EnvioRep envioPendente)
        {
            return Pesquisar("SELECT ID FROM EnvioRep WHERE Rep = @Rep AND TipoRegistro = @TipoRegistro "
                           + "AND COALESCE(AcaoTemplate, '') = COALESCE(@AcaoTemplate, '') AND Enviado = @Enviado",
                "Não foi possível pesquisar o envio do REP.", dr => LerInteiro(dr, "ID"),
                ValidaInteiro("@Rep", envioPendente.Rep), ValidaInteiro("@TipoRegistro", envioPendente.TipoRegistro),
                ValidaString("@AcaoTemplate", envioPendente.AcaoTemplate), ValidaBIT("@Enviado", envioPendente.Enviado)).Count > 0;
        }

        public List<EnvioRep> PesquisarEnvioREPGeral()
        {
            return Pesquisar("SELECT " + colunasEnvio + " FROM EnvioRep ORDER BY ID", "Não foi possível pesquisar os envios.", LerEnvio);
        }

        public List<EnvioRep> PesquisarEnvioREPEnviados()
        {
            return Pesquisar("SELECT " + colunasEnvio + " FROM EnvioRep WHERE Enviado ORDER BY ID", "Não foi possível pesquisar os envios.", LerEnvio);
        }

        /// <summary>
        /// O pedido corrente do REP: o que uma tarefa tomou e não terminou; senão o mais novo não
        /// enviado; senão o último enviado. Sem pedido devolve um EnvioRep com Rep 0. Guarda o ID em Id.
        /// </summary>
        public EnvioRep PesquisarEnvioREPPorRep(int repId)
        {
            List<EnvioRep> lista = Pesquisar("SELECT " + colunasEnvio + " FROM EnvioRep WHERE Rep = @Rep "
                                           + "ORDER BY Enviado, Iniciado DESC, ID DESC LIMIT 1",
                "Não foi possível pesquisar o envio do REP.", LerEnvio, ValidaInteiro("@Rep", repId));
            EnvioRep envio = lista.Count > 0 ? lista[0] : new EnvioRep();
            Id = envio.ID;
            return envio;
        }

        /// <summary>
        /// O pedido mais antigo do REP que nenhuma tarefa tomou, ou null.
        /// </summary>
        public EnvioRep PesquisarEnvioREPPorRepNaoIniciadoSenior(int repId)
        {
            List<EnvioRep> lista = Pesquisar("SELECT " + colunasEnvio + " FROM EnvioRep WHERE Rep = @Rep AND NOT Iniciado AND NOT Enviado "
                                           + "ORDER BY ID LIMIT 1",
                "Não foi possível pesquisar o envio do REP.", LerEnvio, ValidaInteiro("@Rep", repId));
            return lista.Count > 0 ? lista[0] : null;
        }

        public void AtualizarEnvioREPIniciado(EnvioRep envioRepEnt)
        {
            Executar("UPDATE EnvioRep SET Iniciado = true WHERE ID = @ID", "Não foi possível atualizar o envio do REP.",
                ValidaInteiro("@ID", envioRepEnt.ID));
        }

        /// <summary>
        /// Grava o fim do pedido: Enviado e o texto do erro (vazio quando deu certo).
        /// </summary>
        public void AtualizarEnvioREP(EnvioRep envio)
        {
            Executar("UPDATE EnvioRep SET Enviado = @Enviado, Erro = @Erro WHERE ID = @ID", "Não foi possível atualizar o envio do REP.",
                ValidaBIT("@Enviado", envio.Enviado), ValidaString("@Erro", envio.Erro), ValidaInteiro("@ID", envio.ID));
        }

        /// <summary>
        /// Como AtualizarEnvioREP, para um pedido que terminou sem que uma tarefa o tomasse.
        /// </summary>
        public void AtualizarEnvioREPSenior(EnvioRep envio)
        {
            Executar("UPDATE EnvioRep SET Iniciado = true, Enviado = @Enviado, Erro = @Erro WHERE ID = @ID", "Não foi possível atualizar o envio do REP.",
                ValidaBIT("@Enviado", envio.Enviado), ValidaString("@Erro", envio.Erro), ValidaInteiro("@ID", envio.ID));
        }

        /// <summary>
        /// Guarda o modelo da placa biométrica nos pedidos em aberto do REP.
        /// </summary>
        public void AtualizarEnvioREPModeloFim(EnvioRep envioRep)
        {
            Executar("UPDATE EnvioRep SET ModeloFim = @ModeloFim WHERE Rep = @Rep AND NOT Enviado", "Não foi possível atualizar o envio do REP.",
                ValidaInteiro("@ModeloFim", envioRep.ModeloFim), ValidaInteiro("@Rep", envioRep.Rep));
        }

        public void ExcluirEnvioREP(EnvioRep envio)
        {
            Executar("DELETE FROM EnvioRep WHERE Rep = @Rep AND TipoRegistro = @TipoRegistro AND empregadorID = @empregadorID",
                "Não foi possível excluir o envio do REP.", ValidaInteiro("@Rep", envio.Rep),
                ValidaInteiro("@TipoRegistro", envio.TipoRegistro), ValidaLong("@empregadorID", envio.empregadorID));
        }

        public void ExcluirEnvioREPPorREP(int repId)
        {
            Executar("DELETE FROM EnvioRep WHERE Rep = @Rep", "Não foi possível excluir os envios do REP.", ValidaInteiro("@Rep", repId));
        }

        public void ExcluirEnvioREPEnviadosSenior()
        {
            Executar("DELETE FROM EnvioRep WHERE Enviado", "Não foi possível excluir os envios concluídos.");
        }

        #endregion

        #region Templates a enviar ao REP

        public void AtualizarTemplatesEnvioREPProcessadoPorId(int idEnvioTemplate, int repID)
        {
            Executar("UPDATE TemplatesEnvioRep SET Enviado = true WHERE IdEnvioTemplate = @Id AND Rep = @Rep",
                "Não foi possível marcar o template enviado.", ValidaInteiro("@Id", idEnvioTemplate), ValidaInteiro("@Rep", repID));
        }

        public void AtualizarTemplatesEnvioREPDesfazerProcessado(int repID)
        {
            Executar("UPDATE TemplatesEnvioRep SET Enviado = false WHERE Rep = @Rep", "Não foi possível desmarcar os templates enviados.",
                ValidaInteiro("@Rep", repID));
        }

        /// <summary>
        /// Exclui os templates do REP já entregues a uma tarefa. Uma ação de template (I, E, R)
        /// restringe a ela; a ação de um pedido (M, A) exclui todos.
        /// </summary>
        public void ExcluirTemplatesEnviadosSenior(EnvioRep enviosRep)
        {
            Executar("DELETE FROM TemplatesEnvioRep WHERE Rep = @Rep AND Enviado "
                   + "AND (COALESCE(@Acao, '') NOT IN ('I', 'E', 'R') OR Acao = @Acao)",
                "Não foi possível excluir os templates enviados.", ValidaInteiro("@Rep", enviosRep.Rep), ValidaString("@Acao", enviosRep.AcaoTemplate));
        }

        /// <summary>
        /// Exclui os templates lidos do REP (ação R) já tratados; com empregador, só os dele.
        /// </summary>
        public void ExcluirTemplatesRecebidosSenior(EnvioRep envioParaExcluirTemplatesRecebidos)
        {
            Executar("DELETE FROM TemplatesEnvioRep WHERE Rep = @Rep AND Acao = @Acao AND Enviado "
                   + "AND (@empregadorID = 0 OR empregadorID = @empregadorID)",
                "Não foi possível excluir os templates recebidos.", ValidaInteiro("@Rep", envioParaExcluirTemplatesRecebidos.Rep),
                ValidaString("@Acao", envioParaExcluirTemplatesRecebidos.AcaoTemplate), ValidaLong("@empregadorID", envioParaExcluirTemplatesRecebidos.empregadorID));
        }

        public void ExcluirTemplatesEnvioREP(EnvioRep envio)
        {
            Executar("DELETE FROM TemplatesEnvioRep WHERE Rep = @Rep", "Não foi possível excluir os templates do REP.", ValidaInteiro("@Rep", envio.Rep));
        }

        /// <summary>
        /// Exclui os pedidos de template que não podem ser atendidos: inclusão sem template, ação
        /// desconhecida, ou REP inexistente ou inativo.
        /// </summary>
        public void ExcluirTemplatesEnvioInvalidos()
        {
            Executar("DELETE FROM TemplatesEnvioRep WHERE (Acao = 'I' AND COALESCE(Template1, '') = '') OR Acao NOT IN ('I', 'E', 'R') "
                   + "OR Rep NOT IN (SELECT RepId FROM RepBase WHERE Ativo)",
                "Não foi possível excluir os templates inválidos.");
        }

        public void InserirTemplatesEnvioREPSenior(EnvioTemplatesRep envioTemplate)
        {
            new Da.EnvioRep().InserirTemplatesEnvioREPSenior(envioTemplate);
        }

        /// <summary>
        /// Há na fila do REP um pedido em aberto com a mesma ação para o empregado e o tipo de template?
        /// </summary>
        public bool TemplateEnvioRepExiste(EnvioTemplatesRep envioTemplate)
        {
            return ExisteTemplate(envioTemplate, false);
        }

        /// <summary>
        /// O REP já recebeu (pedido enviado) a mesma ação para esse id biométrico?
        /// </summary>
        public bool TemplateEnvioRepExisteNoRepSenior(EnvioTemplatesRep envioTemplate)
        {
            return ExisteTemplate(envioTemplate, true);
        }

        private bool ExisteTemplate(EnvioTemplatesRep envioTemplate, bool enviado)
        {
            return Pesquisar("SELECT IdEnvioTemplate FROM TemplatesEnvioRep WHERE Rep = @Rep AND Acao = @Acao AND Enviado = @Enviado AND "
                           + (enviado ? "Cartao = @Cartao" : "empregadoID = @empregadoID AND TipoTemplate = @TipoTemplate"),
                "Não foi possível pesquisar os templates do REP.", dr => LerInteiro(dr, "IdEnvioTemplate"),
                ValidaInteiro("@Rep", envioTemplate.Rep), ValidaString("@Acao", envioTemplate.Acao), ValidaBIT("@Enviado", enviado),
                ValidaCartao("@Cartao", envioTemplate.Cartao), ValidaInteiro("@empregadoID", envioTemplate.empregadoID),
                ValidaInteiro("@TipoTemplate", envioTemplate.TipoTemplate)).Count > 0;
        }

        /// <summary>
        /// Apaga os templates guardados do empregado na tabela do tipo de template (4 Cama, 5 Sagem, os demais Nitgen).
        /// </summary>
        public void ExcluirTemplatesRepUsuarioSenior(long empregadoId, int tipoTemplate)
        {
            Executar("DELETE FROM " + TemplateBio.TabelaDaTecnologia(tipoTemplate) + " WHERE EmpregadoID = @EmpregadoID",
                "Não foi possível excluir os templates do empregado.", ValidaLong("@EmpregadoID", empregadoId));
        }

        /// <summary>
        /// Os empregados (EmpregadoID) do empregador que já têm templates guardados, de qualquer tecnologia.
        /// </summary>
        public SortableBindingList<int> PesquisarTemplatesCadastrados(int empregadorId)
        {
            return Lista(Pesquisar("SELECT EmpregadoID FROM TemplatesNitgen WHERE EmpregadorID = @Empregador UNION "
                                 + "SELECT EmpregadoID FROM TemplatesCama WHERE EmpregadorID = @Empregador UNION "
                                 + "SELECT EmpregadoID FROM TemplatesSagem WHERE EmpregadorID = @Empregador",
                "Não foi possível pesquisar os templates do empregador.", dr => LerInteiro(dr, "EmpregadoID"), ValidaInteiro("@Empregador", empregadorId)));
        }

        /// <summary>
        /// Pedidos de template em aberto do REP com a ação dada, na ordem em que entraram.
        /// </summary>
        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesREPPorRep(int repId, string acao)
        {
            return PesquisarPendentes(repId, acao, null);
        }

        /// <summary>
        /// Como PesquisarEnvioTemplatesREPPorRep; os templates que o pedido não traz vêm da tabela
        /// da tecnologia do REP Plus (TemplatesSagem, TemplatesNitgen ou TemplatesCama).
        /// </summary>
        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesREPPorRepPlusSenior(int repId, string tabela, string acao)
        {
            return PesquisarPendentes(repId, acao, TemplateBio.TabelaValida(tabela));
        }

        /// <summary>
        /// Todos os pedidos de template em aberto do REP. A fila é a mesma para qualquer tipo de
        /// terminal; os templates que faltam vêm de TemplatesNitgen.
        /// </summary>
        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesREPPorRepSenior(int repId, int terminalId)
        {
            return PesquisarPendentes(repId, null, "TemplatesNitgen");
        }

        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesCamaREPPorRepSenior(int repId)
        {
            return PesquisarPendentes(repId, null, "TemplatesCama");
        }

        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesSagemREPPorRepSenior(int repId)
        {
            return PesquisarPendentes(repId, null, "TemplatesSagem");
        }

        private SortableBindingList<UsuarioBio> PesquisarPendentes(int repId, string acao, string tabela)
        {
            string sql = "SELECT " + colunasTemplate + ", "
                       + (tabela == null ? "t.Template1, t.Template2, 0 AS NivelSeguranca"
                                         : "COALESCE(NULLIF(t.Template1, ''), b.Template1) AS Template1, COALESCE(NULLIF(t.Template2, ''), b.Template2) AS Template2, "
                                         + "COALESCE(b.NivelSeguranca, 0) AS NivelSeguranca")
                       + " FROM TemplatesEnvioRep t LEFT JOIN Empregado e ON e.EmpregadoId = t.empregadoID "
                       + (tabela == null ? "" : "LEFT JOIN " + tabela + " b ON b.EmpregadoID = t.empregadoID AND b.EmpregadorID = t.empregadorID ")
                       + "WHERE t.Rep = @Rep AND NOT t.Enviado AND (@Acao IS NULL OR t.Acao = @Acao) ORDER BY t.IdEnvioTemplate";
            return Lista(Pesquisar(sql, "Não foi possível pesquisar os templates do REP.", LerUsuarioBio,
                ValidaInteiro("@Rep", repId), ValidaString("@Acao", acao)));
        }

        /// <summary>
        /// Os templates do empregador (Inner Rep: TemplatesNitgen) que o REP não tem segundo a
        /// última leitura dele e que não estão na fila para ele.
        /// </summary>
        public SortableBindingList<UsuarioBio> PesquisarTemplatesNoRepNaoRecebidos(Entidade.RepBase repEnt)
        {
            return PesquisarNaoRecebidos(repEnt, "TemplatesNitgen");
        }

        public SortableBindingList<UsuarioBio> PesquisarTemplatesNoRepPlusNaoRecebidos(Entidade.RepBase repEnt, int tecnologiaBio)
        {
            return PesquisarNaoRecebidos(repEnt, TemplateBio.TabelaDaTecnologia(tecnologiaBio));
        }

        private SortableBindingList<UsuarioBio> PesquisarNaoRecebidos(Entidade.RepBase repEnt, string tabela)
        {
            string sql = "SELECT 0 AS IdEnvioTemplate, b.EmpregadoID, b.EmpregadorID, b.IdBiometrico AS Cartao, e.Nome, b.Senha, 'I' AS Acao, "
                       + "b.TipoTemplate, e.Pis, e.Cpf, b.Template1, b.Template2, b.NivelSeguranca FROM " + tabela + " b "
                       + "JOIN Empregado e ON e.EmpregadoId = b.EmpregadoID WHERE b.EmpregadorID = @Empregador "
                       + "AND NOT EXISTS (SELECT 1 FROM TemplatesREPAtualizado a WHERE a.Rep = @Rep AND a.empregadoID = b.EmpregadoID) "
                       + "AND NOT EXISTS (SELECT 1 FROM TemplatesEnvioRep t WHERE t.Rep = @Rep AND t.empregadoID = b.EmpregadoID AND t.Acao = 'I') "
                       + "ORDER BY b.EmpregadoID";
            return Lista(Pesquisar(sql, "Não foi possível pesquisar os templates do REP.", LerUsuarioBio,
                ValidaInteiro("@Empregador", repEnt.EmpregadorId), ValidaInteiro("@Rep", repEnt.RepId)));
        }

        #endregion

        #region Templates lidos do REP

        public void InserirTemplatesREPAtualizadoSenior(EnvioTemplatesRep envio)
        {
            Executar("INSERT INTO TemplatesREPAtualizado (Rep, empregadorID, empregadoID, TipoTemplate, Acao, Status, Nome, Senha, Cartao, Template1, Template2) "
                   + "VALUES (@Rep, @empregadorID, @empregadoID, @TipoTemplate, @Acao, @Status, @Nome, @Senha, @Cartao, @Template1, @Template2)",
                "Não foi possível gravar os templates do REP.",
                ValidaInteiro("@Rep", envio.Rep), ValidaInteiro("@empregadorID", envio.empregadorID), ValidaInteiro("@empregadoID", envio.empregadoID),
                ValidaInteiro("@TipoTemplate", envio.TipoTemplate), ValidaString("@Acao", envio.Acao), ValidaInteiro("@Status", envio.Status),
                ValidaString("@Nome", envio.Nome), ValidaString("@Senha", envio.Senha), ValidaCartao("@Cartao", envio.Cartao),
                ValidaString("@Template1", envio.Template1), ValidaString("@Template2", envio.Template2));
        }

        public void ExcluirTemplatesREP(EnvioTemplatesRep envioSenior)
        {
            Executar("DELETE FROM TemplatesREPAtualizado WHERE Rep = @Rep AND empregadorID = @empregadorID", "Não foi possível excluir os templates do REP.",
                ValidaInteiro("@Rep", envioSenior.Rep), ValidaInteiro("@empregadorID", envioSenior.empregadorID));
        }

        public void ExcluirTemplatesREPAtualizado(int repId, int empregadoId)
        {
            Executar("DELETE FROM TemplatesREPAtualizado WHERE Rep = @Rep AND empregadoID = @empregadoID", "Não foi possível excluir os templates do REP.",
                ValidaInteiro("@Rep", repId), ValidaInteiro("@empregadoID", empregadoId));
        }

        /// <summary>
        /// Os templates lidos do REP que o sistema de RH ainda não tem: os que diferem do que a
        /// tabela da tecnologia guarda como enviado.
        /// </summary>
        public SortableBindingList<UsuarioBio> PesquisarTemplatesREPAtualizadoParaEnvioSenior(int repId, int empregadorId, int tecnologia)
        {
            string tabela = TemplateBio.TabelaDaTecnologia(tecnologia);
            string sql = "SELECT " + colunasTemplate + ", t.Template1, t.Template2, 0 AS NivelSeguranca FROM TemplatesREPAtualizado t "
                       + "LEFT JOIN Empregado e ON e.EmpregadoId = t.empregadoID WHERE t.Rep = @Rep AND t.empregadorID = @Empregador "
                       + "AND COALESCE(t.Template1, '') <> '' AND NOT EXISTS (SELECT 1 FROM " + tabela + " b WHERE b.EmpregadoID = t.empregadoID "
                       + "AND b.EmpregadorID = t.empregadorID AND b.EnviadoSenior AND b.Template1 = t.Template1) ORDER BY t.IdEnvioTemplate";
            SortableBindingList<UsuarioBio> lista = Lista(Pesquisar(sql, "Não foi possível pesquisar os templates do REP.", LerUsuarioBio,
                ValidaInteiro("@Rep", repId), ValidaInteiro("@Empregador", empregadorId)));
            foreach (UsuarioBio usuario in lista)
            {
                usuario.TipoTemplate = tecnologia;
            }
            return lista;
        }

        public void AtualizarTemplateEnvioSeniorCAMA(SortableBindingList<UsuarioBio> enviados)
        {
            new TemplateBio().GravarEnviadosSenior("TemplatesCama", enviados);
        }

        public void AtualizarTemplateEnvioSeniorSAGEM(SortableBindingList<UsuarioBio> enviados)
        {
            new TemplateBio().GravarEnviadosSenior("TemplatesSagem", enviados);
        }

        public void AtualizarTemplateEnvioSeniorNitgen(SortableBindingList<UsuarioBio> enviados)
        {
            new TemplateBio().GravarEnviadosSenior("TemplatesNitgen", enviados);
        }

        #endregion

        private static EnvioRep LerEnvio(DbDataReader dr)
        {
            EnvioRep envio = new EnvioRep();
            envio.ID = LerInteiro(dr, "ID");
            envio.Rep = LerInteiro(dr, "Rep");
            envio.TipoRegistro = LerInteiro(dr, "TipoRegistro");
            envio.AcaoTemplate = LerString(dr, "AcaoTemplate");
            envio.empregadorID = Convert.ToInt64(dr["empregadorID"]);
            envio.Enviado = LerBIT(dr, "Enviado");
            envio.Erro = LerString(dr, "Erro");
            envio.Cpf_responsavel = LerString(dr, "Cpf_responsavel");
            envio.ModeloFim = LerInteiro(dr, "ModeloFim");
            envio.RepClient = LerBIT(dr, "RepClient");
            return envio;
        }

        private static UsuarioBio LerUsuarioBio(DbDataReader dr)
        {
            UsuarioBio usuario = new UsuarioBio();
            usuario.IdEnvioTemplate = LerInteiro(dr, "IdEnvioTemplate");
            usuario.EmpregadoId = LerInteiro(dr, "empregadoID");
            usuario.EmpregadorID = LerInteiro(dr, "empregadorID");
            usuario.IdBiometria = Cartao(dr, "Cartao");
            usuario.Nome = LerString(dr, "Nome");
            usuario.Senha = LerString(dr, "Senha");
            usuario.Acao = LerString(dr, "Acao");
            usuario.TipoTemplate = LerInteiro(dr, "TipoTemplate");
            usuario.Pis = LerString(dr, "Pis");
            usuario.Cpf = LerString(dr, "Cpf");
            usuario.Template1 = LerString(dr, "Template1");
            usuario.Template2 = LerString(dr, "Template2");
            usuario.NivelSeguranca = LerInteiro(dr, "NivelSeguranca");
            return usuario;
        }
    }
}
