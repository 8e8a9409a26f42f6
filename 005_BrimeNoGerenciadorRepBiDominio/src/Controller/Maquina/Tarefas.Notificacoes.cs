/*
 * Handles the notifications that device (REP) tasks raise while they run, and turns each one into
 * updates of the task queue and device state kept in Maquina.dicRepsDominio. Most handlers follow
 * one path: log the event with GravarLogExec, let TratarNotificacaoUsuario react to a failed
 * notification, then branch on the final process state. An unfinished state refreshes the creation
 * date; success runs FinalizadoComSucesso and then finishes the task; failure finishes the task,
 * stores the message and calls TratarFalha. Exceptions go to TratarExcecaoNotificacaoUsuario, or
 * to TratarErroNotificacao when the entity may be null, and both release the device. Separate
 * handlers cover the NSR lookup result, the end of an automatic collection connection, advanced
 * configuration and the biometric board model; inside the class, Comunicacao is an alias of the
 * Dominio namespace, so the state enums come from there.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.Framework.Comunicacao.REPAFD;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    using Comunicacao = BrimeNo.GerenciadorRep.Bi.Dominio;
    public partial class Tarefas
    {
        /// <summary>
        /// Handles notifications of a daylight-saving configuration task. The dictionary lookup
        /// sits outside the try, so a RepId missing from dicRepsDominio throws KeyNotFoundException
        /// back to whoever raised the event instead of reaching the catch.
        /// </summary>
        private void HorarioVeraoConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                // Logging and TratarNotificacaoUsuario run before the switch, so for a
                // notification whose EstadoNotificacao is Falha, the device has already been
                // released and a message stored by the time the result state is examined.
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                TratarNotificacaoUsuario(e);
                switch (e.EstadoResultadoProcesso)
                {
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                        // An unfinished step only refreshes the task's creation date; the queue is
                        // left as it is.
                        this.AtualizarDataCriacao(e.RepId);
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                        // FinalizadoComSucesso classifies the task at index 0 of TarefaAbstrata,
                        // so it is called before FinalizarTarefa acts on the queue.
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                        // The task is finished only when the queue is non-empty and its head is a
                        // GerenciadorConfigHorarioVeraoREPRepPlus; with any other head task, the
                        // queue is left untouched here. The Count check guards the index 0 access
                        // on an empty queue.
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0
                            && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigHorarioVeraoREPRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        }
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        // Same head-type check on the failure path; AtualizarEnvioREP and
                        // TratarFalha still run whatever the head task is.
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0
                            && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigHorarioVeraoREPRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorConfigGerais_OnNotificarParaUsuario");
                        }
                        // Stores the notification's own message, after TratarNotificacaoUsuario
                        // may already have stored one for a Falha notification.
                        this.AtualizarEnvioREP(e.RepId, e.Msg);
                        this.TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Releases the device, reloads its entity and logs; an exception thrown inside
                // this call is not caught here and reaches the event raiser.
                repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
            }
        }

        /// <summary>
        /// Handles notifications of a password configuration task with the same flow as the
        /// daylight-saving handler above. Success and failure finish the task only when the head of
        /// the queue is a GerenciadorConfigSenhasREPRepPlus, and the lookup before the try again
        /// lets a missing RepId escape.
        /// </summary>
        private void SenhasConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                TratarNotificacaoUsuario(e);
                switch (e.EstadoResultadoProcesso)
                {
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                        this.AtualizarDataCriacao(e.RepId);
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0
                            && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigSenhasREPRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        }
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0
                            && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigSenhasREPRepPlus)
                        {
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorConfigGerais_OnNotificarParaUsuario");
                        }
                        this.AtualizarEnvioREP(e.RepId, e.Msg);
                        this.TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
            }
        }

        /// <summary>
        /// Handles notifications of the biometric adjustment configuration. Unlike the two handlers
        /// above, success and failure finish the head task without checking its type.
        /// </summary>
        private void configAjusteBio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                TratarNotificacaoUsuario(e);
                switch (e.EstadoResultadoProcesso)
                {
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                        this.AtualizarDataCriacao(e.RepId);
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                        FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        // On failure, the task is finished first, then the message is stored and
                        // TratarFalha runs; the generic handlers below keep this order.
                        FinalizarTarefa(e.RepId, "Finalizada com falha -> configAjusteBio_OnNotificarParaUsuario");
                        this.AtualizarEnvioREP(e.RepId, e.Msg);
                        this.TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
            }
        }

        /// <summary>
        /// Handles notifications raised for EmpregadorInnerRep; its shape matches
        /// configAjusteBio_OnNotificarParaUsuario, including the lookup outside the try.
        /// </summary>
        private void EmpregadorInnerRep_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                TratarNotificacaoUsuario(e);
                switch (e.EstadoResultadoProcesso)
                {
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                        this.AtualizarDataCriacao(e.RepId);
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                        FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorInnerRep_OnNotificarParaUsuario");
                        this.AtualizarEnvioREP(e.RepId, e.Msg);
                        this.TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
            }
        }

        /// <summary>
        /// From here on, the lookup sits inside an outer try whose empty catch discards every
        /// exception. That covers a missing RepId and anything thrown by
        /// TratarExcecaoNotificacaoUsuario, so nothing escapes to the event raiser and nothing is
        /// logged for those cases.
        /// </summary>
        private void ColetaNSR_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> ColetaNSR_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handles daylight-saving notifications from ConfigHorarioVerao. Unlike
        /// HorarioVeraoConfigGerais_OnNotificarParaUsuario, it finishes the head task on success
        /// and on failure without a type check.
        /// </summary>
        private void ConfigHorarioVerao_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> ConfigHorarioVerao_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handles printer status notifications with the same guarded flow as
        /// ColetaNSR_OnNotificarParaUsuario.
        /// </summary>
        private void StatusImpressora_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> StatusImpressora_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handles employee configuration notifications. entRep starts as null and is read inside
        /// the inner try, so a RepId missing from dicRepsDominio reaches TratarErroNotificacao with
        /// a null entity, which only logs the error instead of releasing the device.
        /// </summary>
        private void EmpregadoConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep = null;
                try
                {
                    entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadoConfigGerais_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Chooses between full recovery and a single log line, depending on whether
                    // the entity was loaded before the failure.
                    TratarErroNotificacao(e, entRep, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Shared catch helper. With an entity, it delegates to TratarExcecaoNotificacaoUsuario,
        /// which releases the device and reloads the entity; with null, it only writes an exception
        /// log naming the RepId, so the device is not released. Returns the reloaded entity, or
        /// null when none was loaded.
        /// </summary>
        private BrimeNo.GerenciadorRep.Bi.Entidade.RepBase TratarErroNotificacao(NotificarParaUsuarioEventArgs e, BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep, Exception ex)
        {
            if (entRep != null)
            {
                entRep = this.TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "TratarErroNotificacao - REP " + e.RepId + " sem entidade carregada: " + ex.Message);
            }
            return entRep;
        }

        /// <summary>
        /// Handles general configuration notifications with the same null-entity protection as
        /// EmpregadoConfigGerais_OnNotificarParaUsuario, but the null check is written inline with
        /// its own log text rather than through TratarErroNotificacao.
        /// </summary>
        private void configGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep = null;
                try
                {
                    entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> configGerais_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // entRep is still null only when the dictionary lookup itself failed; then
                    // there is no entity to recover, so the error is only logged.
                    if (entRep != null)
                    {
                        entRep = this.TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                    }
                    else
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "configGerais_OnNotificarParaUsuario - REP " + e.RepId + " sem entidade: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handles clock configuration notifications with the same flow as
        /// ColetaNSR_OnNotificarParaUsuario; a missing RepId fails the lookup in the outer try and
        /// is discarded without a log line.
        /// </summary>
        private void configRelogio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;

                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> configRelogio_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handles AFD collection notifications, guarded like
        /// EmpregadoConfigGerais_OnNotificarParaUsuario through TratarErroNotificacao.
        /// </summary>
        private void ColetaAFD_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep = null;
                try
                {
                    entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> ColetaAFD_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    TratarErroNotificacao(e, entRep, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handles HorarioVeraoPlus notifications; there is no head-type check, unlike
        /// HorarioVeraoConfigGerais_OnNotificarParaUsuario.
        /// </summary>
        private void HorarioVeraoPlus_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> HorarioVeraoPlus_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handles notifications raised by configGeraisInnerRep with the guarded generic flow.
        /// </summary>
        private void configGeraisInnerRep_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    TratarNotificacaoUsuario(e);
                    switch (e.EstadoResultadoProcesso)
                    {
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                            this.AtualizarDataCriacao(e.RepId);
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> configGeraisInnerRep_OnNotificarParaUsuario");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            this.TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    repEnt = TratarExcecaoNotificacaoUsuario(e, repEnt, ex);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Recovery step for a failed handler. It releases the device first, then replaces the
        /// passed entity with a fresh read from repPesquisa by RepId, and logs only the exception
        /// message. The incoming entRep is not read, and the caller gets the fresh entity back. If
        /// the release or the read throws, the exception propagates to the caller.
        /// </summary>
        private BrimeNo.GerenciadorRep.Bi.Entidade.RepBase TratarExcecaoNotificacaoUsuario(NotificarParaUsuarioEventArgs e, BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep, Exception ex)
        {
            EnvironmentHelper.LiberarRep(e.RepId);
            entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            return entRep;
        }

        /// <summary>
        /// Reacts only to the notification state: Sucesso, NaoPossuiTabelaRep and
        /// NaoPossuiListaEmpregados do nothing, and any value not listed is also ignored.
        /// </summary>
        private void TratarNotificacaoUsuario(NotificarParaUsuarioEventArgs e)
        {
            switch (e.EstadoNotificacao)
            {
                case Comunicacao.EnumEstadoNotificacaoParaUsuario.Sucesso:
                    break;
                case Comunicacao.EnumEstadoNotificacaoParaUsuario.Falha:
                    // A failed notification releases the device at once, before the handler's
                    // result switch runs.
                    EnvironmentHelper.LiberarRep(e.RepId);
                    // An empty message is replaced by a fixed communication-failure text, while a
                    // null message is not equal to "" and is passed on as null. For example, Msg
                    // "" stores "Falha de comunicação" and Msg "Timeout" stores "Timeout".
                    if(e.Msg != "")
                        this.AtualizarEnvioREP(e.RepId, e.Msg);
                    else
                        this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                    break;
                case Comunicacao.EnumEstadoNotificacaoParaUsuario.NaoPossuiTabelaRep:
                    break;
                case Comunicacao.EnumEstadoNotificacaoParaUsuario.NaoPossuiListaEmpregados:
                    break;
            }
        }

        //evento responsavel por quando a coleta acaba por completo
        private void ColetaAutomatica_OnNotificarConexaoEncerrada(object sender, NotificarParaUsuarioEventArgs e)
        {
            // Runs when an automatic collection connection closes. The task is finished before the
            // device is released; if FinalizarTarefa throws, the release is skipped and only the
            // exception message is logged.
            try
            {
                this.FinalizarTarefa(e.RepId, "Fim da conexão na coleta");

                EnvironmentHelper.LiberarRep(e.RepId);
            }
            catch (Exception ex)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }

        //evento executado durante a coleta de marcacoes
        private void ColetaAutomatica_OnNotificarBilhetesProcessadosParaUsuario(object sender, NotificarTotBilhetesParaUsuarioEventArgs e)
        {
            // Runs for each processed batch and keeps the device marked in use while collection
            // goes on. There is no exception handling, so a failure in either call reaches the
            // code that raised the event; note that these args spell the id RepID.
            this.AtualizarDataCriacao(e.RepID);
            EnvironmentHelper.SetarRepEmUso(e.RepID);
        }

        /// <summary>
        /// Receives the result of an NSR record lookup and decides whether collection continues.
        /// TemRegistro stores the record, saves the NSR, finishes the collect task and starts AFD
        /// collection; UltimoRegistro stores the record and stops. A freshly started or reset
        /// device logs a request to fix NSRINICIAL and finishes the task. Other results do nothing,
        /// the inner catch logs exceptions, and the outer catch discards anything the logging
        /// throws.
        /// </summary>
        private void gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior(object sender, NotificarRegistroDoNsrSolicitadoSeniorEventArgs e)
        {
            try
            {
                try
                {
                    // The indexer throws KeyNotFoundException for an unknown RepId, which the
                    // inner catch logs.
                    var repDominio = Maquina.dicRepsDominio[e.RepId];
                    switch (e.ResultadoBuscaRegistroNsr)
                    {
                        case ResultadoBuscaRegistroNsr.TemRegistro:
                            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[ColetaNSR] Registro lido. NSR=" + e.NsrSolicitado + ". Prosseguindo para coleta AFD.", repDominio.RepIdSenior);
                            ColetaAutomaticaSenior.GravarRegistro(repDominio, e);
                            // int.Parse throws on non-numeric or overflowing text: "00123" gives
                            // 123, but "12a" throws FormatException. At that point the record is
                            // already stored, but the task is not finished and AFD collection does
                            // not start.
                            repDominio.RepEnt.UltimoNSR = int.Parse(e.NsrSolicitado);
                            // The collect task is finished before AFD collection starts, and only
                            // if the head task is COLETAR, as checked in FinalizarTarefaColeta.
                            FinalizarTarefaColeta(repDominio);
                            ColetarRegistrosAFD(repDominio);
                            break;
                        case ResultadoBuscaRegistroNsr.UltimoRegistro:
                            // On the last record, the record is stored, but UltimoNSR is left
                            // unchanged and AFD collection is not started.
                            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[ColetaNSR] Ultimo registro lido. NSR=" + e.NsrSolicitado + ". Encerrando coleta NSR.", repDominio.RepIdSenior);
                            ColetaAutomaticaSenior.GravarRegistro(repDominio, e);
                            FinalizarTarefaColeta(repDominio);
                            break;
                        case ResultadoBuscaRegistroNsr.RepAcabouDeSerIniciado:
                        case ResultadoBuscaRegistroNsr.RepReseted:
                            // The dictionary entry itself can be null; in that case nothing is
                            // logged and no task is finished.
                            if (repDominio != null)
                            {
                                string msg = string.Format("Rep {0} - dispositivo {1}: O Ultimo Nsr encontado no equipamento foi {2}. Por favor, corrija a propriedade extensível NSRINICIAL do Rep.", repDominio.Desc, repDominio.RepIdSenior, e.NsrSolicitado);
                                // Logged as an exception. The collect task is then finished
                                // without storing a record or changing UltimoNSR.
                                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", msg);
                                FinalizarTarefaColeta(repDominio);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Finishes the head task only when it is a COLETAR task; a different head task or an empty
        /// queue is left as it is and only logged. A null TarefaAbstrata throws
        /// NullReferenceException to the caller.
        /// </summary>
        private void FinalizarTarefaColeta(RepBase repDominio)
        {
            if (repDominio.TarefaAbstrata.Count > 0)
            {
                if (repDominio.TarefaAbstrata[0].TipoTarefa == Entidade.Constantes.TIPO_TAREFA.COLETAR)
                {
                    FinalizarTarefa(repDominio.RepId, "FinalizarTarefaColeta");
                    return;
                }
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[FinalizarTarefaColeta] Tarefa atual e '" + repDominio.TarefaAbstrata[0].TipoTarefa + "', nao e coleta. Nada finalizado.", repDominio.RepId);
                return;
            }
            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[FinalizarTarefaColeta] Fila de tarefas vazia. Nada a finalizar.", repDominio.RepId);
        }

        /// <summary>
        /// Handles advanced configuration results apart from the generic path. It calls neither
        /// TratarNotificacaoUsuario nor FinalizadoComSucesso, so a successful run releases the
        /// device and clears the message but never syncs employees or marks the device as updated.
        /// </summary>
        private void configAvancadas_OnNotificarResultadoConfig(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                // Inside this method, the name repPesquisa refers to this local RepBase, not to
                // the member used by TratarExcecaoNotificacaoUsuario.
                RepBase repPesquisa = new RepBase();
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEnt = new BrimeNo.GerenciadorRep.Bi.Entidade.RepBase();
                repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
                switch (e.EstadoNotificacao)
                {
                    // A failed notification stores the fixed text "Falha de comunicação" whatever
                    // e.Msg holds, and calls TratarFalha here rather than in the result switch.
                    case Comunicacao.EnumEstadoNotificacaoParaUsuario.Falha:
                        EnvironmentHelper.LiberarRep(e.RepId);
                        this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                        TratarFalha(e.RepId);
                        break;
                    case Comunicacao.EnumEstadoNotificacaoParaUsuario.Sucesso:
                        break;
                    case Comunicacao.EnumEstadoNotificacaoParaUsuario.NaoPossuiTabelaRep:
                        break;
                    case Comunicacao.EnumEstadoNotificacaoParaUsuario.NaoPossuiListaEmpregados:
                        break;
                }

                switch (e.EstadoResultadoProcesso)
                {
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.NaoFinalizado:
                        this.AtualizarDataCriacao(e.RepId);
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                        // On success, the task is finished, the device released and the message
                        // cleared with an empty string. If any of these throws, the catch repeats
                        // the release and the finish and sets EstadoAtual to EstadoConectar, so
                        // FinalizarTarefa can run twice.
                        try
                        {
                            FinalizarTarefa(e.RepId, "ConfigAvancadas");
                            EnvironmentHelper.LiberarRep(e.RepId);
                            this.AtualizarEnvioREP(e.RepId, "");
                        }
                        catch (Exception ex)
                        {
                            EnvironmentHelper.LiberarRep(e.RepId);
                            FinalizarTarefa(e.RepId, "Erro configuAvancadas");
                            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                            // This indexer throws for an unknown RepId, and the outer catch then
                            // logs the error.
                            Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                        }
                        break;
                    case Comunicacao.EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        // The failure path releases the device before finishing the task, the
                        // reverse of the connection-closed handler, and it does not call
                        // TratarFalha.
                        EnvironmentHelper.LiberarRep(e.RepId);
                        FinalizarTarefa(e.RepId, "Config Avancadas finalizada com falha");
                        this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                        break;
                }
            }
            catch (Exception ex)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "configAvancadas_OnNotificarResultadoConfig: " + ex.Message);
            }
        }

        /// <summary>
        /// Reports whether any queued task for the device has the given type, scanning the whole
        /// queue rather than only its head. An unknown RepId gives false, and so does any exception
        /// during the scan, such as one from a null queue.
        /// </summary>
        private bool ExisteTarefa(int RepId, BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA tipoTarefa)
        {
            try
            {
                if (Maquina.dicRepsDominio.ContainsKey(RepId))
                {
                    foreach (TarefaAbstrata t in Maquina.dicRepsDominio[RepId].TarefaAbstrata)
                    {
                        if (t.TipoTarefa == tipoTarefa)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Post-success step shared by the generic handlers. It returns early, only logging, when
        /// the RepId is unknown, the queue is empty, or the head task is neither
        /// GerenciadorConfigEmpregadosRepPlus nor GerenciadorConfigEmpregados. For an employee
        /// task, it refreshes MultiGerenciadorBI, releases the device, clears the message and then
        /// decides whether the device counts as updated. Any exception releases the device,
        /// finishes the task with the error text and stores a communication-failure message.
        /// </summary>
        private void FinalizadoComSucesso(NotificarParaUsuarioEventArgs e, RepBase domRep, BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep, bool enviouEmpregados)
        {
            try
            {
                if (!Maquina.dicRepsDominio.ContainsKey(e.RepId))
                {
                    return;
                }

                Dominio.Controller.Entidades.RepUtilizado maquinaRep = Maquina.dicRepsDominio[e.RepId];
                if (maquinaRep.TarefaAbstrata == null || maquinaRep.TarefaAbstrata.Count == 0)
                {
                    // entRep.RepIdSenior is read here and in the log below, so a null entRep
                    // throws NullReferenceException and lands in the catch, which finishes the
                    // task.
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[FinalizadoComSucesso] Fila de tarefas vazia. Nada a sincronizar.", entRep.RepIdSenior);
                    return;
                }

                TarefaAbstrata tarefaConcluida = maquinaRep.TarefaAbstrata[0];
                bool tarefaEnvioEmpregados = false;

                // Two employee task types are recognised; the RepPlus type is tested first, but
                // either one sets the flag the same way.
                var enviarEmpregadosPlus = tarefaConcluida as GerenciadorConfigEmpregadosRepPlus;
                if (enviarEmpregadosPlus != null)
                {
                    tarefaEnvioEmpregados = true;
                }
                else
                {
                    var enviarEmpregados = tarefaConcluida as GerenciadorConfigEmpregados;
                    if (enviarEmpregados != null)
                    {
                        tarefaEnvioEmpregados = true;
                    }
                }

                if (!tarefaEnvioEmpregados)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[FinalizadoComSucesso] Tarefa concluida (" + tarefaConcluida.TipoTarefa + ").", entRep.RepIdSenior);
                    return;
                }

                // Only employee tasks reach this point.
                MultiGerenciadorBI.AtualizaRep();
                EnvironmentHelper.LiberarRep(e.RepId);
                this.AtualizarEnvioREP(e.RepId, "");

                // If a list arrived during the send, the device is left marked as not updated
                // instead of being synchronised. With enviouEmpregados true and
                // ListaRecebidaDuranteTarefa true, RepAtualizado becomes false; with
                // ListaRecebidaDuranteTarefa false, SincronizarRep marks it updated.
                if (enviouEmpregados && tarefaConcluida.ListaRecebidaDuranteTarefa)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[FinalizadoComSucesso] Empregados processados, mas chegou lista da Senior durante o envio. REP mantido como desatualizado.", entRep.RepIdSenior);
                    maquinaRep.RepEnt.RepAtualizado = false;
                }
                else if (enviouEmpregados)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[FinalizadoComSucesso] Empregados processados. Marcando RepAtualizado.", entRep.RepIdSenior);
                    SincronizarRep(e);
                }
                else
                {
                    // Reached only when the caller passes enviouEmpregados as false.
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[FinalizadoComSucesso] Nenhuma alteracao processada (enviouEmpregados=" + enviouEmpregados + ").", entRep.RepIdSenior);
                }
            }
            catch (Exception ex)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
                FinalizarTarefa(e.RepId, "Erro em FinalizadoComSucesso " + ex.Message);
                this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
            }
        }

        /// <summary>
        /// Marks the device as updated in two places: the in-memory entity in dicRepsDominio, and
        /// the stored record through TipoTerminal.AtualizarRep; the stored record is also marked synchronised.
        /// </summary>
        private static void SincronizarRep(NotificarParaUsuarioEventArgs e)
        {
            // The transfer object carries both flags set and the RepId that ties it to the stored
            // record.
            var tipoTerminal = new BrimeNo.GerenciadorRep.Bi.Entidade.TipoTerminal {RepId = e.RepId, RepAtualizado = true, Sincronizado = true};
            // The indexer throws for an unknown RepId; when called from FinalizadoComSucesso, its
            // catch then finishes the task with the error.
            Maquina.dicRepsDominio[e.RepId].RepEnt.RepAtualizado = true;

            var templateEnt = new TemplateBio();
            var tipoTerminalDom = new TipoTerminal();

            tipoTerminalDom.AtualizarRep(tipoTerminal);
            tipoTerminalDom.AtualizarRepSincronizacao(tipoTerminal);
        }
        
        /// <summary>
        /// Handles the biometric board model reported by a device. The model is validated first and
        /// only then stored on the device in dicRepsDominio, so a throw from ValidaModeloBiometrico
        /// skips the update. On any exception, the entity is re-read, the device released and the
        /// message logged, and nothing is rethrown; these args spell the id repId.
        /// </summary>
        private void TipoPlacaFim_OnNotificarModeloTemplate(object sender, NotificarTipoPlacaFIMEventArgs e)
        {
            try
            {
                ValidaModeloBiometrico(e);
                Maquina.dicRepsDominio[e.repId].AtualizarModeloBio(e.repId, e.TipoPlacaFim);
            }
            catch (Exception ex)
            {
                var entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.repId);
                EnvironmentHelper.LiberarRep(e.repId);
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }
    }
}
