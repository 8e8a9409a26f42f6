/*
 * Runs the task queue of each REP (a record-keeping terminal) held in Maquina.dicRepsDominio,
 * where each entry's TarefaAbstrata list treats index 0 as the current task.
 * CarregarListaDeTemplates takes the biometric user list from the head task and matches each user
 * to an employee by Id, then PIS, then CPF. Only after that list is fully built does it replace
 * the stored template mirror and mark the REP's send record as sent. ValidarEnvioTemplate clears
 * sent templates or reopens failed sends, and CancelarTarefaMuitoTempoParada cancels a head task
 * with no progress for more than 30 minutes. FinalizarTarefa removes only a head task that has
 * started, under a lock on the shared dictionary, and the notification handlers call it when a
 * matching config task reports success or failure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Management;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using System.Xml.Serialization;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.MeldaLix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public partial class Tarefas
    {
        #region Tela Importar Templates
        /// <summary>
        /// Each early exit logs and returns before anything is deleted, so the stored template
        /// mirror ("espelho") is kept unless a non-empty list of matched templates is ready to
        /// replace it.
        /// </summary>
        private void CarregarListaDeTemplates(NotificarParaUsuarioEventArgs e)
        {
            //setar repsenior, caso exista, para mandar centralizadamente ao SeniorLogs
            int RepId = e.RepId;

            try
            {
                // The checks short-circuit from left to right, so the indexer runs only after
                // ContainsKey succeeds and cannot throw KeyNotFoundException here.
                if (Maquina.dicRepsDominio == null || !Maquina.dicRepsDominio.ContainsKey(e.RepId) || Maquina.dicRepsDominio[e.RepId] == null)
                {
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] REP ausente em dicRepsDominio. Espelho preservado.", RepId);
                    return;
                }

                RepUtilizado repDominio = Maquina.dicRepsDominio[e.RepId];

                // A RepIdSenior of zero or less keeps the local id for logging; for example,
                // e.RepId 7 with RepIdSenior 0 logs under 7, and with RepIdSenior 42 it logs under
                // 42.
                if (repDominio.RepIdSenior > 0)
                {
                    RepId = repDominio.RepIdSenior;
                }

                Entidade.RepBase repA = repDominio.RepEnt;
                if (repA == null)
                {
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] RepEnt nulo. Espelho preservado.", RepId);
                    return;
                }

                Empregador empregadorAcesso = new Empregador();
                // The employer is used only for its EmpregadorId, which is stamped on every record
                // and shown in a log message; a null result stops the load.
                Entidade.Empregador emp = empregadorAcesso.PesquisarEmpregadorDeUmREP(e.RepId);
                if (emp == null)
                {
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] Empregador nao encontrado para o REP. Espelho preservado.", RepId);
                    return;
                }

                SortableBindingList<UsuarioBio> usuariosBioRetorno = null;

                //tarefa atual
                if (repDominio.TarefaAbstrata == null || repDominio.TarefaAbstrata.Count == 0)
                {
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] Nenhuma tarefa na fila. Espelho preservado.", RepId);
                    return;
                }

                // The head of the queue is the current task; the as-cast gives null when the
                // element is not a TarefaAbstrata.
                TarefaAbstrata repAtual = repDominio.TarefaAbstrata[0] as TarefaAbstrata;
                
                //RepPlus
                if (repA.TecnologiaBiometrica == 1)
                {
                    GerenciadorTemplatesBioRepPlusSagem tarefaRepPlusSagem = repAtual as GerenciadorTemplatesBioRepPlusSagem;
                    if (tarefaRepPlusSagem != null)
                    {
                        usuariosBioRetorno = tarefaRepPlusSagem.ListaUsuariosBio;
                    }
                }
                else if (MaquinaUtils.isRepPlus(repA.TerminalId))
                {
                    GerenciadorTemplatesBioRepPlus tarefaRepPlus = repAtual as GerenciadorTemplatesBioRepPlus;
                    if (tarefaRepPlus != null)
                    {
                        usuariosBioRetorno = tarefaRepPlus.ListaUsuariosBio;
                    }
                }
                else
                {
                    GerenciadorTemplatesBio tarefaRep = repAtual as GerenciadorTemplatesBio;
                    if (tarefaRep != null)
                    {
                        usuariosBioRetorno = tarefaRep.ListaUsuariosBio;
                    }
                }

                if (usuariosBioRetorno == null || usuariosBioRetorno.Count == 0)
                {
                    // The task's type name is logged so a type mismatch can be told apart from a
                    // task that returned an empty list.
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] Lista de usuarios BIO nula ou vazia (tarefa: " + (repAtual == null ? "null" : repAtual.GetType().Name) + "). Espelho preservado.", RepId);
                    return;
                }

                Empregado empregadoColeta = new Empregado();
                // Employees are searched by the REP's grupoId, not by the employer found above; a
                // null result is treated as an empty list.
                SortableBindingList<Entidade.Empregado> empregados = empregadoColeta.PesquisarEmpregadosPorEmpregadorSenior(repA.grupoId);
                if (empregados == null)
                {
                    empregados = new SortableBindingList<Entidade.Empregado>();
                }

                if (empregados.Count == 0)
                {
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] Nenhum empregado cadastrado para o empregador " + emp.EmpregadorId + ". Espelho preservado.", RepId);
                    return;
                }

                //indexa os empregados por Id e por PIS/CPF normalizados com zeros a esquerda
                Dictionary<string, Entidade.Empregado> empregadosPorPis = new Dictionary<string, Entidade.Empregado>(empregados.Count);
                Dictionary<string, Entidade.Empregado> empregadosPorCpf = new Dictionary<string, Entidade.Empregado>(empregados.Count);
                Dictionary<int, Entidade.Empregado> empregadosPorId = new Dictionary<int, Entidade.Empregado>(empregados.Count);

                for (int i = 0; i < empregados.Count; i++)
                {
                    Entidade.Empregado itEmpregado = empregados[i];
                    // Null entries are skipped so one bad row does not stop the indexing.
                    if (itEmpregado == null)
                    {
                        continue;
                    }

                    if (itEmpregado.EmpregadoId > 0 && !empregadosPorId.ContainsKey(itEmpregado.EmpregadoId))
                    {
                        empregadosPorId.Add(itEmpregado.EmpregadoId, itEmpregado);
                    }

                    // PIS is trimmed and zero-padded to 12 digits and CPF to 11, so " 1234567890 "
                    // becomes "001234567890". PadLeft never truncates, so longer values stay as
                    // they are.
                    string pisIndex = (itEmpregado.Pis == null ? "" : itEmpregado.Pis.Trim()).PadLeft(12, '0');
                    string cpfIndex = (itEmpregado.Cpf == null ? "" : itEmpregado.Cpf.Trim()).PadLeft(11, '0');

                    // Trim('0') leaves nothing for empty or all-zero values (a null Pis becomes
                    // twelve zeros), so blank documents are never indexed and can never produce a
                    // match.
                    if (pisIndex.Trim('0').Length > 0 && !empregadosPorPis.ContainsKey(pisIndex))
                    {
                        empregadosPorPis.Add(pisIndex, itEmpregado);
                    }

                    if (cpfIndex.Trim('0').Length > 0 && !empregadosPorCpf.ContainsKey(cpfIndex))
                    {
                        empregadosPorCpf.Add(cpfIndex, itEmpregado);
                    }
                }

                // The capacity matches the user count. templatesIgnorados counts both null users
                // and users that have no matching employee.
                List<EnvioTemplatesRep> envioTemplateLista = new List<EnvioTemplatesRep>(usuariosBioRetorno.Count);
                int templatesIgnorados = 0;

                foreach (UsuarioBio usuarioRepIterator in usuariosBioRetorno)
                {
                    if (usuarioRepIterator == null)
                    {
                        templatesIgnorados++;
                        continue;
                    }

                    Entidade.Empregado empregadoColetaResult = null;
                    string pisBioStr = usuarioRepIterator.Pis == null ? "" : usuarioRepIterator.Pis.Trim();
                    string cpfBioStr = usuarioRepIterator.Cpf == null ? "" : usuarioRepIterator.Cpf.Trim();

                    //match: IdEmpregado -> Pis normalizado -> Cpf normalizado
                    if (usuarioRepIterator.EmpregadoId > 0)
                    {
                        empregadosPorId.TryGetValue(usuarioRepIterator.EmpregadoId, out empregadoColetaResult);
                    }

                    if (empregadoColetaResult == null && pisBioStr.Length > 0)
                    {
                        // The biometric value gets the same padding as the index keys. An all-zero
                        // value finds nothing because such keys were never added.
                        empregadosPorPis.TryGetValue(pisBioStr.PadLeft(12, '0'), out empregadoColetaResult);
                    }

                    if (empregadoColetaResult == null && cpfBioStr.Length > 0)
                    {
                        empregadosPorCpf.TryGetValue(cpfBioStr.PadLeft(11, '0'), out empregadoColetaResult);
                    }

                    // Unmatched users are logged with their IdBiometria and raw PIS/CPF and left
                    // out of the mirror.
                    if (empregadoColetaResult == null)
                    {
                        templatesIgnorados++;
                        SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] Usuario BIO sem empregado correspondente. IdBiometria=" + usuarioRepIterator.IdBiometria + " PIS=" + pisBioStr + " CPF=" + cpfBioStr, RepId);
                        continue;
                    }

                    // Rep keeps the local e.RepId, Cartao takes the biometric id, null templates
                    // and password become empty strings, and a missing name gets a placeholder.
                    EnvioTemplatesRep envioTemplatesAtualizado = new EnvioTemplatesRep();
                    envioTemplatesAtualizado.empregadorID = emp.EmpregadorId;
                    envioTemplatesAtualizado.empregadoID = empregadoColetaResult.EmpregadoId;
                    envioTemplatesAtualizado.Rep = e.RepId;
                    envioTemplatesAtualizado.Cartao = usuarioRepIterator.IdBiometria;
                    envioTemplatesAtualizado.Template1 = usuarioRepIterator.Template1 == null ? "" : usuarioRepIterator.Template1;
                    envioTemplatesAtualizado.Template2 = usuarioRepIterator.Template2 == null ? "" : usuarioRepIterator.Template2;
                    envioTemplatesAtualizado.Nome = String.IsNullOrEmpty(empregadoColetaResult.Nome) ? "Nome nao cadastrado" : empregadoColetaResult.Nome;
                    envioTemplatesAtualizado.Status = 1;
                    envioTemplatesAtualizado.Senha = empregadoColetaResult.Senha == null ? "" : empregadoColetaResult.Senha;
                    envioTemplatesAtualizado.Acao = "R"; // A -> Atualizar / R -> Reenviar  usuario(s) e template(s)
                    envioTemplateLista.Add(envioTemplatesAtualizado);
                }

                // When every user was ignored, the existing mirror stays untouched and the send
                // record is not updated.
                if (envioTemplateLista.Count == 0)
                {
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] Nenhum template resolvido (" + templatesIgnorados + " ignorados de " + usuariosBioRetorno.Count + "). Espelho preservado.", RepId);
                    return;
                }

                EnvioREP envioREP = new EnvioREP();
                // This loads the REP's send record into envioREP; its Id is read further down to
                // mark that record as sent, so this call must come first.
                envioREP.PesquisarEnvioREPPorRep(e.RepId);

                //so limpa o que ja foi exibido, apos toda a preparacao da lista ser concluida
                int templatesGravados = 0;
                // Deletion and insertion share one try block. On a failure, the count already
                // written is logged, the send record is left unsent, the REP is released and the
                // method returns.
                try
                {
                    // This deletes all stored templates for the REP's employer and id before the
                    // new list is written.
                    ExcluirListasDeTemplatesRep(repA);

                    for (int i = 0; i < envioTemplateLista.Count; i++)
                    {
                        envioREP.InserirTemplatesREPAtualizadoSenior(envioTemplateLista[i]);
                        // The counter advances only after a successful insert, so the failure log
                        // reports exactly how many rows were written, for example "3 de 10".
                        templatesGravados++;
                    }
                }
                catch (Exception exEspelho)
                {
                    SeniorLogs.getInstance().GravarLog("exception", "CarregarListaDeTemplates REP " + e.RepId + " - falha ao gravar espelho apos " + templatesGravados + " de " + envioTemplateLista.Count + " registro(s): " + exEspelho.ToString());
                    SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] ESPELHO PARCIAL: " + templatesGravados + " de " + envioTemplateLista.Count + " gravado(s). EnvioRep NAO marcado como enviado.", RepId);
                    EnvironmentHelper.LiberarRep(e.RepId);
                    return;
                }

                // This runs only when every insert succeeded. The record is marked Enviado using
                // the Id loaded by PesquisarEnvioREPPorRep.
                EnvioRep envio = new BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep();
                envio.Enviado = true;
                envio.ID = envioREP.Id;
                envioREP.AtualizarEnvioREP(envio);

                SeniorLogs.getInstance().GravarLog("[CarregarListaDeTemplates] Espelho atualizado: " + templatesGravados + " template(s) gravado(s), " + templatesIgnorados + " ignorado(s).", RepId);
            }
            catch (Exception ex)
            {
                // Any other failure is logged with its full exception text and the REP is
                // released. The success path returns without calling LiberarRep here.
                SeniorLogs.getInstance().GravarLog("exception", "CarregarListaDeTemplates REP " + e.RepId + ": " + ex.ToString());
                EnvironmentHelper.LiberarRep(e.RepId);
            }
        }
        #endregion

        /// <summary>
        /// Valida envios REPs em aberto
        /// </summary>
        /// <param name="envio"></param>
        public void ValidarEnvioTemplate(EnvioREP envio)
        {
            // Sent records are loaded once. If the search throws or returns null the method ends;
            // otherwise each record is handled in its own try, so one failing record does not stop
            // the rest.
            List<EnvioRep> _EnvioRep = null;

            try
            {
                _EnvioRep = envio.PesquisarEnvioREPEnviados();
            }
            catch (Exception ex)
            {

                SeniorLogs.getInstance().GravarLog("exception", "ValidarEnvioTemplate - falha ao pesquisar envios: " + ex.Message);
                return;
            }

            if (_EnvioRep == null)
            {
                return;
            }


            foreach (EnvioRep enviosRep in _EnvioRep)
            {
                try
                {
                    if (enviosRep == null)
                        continue;

                    // The record's Rep value is converted to the int key of the dictionary; REPs
                    // not loaded in memory, or loaded without an entity, are skipped.
                    int actualRepId = Convert.ToInt32(enviosRep.Rep);
                    if (!Maquina.dicRepsDominio.ContainsKey(actualRepId))
                        continue;

                    RepUtilizado repDominio = Maquina.dicRepsDominio[actualRepId];
                    if (repDominio == null || repDominio.RepEnt == null)
                        continue;

                    // Records with no action or with action "R" are skipped; only other actions
                    // are validated here.
                    if (string.IsNullOrEmpty(enviosRep.AcaoTemplate) || enviosRep.AcaoTemplate.Equals("R"))
                        continue;

                    // An empty Erro means the send finished, so the templates recorded as sent are
                    // deleted.
                    if (string.IsNullOrEmpty(enviosRep.Erro))
                    {
                        SeniorLogs.getInstance().GravarLog("[ValidarEnvioTemplate] Envio '" + enviosRep.AcaoTemplate + "' concluido sem erro. Limpando templates enviados.", repDominio.RepIdSenior);
                        envio.ExcluirTemplatesEnviadosSenior(enviosRep);
                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("[ValidarEnvioTemplate] Envio '" + enviosRep.AcaoTemplate + "' com erro: " + enviosRep.Erro + ". Reabrindo para nova tentativa.", repDominio.RepIdSenior);
                        // A failed send is reopened by clearing its error and Enviado flag; it is
                        // inserted only when ExisteEnvioRep reports that it is not already stored.
                        enviosRep.Erro = "";
                        enviosRep.Enviado = false;

                        if (!envio.ExisteEnvioRep(enviosRep))
                        {
                            envio.InserirEnvioREP(enviosRep);
                        }

                        //so dispara reenvio se a fila de tarefas do REP estiver vazia;
                        //caso contrario o estado do REP e preservado
                        if (repDominio.TarefaAbstrata != null && repDominio.TarefaAbstrata.Count == 0)
                        {
                            SeniorLogs.getInstance().GravarLog("[ValidarEnvioTemplate] Fila vazia. Enviando REP para EstadoGerarTarefas.", repDominio.RepIdSenior);
                            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                        }
                        else
                        {
                            SeniorLogs.getInstance().GravarLog("[ValidarEnvioTemplate] REP ocupado com " + repDominio.TarefaAbstrata.Count + " tarefa(s). Estado preservado.", repDominio.RepIdSenior);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The Rep value is logged when the record exists, and "?" otherwise.
                    SeniorLogs.getInstance().GravarLog("exception", "ValidarEnvioTemplate - REP " + (enviosRep != null ? enviosRep.Rep.ToString() : "?") + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// se apaga o usuario, precisa reenviar as funcionalidades para ele, pq sao apagadas automaticamente
        /// </summary>
        /// <param name="repA"></param>
        private void ExcluirListasDeTemplatesRep(Entidade.RepBase repA)
        {
            EnvioREP envio = new EnvioREP();
            EnvioTemplatesRep envioSenior = new EnvioTemplatesRep();

            envioSenior.empregadorID = repA.EmpregadorId;
            envioSenior.Rep = repA.RepId;
            envio.ExcluirTemplatesREP(envioSenior);
        }

        /// <summary>
        /// Marks the REP's send record as sent with an error text, then releases the REP. Any
        /// exception is swallowed and the REP is still released.
        /// </summary>
        private void AtualizarEnvioREP(int RepId, string msgErro)
        {
            // Pesquisa o REP pelo RepIdSenior
            try
            {
                repPesquisa.PesquisarRepPorIDRepSenior(RepId);
                EnvioREP envioRep = new EnvioREP();
                EnvioRep envio = new EnvioRep();

                envio = envioRep.PesquisarEnvioREPPorRep(RepId);
                envio.Enviado = true;
                // Keeps the text after the first '-': "E12-Falha de conexao" becomes "Falha de
                // conexao". With no '-', IndexOf returns -1, the start becomes 0 and the whole
                // message is kept.
                envio.Erro = msgErro.Substring(msgErro.IndexOf("-") + 1);
                envio.ID = envioRep.Id;

                envioRep.AtualizarEnvioREP(envio);
                EnvironmentHelper.LiberarRep(RepId);
            }
            catch
            {
                EnvironmentHelper.LiberarRep(RepId);
            }

        }

        /// <summary>
        /// Maps the head task's type to a processing step; the queue must hold at least one task.
        /// Unmapped types are logged and the value passed in is returned unchanged.
        /// </summary>
        private static ProcessoTemplates ProcessarTarefasTemplates(RepUtilizado repDominio, ProcessoTemplates tipoProcessamento)
        {
            switch (repDominio.TarefaAbstrata[0].TipoTarefa)
            {
                case TIPO_TAREFA.GERENCIADOR_CONFIG_EMPREGADORES_REPPLUS:
                    tipoProcessamento = ProcessoTemplates.CARREGAR_EMPREGADORES;
                    break;
                case TIPO_TAREFA.GERENCIADOR_CONFIG_EMPREGADOS_REPPLUS:
                    tipoProcessamento = ProcessoTemplates.CARREGAR_EMPREGADOS;
                    break;
                case TIPO_TAREFA.GERENCIADOR_TEMPLATES_REPPLUS:
                    tipoProcessamento = ProcessoTemplates.CARREGAR_TEMPLATES;
                    break;
                case TIPO_TAREFA.COLETA_AFD_REPPLUS:
                    tipoProcessamento = ProcessoTemplates.NENHUM;
                    break;
                case TIPO_TAREFA.GERENCIADOR_TEMPLATES_REPPLUS_SAGEM_COLHER:
                    tipoProcessamento = ProcessoTemplates.CARREGAR_TEMPLATES_COLHER;
                    break;

                default:
                    SeniorLogs.getInstance().GravarLog("[ProcessarTarefasTemplates] Tipo de tarefa nao mapeado: " + repDominio.TarefaAbstrata[0].TipoTarefa + ". Processamento permanece '" + tipoProcessamento + "'.", repDominio.RepIdSenior);
                    break;
            }
            return tipoProcessamento;
        }

        /// <summary>
        /// Verifica se a tarefa empregada esta a mais de N Minutos parada nunca chegou em um estado de finalizacao
        /// </summary>
        /// <param name="repDominio"></param>
        private void CancelarTarefaMuitoTempoParada(RepUtilizado repDominio)
        {
            // The stall is measured from the last progress time, or from DataCriacao when no
            // progress was recorded (MinValue). The queue must not be empty.
            DateTime referenciaProgresso = repDominio.TarefaAbstrata[0].DataUltimoProgresso;
            if (referenciaProgresso == DateTime.MinValue)
            {
                referenciaProgresso = repDominio.TarefaAbstrata[0].DataCriacao;
            }

            TimeSpan test = DateTime.Now.Subtract(referenciaProgresso);

            // Math.Abs makes a reference time in the future count too. For example, last progress
            // at 10:00 and now 10:31 gives 31 minutes, which is more than 30, so the task is
            // finalized and the REP released.
            if (Math.Abs(test.TotalMinutes) > 30)
            {
                SeniorLogs.getInstance().GravarLog("[CancelarTarefaMuitoTempoParada] Tarefa " + repDominio.TarefaAbstrata[0].TipoTarefa + " parada desde " + referenciaProgresso.ToString("dd/MM/yyyy HH:mm:ss") + " (>30 min). Cancelando.", repDominio.RepIdSenior);
                FinalizarTarefa(repDominio.RepId, "Tarefa cancelada por estar muito tempo parada");
                EnvironmentHelper.LiberarRep(repDominio.RepId);
            }
            else
            {
                try
                {
                    // The seconds since DataLogSenior are rounded to the nearest integer by
                    // Convert.ToInt64 and logged only on multiples of 50; for example, 99.6 rounds
                    // to 100 and logs. Logging therefore happens only when a call lands on such a
                    // second.
                    if (Convert.ToInt64(Math.Abs(DateTime.Now.Subtract(repDominio.TarefaAbstrata[0].DataLogSenior).TotalSeconds)) % 50 == 0)
                    {
                        string msg = String.Format("Tarefa Atual ->  {0} ", repDominio.TarefaAbstrata[0].TipoTarefa.ToString());
                        SeniorLogs.getInstance().GravarLog(msg, repDominio.RepIdSenior);
                    }
                }
                catch (Exception seg)
                {
                    // A failure in this periodic log only reaches the console and does not affect
                    // the task.
                    Console.WriteLine(seg.Message);
                }
            }
        }

        /// <summary>
        /// Finaliza a tarefa atual do REP, encerrando a conexao e removendo-a da fila.
        /// </summary>
        ///
        private void FinalizarTarefa(int repId, string situacao)
        {
            try
            {
                RepBio repBio = new RepBio();
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase rep = repBio.PesquisarRepPorID(repId);

                // The indexer has no ContainsKey guard, so a missing REP throws here and is
                // handled by the catch at the end.
                if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count <= 0)
                {
                    SeniorLogs.getInstance().GravarLog("[FinalizarTarefa] Fila vazia, nada a finalizar. Situacao: " + situacao, rep.RepIdSenior);
                    return;
                }

                SeniorLogs.getInstance().GravarLog("Tentando finalizar tarefa " + Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa + " -> retorno " + situacao, rep.RepIdSenior);

                lock (Maquina.dicRepsDominio)
                {
                    #region Saida do Empregados repplus
                    // Re-checked under the lock so that the count and head read here match the
                    // task that gets removed.
                    if (Maquina.dicRepsDominio.ContainsKey(repId) && Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0)
                    {
                        SeniorLogs.getInstance().GravarLog("Tarefa Finalizada " + Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa, rep.RepIdSenior);

                        if (Maquina.dicRepsDominio[repId].TarefaAbstrata[0].StatusProcesso != STATUS_PROCESSO_TAREFA.NAO_INICIADO)
                        {
                            SeniorLogs.getInstance().GravarLog(string.Format("Tarefa {0} removida -> retorno {1}", Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa, situacao), rep.RepIdSenior);

                            // The connection is closed before RemoveAt so the task is not dropped
                            // from the queue with its connection still open.
                            Maquina.dicRepsDominio[repId].TarefaAbstrata[0].EncerrarConexao();
                            Maquina.dicRepsDominio[repId].TarefaAbstrata.RemoveAt(0);

                            if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count <= 0)
                            {
                                // The REP is released only when the queue becomes empty, so any
                                // remaining queued tasks keep it held.
                                EnvironmentHelper.LiberarRep(repId);
                            }
                        }
                        else
                        {
                            SeniorLogs.getInstance().GravarLog("[FinalizarTarefa] Tarefa " + Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa + " ainda NAO_INICIADO. Nao sera removida.", rep.RepIdSenior);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Source, stack trace and inner exception are logged only for null-reference
                // messages in English or Portuguese; other exceptions log only their message.
                if (ex.Message == "Object reference not set to an instance of an object." || ex.Message == "Referência de objeto não definida para uma instância de um objeto.")
                    SeniorLogs.getInstance().GravarLog("exception", "FALHA AO FINALIZAR TAREFA REP ID:" + repId.ToString() + " -  SITUACAO: " + situacao + " - Exception : " + ex.Message + " - Source: " + ex.Source + " - StackTrace: " + ex.StackTrace + " - InnerExeption: " + ex.InnerException);
                else
                    SeniorLogs.getInstance().GravarLog("exception", "FALHA AO FINALIZAR TAREFA REP ID:" + repId.ToString() + " -  SITUACAO: " + situacao + " - Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Utilizado no processo de coleta AFD
        /// </summary>
        /// <param name="repDominio"></param>
        /// <param name="manual"></param>
        private void PrepararColetarAFDRepPlus(RepBase repDominio, bool manual)
        {
            GerenciadorColetaAFDRepPlus tarefaColeta = GerenciadorColetaAFDRepPlus.getInstance(repDominio);
            tarefaColeta.OnNotificarInicioColeta += new EventHandler<NotificarInicioColetaEventArgs>(ColetaAutomatica_OnNotificarInicioColeta);
            tarefaColeta.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaAFD_OnNotificarParaUsuario);
            tarefaColeta.OnNotificarBilhetesProcessadosParaUsuario += new EventHandler<NotificarTotBilhetesParaUsuarioEventArgs>(ColetaAutomatica_OnNotificarBilhetesProcessadosParaUsuario);
            tarefaColeta.coletaManual = manual;
            // DataCriacao is the fallback reference when CancelarTarefaMuitoTempoParada finds no
            // progress time.
            tarefaColeta.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(tarefaColeta);

            if (manual)
            {
                SeniorLogs.getInstance().GravarLog("[PrepararColetarAFDRepPlus] Tarefa criada como COLETA_MANUAL.", repDominio.RepIdSenior);
                // Count - 1 addresses the task just appended; its type is set from the manual
                // flag.
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_MANUAL;
            }
            else
            {
                SeniorLogs.getInstance().GravarLog("[PrepararColetarAFDRepPlus] Tarefa criada como COLETA_AUTOMATICA.", repDominio.RepIdSenior);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_AUTOMATICA;
            }
        }

        /// <summary>
        /// Same steps as AtualizarEnvioREP, but the record is saved through
        /// AtualizarEnvioREPSenior. The REP is released on success and on failure.
        /// </summary>
        private void AtualizarEnvioREPIniciado(int RepId, string msgErro)
        {
            // Pesquisa o REP pelo RepIdSenior
            try
            {
                repPesquisa.PesquisarRepPorIDRepSenior(RepId);
                EnvioREP envioRep = new EnvioREP();
                EnvioRep envio = new EnvioRep();

                envio = envioRep.PesquisarEnvioREPPorRep(RepId);
                envio.Enviado = true;
                envio.Erro = msgErro.Substring(msgErro.IndexOf("-") + 1);
                envio.ID = envioRep.Id;

                envioRep.AtualizarEnvioREPSenior(envio);
                EnvironmentHelper.LiberarRep(RepId);
            }
            catch
            {
                EnvironmentHelper.LiberarRep(RepId);
            }
        }

        #region OnNotificarParaUsuario

        #region ColetaAutomatica

        /// <summary>
        /// If the REP lookup or the log call throws, the head task is finalized with "Erro na
        /// coleta" and the message is logged.
        /// </summary>
        private void ColetaAutomatica_OnNotificarInicioColeta(object sender, NotificarInicioColetaEventArgs e)
        {
            try
            {
                RepBio repBio = new RepBio();
                Entidade.RepBase rep = repBio.PesquisarRepPorID(e.RepId);

                SeniorLogs.getInstance().GravarLog("Iniciou o processo de coleta!", rep.RepIdSenior);
            }
            catch (Exception ex)
            {
                FinalizarTarefa(e.RepId, "Erro na coleta");
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }

        #endregion

        #region EmpregadorConfigGerais

        private void EmpregadorConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            // The REP entity is read before the try block, and the catch passes it to
            // TratarExcecaoNotificacaoUsuario.
            Entidade.RepBase rep = Maquina.dicRepsDominio[e.RepId].RepEnt;

            try
            {
                #region Progresso
                // Every notification is logged and passed to TratarNotificacaoUsuario before the
                // result state is examined.
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);
                #endregion

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.PROCESSANDO:
                        // Each progress notification calls AtualizarDataCriacao for the REP.
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], rep, true);
                        // The head is removed only when it is an employer-config task, so a
                        // notification cannot remove a different task that is now at the head.
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0 && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadorRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0 && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadorRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorConfigGerais_OnNotificarParaUsuario");
                        }
                        // After the head is finalized, the error text is written to the send
                        // record, which also releases the REP, and then TratarFalha runs.
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                rep = TratarExcecaoNotificacaoUsuario(e, rep, ex);
            }
        }

        #endregion

        #region EmpregadosConfigGerais

        private void EmpregadosConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase rep = Maquina.dicRepsDominio[e.RepId].RepEnt;

            try
            {
                #region Progresso
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);
                #endregion

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.PROCESSANDO:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], rep, true);
                        // The same type guard as the employer handler, here for the
                        // employee-config task.
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0 && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadosRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0 && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadosRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> " + e.Msg);
                        }
                        else if (e.Msg.Contains("VERIFIQUE O ENVIO DA LISTA"))
                        {
                            SeniorLogs.getInstance().GravarLog("[EmpregadosConfigGerais] Retorno 'VERIFIQUE O ENVIO DA LISTA'. Encerrando todas as tarefas do REP.", rep.RepIdSenior);
                            FinalizarTodasTarefas(e);
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> " + e.Msg);
                        }
                        // On either failure path the send record gets the error text and
                        // TratarFalha runs; the raw message is also logged as an exception.
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        SeniorLogs.getInstance().GravarLog("exception", e.Msg);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                rep = TratarExcecaoNotificacaoUsuario(e, rep, ex);
            }
        }

        #endregion

        #region Métodos Auxiliares

        /// <summary>
        /// Encerra a conexao de todas as tarefas do REP
        /// </summary>
        /// <param name="e"></param>
        private static void FinalizarTodasTarefas(NotificarParaUsuarioEventArgs e)
        {
            try
            {
                foreach (TarefaAbstrata itTarefa in Maquina.dicRepsDominio[e.RepId].TarefaAbstrata)
                {
                    itTarefa.EncerrarConexao();
                }
            }
            catch (Exception exEncerrar)
            {
                SeniorLogs.getInstance().GravarLog("exception", "FinalizarTodasTarefas REP " + e.RepId + ": " + exEncerrar.Message);
            }
        }
        #endregion

        #endregion
    }
}
