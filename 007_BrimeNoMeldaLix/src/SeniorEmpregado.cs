/*
 * Handles the two employee commands for a REP: one employee (M05_31) and a full employee list
 * (M05_32). Each command is turned into the repository's employee entities and stored. Both paths
 * run on worker threads that a static one-permit semaphore serialises, and the list path also
 * records its REP in listasEmProcessamento while it runs. An employee goes through
 * CarregarEmpregado (name, PIS, CPF), then CarregarCartao and CarregarCartaoPrincipal (card fields
 * per terminal type), then AtualizaEmpregado, which resolves duplicates, inserts or updates, links
 * the employee to the REP's group and stores templates. Results go back through
 * GerenciadorMeldaLix (Recebeu, Processou, NACK) and are written with SeniorLogs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrimeNo.IxvaTix;
using Tallania.Evento;
using TD = BrimeNo;
using DA = BrimeNo.GerenciadorRep.Bi.Dominio;
using Tallania.Entidades;
using System.Threading;
using BrimeNo.IxvaTix.Properties;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using System.Text.RegularExpressions;
using Empregado = BrimeNo.GerenciadorRep.Bi.Entidade.Empregado;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;

namespace BrimeNo.MeldaLix
{
    public class SeniorEmpregado
    {
        /// <summary>
        /// Static with a single permit, so across all instances in the process only one list or
        /// single-employee worker stores data at a time. Both workers take it after acknowledging
        /// the message and give it back in finally only if WaitOne returned.
        /// </summary>
        private static Semaphore Pool = new Semaphore(1, 1);
        /// <summary>
        /// The REPs (RepId) whose employee list a worker of this process is storing now.
        /// </summary>
        private static List<int> listasEmProcessamento = new List<int>();
        /// <summary>
        /// Per-instance helpers; worker threads started by the same instance share these objects.
        /// </summary>
        private SeniorRep seniorRep = new SeniorRep();
        private SeniorManutencaoTemplate manutencaoTemplate = new SeniorManutencaoTemplate();

        #region Tratar comandos / Método principal de Entrada

        /// <summary>
        /// Runs AtualizarListaEmpregados on a new highest-priority thread and joins it, so this
        /// call returns only after the employee has been stored or NACKed. The catch here covers
        /// only creating, starting or joining the thread; failures inside the worker are handled by
        /// the worker itself.
        /// </summary>
        public void TratarAtualizacaoM05_31(AtualizaEmpregado e)
        {
            try
            {
                Thread threadCadastrarEmpregado = new Thread(AtualizarListaEmpregados);
                threadCadastrarEmpregado.Priority = ThreadPriority.Highest;
                threadCadastrarEmpregado.Start(e);
                threadCadastrarEmpregado.Join();
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_EMPREGADO + ex.Message);
                GerenciadorMeldaLix.getInstance().EnviarNack(0, "Erro ao Processar Mensagem", e.NumeroMensagem);
            }
        }

        // Aqui o SN interessa que os eventos abaixo sejam todos em paralelo para não dar time out
        public void TratarListaAtualizacaoM05_32(AtualizaListaCartoesEmpregado e)
        {
            try
            {
                // Unlike the single-employee path, the worker below is started and not joined, so
                // this method returns as soon as the list is handed off. The online state and
                // RecebendoComando decide whether the list is accepted at all.
                DA.RepBase rep = new DA.RepBase();
                RepBase res = rep.PesquisarRepPorIDSenior(e.Dispositivo);

                SeniorLogs.getInstance().GravarLog("Recebendo comando de lista de empregado", e.Dispositivo);
                // An offline REP gets a NACK and the list is dropped before anything is stored.
                if (res.Online == (int)SituacaoRep.Offline)
                {
                    SeniorLogs.getInstance().GravarLog("Equipamento Offline, não trata lista.", e.Dispositivo);
                    GerenciadorMeldaLix.getInstance().EnviarNack(0, "Dispositivo off-line!", e.NumeroMensagem);
                }
                else
                {
                    bool ocupado = false;
                    // Only the boolean result is used; ocupado is passed by ref but not read
                    // afterwards. A false result sends the message to NaoProcessou rather than a
                    // NACK.
                    if (GerenciadorMeldaLix.getInstance().RecebendoComando(res.RepId, ref ocupado))
                    {
                        Thread threadInserirListaEmpregado = new Thread(InserirListaEmpregados);
                        threadInserirListaEmpregado.Priority = ThreadPriority.AboveNormal;
                        threadInserirListaEmpregado.Start(e);
                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("Equipamento ocupado para tratar lista.", e.Dispositivo);
                        GerenciadorMeldaLix.getInstance().NaoProcessou(e.NumeroMensagem, "O equipamento não está configurado corretamente, ou; não está online no Driver.");
                    }

                }
            }
            catch (Exception exp)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_LISTA_CARTOES + exp.Message);
                GerenciadorMeldaLix.getInstance().EnviarNack(0, "Erro ao processar mensagens", e.NumeroMensagem);
            }
        }
        /// <summary>
        /// Maps a card technology to a field name string; any value outside the three known
        /// technologies falls back to the bar-code field, so 99 gives "NumeroBarras".
        /// </summary>
        private string DefinirCampoCartao(int tecnologia)
        {
            switch (tecnologia)
            {
                case (int)TecnologiaCartao.barras:
                    return "NumeroBarras";
                case (int)TecnologiaCartao.proximidade:
                    return "NumeroProx";
                case (int)TecnologiaCartao.smart:
                    return "Numero";
                default:
                    return "NumeroBarras";
            }
        }
        #endregion

        /// <summary>
        /// Whether a worker of this process is storing an employee list for the REP now.
        /// </summary>
        public static bool ListaEmProcessamento(int repId)
        {
            // Locks the list itself, the same object InserirListaEmpregados locks when adding and
            // removing, so the check never sees a half-done change.
            lock (listasEmProcessamento)
            {
                return listasEmProcessamento.Contains(repId);
            }
        }

        /// <summary>
        /// A list of the REP was cut off (for example by a restart): the notice goes to the REP's
        /// log and the communication log and, with ressincronizar, the REP is marked not
        /// synchronised and not updated, so it gets its full configuration and employees again.
        /// </summary>
        public static void AvisarListaInterrompida(int repId, int repIdSenior, string motivo, bool ressincronizar)
        {
            try
            {
                string aviso = "Lista de empregados interrompida no RepId " + repId + ": " + motivo;
                // The REP's own log is written only for a positive repIdSenior; the communication
                // log always gets the notice.
                if (repIdSenior > 0)
                    SeniorLogs.getInstance().GravarLog(aviso, repIdSenior);
                SeniorLogs.getInstance().GravarLog("comunic", aviso);
                if (ressincronizar)
                {
                    // Only RepId is set on the entity; both updates are issued with it, the
                    // synchronisation state first.
                    BrimeNo.GerenciadorRep.Bi.Entidade.TipoTerminal situacao = new BrimeNo.GerenciadorRep.Bi.Entidade.TipoTerminal();
                    situacao.RepId = repId;
                    DA.TipoTerminal tipoTerminal = new DA.TipoTerminal();
                    tipoTerminal.AtualizarRepSincronizacao(situacao);
                    tipoTerminal.AtualizarRep(situacao);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a caller reporting an interruption is
                // never stopped by this notice.
                SeniorLogs.getInstance().GravarLog("exception", "AvisarListaInterrompida: " + ex.Message);
            }
        }

        #region Eventos Assíncronos
        /// <summary>
        /// Worker for a full list. It clears what is stored for the REP's group, stores each
        /// employee in turn, then reports the message as processed and asks for a REP update.
        /// repIdLista and aguardou are declared outside the try so the finally can undo exactly the
        /// bookkeeping done so far.
        /// </summary>
        private void InserirListaEmpregados(Object objeto)
        {
            int repIdLista = 0;
            bool aguardou = false;
            try
            {
                AtualizaListaCartoesEmpregado e = (AtualizaListaCartoesEmpregado)objeto;
                // Receipt is acknowledged before waiting on Pool, so a list queued behind another
                // worker is already marked received.
                GerenciadorMeldaLix.getInstance().Recebeu(e.NumeroMensagem);

                // WaitOne has no timeout: this thread blocks until the running worker releases the
                // permit.
                aguardou = Pool.WaitOne();

                SeniorLogs.getInstance().GravarLog("Iniciando tratamento de lista.", e.Dispositivo);
                DA.Empregado domEmpregado = new DA.Empregado();
                DA.RepBase rep = new DA.RepBase();
                RepBase entRep = rep.PesquisarRepPorIDSenior(e.Dispositivo);
                repIdLista = entRep.RepId;
                // Registered before the group is cleared, so ListaEmProcessamento reports the REP
                // for the whole replacement, including the clear itself.
                lock (listasEmProcessamento)
                {
                    listasEmProcessamento.Add(repIdLista);
                }
                new BrimeNo.GerenciadorRep.Da.RepBase().MarcarProcessandoListaSenior(repIdLista, true);
                // Called once with the REP's group before any employee is written, so whatever it
                // removes for the group is gone before the list's employees are stored again.
                domEmpregado.ExcluirEmpregadoTemplateGrupo(entRep.grupoId);

                int inseriu = 0;
                int contRejeitado = 0;
                // Each employee has its own try, so a bad entry is logged and skipped while the
                // rest of the list continues; an entry that throws counts neither as inserted nor
                // as rejected.
                for (int i = 0; i < e.ListaEmpregado.Count; i++)
                {
                    try
                    {                                          
                        // A 2 ms pause per employee: a list of 1000 employees spends at least 2
                        // seconds sleeping.
                        System.Threading.Thread.Sleep(2);
                        // Left-padded to 12 characters, so " 1234567890 " becomes "001234567890";
                        // a longer value is not cut.
                        string pis = e.ListaEmpregado[i].Pis.Trim().PadLeft(12, '0');
                        SeniorLogs.getInstance().GravarLog("Verificando Empregado: " + e.ListaEmpregado[i].Nome, e.Dispositivo);

                        // Accepted when the last 11 characters pass Utils.IsPis, or else when the
                        // value parses to a 12-digit number, which needs a non-zero first digit;
                        // "812345678904" passes that way. A non-numeric PIS that fails IsPis makes
                        // Convert.ToInt64 throw into the per-employee catch.
                        if ((Utils.IsPis(pis.Substring(1, 11))) ||
                            (Convert.ToInt64(pis).ToString().Length == 12))
                        {
                            if (!e.ListaEmpregado[i].Nome.Equals(""))
                            {
                                // The padded PIS is written back so CarregarEmpregado reads the
                                // 12-character form.
                                e.ListaEmpregado[i].Pis = pis;
                                Empregado entEmpregado = new Empregado();
                                CarregarEmpregado(e.ListaEmpregado[i], entEmpregado, entRep);
                                // The lookup's result replaces entEmpregado; the cards are loaded
                                // after it, so the message's card numbers override what it
                                // returned.
                                entEmpregado = domEmpregado.PesquisarEmpregadoPorPersonIdSenior(entEmpregado);
                                CarregarCartao(e.ListaEmpregado[i], entEmpregado);
                                CarregarCartaoPrincipal(entEmpregado, entRep);
                                List<TemplatesBio> nlTemplates = new List<TemplatesBio>();
                                List<UsuarioBio> nlUsuarios = new List<UsuarioBio>();
                                // Fills nlTemplates and nlUsuarios from entry i of the message,
                                // for AtualizaEmpregado and the send step below.
                                manutencaoTemplate.MontarListaTemplates(e, entRep, i, entEmpregado, nlTemplates, nlUsuarios);

                                // False counts as rejected; true counts as inserted, whether the
                                // employee was new or updated.
                                if (AtualizaEmpregado(e.Dispositivo, entRep, nlTemplates, nlUsuarios, entEmpregado, domEmpregado))
                                {
                                    inseriu++;
                                }
                                else
                                {
                                    contRejeitado++;
                                    SeniorLogs.getInstance().GravarLog("Rejeitado - Empregado: " + pis + " - " +
                                    e.ListaEmpregado[i].Nome, e.Dispositivo);
                                }

                                SeniorLogs.getInstance().GravarLog($"Envia Biometrias: {nlUsuarios.Count}", e.Dispositivo);

                                // Runs after AtualizaEmpregado whatever its result.
                                manutencaoTemplate.InserirTemplatesEnvio(entRep, nlUsuarios, entEmpregado);
                            }
                            else
                            {
                                contRejeitado++;
                                SeniorLogs.getInstance().GravarLog("Rejeitado - Empregado: " + pis + " - " +
                                e.ListaEmpregado[i].Nome, e.Dispositivo);
                            }
                        }
                        else
                        {
                            contRejeitado++;
                            SeniorLogs.getInstance().GravarLog("Rejeitado - Empregado: " + pis + " - " +
                            e.ListaEmpregado[i].Nome, e.Dispositivo);
                        }

                    }
                    catch (Exception excp)
                    {
                        string msg = ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_EMPREGADO + excp.Message;
                        SeniorLogs.getInstance().GravarLog("exception", msg);
                        SeniorLogs.getInstance().GravarLog(msg, e.Dispositivo);
                    }
                }
                SeniorLogs.getInstance().GravarLog(string.Format("Foram inseridos {0} empregados na base de dados ", inseriu), e.Dispositivo);
                SeniorLogs.getInstance().GravarLog(string.Format("Foram rejeitados {0} empregados na base de dados ", contRejeitado), e.Dispositivo);
                // Reached only when the loop finished. An exception outside the per-employee try
                // skips Processou, AtualizarEmpregado, SolicitarAtualizacaoRep and
                // ListaProcessada, and the message is left received without Processou or a NACK.
                GerenciadorMeldaLix.getInstance().Processou(e.NumeroMensagem);
                GerenciadorMeldaLix.getInstance().AtualizarEmpregado(entRep.RepId);
                seniorRep.SolicitarAtualizacaoRep(entRep);
                GerenciadorMeldaLix.getInstance().ListaProcessada(entRep.RepId);
                SeniorLogs.getInstance().GravarLog("Terminou lista de empregados.", e.Dispositivo);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_EMPREGADO + ex.Message);
            }
            finally
            {
                // If the failure came before the REP lookup, repIdLista is still 0 and Remove
                // finds nothing unless a 0 was listed.
                lock (listasEmProcessamento)
                {
                    listasEmProcessamento.Remove(repIdLista);
                }
                // Released even when the list throws, so later commands are not blocked, but only
                // when WaitOne was reached: a cast or Recebeu that throws took no permit.
                if (aguardou)
                {
                    Pool.Release();
                }
            }
        }

        /// <summary>
        /// Worker for a single employee command. It validates PIS and name, loads the employee,
        /// then by Operacao inserts or updates, removes cards, or removes the person, and answers
        /// with Processou or a NACK.
        /// </summary>
        private void AtualizarListaEmpregados(Object objeto)
        {
            // The cast happens before the try so the catch can use e for its NACK.
            AtualizaEmpregado e = (AtualizaEmpregado)objeto;
            bool aguardou = false;
            
            try
            {
                GerenciadorMeldaLix.getInstance().Recebeu(e.NumeroMensagem);

                // Taken after Recebeu, so the receipt goes out even while another worker holds the
                // permit.
                aguardou = Pool.WaitOne();

                // Same 12-character padding as in the list worker.
                e.Empregado.Pis = e.Empregado.Pis.Trim().PadLeft(12, '0');

                RecebemosEmpregado(e); // método que printa no log que foi recebido um empregado no driver

                // Same PIS rule as the list worker; a non-numeric PIS that fails IsPis throws into
                // the catch below. Both failing branches send the same NACK text.
                if ((Utils.IsPis(e.Empregado.Pis.Substring(1, 11))) ||
                    (Convert.ToInt64(e.Empregado.Pis).ToString().Length == 12))
                {
                    if (!e.Empregado.Nome.Equals(""))
                    {
                        DA.RepBase rep = new DA.RepBase();
                        RepBase entRep = rep.PesquisarRepPorIDSenior(e.Dispositivo);

                        bool ocupado = false;
                        // The boolean result and ocupado are ignored; unlike the list path, a
                        // false result does not stop this update.
                        GerenciadorMeldaLix.getInstance().RecebendoComando(entRep.RepId, ref ocupado);

                        GerenciadorMeldaLix.getInstance().Recebeu(e.NumeroMensagem);

                        Empregado entEmpregado = new Empregado();
                        DA.Empregado domEmpregado = new DA.Empregado();

                        List<TemplatesBio> nlTemplates = new List<TemplatesBio>();
                        List<UsuarioBio> nlUsuarios = new List<UsuarioBio>();

                        CarregarEmpregado(e.Empregado, entEmpregado, entRep);
                        // As in the list worker, the lookup result replaces entEmpregado before
                        // the message's cards are applied.
                        entEmpregado = domEmpregado.PesquisarEmpregadoPorPersonIdSenior(entEmpregado);
                        CarregarCartao(e.Empregado, entEmpregado);
                        CarregarCartaoPrincipal(entEmpregado, entRep);

                        // verifica se recebeu status que precisa excluir templates do empregado do leitor
                        if (e.Empregado.StatusBio == 2)
                        {
                            // The template removal is built for all of the message's cards before
                            // the operation below, so it also happens when the operation is an
                            // insert.
                            manutencaoTemplate.MontarExclusaoTemplatePorEmpregado(entRep, entEmpregado, e.Empregado.Cartao);
                        }

                        // insere nas listas templates e na lista de envio
                        if (e.Operacao == 0)
                        {
                            manutencaoTemplate.ProcessoInsercaoBiometrica(e, entRep, entEmpregado, nlTemplates, nlUsuarios);

                            // Each incoming card is zeroed on any other holder before the save
                            // below.
                            TratarCartaoDuplicadoAtualizacao(entRep, entEmpregado, e.Empregado.Cartao);
                            // The boolean result is not checked; the answer to the message depends
                            // only on the REP's online state below.
                            AtualizaEmpregado(e.Dispositivo, entRep, nlTemplates, nlUsuarios, entEmpregado, domEmpregado);
                            manutencaoTemplate.InserirTemplatesEnvio(entRep, nlUsuarios, entEmpregado);
                        }
                        else if (e.Operacao == 1)
                        {
                            // Operacao 1 removes each of the message's cards from the employee;
                            // any value other than 0 and 1 removes the person.
                            ProcessoExclusaoEmpregado(e, entRep, entEmpregado, domEmpregado);
                        }
                        else
                        {
                            ExcluirPessoa(entRep, entEmpregado);
                        }

                        // The REP update request and the manager notice are issued for all three
                        // operations.
                        seniorRep.SolicitarAtualizacaoRep(entRep);
                        GerenciadorMeldaLix.getInstance().AtualizarEmpregado(entRep.RepId);

                        // Online is the value read at the REP lookup above. When the REP was not
                        // online, the data is still stored but the message gets a NACK.
                        if (entRep.Online == (int)SituacaoRep.Online)
                        {
                            GerenciadorMeldaLix.getInstance().Processou(e.NumeroMensagem);
                        }
                        else
                        {
                            GerenciadorMeldaLix.getInstance().EnviarNack(0, "Dispositivo não responde", e.NumeroMensagem);
                        }
                    }
                    else
                    {
                        string msg = "Empregado não inserido PIS inválido ou nome em branco: ";
                        SeniorLogs.getInstance().GravarLog("exception", msg + e.Empregado.Pis);

                        GerenciadorMeldaLix.getInstance().EnviarNack(0, msg, e.NumeroMensagem);
                    }
                }
                else
                {
                    string msg = "Empregado não inserido PIS inválido ou nome em branco: ";
                    SeniorLogs.getInstance().GravarLog("exception", msg + e.Empregado.Pis);

                    GerenciadorMeldaLix.getInstance().EnviarNack(0, msg, e.NumeroMensagem);
                }
            }
            catch (Exception excp)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_EMPREGADO + excp.Message);

                GerenciadorMeldaLix.getInstance().EnviarNack(0, excp.Message, e.NumeroMensagem);
            }
            finally
            {
                // Released on every path that reached WaitOne, including the NACK paths and
                // exceptions.
                if (aguardou)
                {
                    Pool.Release();
                }
            }
        }

        /// <summary>
        /// Only writes the receipt log line; its own catch keeps a logging failure from stopping
        /// the update.
        /// </summary>
        private static void RecebemosEmpregado(AtualizaEmpregado e)
        {
            try
            {
                // Operacao values other than atualizar and excluirCartao are all logged as person
                // removal.
                string op = e.Operacao == (int)Operacao.atualizar ? "(Incluir ou Atualizar)" : (e.Operacao == (int)Operacao.excluirCartao ? "(Excluir cartão)" : "Excluir Pessoa");
                SeniorLogs.getInstance().GravarLog("Empregado recebido cadastro " + op + " empregado: PIS - " + e.Empregado.Pis + " - " + e.Empregado.Nome +
                                                                " - CPF: " + e.Empregado.CPFPessoa + " - IDPERSON: " + e.Empregado.Pessoa, e.Dispositivo);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("Empregado recebido cadastro empregado: PIS" + ex.Message, e.Dispositivo);
            }
        }

        /// <summary>
        /// Only a card that passes isCartaoWiegand and appears in the facial reader's card list
        /// leads to ExcluirFotoLeitorFacial; errors are logged and swallowed.
        /// </summary>
        private void criarProcessoExclusaoLeitorFacial(RepBase entRep,int idEmpregado, string cartao)
        {
            try
            {
                int idLeitorFacial = entRep.idLeitorFacialSenior;
                if (isCartaoWiegand(cartao))
                {

                    DA.CartaoEmpregado dom = new DA.CartaoEmpregado();
                    List<string> listaCartoes = dom.CartoesSenior(idLeitorFacial);
                    // Find on a string list returns null when nothing matches, so a card the
                    // reader does not have skips the removal.
                    if (listaCartoes.Find(a => a == cartao) != null)
                        dom.ExcluirFotoLeitorFacial(idLeitorFacial, idEmpregado, cartao);
                }
            }
            catch (Exception ex) {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message.ToString());
            }
        }

        /// <summary>
        /// Left-pads the card to 8 digits and splits it into two parts: the first 3 digits must be
        /// at most 255 and the last 5 at most 65535. "12345678" gives 123 and 45678 and passes,
        /// "30012345" fails on 300, and "1" becomes "00000001" and passes. Nine or more characters,
        /// unparsable parts or null all give false through the length check or the catch.
        /// </summary>
        private bool isCartaoWiegand(string cartao) {
            try
            {
                cartao = cartao.PadLeft(8, '0');
                if (cartao.Length >= 9 || int.Parse(cartao.Substring(0, 3)) > 0xFF || int.Parse(cartao.Substring(3, 5)) > 0xFFFF) return false;
                else return true;
            }
            catch (Exception ex) {
                return false;
            }
        }

        /// <summary>
        /// Clears the card fields and EmpregadoId so that only the message's cards drive the
        /// lookup. A non-zero EmpregadoId from PesquisarEmpregadoPorPersonId_CartaoSenior means a
        /// match, which ExcluirEmpregado then removes.
        /// </summary>
        private void ProcessoExclusaoCartao(AtualizaEmpregado e, RepBase entRep, Empregado entEmpregado, DA.Empregado domEmpregado)
        {
            entEmpregado.CartaoProx = 0;
            entEmpregado.CartaoBarras = 0;
            entEmpregado.Cartao = 0;
            entEmpregado.EmpregadoId = 0;

            CarregarCartao(e.Empregado, entEmpregado);
            entEmpregado = domEmpregado.PesquisarEmpregadoPorPersonId_CartaoSenior(entEmpregado);

            if (entEmpregado.EmpregadoId != 0)
            {
                ExcluirEmpregado(entRep, entEmpregado, e.Empregado.Cartao);
            }
        }

        /// <summary>
        /// For each card in the message, the same number is placed in the bar-code, proximity and
        /// smart fields in turn, is removed for each technology, and then
        /// ExcluirEmpregadoZeradoSenior runs. The fields keep the last card's number afterwards. An
        /// empty card list does nothing, and a non-numeric number throws to the caller's catch,
        /// which sends a NACK.
        /// </summary>
        private void ProcessoExclusaoEmpregado(AtualizaEmpregado e, RepBase entRep, Empregado entEmpregado, DA.Empregado domEmpregado)
        {
            entEmpregado.CartaoProx = 0;
            entEmpregado.CartaoBarras = 0;
            entEmpregado.Cartao = 0;
            entEmpregado.EmpregadoId = 0;

            for (int k = 0; k < e.Empregado.Cartao.Count; k++)
            {
                entEmpregado.CartaoBarras = Convert.ToUInt64(e.Empregado.Cartao[k].NumeroCartao); // carrega o cartão do empregado do obj Senior
                domEmpregado.RemoverCartaoBarrasEmpSenior(entEmpregado);
                
                entEmpregado.CartaoProx = Convert.ToUInt64(e.Empregado.Cartao[k].NumeroCartao);
                domEmpregado.RemoverCartaoProxEmpSenior(entEmpregado);
                
                entEmpregado.Cartao = Convert.ToUInt64(e.Empregado.Cartao[k].NumeroCartao);
                domEmpregado.RemoverCartaoSmartEmpSenior(entEmpregado);

                domEmpregado.ExcluirEmpregadoZeradoSenior(entEmpregado);
            }
        }

        // Codigos que removem caracteres especiais
        public static bool RemoveCaracteresEspeciais(string str, out string strOut)
        {
            //Latin 1 Extended
            strOut = str;
            // Always returns true, so callers always take strOut. A null str makes
            // Encoding.GetBytes throw, which AtualizaEmpregado's catch turns into a false result.
            byte[] tmp = null;
            tmp = System.Text.Encoding.Default.GetBytes(str);

            for (int i = 0; i < tmp.Length; i++)
            {
                if (tmp[i] == 131) // ignora 
                    tmp[i] = 0;
            }
            str = System.Text.Encoding.Default.GetString(tmp);
            //---------------

            string noSymbols = Regex.Replace(str, @"[^-\ \w\.@-]^[\/]", string.Empty);
            // Substitui os símbolos de graus que estão na string, pois o Regex.Replace acima não consegue tratá-lo
            strOut = Regex.Replace(noSymbols, @"[°]", string.Empty);
            // Each accented Latin letter is replaced by the first character of its decomposed
            // (FormD) form, which is the base letter, so "João Conceição" becomes "Joao
            // Conceicao".
            strOut = Regex.Replace(strOut, @"[áàâãäéèêëíìîïóòôõöúùûüçÁÀÂÃÄÉÈÊËÍÌÎÏÓÒÔÕÖÚÙÛÜÇ]",
             m => m.Value.Normalize(NormalizationForm.FormD)[0].ToString(),
             RegexOptions.IgnoreCase);
            return true;
        }

        /// <summary>
        /// The PIS, CPF and card checks run before any save. PisDuplicado and CpfDuplicado pass
        /// entEmpregado to their lookups, and EmpregadoId is read afterwards to choose between
        /// update and insert. Returns true on a successful insert and on any update, and false on a
        /// failed insert, empty names or any exception.
        /// </summary>
        public bool AtualizaEmpregado(int dispositivo, RepBase entRep, List<TemplatesBio> lstTemplates, List<UsuarioBio> lstUsuarios, Empregado entEmpregado, DA.Empregado domEmpregado)
        {
            bool retorno = false;
            string strOut = string.Empty;
            try
            {
                PisDuplicado(entEmpregado, domEmpregado, dispositivo);
                CpfDuplicado(entEmpregado, domEmpregado, dispositivo);
                CartaoDuplicado(entEmpregado, domEmpregado, dispositivo);
                seniorRep.ValidarEmpregador(entEmpregado);

                //limpeza do nome do empregado
                if (RemoveCaracteresEspeciais(entEmpregado.Nome, out strOut))
                {
                    entEmpregado.Nome = strOut;
                }
                //limpeza do nome de exibição do empregado
                if (RemoveCaracteresEspeciais(entEmpregado.NomeExibicao, out strOut))
                {
                    entEmpregado.NomeExibicao = strOut;
                }

                // Nome is checked after trimming trailing spaces. NomeExibicao from
                // CarregarEmpregado is padded to 12 characters, so in that flow it is not empty.
                if (!entEmpregado.Nome.TrimEnd().Equals("") && !(entEmpregado.NomeExibicao.Equals("")))
                {
                    SeniorLogs.getInstance().GravarLog("Preparando cadastro empregado: PIS - " + entEmpregado.Pis + " - " + entEmpregado.Nome + " - CPF: " + entEmpregado.Cpf + " - IDPERSON: " + entEmpregado.PersonId, dispositivo);

                    if (entEmpregado.EmpregadoId != 0)
                    {
                        retorno = SalvaAtualizacao(dispositivo, entEmpregado, domEmpregado);
                    }
                    else
                    {
                        // A positive id means the insert succeeded; the log line then flags a PIS
                        // or CPF made of zeros.
                        int empregadoID = domEmpregado.InserirEmpregadoPorEmpregadorSenior(entEmpregado);
                        if (empregadoID > 0)
                        {
                            if (entEmpregado.Pis == "00000000000")
                            {
                                SeniorLogs.getInstance().GravarLog("!!!Empregado inserido SEM PIS - " +
                                                                          entEmpregado.Nome + " - PIS: " + entEmpregado.Pis + "", dispositivo);
                            }
                            else if (entEmpregado.Cpf == "00000000000")
                            {
                                SeniorLogs.getInstance().GravarLog("!!!Empregado inserido SEM CPF - " +
                                                                          entEmpregado.Nome + " - CPF: " + entEmpregado.Cpf + "", dispositivo);
                            }
                            else
                            {
                                SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_INSERIR_EMPREGADO +
                                                                          entEmpregado.Nome, dispositivo);
                            }
                            retorno = true;
                        }
                        else
                        {
                            string msg = ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_EMPREGADO + entEmpregado.Pis + " - " + entEmpregado.Nome;
                            SeniorLogs.getInstance().GravarLog("exception", msg);
                            SeniorLogs.getInstance().GravarLog(msg, dispositivo);
                        }
                    }
                    // Group linking and template storage run for every employee with names, even
                    // when the insert returned no id.
                    VinculaEmpregadoPermissao(entRep, entEmpregado, dispositivo);
                    manutencaoTemplate.InserirTemplates(entRep, lstTemplates, lstUsuarios, entEmpregado);
                }
                else
                {
                    string msg = "Empregado de Pis " + entEmpregado.Pis + " está com o nome vazio. Por favor, verifique no sistema da Senior";
                    SeniorLogs.getInstance().GravarLog("exception", msg);
                    SeniorLogs.getInstance().GravarLog(msg, dispositivo);
                }
                return retorno;
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", "AtualizaEmpregado - " + e.Message);
                SeniorLogs.getInstance().GravarLog(e.Message, "AtualizaEmpregado - " + dispositivo);
                return false;
            }
        }

        /// <summary>
        /// For each card in listaCartao, the template removal is built from the whole list, the
        /// employee is removed from this REP's group and from inactive groups, and
        /// ExclusaoSemgGrupo then either deletes the employee or zeroes that card. An empty list
        /// removes nothing.
        /// </summary>
        public void ExcluirEmpregado(RepBase entRep, Empregado entEmpregado, List<Cartao> listaCartao)
        {
            DA.Empregado domEmpregado = new DA.Empregado();
            GrupoRepXempregados grupoEmpregado = new GrupoRepXempregados();
            grupoEmpregado.grupoID = entRep.grupoId;
            grupoEmpregado.empregadoId = entEmpregado.EmpregadoId;

            foreach (Cartao cartao in listaCartao)
            {
                manutencaoTemplate.MontarExclusaoTemplatePorEmpregado(entRep, entEmpregado, listaCartao);
                TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoDoGrupo(grupoEmpregado);
                TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoDoGrupoRepInativo(grupoEmpregado.empregadoId);
                ExclusaoSemgGrupo(entRep, entEmpregado, domEmpregado, grupoEmpregado, cartao);
            }
        }

        private void ExclusaoSemgGrupo(RepBase entRep, Empregado entEmpregado, DA.Empregado domEmpregado, GrupoRepXempregados grupoEmpregado, Cartao cartao)
        {
            // A result below 1 is taken as the employee still belonging to other equipment, so
            // only this card of this technology is zeroed; otherwise the employee was deleted.
            if (TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoSemGrupoSenior(grupoEmpregado.empregadoId) < 1)
            {
                SeniorLogs.getInstance().GravarLog(entEmpregado.Pis + " - " + entEmpregado.Nome + " esta em outros equipamentos, zerado cartao.", entRep.RepIdSenior);
                domEmpregado.ZerarCartaoTecnologiaEmpregadoSenior(entEmpregado, cartao.NumeroCartao, cartao.Tecnologia);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog(entEmpregado.Pis + " - " + entEmpregado.Nome + " nao estava em outros equipamentos, empregado excluido.", entRep.RepIdSenior);
            }
        }

        /// <summary>
        /// Same group removals as ExcluirEmpregado but with no template or per-card handling. The
        /// employee is deleted only if no group remains, and that result is not checked.
        /// </summary>
        public void ExcluirPessoa(RepBase entRep, Empregado entEmpregado)
        {
            DA.Empregado domEmpregado = new DA.Empregado();
            GrupoRepXempregados grupoEmpregado = new GrupoRepXempregados();
            grupoEmpregado.grupoID = entRep.grupoId;
            grupoEmpregado.empregadoId = entEmpregado.EmpregadoId;

            TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoDoGrupo(grupoEmpregado);
            TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoDoGrupoRepInativo(grupoEmpregado.empregadoId);
            TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoSemGrupoSenior(grupoEmpregado.empregadoId);
        }

        #endregion
        #region Carrega Empregado
        /// <summary>
        /// Weights run from the second-to-last character leftwards, alternating 2 and 1, and a
        /// two-digit product is reduced by 9. The digit is 11 minus the sum mod 11, or 0 when that
        /// comes to 10 or 11; the last character of input carries no weight. For "81234567890" the
        /// products from index 9 down are 9,8,5,6,1,4,6,2,2,8, sum 51, 51 mod 11 = 7, giving 4. A
        /// non-digit makes int.Parse throw.
        /// </summary>
        int CalcularDigitoVerificador(String input)
        {
            int digit = 0;
            int w = 2;
            for (int i = input.Length - 2; i >= 0; i--)
            {
                int product = (int.Parse(input[i].ToString()) * w);
                if (product > 9)
                {
                    product = product - 9;
                }
                digit = digit + product;
                w = (w % 2) + 1;
            }
            int remainder = digit % 11;
            int d = 11 - remainder;
            if (d < 10)
            {
                return d;
            }
            else
            {
                return 0;
            }
        }

        // CARREGAR EMPREGADO enviar  <Empregado empregadoSenior, Empregado entEmpregado, RepBase entRep>
        public BrimeNo.GerenciadorRep.Bi.Entidade.Empregado CarregarEmpregado(Tallania.Entidades.Empregado empregadoSenior, BrimeNo.GerenciadorRep.Bi.Entidade.Empregado entEmpregado, RepBase entRep)
        {
            entEmpregado.PersonId = empregadoSenior.Pessoa.Trim();
            // Nome is trimmed and cut to 52 characters. NomeExibicao below is built from the
            // untrimmed name, padded or cut to exactly 12, so "Maria da Silva" gives "Maria da
            // Sil".
            entEmpregado.Nome = empregadoSenior.Nome.Trim().Length > 52 ? empregadoSenior.Nome.Trim().Substring(0, 52) : empregadoSenior.Nome.Trim();
            entEmpregado.Pis = empregadoSenior.Pis.Trim().Replace(".", "").Replace("-", "");
            entEmpregado.NomeExibicao = empregadoSenior.Nome.PadRight(12, ' ').Substring(0, 12);
            entEmpregado.EmpregadorId = entRep.EmpregadorId;
            entEmpregado.AcaoImportacao = 0;
            // A CPF is derived from the PIS only when the PIS is 12 characters starting with 8.
            // Otherwise the message's CPFPessoa is normalised to 11 digits: "000123" becomes
            // "00000000123", and an all-zero value becomes eleven zeros.
            entEmpregado.Cpf = formarCPF(empregadoSenior.Pis.Trim().Replace(".", "").Replace("-", ""));
            if (entEmpregado.Cpf.Equals(""))
                entEmpregado.Cpf = empregadoSenior.CPFPessoa.TrimStart('0').PadLeft(11, '0');

            // With an empty PIS and a CPF, a PIS is built as 8, then the first 10 CPF digits, then
            // a check digit. CPF "12345678909" gives "81234567890" and then "812345678904", and
            // formarCPF turns that PIS back into "12345678909".
            if ((entEmpregado.Pis.Equals("")) && (!(entEmpregado.Cpf.Equals(""))))
            {
                entEmpregado.Pis = "8" + entEmpregado.Cpf.Substring(0, 10);
                entEmpregado.Pis = entEmpregado.Pis + CalcularDigitoVerificador(entEmpregado.Pis).ToString();
            }

            entEmpregado.Senha = entRep.SenhaEmpregado;
            entEmpregado.VerificaBiometria = (empregadoSenior.VerificacaoBio == (int)ConfiguracaoBio.bioSistema) ? true : false;
            entEmpregado.EmpregadorId = entRep.EmpregadorId;

            return entEmpregado;
        }


        /// <summary>
        /// String para calcular o CPF, condicio de existência: PIS = 8CPF-DV
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private string formarCPF(string p)
        {
            try
            {
                // Any other length or first digit gives an empty string, and so does a null input
                // through the catch. Characters 2 to 10 feed calculaDv, so "812345678904" uses
                // "123456789" and returns "12345678909".
                if ((p.Length == 12) && (p.Substring(0, 1).Equals("8")))
                {
                    return calculaDv(p.Substring(1, 9));
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Appends two mod-11 check digits to exactly 9 digits. The first uses weights 10 down to
        /// 2; the second covers all 10 digits with weights 11 down to 2; a remainder of 10 becomes
        /// 0. For "123456789" the first sum is 210 and 2100 mod 11 = 10, so dv1 is 0; the second
        /// sum is 255 and 2550 mod 11 = 9, giving "12345678909".
        /// </summary>
        static string calculaDv(string digitos)
        {
            if (digitos.Length != 9)
            {
                throw new ArgumentException("A entrada deve conter exatamente 9 dígitos.");
            }

            // Cálculo do primeiro dígito verificador
            int soma = 0;
            for (int i = 0; i < 9; i++)
            {
                soma += (int)char.GetNumericValue(digitos[i]) * (10 - i);
            }
            int resto = soma * 10 % 11;
            int dv1 = resto == 10 ? 0 : resto;
            digitos += dv1.ToString(); // Concatena o primeiro dígito verificador com a entrada original
                                       // Cálculo do segundo dígito verificador
            soma = 0;
            for (int i = 0; i < 10; i++)
            {
                soma += (int)char.GetNumericValue(digitos[i]) * (11 - i);
            }
            resto = soma * 10 % 11;
            int dv2 = resto == 10 ? 0 : resto;
            digitos += dv2.ToString(); // Concatena o segundo dígito verificador com a string atual
            
            return digitos;
        }

        /// <summary>
        /// When several cards share a technology the last one wins, and proximity and smart both
        /// set Cartao and CartaoProx. A field with no card of its technology keeps the entity's
        /// current value until CarregarCartaoVazio fills zeros. A non-numeric or negative number
        /// makes Convert.ToUInt64 throw.
        /// </summary>
        public void CarregarCartao(Tallania.Entidades.Empregado empregado, BrimeNo.GerenciadorRep.Bi.Entidade.Empregado entEmpregado)
        {
            for (int i = 0; i < empregado.Cartao.Count; i++)
            {
                switch (empregado.Cartao[i].Tecnologia)
                {
                    case (int)TecnologiaCartao.barras:
                        entEmpregado.CartaoBarras = Convert.ToUInt64(empregado.Cartao[i].NumeroCartao);
                        break;
                    case (int)TecnologiaCartao.proximidade:
                        entEmpregado.Cartao = Convert.ToUInt64(empregado.Cartao[i].NumeroCartao);
                        entEmpregado.CartaoProx = Convert.ToUInt64(empregado.Cartao[i].NumeroCartao);
                        break;
                    case (int)TecnologiaCartao.smart:
                        entEmpregado.Cartao = Convert.ToUInt64(empregado.Cartao[i].NumeroCartao);
                        entEmpregado.CartaoProx = Convert.ToUInt64(empregado.Cartao[i].NumeroCartao);
                        break;
                    default:
                        break;
                }
            }

            CarregarCartaoVazio(entEmpregado);
        }

        /// <summary>
        /// Fills each zero card field from the others in a fixed order, then copies the bar-code
        /// number to Teclado. With only a smart card 555, Barras takes Prox and all three end as
        /// 555; with no cards all stay 0.
        /// </summary>
        private static void CarregarCartaoVazio(BrimeNo.GerenciadorRep.Bi.Entidade.Empregado entEmpregado)
        {
            if (entEmpregado.CartaoBarras == 0)
                entEmpregado.CartaoBarras = entEmpregado.CartaoProx != 0 ? entEmpregado.CartaoProx : entEmpregado.Cartao;

            if (entEmpregado.CartaoProx == 0)
                entEmpregado.CartaoProx = entEmpregado.CartaoBarras != 0 ? entEmpregado.CartaoBarras : entEmpregado.Cartao;

            if (entEmpregado.Cartao == 0)
                entEmpregado.Cartao = entEmpregado.CartaoBarras != 0 ? entEmpregado.CartaoBarras : entEmpregado.CartaoProx;

            entEmpregado.Teclado = entEmpregado.CartaoBarras;
        }

        /// <summary>
        /// Chooses the main card by terminal type. A bar-code terminal uses the bar-code number as
        /// Cartao; a proximity terminal uses the proximity number for both Cartao and Teclado; any
        /// other keeps Cartao and sets Teclado from the bar-code number. It reads the fields that
        /// CarregarCartao filled, so it runs after it.
        /// </summary>
        public void CarregarCartaoPrincipal(BrimeNo.GerenciadorRep.Bi.Entidade.Empregado entEmpregado, RepBase rep)
        {
            if (SeniorTerminal.getInstance().RepBarras(rep.TerminalId))
            {
                entEmpregado.Cartao = entEmpregado.CartaoBarras;
            }
            else if (SeniorTerminal.getInstance().RepProx(rep.TerminalId))
            {
                entEmpregado.Teclado = entEmpregado.CartaoProx;
                entEmpregado.Cartao = entEmpregado.CartaoProx;
            }
            else
            {
                entEmpregado.Teclado = entEmpregado.CartaoBarras;
            }
        }
        #endregion

        #region métodos gerais
        private void VinculaEmpregadoPermissao(RepBase entRep, Empregado entEmpregado, int dispositivoId)
        {
            GrupoRepXempregados entGrupoEmpregado = new GrupoRepXempregados();
            entGrupoEmpregado.grupoID = entRep.grupoId;
            entGrupoEmpregado.empregadoId = entEmpregado.EmpregadoId;
            // The existing link for this group and employee is deleted and then inserted again, so
            // each save ends with a newly inserted link.
            TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoDoGrupo(entGrupoEmpregado);
            TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.InserirGrupoRep(entGrupoEmpregado);
        }


        private bool SalvaAtualizacao(int dispositivo, Empregado entEmpregado, DA.Empregado domEmpregado)
        {
            // The affected row count only chooses the log line: 1 is a normal update, more than 1
            // is flagged, and 0 is logged as not updated. True is returned in all three cases.
            int executeUpdate = domEmpregado.AtualizarEmpregadoSenior(entEmpregado);

            if (executeUpdate == 1)
            {
                SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_ATUALIZAR_EMPREGADO + entEmpregado.Nome, dispositivo);
            }
            else if (executeUpdate > 1)
            {
                SeniorLogs.getInstance().GravarLog("Mais de um registro de empregado atualizado, verificar existencia de TRIGGER!", dispositivo);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog("Empregado não atualizado:" + entEmpregado.Nome, dispositivo);
            }
            return true;
        }


        private void PisDuplicado(Empregado entEmpregado, DA.Empregado domEmpregado, int dispositivo)
        {
            // When the PIS is already in use, the employee is looked up by PIS with entEmpregado
            // passed in; the lookup's return value is not used.
            if (domEmpregado.PisUtilizado(entEmpregado))
            {
                domEmpregado.PesquisarEmpregadoPorPis(entEmpregado);
                entEmpregado.EmpregadoId = entEmpregado.EmpregadoId;
            }
        }

        private void CpfDuplicado(Empregado entEmpregado, DA.Empregado domEmpregado, int dispositivo)
        {
            // Same pattern as PisDuplicado, keyed on the CPF.
            if (domEmpregado.CpfUtilizado(entEmpregado))
            {
                domEmpregado.PesquisarEmpregadoPorCpf(entEmpregado);
                entEmpregado.EmpregadoId = entEmpregado.EmpregadoId;
            }
        }

        /// <summary>
        /// Keeps only the digits, walks the mask from the right over one '#' per digit, and writes
        /// the mask from that point. With "###.###.###-##", "12345678909" gives "123.456.789-09",
        /// "909" gives "9-09", and digits beyond the '#' count are dropped from the left.
        /// </summary>
        private string FormataCpf(string valor, string mascara)
        {
            StringBuilder dado = new StringBuilder();

            // remove caracteres nao numericos
            foreach (char c in valor)
            {
                if (char.IsNumber(c))
                    dado.Append(c);
            }

            int indMascara = mascara.Length;
            int indCpf = dado.Length;

            for (; indCpf > 0 && indMascara > 0; )
                if (mascara[--indMascara] == '#')
                    indCpf--;

            StringBuilder saida = new StringBuilder();
            for (; indMascara < mascara.Length; indMascara++)
                saida.Append((mascara[indMascara] == '#') ? dado[indCpf++] : mascara[indMascara]);


            return saida.ToString();
        }

        private void CartaoDuplicado(Empregado entEmpregado, DA.Empregado domEmpregado, int dispositivo)
        {
            // Before the card check, the employee with its current EmpregadoId is removed from
            // inactive groups and deleted when it has no group left.
            TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoDoGrupoRepInativo(entEmpregado.EmpregadoId);
            TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirEmpregadoSemGrupoSenior(entEmpregado.EmpregadoId);
            // When another employee holds the card, that holder's templates are deleted and it is
            // passed to ExcluirEmpregadoComPisExistente before this employee is saved.
            if (domEmpregado.CartaoUtilizado(entEmpregado))
            {
                BrimeNo.GerenciadorRep.Bi.Entidade.Empregado entEmpregadoExistente = domEmpregado.PesquisarEmpregadoPorCartao(entEmpregado);

                TD.GerenciadorRep.Bi.Dominio.GrupoRepXempregadoBI.ExcluirTemplatesDoEmpregado(entEmpregadoExistente);
                //zera um cartão existente em outro usuário para inserir o novo
                domEmpregado.ExcluirEmpregadoComPisExistente(entEmpregadoExistente);
                string msg = string.Format("O empregado {0}, código {1}, PIS {2}, está com o cartão do novo funcionário. Cartão sendo zerado.", entEmpregadoExistente.Nome, entEmpregadoExistente.PersonId, entEmpregadoExistente.Pis);
                SeniorLogs.getInstance().GravarLog(msg, dispositivo);
            }
        }


        /// <summary>
        /// For each card and technology in the message, a holder found by
        /// PesquisarEmpregadoPorCartaoTecnologia is recognised by a non-empty Pis and has just that
        /// card zeroed, while the holder's other cards stay. In the shown code it is called only on
        /// the single-employee insert path, before AtualizaEmpregado.
        /// </summary>
        private void TratarCartaoDuplicadoAtualizacao(RepBase entRep, Empregado entEmpregado, List<Cartao> listaCartao)
        {
            DA.Empregado domEmpregado = new DA.Empregado();
            SeniorLogs.getInstance().GravarLog("Verificar se existe cartao com outro funcionario.", entRep.RepIdSenior);
            foreach (Cartao cartao in listaCartao)
            {
                TD.GerenciadorRep.Bi.Entidade.Empregado entEmpregadoExistente = domEmpregado.PesquisarEmpregadoPorCartaoTecnologia(entEmpregado, cartao.NumeroCartao, cartao.Tecnologia);

                if (!string.IsNullOrEmpty(entEmpregadoExistente.Pis))
                {
                    domEmpregado.ZerarCartaoTecnologiaEmpregadoSenior(entEmpregadoExistente, cartao.NumeroCartao, cartao.Tecnologia);
                    string msg = string.Format("O empregado {0}, código {1}, PIS {2}, está com o cartão do novo funcionário. Cartão sendo zerado.", entEmpregadoExistente.Nome, entEmpregadoExistente.PersonId, entEmpregadoExistente.Pis);
                    SeniorLogs.getInstance().GravarLog(msg, entRep.RepIdSenior);
                }
            }
        }
        #endregion
    }
}
