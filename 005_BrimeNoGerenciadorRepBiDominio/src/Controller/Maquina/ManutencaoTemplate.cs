/*
 * Runs the biometric-template step of one REP's state machine. For a given REP it decides between
 * four outcomes: send the REP's templates to Senior, queue templates for the device, recover "R"
 * sends from pending AFD records, or request a periodic "A" list check. GerarEnvioRepBiometria is
 * the entry point. It first gates on RepAptoParaTemplates, then purges invalid sends, tries
 * GerarEnvioRepManutencao, and falls back to GerarEnvioRepVerificacaoLista. Every outcome is
 * written as EnvioRep rows through the shared EnvioREP field, and the next state goes on
 * RepUtilizado.EstadoAtual, mostly EstadoGerarTarefas. Errors are written to SeniorLogs and
 * usually turned into a false result instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.MeldaLix;
using BrimeNo.IxvaTix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;
    public class ManutencaoTemplate
    {
        /// <summary>
        /// Prefixes the trace and block lines this class writes, so its entries can be told apart
        /// in each REP's log.
        /// </summary>
        private const string BUILD_TAG = "MT-BUILD49(1)";
        /// <summary>
        /// 1440 minutes is 24 hours, the minimum gap between two "A" list checks for the same REP
        /// in GerarEnvioRepVerificacaoLista.
        /// </summary>
        public const int MINUTOS_ENTRE_VERIFICACOES_A = 1440;

        /// <summary>
        /// Data-access object shared by every method of this instance for the EnvioRep and template
        /// queries, inserts and deletes; a few methods create their own EnvioREP for single
        /// lookups.
        /// </summary>
        private EnvioREP envio = new EnvioREP();

        /// <summary>
        /// Grava uma linha em logs/exception sem lancar excecao (para diagnostico).
        /// </summary>
        private void LogEx(string msg)
        {
            // Everything, including a null or failing SeniorLogs, is caught here so that callers
            // inside catch blocks can log without risking a second exception.
            try
            {
                SeniorLogs logs = SeniorLogs.getInstance();
                if (logs != null)
                {
                    logs.GravarLog(msg, "exception");
                }
            }
            catch
            {
                // nunca propaga: log nao pode derrubar a maquina de estados
            }
        }

        /// <summary>
        /// Resolve com seguranca o codigo de tecnologia biometrica do Senior para o BrimeNo.
        /// Retorna false se nao houver mapeamento.
        /// </summary>
        private bool TryResolverTecnologia(RepBase entRepAux, out int tecnologia)
        {
            // Set to 0 first so every false return leaves a defined value; TryGetValue also writes
            // the default on a missed key.
            tecnologia = 0;
            GerenciadorMeldaLix gsb = GerenciadorMeldaLix.getInstance();
            // A missing manager or a missing map is reported the same way as an unmapped
            // TecnologiaBiometrica, so callers treat all three as "unknown technology".
            if (gsb == null || gsb.tecnologiaBioSeniorBrimeno == null)
            {
                return false;
            }
            return gsb.tecnologiaBioSeniorBrimeno.TryGetValue(entRepAux.TecnologiaBiometrica, out tecnologia);
        }

        /// <summary>
        /// Decision order matters: readiness first, then the purge of invalid sends, then
        /// maintenance, and only when maintenance produced nothing the 24-hour list check. A null
        /// argument is ignored without changing state.
        /// </summary>
        public void GerarEnvioRepBiometria(RepUtilizado repDominio)
        {
            if (repDominio == null)
            {
                return;
            }
            RepBase entRepAux = repDominio.RepEnt;
            if (entRepAux == null)
            {
                // Without the loaded REP entity nothing can be checked, so the machine goes back
                // to reconnecting.
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                return;
            }

            if (!RepAptoParaTemplates(entRepAux))
            {
                // A REP that is not ready is flagged RepAtualizado = false in the database and
                // sent to EstadoMontarEnvioRep, so templates wait until the REP is rebuilt.
                PrepararRepParaAtualizacao(repDominio.RepId);
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
                return;
            }

            // Invalid template sends are removed before any new ones are generated, so the lookups
            // below do not see them.
            envio.ExcluirTemplatesEnvioInvalidos();

            // A true result means a send or a state change was already produced for this pass, so
            // the periodic check is skipped.
            if (GerarEnvioRepManutencao(repDominio, entRepAux))
            {
                return;
            }

            // Verificacao periodica da lista do equipamento
            GerarEnvioRepVerificacaoLista(repDominio, entRepAux);
        }

        /// <summary>
        /// Writes a TipoTerminal row that carries only RepId and RepAtualizado = false;
        /// RepAptoParaTemplates then keeps failing its "not updated" test until something sets the
        /// flag back.
        /// </summary>
        private static void PrepararRepParaAtualizacao(int repID)
        {
            Entidade.TipoTerminal entidade = new Entidade.TipoTerminal();
            TipoTerminal da = new TipoTerminal();
            entidade.RepId = repID;
            entidade.RepAtualizado = false;
            da.AtualizarRep(entidade);
        }

        private bool RepAptoParaTemplates(RepBase entRepAux)
        {
            try
            {
                bool recebendo;
                bool online;
                // Both values come from the database. online overwrites Sincronizado on the
                // caller's RepBase, so the entity leaves this method updated even when it is not
                // ready.
                new BrimeNo.GerenciadorRep.Da.RepBase().PesquisarSituacaoListaSenior(entRepAux.RepId, out recebendo, out online);
                entRepAux.Sincronizado = online;

                // The checks run in a fixed order and stop at the first failure, so the log states
                // a single reason: receiving in the database, not synchronized, not updated,
                // processing a list, then pending LogEmpregados rows.
                if (recebendo)
                {
                    LogRegra(entRepAux, "REP recebendo lista (banco)");
                    return false;
                }
                if (!entRepAux.Sincronizado)
                {
                    LogRegra(entRepAux, "REP nao sincronizado");
                    return false;
                }
                if (!entRepAux.RepAtualizado)
                {
                    LogRegra(entRepAux, "REP nao atualizado");
                    return false;
                }
                if (entRepAux.ProcessandoLista)
                {
                    LogRegra(entRepAux, "REP recebendo lista");
                    return false;
                }

                StatusAtualizacao statusAtualizacao = new StatusAtualizacao();
                // Any pending status row for this REP, even just one, blocks templates; only a
                // count of zero lets the REP pass.
                int pendencias = statusAtualizacao.PesquisarStatusAtualizacaoNoBDByRepSenior(entRepAux.RepId).Count;
                if (pendencias > 0)
                {
                    LogRegra(entRepAux, "existem " + pendencias + " pendencia(s) em LogEmpregados");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // A failure while checking is treated as "not ready", which sends the caller down
                // the PrepararRepParaAtualizacao path.
                LogEx("RepAptoParaTemplates: " + ex.ToString());
                return false;
            }
        }

        private void LogRegra(RepBase entRepAux, string motivo)
        {
            try
            {
                // RepIdSenior is used both inside the message and as the log target, so each REP's
                // blocks go to that REP's own log.
                SeniorLogs.getInstance().GravarLog(BUILD_TAG + " REP " + entRepAux.RepIdSenior + " - templates bloqueado: " + motivo, entRepAux.RepIdSenior);
            }
            catch
            {
                // log nao pode derrubar a regra de bloqueio
            }
        }

        /// <summary>
        /// Picks the template table by RepUtilizado.TecnologiaBio, the raw value and not the mapped
        /// code. For example, 1 gives TemplatesSagem and 7 gives TemplatesNitgen; any other value,
        /// 0 included, falls to TemplatesCama.
        /// </summary>
        private string DefinirTabela(RepUtilizado repDominio)
        {
            // envio na tabela propria da tecnologia: SAGEM 1, NITGEN 7
            if (repDominio.TecnologiaBio == 1)
            {
                return "TemplatesSagem";
            }
            if (repDominio.TecnologiaBio == 7)
            {
                return "TemplatesNitgen";
            }
            return "TemplatesCama";
        }

        /// <summary>
        /// Tries four things in order and stops at the first that yields work: send templates to
        /// Senior, queue pending device templates, generate a pending "R", then clean up and
        /// recover through AFD. True means this pass is done.
        /// </summary>
        public bool GerarEnvioRepManutencao(RepUtilizado repDominio, RepBase entRepAux)
        {
            // Collects a one-line trace of every decision, written once in the finally block
            // whatever the outcome. Example: "MT-BUILD49(1) REP 12 - senior=0 fila=0 -> filaVazia
            // offline/sem-tec -> return".
            StringBuilder rastro = new StringBuilder();
            rastro.Append(BUILD_TAG).Append(" REP ").Append(entRepAux.RepIdSenior).Append(" - ");
            try
            {
                // The guard checks repDominio.RepEnt as well, since step 3 reads the REP state
                // from it and not from entRepAux.
                if (repDominio == null || entRepAux == null || repDominio.RepEnt == null)
                {
                    rastro.Append("guarda:parametros-nulos -> Conectar");
                    if (repDominio != null)
                    {
                        repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }
                    return false;
                }

                // 1) Templates validos do REP vao para o Senior.
                if (EnviarTemplatesParaSenior(entRepAux, rastro))
                {
                    // Step 1 returns without changing EstadoAtual, so the machine stays in the
                    // current state and repeats the step on its next pass.
                    return true;
                }

                // 2) Fila de templates para o REP.
                SortableBindingList<UsuarioBio> lista = CarregarListaBioConformeTecnologia(entRepAux) ?? new SortableBindingList<UsuarioBio>();
                // A null list from the loader is replaced with an empty one, so a null only shows
                // up as fila=0 in the trace.
                rastro.Append(" fila=").Append(lista.Count);
                if (lista.Count > 0)
                {
                    // The first queued item's Acao decides the whole send. "R" produces an "R"
                    // send; any other value, such as "I" or "A", produces "M".
                    if (lista[0].Acao.Equals("R"))
                    {
                        rastro.Append(" -> GERAR_R");
                        InserirEnvioRepSenior(entRepAux, (int)TipoDadosEnvio.Templates, "R", lista);
                    }
                    else
                    {
                        rastro.Append(" -> GERAR_M");
                        InserirEnvioRepSenior(entRepAux, (int)TipoDadosEnvio.Templates, "M", lista);
                    }

                    // tratamento de templates recebidos
                    EnvioRep envioExclusao = new EnvioRep();
                    // After queuing, this REP's received "R" templates are deleted, then the
                    // machine moves on to generate device tasks.
                    envioExclusao.AcaoTemplate = "R";
                    envioExclusao.Rep = entRepAux.RepId;
                    envio.ExcluirTemplatesRecebidosSenior(envioExclusao);
                    repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                    return true;
                }

                rastro.Append(" -> filaVazia");

                // 3) offline / sem tecnologia: nada a mais
                RepBase rep = repDominio.RepEnt;
                // Offline or without a biometric technology there is nothing more to do here; the
                // fallback verification in GerarEnvioRepBiometria checks the same two conditions
                // and also stops.
                if (rep.Online != Convert.ToByte(TipoEventoSenior.Online) || rep.TecnologiaBiometrica <= 0)
                {
                    rastro.Append(" offline/sem-tec -> return");
                    return false;
                }

                // 4) R pendente: gera envio de R e passa a gerar tarefas
                SortableBindingList<UsuarioBio> rPendente;
                // REP Plus terminals keep their pending templates in a per-technology table chosen
                // by DefinirTabela; other terminals use the general query.
                if (MaquinaUtils.isRepPlus(entRepAux.TerminalId))
                {
                    string tabela = DefinirTabela(repDominio);
                    rPendente = envio.PesquisarEnvioTemplatesREPPorRepPlusSenior(entRepAux.RepId, tabela, "R");
                }
                else
                {
                    rPendente = envio.PesquisarEnvioTemplatesREPPorRep(entRepAux.RepId, "R");
                }

                // Pending "R" rows already exist, so only the "R" header is queued, with an empty
                // list; InserirEnvioRepSenior does not insert it twice if an identical unsent one
                // exists.
                if (rPendente != null && rPendente.Count > 0)
                {
                    rastro.Append(" R_PENDENTE=").Append(rPendente.Count).Append(" -> GERAR_R");
                    SortableBindingList<UsuarioBio> vazia = new SortableBindingList<UsuarioBio>();
                    InserirEnvioRepSenior(entRepAux, (int)TipoDadosEnvio.Templates, "R", vazia);
                    repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                    return true;
                }

                // 5) Limpeza dos envios e recuperacao via AFD
                EnvioRep envioExclusao2 = new EnvioRep();
                // Already-sent EnvioRep rows are cleared before AFD recovery, so the recovery's
                // "R" header can be inserted fresh.
                envio.ExcluirEnvioREPEnviadosSenior();
                return GerarTemplatesEnvioRepRecuperarAFD(repDominio, entRepAux, rastro);
            }
            catch (Exception exp)
            {
                // The trace is tagged and also written with the exception to the exception log;
                // control then falls through to return false after the finally block.
                rastro.Append(" -> EXCEPTION");
                LogEx("GerarEnvioRepManutencao [" + rastro.ToString() + "] ERRO: " + exp.ToString());
            }
            finally
            {
                // Runs on every path, including the early returns, so each call leaves exactly one
                // trace line in the REP's log.
                SeniorLogs.getInstance().GravarLog(rastro.ToString(), entRepAux.RepIdSenior);
            }
            return false;
        }

        /// <summary>
        /// Envia ao Senior os templates validos deste REP. Retorna true se enviou.
        /// </summary>
        private bool EnviarTemplatesParaSenior(RepBase entRepAux, StringBuilder rastro)
        {
            // Sending to Senior is skipped when the general configuration sets the template model
            // to Desabilitado.
            ConfiguracoesGerais cg = new ConfiguracoesGerais();
            Entidade.ConfiguracoesGerais configGerais = cg.PesquisarConfigGeraisSenior();
            if (configGerais.Modelo == Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.Desabilitado)
            {
                return false;
            }

            SortableBindingList<UsuarioBio> senior = MontarListaEnvioSenior(entRepAux);
            int qtd = senior != null ? senior.Count : 0;
            rastro.Append("senior=").Append(qtd);
            // Nothing is sent when the list is empty or the REP's EstadoEnvioTemplate is 0; in
            // that case the received "R" cleanup below does not run either.
            if (qtd == 0 || entRepAux.EstadoEnvioTemplate == 0)
            {
                return false;
            }

            rastro.Append(" -> ENVIAR_SENIOR");
            SortableBindingList<UsuarioBio> enviados = null;
            // Without the manager, enviados stays null and counts as 0, which ends step 1 with
            // false.
            GerenciadorMeldaLix gsb = GerenciadorMeldaLix.getInstance();
            if (gsb != null)
            {
                enviados = gsb.EnviarTemplate(entRepAux, senior);
            }

            int qtdEnviados = enviados != null ? enviados.Count : 0;
            rastro.Append(" enviados=").Append(qtdEnviados);

            // Tratamento de templates recebidos do REP
            EnvioRep envioParaExcluirTemplatesRecebidos = new EnvioRep();
            // The received "R" templates are deleted whenever a send was attempted, even if
            // nothing was accepted.
            envioParaExcluirTemplatesRecebidos.AcaoTemplate = "R";
            envioParaExcluirTemplatesRecebidos.Rep = entRepAux.RepId;
            envio.ExcluirTemplatesRecebidosSenior(envioParaExcluirTemplatesRecebidos);

            if (qtdEnviados == 0)
            {
                return false;
            }
            // Only the templates reported as sent are marked and removed from the updated-template
            // table, one delete per EmpregadoId; anything not returned stays for the next pass.
            MarcarEnviadoSenior(entRepAux, enviados);

            // limpa os enviados deste REP
            foreach (UsuarioBio u in enviados)
            {
                envio.ExcluirTemplatesREPAtualizado(entRepAux.RepId, u.EmpregadoId);
            }
            return true;
        }

        /// <summary>
        /// Used as the last step of GerarEnvioRepManutencao; it does nothing when the template
        /// model is Desabilitado.
        /// </summary>
        private bool GerarTemplatesEnvioRepRecuperarAFD(RepUtilizado repDominio, RepBase entRepAux, StringBuilder rastro)
        {
            ConfiguracoesGerais cgRep = new ConfiguracoesGerais();
            Entidade.ConfiguracoesGerais configGerais = cgRep.PesquisarConfigGeraisSenior();
            if (configGerais.Modelo == Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.Desabilitado)
            {
                return false;
            }

            rastro.Append(" -> AFD");
            bool foiRecuperado = RecuperarTemplatesViaAFD(repDominio, entRepAux);
            if (foiRecuperado)
            {
                rastro.Append(" -> GERAR_R");
                SortableBindingList<UsuarioBio> lista = new SortableBindingList<UsuarioBio>();
                // Recovery inserted "R" template rows, so an "R" header is queued for them. The
                // state moves to EstadoGerarTarefas and received "R" templates are cleared, the
                // same as in step 2.
                InserirEnvioRepSenior(entRepAux, (int)TipoDadosEnvio.Templates, "R", lista);
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                EnvioRep envioParaExcluirTemplatesRecebidos = new EnvioRep();
                envioParaExcluirTemplatesRecebidos.AcaoTemplate = "R";
                envioParaExcluirTemplatesRecebidos.Rep = entRepAux.RepId;
                envio.ExcluirTemplatesRecebidosSenior(envioParaExcluirTemplatesRecebidos);
                return true;
            }

            rastro.Append(" -> semAFD ");
            return false;
        }

        /// <summary>
        /// An unmapped technology gives an empty list rather than a null, so callers can read Count
        /// directly.
        /// </summary>
        private SortableBindingList<UsuarioBio> MontarListaEnvioSenior(RepBase entRepAux)
        {
            // templates a enviar ao Senior
            EnvioREP rep = new EnvioREP();
            int tecnologia;
            if (!TryResolverTecnologia(entRepAux, out tecnologia))
            {
                return new SortableBindingList<UsuarioBio>();
            }
            return rep.PesquisarTemplatesREPAtualizadoParaEnvioSenior(entRepAux.RepId, entRepAux.EmpregadorId, tecnologia);
        }

        /// <summary>
        /// Requests an "A" check of the device's list at most once per 24 hours. Preconditions: a
        /// biometric technology, REP online, the interval elapsed, and no unsent template send of
        /// any action.
        /// </summary>
        private bool GerarEnvioRepVerificacaoLista(RepUtilizado repDominio, RepBase entRepAux)
        {
            try
            {
                if (entRepAux.TecnologiaBiometrica <= 0)
                {
                    return false;
                }
                if (entRepAux.Online != Convert.ToByte(TipoEventoSenior.Online))
                {
                    return false;
                }

                DateTime now = DateTime.Now;
                // Math.Abs also blocks when the stored time lies in the future. Example: last
                // check 23 hours ago gives 1380 < 1440, so no check; 25 hours ago gives 1500, so
                // the check proceeds.
                TimeSpan ts = now.Subtract(repDominio.AguardaVerificarTemplate);
                if (Math.Abs(ts.TotalMinutes) < MINUTOS_ENTRE_VERIFICACOES_A)
                {
                    return false;
                }

                EnvioRep envioPendente = new EnvioRep();
                envioPendente.Rep = entRepAux.RepId;
                envioPendente.TipoRegistro = (byte)TipoDadosEnvio.Templates;
                envioPendente.Enviado = false;
                // Any unsent Templates send with action "A", "M" or "R" means work is still
                // queued, so no new check is added.
                foreach (string acao in new string[] { "A", "M", "R" })
                {
                    envioPendente.AcaoTemplate = acao;
                    if (envio.ExisteEnvioRep(envioPendente))
                    {
                        return false;
                    }
                }

                // The timestamp is set before the insert, so if the insert throws, the next
                // attempt still waits another 24 hours.
                repDominio.AguardaVerificarTemplate = DateTime.Now;
                SortableBindingList<UsuarioBio> lista = new SortableBindingList<UsuarioBio>();
                InserirEnvioRepSenior(entRepAux, (int)TipoDadosEnvio.Templates, "A", lista);
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                SeniorLogs.getInstance().GravarLog(BUILD_TAG + " REP " + entRepAux.RepIdSenior + " - GERAR_A (verificacao da lista do equipamento)", entRepAux.RepIdSenior);
                return true;
            }
            catch (Exception ex)
            {
                LogEx("GerarEnvioRepVerificacaoLista: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns an empty list when the REP has no technology or the technology is unmapped, so
        /// step 2 never queues "R" blindly.
        /// </summary>
        private SortableBindingList<UsuarioBio> CarregarListaBioConformeTecnologia(RepBase entRepAux)
        {
            SortableBindingList<UsuarioBio> lista = new SortableBindingList<UsuarioBio>();
            if (entRepAux.TecnologiaBiometrica > 0)
            {
                int tecnologia;
                if (!TryResolverTecnologia(entRepAux, out tecnologia))
                {
                    // tecnologia desconhecida: nao gerar R cego
                    return lista;
                }
                // The resolved code picks the query: 4 uses the Cama query, 5 the Sagem query, and
                // any other code the general query filtered by TerminalId.
                if (tecnologia == 4)
                {
                    lista = envio.PesquisarEnvioTemplatesCamaREPPorRepSenior(entRepAux.RepId);
                }
                else if (tecnologia == 5)
                {
                    lista = envio.PesquisarEnvioTemplatesSagemREPPorRepSenior(entRepAux.RepId);
                }
                else
                {
                    lista = envio.PesquisarEnvioTemplatesREPPorRepSenior(entRepAux.RepId, entRepAux.TerminalId);
                }
            }
            return lista;
        }

        /// <summary>
        /// Builds an unsent EnvioRep header for the REP, with the responsible CPF taken from
        /// Senior's configuration or "" when none is available. It is inserted only if no identical
        /// row exists, and the object is returned either way. The ListaUsuariosBio argument is not
        /// read.
        /// </summary>
        private EnvioRep InserirEnvioRepSenior(RepBase entRepAux, int TipoDados, string AcaoTemplate, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            EnvioRep envioREP = new EnvioRep();
            envioREP.empregadorID = entRepAux.EmpregadorId;
            envioREP.Rep = entRepAux.RepId;
            envioREP.TipoRegistro = TipoDados;
            envioREP.AcaoTemplate = AcaoTemplate;
            envioREP.Enviado = false;
            MeldaLix.MeldaLix senior = MeldaLix.MeldaLix.getInstance();
            ConfigSenior configSenior = senior != null ? senior.PesquisarConfiguracoes() : null;
            envioREP.Cpf_responsavel = configSenior != null ? configSenior.CpfResponsavel : "";

            if (!envio.ExisteEnvioRep(envioREP))
            {
                envio.InserirEnvioREP(envioREP);
            }

            return envioREP;
        }

        /// <summary>
        /// Marks the given templates as sent in the table that matches the resolved technology: 4
        /// for CAMA, 5 for SAGEM, anything else for Nitgen. Empty input, no technology or an
        /// unmapped technology changes nothing.
        /// </summary>
        private void MarcarEnviadoSenior(RepBase entRepAux, SortableBindingList<UsuarioBio> enviados)
        {
            if (enviados == null || enviados.Count == 0 || entRepAux.TecnologiaBiometrica <= 0)
            {
                return;
            }
            int tec;
            if (!TryResolverTecnologia(entRepAux, out tec))
            {
                return;
            }
            if (tec == 4)
            {
                envio.AtualizarTemplateEnvioSeniorCAMA(enviados);
            }
            else if (tec == 5)
            {
                envio.AtualizarTemplateEnvioSeniorSAGEM(enviados);
            }
            else
            {
                envio.AtualizarTemplateEnvioSeniorNitgen(enviados);
            }
        }

        /// <summary>
        /// Recupera templates a partir dos registros AFD pendentes do REP, gerando envios 'R'.
        /// </summary>
        private bool RecuperarTemplatesViaAFD(RepUtilizado repDominio, RepBase entRepAux)
        {
            // Turns pending AFD change records into "R" template rows, one per eligible employee.
            // True only when at least one row was inserted; any exception is logged and gives
            // false.
            try
            {
                // Existindo 'I' pendente nao gera 'R'.
                SortableBindingList<UsuarioBio> iPendente;
                // A pending "I" for this REP blocks recovery entirely, so "R" is never generated
                // while an inclusion is queued.
                if (MaquinaUtils.isRepPlus(entRepAux.TerminalId))
                {
                    string tabelaI = DefinirTabela(repDominio);
                    iPendente = envio.PesquisarEnvioTemplatesREPPorRepPlusSenior(entRepAux.RepId, tabelaI, "I");
                }
                else
                {
                    iPendente = envio.PesquisarEnvioTemplatesREPPorRep(entRepAux.RepId, "I");
                }
                if (iPendente != null && iPendente.Count > 0)
                {
                    LogRegra(entRepAux, iPendente.Count + " TemplatesEnvioRep 'I' pendente(s) - nao gera 'R'");
                    return false;
                }

                BrimeNo.GerenciadorRep.Da.EnvioRep envioDAO = new BrimeNo.GerenciadorRep.Da.EnvioRep();
                // With no pending AFD records there is nothing to recover, and the records are not
                // marked either.
                List<string> registrosAFD = envioDAO.PesquisarRegistrosAFDPendentes(entRepAux.RepId);
                if (registrosAFD == null || registrosAFD.Count == 0)
                {
                    return false;
                }

                int tecnologia;
                if (!TryResolverTecnologia(entRepAux, out tecnologia))
                {
                    // tecnologia desconhecida: nao recupera
                    return false;
                }

                // Decides both how the identifier is cut from each line and whether it is looked
                // up as CPF or PIS. VersaoFW 5 or higher, or a terminal that UtilizaCampoCpf
                // accepts, selects CPF.
                bool innerPonto4 = repDominio.VersaoFW >= 5 || UtilizaCampoCpf(repDominio);
                int inseridos = 0;
                foreach (string linha in registrosAFD)
                {
                    // Lines that are not recognized change records give an empty identifier and
                    // are skipped.
                    string idRegistro = BuscarIdentificadorAlteracao(linha, innerPonto4);
                    if (idRegistro.Equals(string.Empty))
                    {
                        continue;
                    }

                    int empregadoID = innerPonto4
                        ? envioDAO.PesquisarEmpregadoPorCpf(idRegistro, entRepAux.EmpregadorId)
                        : envioDAO.PesquisarEmpregadoPorPis(idRegistro, entRepAux.EmpregadorId);

                    if (empregadoID <= 0)
                    {
                        LogRegra(entRepAux, "AFD: empregado nao encontrado para " + idRegistro);
                        continue;
                    }

                    // An employee outside this REP's group is logged and skipped, so another
                    // group's change never produces "R" here.
                    if (!envioDAO.EmpregadoNoGrupoDoRep(entRepAux.RepId, empregadoID))
                    {
                        // Empregado nao pertence ao grupo deste REP: nao gera 'R'.
                        LogRegra(entRepAux, "AFD: empregado " + empregadoID + " fora do grupo do REP -> nao gera R");
                        continue;
                    }

                    // An existing recovery row for this employee is skipped silently and does not
                    // count toward inserted.
                    if (envioDAO.TemplateEnvioRepRecuperarExiste(entRepAux.RepId, empregadoID))
                    {
                        continue;
                    }

                    int tipoTemplate = tecnologia;
                    DateTime dataTemplate = envioDAO.PesquisarDataCadastroTemplate(empregadoID, tipoTemplate);
                    DateTime dataRegistroAFD = ExtrairDataDoRegistroAFD(linha);
                    // "R" is generated when the employee has no template date (MinValue) or the
                    // AFD change is later than the template. Example: template at 10:00, change at
                    // 11:00, so R is generated. An unparsable AFD date is MinValue and only passes
                    // when the template date is also MinValue.
                    bool templateAntigoDemais = dataTemplate == DateTime.MinValue || dataRegistroAFD > dataTemplate;
                    if (!templateAntigoDemais)
                    {
                        // Registro AFD nao e posterior ao template: nao gera 'R'.
                        LogRegra(entRepAux, "AFD: empregado " + empregadoID + " template de " + dataTemplate.ToString("dd/MM/yyyy HH:mm:ss") + " x registro de " + dataRegistroAFD.ToString("dd/MM/yyyy HH:mm:ss") + " -> nao gera R");
                        continue;
                    }

                    EnvioTemplatesRep envioTemplate = new EnvioTemplatesRep();
                    envioTemplate.Rep = entRepAux.RepId;
                    envioTemplate.empregadorID = entRepAux.EmpregadorId;
                    envioTemplate.empregadoID = empregadoID;
                    envioTemplate.TipoTemplate = tipoTemplate;
                    envioTemplate.Enviado = false;
                    envioTemplate.Acao = "R";
                    envioDAO.InserirTemplatesEnvioREPSenior(envioTemplate);
                    inseridos++;
                }

                // Every pending record for the REP is marked processed after the loop, including
                // skipped lines, so they are not reread; an exception before this point leaves
                // them pending.
                envioDAO.MarcarRegistrosAFDComoProcessados(entRepAux.RepId);
                return inseridos > 0;
            }
            catch (Exception ex)
            {
                LogEx("RecuperarTemplatesViaAFD REP " + (entRepAux != null ? entRepAux.RepId.ToString() : "?") + ": " + ex.ToString());
                return false;
            }
        }

        private bool UtilizaCampoCpf(RepUtilizado rep)
        {
            // REP Plus counts as CPF-based with firmware 5 or higher, and also when VersaoFW is 0;
            // Inner Ponto 4 terminals always count as CPF-based.
            return (MaquinaUtils.isRepPlus(rep.TipoTerminalId) && (rep.VersaoFW >= 5 || rep.VersaoFW == 0)) || MaquinaUtils.IsInnerPonto4(rep.TipoTerminalId);
        }

        private string BuscarIdentificadorAlteracao(string linha, bool innerPonto4)
        {
            // Identificador do empregado no registro AFD de alteracao (tipo '5', acao 'A').
            if (string.IsNullOrEmpty(linha))
            {
                // Null or empty lines yield an empty identifier, which the caller skips.
                return string.Empty;
            }
            // Trailing CR/LF are stripped first, so length checks count only the record's own
            // characters.
            linha = linha.TrimEnd('\r', '\n');
            // Example: a 38-character line with '5' at index 9 and 'A' at index 22 returns
            // characters 24-34 (11) when innerPonto4 is set, otherwise characters 23-34 (12).
            if (linha.Length >= 35 && linha[9] == '5' && linha[22] == 'A')
            {
                if (innerPonto4)
                {
                    return linha.Substring(24, 11);
                }
                return linha.Substring(23, 12);
            }
            // REP classico: PIS em 35-45
            if (linha.Length >= 65 && linha[34] == 'A')
            {
                // The second layout needs at least 65 characters and 'A' at index 34; the
                // identifier is the 11 characters starting at 35.
                return linha.Substring(35, 11);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the change time from a type '5' record, trying two layouts that both start at
        /// index 10. MinValue means "unknown", and the caller's comparison in
        /// RecuperarTemplatesViaAFD relies on that.
        /// </summary>
        private DateTime ExtrairDataDoRegistroAFD(string dadosRegistro)
        {
            if (string.IsNullOrEmpty(dadosRegistro))
            {
                return DateTime.MinValue;
            }

            try
            {
                // Only records with '5' at index 9 carry a date here; anything else is unknown.
                if (dadosRegistro.Length < 10 || dadosRegistro[9] != '5')
                {
                    return DateTime.MinValue;
                }

                DateTime dt;
                if (dadosRegistro.Length >= 22)
                {
                    // The first layout is 12 digits in ddMMyyyyHHmm form, tried on lines of 22
                    // characters or more.
                    string legado = dadosRegistro.Substring(10, 12);
                    if (DateTime.TryParseExact(legado, "ddMMyyyyHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    {
                        return dt;
                    }
                }

                if (dadosRegistro.Length >= 34)
                {
                    // If that fails, lines of 34 characters or more are tried as 19 characters in
                    // yyyy-MM-ddTHH:mm:ss form; a line of 30 characters is only tried in the first
                    // form.
                    string isoAfd = dadosRegistro.Substring(10, 19);
                    if (DateTime.TryParseExact(isoAfd, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    {
                        return dt;
                    }
                }
            }
            catch
            {
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Final template step after the REP is configured. If Senior has nothing to receive,
        /// templates not yet received by the device are looked up and queued through
        /// SeniorTemplates. Then, when the REP is online with a technology and that list is
        /// non-empty, all its sends are replaced by one "M" and the machine moves to
        /// EstadoGerarTarefas.
        /// </summary>
        public void VerificarTemplateEnvio(RepUtilizado repDominio)
        {
            // Esta função garante que os templates vão ser enviados depois que for a primeira configuração do REP
            RepBase entRepAux = repDominio.RepEnt;
            try
            {
                SeniorLogs.getInstance().GravarLog("Estado tratamento final de templates.", repDominio.RepIdSenior);

                EnvioREP envioBusca = new EnvioREP();
                // The list to send to Senior is checked first; only when it is empty does the
                // method look for templates the device has not received.
                SortableBindingList<UsuarioBio> ListaBusca = MontarListaEnvioSenior(repDominio.RepEnt);
                if (ListaBusca.Count == 0)
                {
                    if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                    {
                        int tecnologiaBio;
                        // On REP Plus the lookup needs the mapped technology; an unmapped one is
                        // logged and the list stays empty, which ends the method at the Count
                        // check below.
                        if (TryResolverTecnologia(repDominio.RepEnt, out tecnologiaBio))
                        {
                            ListaBusca = envioBusca.PesquisarTemplatesNoRepPlusNaoRecebidos(repDominio.RepEnt, tecnologiaBio);
                        }
                        else
                        {
                            SeniorLogs.getInstance().GravarLog(BUILD_TAG + " REP " + repDominio.RepIdSenior + " - tecnologia biometrica " + repDominio.RepEnt.TecnologiaBiometrica + " nao mapeada. Verificacao de templates ignorada.", repDominio.RepIdSenior);
                        }
                    }
                    else
                    {
                        ListaBusca = envioBusca.PesquisarTemplatesNoRepNaoRecebidos(repDominio.RepEnt);
                    }

                    if (ListaBusca.Count > 0)
                    {
                        SeniorTemplates.getInstance().InserirTemplatesEnvio(repDominio.RepEnt, ListaBusca);
                        SeniorLogs.getInstance().GravarLog("Gerou envio de " + ListaBusca.Count + " templates ", repDominio.RepIdSenior);
                    }
                }

                // The three checks below end the step without changing state, so the machine stays
                // in its current state.
                if (entRepAux.Online != Convert.ToByte(TipoEventoSenior.Online))
                {
                    return;
                }

                if (entRepAux.TecnologiaBiometrica <= 0)
                {
                    return;
                }

                if (ListaBusca.Count == 0)
                {
                    return;
                }

                EnvioRep envio;
                envio = new EnvioRep();
                if (envio.Rep == 0 || envio.Enviado)
                {
                    envio = new EnvioRep();
                    // The configuration is read without a null check here; a failure lands in the
                    // catch, which marks the REP offline.
                    ConfigSenior configSenior = MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
                    // All existing EnvioRep rows for this REP are deleted first, so the single "M"
                    // send inserted next replaces them.
                    this.envio.ExcluirEnvioREPPorREP(entRepAux.RepId);
                    envio.empregadorID = entRepAux.EmpregadorId;
                    envio.Rep = entRepAux.RepId;
                    envio.Cpf_responsavel = configSenior.CpfResponsavel;
                    envio.Enviado = false;
                    DefinirAcaoTemplate(envio, "M");
                    if (!this.envio.ExisteEnvioRep(envio))
                    {
                        this.envio.InserirEnvioREP(envio);
                    }
                    repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                    return;
                }
            }
            catch
            {
                // Any failure in this step is treated as a lost connection: the REP is reported
                // Offline and the machine returns to EstadoConectar.
                GerenciadorMeldaLix.getInstance().NotificarEvento(entRepAux, (byte)TipoEventoSenior.Offline);
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }
        }

        /// <summary>
        /// True when the current time of day falls inside any configured restriction window, bounds
        /// included. A window whose Inicio is later than its Final matches no time; a failure to
        /// read the windows gives false.
        /// </summary>
        private bool ContidoEmRestricao()
        {
            try
            {
                List<RestricoesEnvioTemplate> lstRestricoes = new RestricoesEnvioTemplateBI().Exibir();
                TimeSpan horaAtual = DateTime.Now.TimeOfDay;
                foreach (RestricoesEnvioTemplate restricao in lstRestricoes)
                {
                    if (horaAtual >= restricao.Inicio && horaAtual <= restricao.Final)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns true for the first configured time that is at or after the current hh:mm and
        /// later than the REP's last programmed send, and stores that time on the REP. Example:
        /// times 08:00 and 14:00, now 09:30, last 00:00 gives true and stores 14:00; at 09:31 the
        /// result is false.
        /// </summary>
        private bool HoraEnvioProgramado(RepUtilizado repDominio)
        {
            try
            {
                // Seconds are dropped so the comparison works at minute precision.
                TimeSpan tsAtual = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                List<HorarioEnvioTemplate> horarios = new HorarioEnvioTemplateBI().Exibir();
                foreach (HorarioEnvioTemplate horario in horarios)
                {
                    if (horario.Horario >= tsAtual && horario.Horario > repDominio.ultimoEnvioTemplateProgramado)
                    {
                        repDominio.ultimoEnvioTemplateProgramado = horario.Horario;
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Sets the template action and also forces TipoRegistro to Templates, so any send passed
        /// through here is typed as a template send.
        /// </summary>
        void DefinirAcaoTemplate(EnvioRep envio, string acao)
        {
            envio.AcaoTemplate = acao;
            envio.TipoRegistro = (int)TipoDadosEnvio.Templates;
        }
    }
}
