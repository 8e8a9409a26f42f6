/*
 * Reads and saves configuration through CallaRa and pushes REP data to GerenciadorMeldaLix. That
 * data is unprocessed AFD marking records, out-of-paper and paper-roll events, and one ALIMENTACAO
 * event per rep at startup. ManterNotificacoes loads a rep's unprocessed records and hands them to
 * a new thread, which queues them in GerenciadorMeldaLix.registrosAFDNotificacao and triggers
 * NotificaAcessoOffLine. The NotificandoAcesso dictionary is shared by callers and those threads
 * and holds an entry for a rep while its thread runs, so repeated calls never start a second
 * thread for that rep. Most failures are logged through SeniorLogs and swallowed; the
 * configuration methods rethrow.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.CallaRa;
using BrimeNo.IxvaTix;
using BrimeNo.IxvaTix.Properties;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;
using RepAFD = BrimeNo.GerenciadorRep.Bi.Entidade.RepAFD;
using RegistroAFD = BrimeNo.GerenciadorRep.Bi.Entidade.RegistroAFD;

namespace BrimeNo.MeldaLix
{
    public class MeldaLix
    {
        /// <summary>
        /// Single shared instance, created by the first getInstance call and returned unchanged
        /// afterwards.
        /// </summary>
        static MeldaLix objeto;

        /// <summary>
        /// Keyed by RepId; a key is present only while a background thread is sending that rep's
        /// records. Every access locks on this dictionary itself.
        /// </summary>
        private IDictionary<int, bool> NotificandoAcesso = new Dictionary<int, bool>();

        public static MeldaLix getInstance()
        {
            if (objeto == null)
                objeto = new MeldaLix();
            return objeto;
        }

        #region Configurações do Senior

        //Faz leiutura das configurações no BD
        public ConfigSenior PesquisarConfiguracoes()
        {
            try
            {
                CallaRa.CallaRa daSenior = new CallaRa.CallaRa();

                return daSenior.PesquisarConfiguracoes();
            }
            catch (Exception exc)
            {
                // The failure is logged with a fixed resource message rather than the exception
                // text, then rethrown to the caller.
                SeniorLogs.getInstance().GravarLog("exception",ResourceSenior.EXCEPTION_BI_CARREGAR_CONFIGS_DRIVER);
                throw exc;
            }
        }

        //Faz o update no BD com informações passadas na entidade   
        public bool AlterarConfiguracoes(ConfigSenior _config)
        {
            try
            {
                CallaRa.CallaRa daSenior = new CallaRa.CallaRa();

                return daSenior.AlterarConfiguracoes(_config);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        #endregion

        public static event EventHandler<NotificarInicioNotificacaoSeniorEventArgs> AtualizaInicioNotificacoes;

        public static event EventHandler<NotificarSeniorEventArgs> AtualizaTerminoNotificacoes;

        #region Métodos de Notificação

        //Realiza consulta na base de Dados e caso exista acessos maior que a data de inicio
        //do rep é enviado uma lista de acessos para o serviço realizar a notificação
        public bool ManterNotificacoes(RepBase entRep)
        {
            try
            {

                // A rep with no reader id (zero or negative) is only logged and the method returns
                // false.
                if (entRep.RepIdLeitoraSenior > 0)
                {
                    // This quick check skips the database query for a rep already being sent. It
                    // is not atomic with the Add below, which is why the key is checked again
                    // under the lock.
                    if (GerenciadorMeldaLix.getInstance().Conectado && !EstaNotificando(entRep.RepId))
                    {
                        RepAFD repAfd = BrimeNo.GerenciadorRep.Bi.Dominio.RepAFD.RecuperaRepAFD(entRep.RepId);

                        List<RegistroAFD> lstRegsRepAFD = new List<RegistroAFD>();

                        //Carregando todos os acesso do AFD
                        if (repAfd != null)
                        {
                            BrimeNo.GerenciadorRep.Da.RegistroAFD daRepAFD = new BrimeNo.GerenciadorRep.Da.RegistroAFD();
                            // Only marking records not yet processed, dated from the rep's
                            // DataInicioRep and tied to its reader id, are loaded; if no AFD is
                            // found the list stays empty and nothing is started.
                            lstRegsRepAFD.AddRange(daRepAFD.PesquisarRegistrosDeMarcacaoNaoProcessados(repAfd, entRep.DataInicioRep, entRep.RepIdLeitoraSenior));
                        }
                                                
                        if (lstRegsRepAFD.Count > 0)
                        {
                            lock (NotificandoAcesso)
                            {
                                // Checking and adding inside one lock makes sure that, if two
                                // callers both passed EstaNotificando, only one of them starts a
                                // thread.
                                if (NotificandoAcesso.ContainsKey(entRep.RepId))
                                    return false;
                                NotificandoAcesso.Add(entRep.RepId, true); // Flag para evitar de criar mais de uma thread caso a rotina rode novamente 
                            }

                            Thread notificando = new Thread(NotificarAcesso);
                            notificando.Start(lstRegsRepAFD);

                            // True means a sending thread was started; every other path, including
                            // exceptions, returns false.
                            return true;
                        }                        

                    }
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_NAO_Existe_Leitor.Replace("|1", entRep.RepIdSenior.ToString()));
                }


            }
            catch (Exception exc)
            {
                SeniorLogs.getInstance().GravarLog(exc.Message, entRep.RepId);
            }

            return false;
        }

        /// <summary>
        /// Thread body. The list is never empty here because ManterNotificacoes starts the thread
        /// only when Count &gt; 0.
        /// </summary>
        private void NotificarAcesso(object o)
        {
            List<RegistroAFD> acessos = (List<RegistroAFD>)o;

            EnviarNotificacoesRepAFD(acessos);

            lock (NotificandoAcesso)
            {
                // EnviarNotificacoesRepAFD catches its own exceptions, so this removal runs after
                // it returns, letting a later ManterNotificacoes call for the rep start again.
                NotificandoAcesso.Remove(acessos[0].RepId);
            }
        }

        private bool EstaNotificando(int repId)
        {
            lock (NotificandoAcesso)
            {
                return NotificandoAcesso.ContainsKey(repId);
            }
        }

        /// <summary>
        /// Only acts when the database reports the printer out of paper. It raises the start event,
        /// sends ACABOU_PAPEL and then raises the end event with an empty message. Sender is null
        /// because the events are static.
        /// </summary>
        public void ManterNotificacaoStatusPapel(RepBase entRep)
        {
            ResultadoStatusImpressora statusPapel = BrimeNo.GerenciadorRep.Bi.Dominio.StatusImpressoras.PesquisarStatusNoBDSemPapel(entRep.RepId);

            if (statusPapel != null)
            {
                NotificarInicioNotificacaoSeniorEventArgs exc = new NotificarInicioNotificacaoSeniorEventArgs(ResourceSenior.msgNOTIFICACAO_STATUS_PAPEL);

                if (AtualizaInicioNotificacoes != null)
                {
                    AtualizaInicioNotificacoes(null, exc);
                }

                EnviarNotificacoesStatusPapel(statusPapel, entRep);

                NotificarSeniorEventArgs excTermino = new NotificarSeniorEventArgs(string.Empty);

                if (AtualizaTerminoNotificacoes != null)
                {
                    AtualizaTerminoNotificacoes(null, excTermino);
                }
            }
        }

        /// <summary>
        /// Either registers the list as the rep's pending notification or, if one is already
        /// pending, decides whether to resend it. The new list is dropped in the second case.
        /// </summary>
        private void EnviarNotificacoesRepAFD(List<RegistroAFD> lstRepAfd)
        {
            try
            {
                if (lstRepAfd.Count > 0)
                {
                    int repId = lstRepAfd[0].RepId;

                    BrimeNo.GerenciadorRep.Bi.Dominio.RepBio daoRepBio = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBio();
                    RepBase repBio = daoRepBio.PesquisarRepPorID(repId);

                    if (!GerenciadorMeldaLix.getInstance().registrosAFDNotificacao.ContainsKey(repId))
                    {
                        SeniorLogs.getInstance().GravarLog("Incluido Registro no dicionario para notificação, total de " + lstRepAfd.Count + " NSR incluidos",repBio.RepIdSenior);

                        GerenciadorMeldaLix.getInstance().registrosAFDNotificacao.Add(repId, lstRepAfd);
                        // The send time is stored on the first record only; it is the timestamp
                        // the resend check reads later.
                        GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[repId][0].UltimoEnvioSenior = DateTime.Now;

                        GerenciadorMeldaLix.getInstance().NotificaAcessoOffLine(repId);
                    }
                    else if (GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[repId].Count > 0)
                    {

                        SeniorLogs.getInstance().GravarLog("Existem  "  + GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[repId].Count + " registros no dicionário para notificação.", repBio.RepIdSenior);

                        DateTime dataCompara = GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[repId][0].UltimoEnvioSenior;

                        // Resends only after more than 3 minutes. For example, a stamp of 10:00
                        // triggers a resend at 10:04 (4 > 3) but not at 10:02. Math.Abs also
                        // treats a clock that has moved back more than 3 minutes as elapsed.
                        if (Math.Abs(DateTime.Now.Subtract(dataCompara).TotalMinutes) > 3)
                        {

                            SeniorLogs.getInstance().GravarLog(" Devido ao tempo, reinviado notificação para Concentradora Senior", repBio.RepIdSenior);
                            GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[repId][0].UltimoEnvioSenior = DateTime.Now;

                            GerenciadorMeldaLix.getInstance().NotificaAcessoOffLine(repId);
                        }

                    }
                }

            }
            catch (Exception exc)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_NOTIFY_ACCESS + exc.Message);
            }
        }

        private void EnviarNotificacoesStatusPapel(ResultadoStatusImpressora statusPapel, RepBase entRep)
        {
            if (statusPapel != null)
            {
                GerenciadorMeldaLix.getInstance().NotificarEvento(entRep, (int)Enumerador.enumEventos.ACABOU_PAPEL);
            }
        }

        public void EnviarNotificacoesTrocaBobinaPapel(RepBase entRep)
        {
            GerenciadorMeldaLix.getInstance().NotificarEvento(entRep, (int)Enumerador.enumEventos.TROCAR_BOBINA_PAPEL);
        }

        #endregion


        /// <summary>
        /// Loads reps with PesquisarRepsSenior(true) and sends each one ALIMENTACAO. An exception
        /// stops the loop at that rep and is only logged.
        /// </summary>
        public void IniciarReps()
        {
            try
            {
                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase daoRep = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();
                List<RepBase> lstReps = daoRep.PesquisarRepsSenior(true);

                foreach (RepBase entRep in lstReps)
                {
                    GerenciadorMeldaLix.getInstance().NotificarEvento(entRep, (int)Enumerador.enumEventos.ALIMENTACAO);
                }

            }
            catch (Exception exc)
            {
                SeniorLogs.getInstance().GravarLog("exception", "IniciarReps: " + exc.Message);
            }
        }
    }
}
