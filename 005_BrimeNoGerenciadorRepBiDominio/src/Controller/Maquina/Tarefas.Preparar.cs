/*
 * Builds device tasks for a REP clock unit and queues them on the unit's TarefaAbstrata list. Each
 * task is stamped with a creation time, tagged with a TIPO_TAREFA value, and has notification
 * handlers from the rest of the Tarefas class attached. The two clock-setting methods check the
 * supplied time against UTC plus the unit's GMT offset, fall back to that value when the two are
 * more than an hour apart, and then run the queue at once through ExecutarTarefas. Every other
 * method only enqueues. RepPlus configuration chains several configuration tasks, a time-zone
 * task, and biometric tasks whose Sagem or default variant is picked from TecnologiaBio. The
 * template import and export methods read pending send records, mark them processed, and clear the
 * pending marker when there is nothing to send.
 */
namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina {
    public partial class Tarefas {
        /// <summary>
        /// Queues a clock-adjust task for a classic REP and then runs the queue. The caller's time
        /// is kept only when it is within one hour of the unit's reference time.
        /// </summary>
        public void PrepararRelogioREP(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio, System.DateTime dataHoraSenior)
        {
            // Gmt is read as minutes, because it is passed to AddMinutes. For example, Gmt = -180
            // with UtcNow at 13:00 gives 10:00.
            var horaLocalMaisGmt = System.DateTime.UtcNow.AddMinutes(repDominio.RepEnt.Gmt);

            // The test is a strict greater-than on absolute hours, so a gap of exactly 1h keeps
            // the supplied time. For example, supplied 10:00 against reference 11:30 is a
            // difference of -1.5h, and its absolute value 1.5 is over 1, so the reference time is
            // used.
            if (System.Math.Abs(dataHoraSenior.Subtract(horaLocalMaisGmt).TotalHours) > 1)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararRelogioREP] Diferenca maior que 1h entre hora Senior (" + dataHoraSenior.ToString("dd/MM/yyyy HH:mm:ss") + ") e hora local+GMT (" + horaLocalMaisGmt.ToString("dd/MM/yyyy HH:mm:ss") + "). Usando hora local.",
                    repDominio.RepIdSenior);
                // The parameter is overwritten here, so the manager below and the log above
                // describe the value that is actually sent.
                dataHoraSenior = horaLocalMaisGmt;
            }

            // The manager is built from the possibly corrected time. Its handler is
            // configGerais_OnNotificarParaUsuario, whereas the RepPlus variant uses
            // configRelogio_OnNotificarParaUsuario.
            var gerenciadorRelogio = new
                GerenciadorRelogio(repDominio, dataHoraSenior, true);
            gerenciadorRelogio.OnNotificarParaUsuario +=
                new
                    System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs>
                (configGerais_OnNotificarParaUsuario);

            // DataCriacao uses local DateTime.Now, not UtcNow, unlike the reference time computed
            // above.
            gerenciadorRelogio.DataCriacao = System.DateTime.Now;

            repDominio.TarefaAbstrata.Add(gerenciadorRelogio);
            // Count - 1 indexes the last element, which is the task just added by Add. The tag
            // must therefore be set right after Add and before anything else is appended. The same
            // pattern is used for every task in this class.
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    ACERTO_DE_RELOGIO;

            // Only this method and PrepararRelogioREPREPPlus run the queue themselves. Every other
            // Preparar method only appends tasks and leaves execution to its caller.
            ExecutarTarefas(repDominio);
        }

        /// <summary>
        /// Same flow as PrepararRelogioREP, but it builds GerenciadorRelogioRepPlus and routes
        /// notifications to configRelogio_OnNotificarParaUsuario.
        /// </summary>
        public void PrepararRelogioREPREPPlus(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio, System.DateTime horaSenior)
        {
            var horaLocalMaisGmt = System.DateTime.UtcNow.AddMinutes(repDominio.RepEnt.Gmt);

            // Same one-hour strict rule as the classic version: an absolute gap over 1h replaces
            // the supplied time with UTC plus Gmt minutes.
            if (System.Math.Abs(horaSenior.Subtract(horaLocalMaisGmt).TotalHours) > 1)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararRelogioREPREPPlus] Diferenca maior que 1h entre hora Senior (" + horaSenior.ToString("dd/MM/yyyy HH:mm:ss") + ") e hora local+GMT (" + horaLocalMaisGmt.ToString("dd/MM/yyyy HH:mm:ss") + "). Usando hora local.",
                    repDominio.RepIdSenior);
                horaSenior = horaLocalMaisGmt;
            }

            var gerenciadorRelogioREPPlus = new
               GerenciadorRelogioRepPlus(repDominio, horaSenior, true);
            gerenciadorRelogioREPPlus.OnNotificarParaUsuario +=
                new
                   System.EventHandler
                       <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs
                       >(configRelogio_OnNotificarParaUsuario);

            gerenciadorRelogioREPPlus.DataCriacao = System.DateTime.Now;

            // The tag is ACERTO_DE_RELOGIO, the same as the classic clock task, so the task type
            // alone does not tell the two clock managers apart.
            repDominio.TarefaAbstrata.Add(gerenciadorRelogioREPPlus);
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    ACERTO_DE_RELOGIO;

            // The queue runs immediately, including any tasks already on TarefaAbstrata before
            // this one was appended.
            ExecutarTarefas(repDominio);
        }

        /// <summary>
        /// Queues a time-zone task only when firmware version is 5 or higher, and logs either way.
        /// It does not run the queue. PrepararConfiguracoesREPREPPlus calls it, so the time-zone
        /// task lands ahead of the other RepPlus configuration tasks.
        /// </summary>
        public void PrepararFusoHorarioREPREPPlus(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
            // Firmware below 5 gets no time-zone task; only the log line records the skip.
            if (repDominio.VersaoFW >= 5)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararFusoHorarioREPREPPlus] VersaoFW=" + repDominio.VersaoFW + " | GMT=" + repDominio.RepEnt.Gmt + " -> criando tarefa FUSO_HORARIO.",
                    repDominio.RepIdSenior);

                // The offset sent is the GMT minutes negated and divided by 60 with integer
                // truncation toward zero. For example, Gmt -180 gives 180/60 = 3, Gmt -210 also
                // gives 3 because the half hour is dropped, and Gmt 330 gives -5.
                int offsetHex = (repDominio.RepEnt.Gmt * -1) / 60;

                var gerenciadorConfigFusoHorario = new
                   GerenciadorConfigFusoHorarioREPRepPlus(repDominio, offsetHex);
                // Always true at this point, because the enclosing branch already requires
                // VersaoFW >= 5.
                gerenciadorConfigFusoHorario.EquipamentoV5 = true;
                gerenciadorConfigFusoHorario.OnNotificarParaUsuario +=
                    new System.EventHandler
                       <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs
                       >(configRelogio_OnNotificarParaUsuario);

                gerenciadorConfigFusoHorario.DataCriacao = System.DateTime.Now;

                repDominio.TarefaAbstrata.Add(gerenciadorConfigFusoHorario);
                // Tagged CONFIGURACAO_FUSO_HORARIO so it can be told apart from the
                // daylight-saving task queued later by PrepararConfiguracoesREPREPPlus.
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.CONFIGURACAO_FUSO_HORARIO;
            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararFusoHorarioREPREPPlus] VersaoFW=" + repDominio.VersaoFW + " (<5). Tarefa de fuso nao criada.",
                    repDominio.RepIdSenior);
            }
        }

        /// <summary>
        /// Classic-REP daylight-saving task: it builds GerenciadorConfigGeraisREP rather than a
        /// dedicated daylight-saving manager, but tags it HORARIO_DE_VERAO. ChamadaPelaSenior is
        /// set before the task is queued.
        /// </summary>
        private void PreparaHorarioVeraoREP(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
            var gerenciadorConfigGeraisREP = new GerenciadorConfigGeraisREP(repDominio, true);
            gerenciadorConfigGeraisREP.ChamadaPelaSenior = true;
            gerenciadorConfigGeraisREP.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs
                    >(HorarioVeraoPlus_OnNotificarParaUsuario);

            gerenciadorConfigGeraisREP.DataCriacao = System.DateTime.Now;

            repDominio.TarefaAbstrata.Add(gerenciadorConfigGeraisREP);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                      1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    HORARIO_DE_VERAO;
        }

        /// <summary>
        /// Builds and queues the full RepPlus configuration set. It creates and wires the
        /// card-format, employer, employees, daylight-saving and password managers first, then
        /// queues the time-zone task, then appends those five in a fixed order, and finally adds
        /// biometric tasks when TecnologiaBio is positive.
        /// </summary>
        private void PrepararConfiguracoesREPREPPlus(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio, bool enviarSincronizacao)
        {
            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                "[PrepararConfiguracoesREPREPPlus] Montando tarefas de configuracao RepPlus. EnviarSincronizacao=" + enviarSincronizacao + " | TecnologiaBio=" + repDominio.TecnologiaBio,
                repDominio.RepIdSenior);

            // The assignment compiles without a cast, so RepUtilizado is usable as RepBase. The
            // getInstance factories below take RepBase, while PrepararFusoHorarioREPREPPlus takes
            // the RepUtilizado itself.
            BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepBase
                repBase = repDominio;

            var gerenciadorConfigFormatoCartao = GerenciadorConfigFormatoCartaoREPRepPlus.
                getInstance(repBase);
            gerenciadorConfigFormatoCartao.OnNotificarParaUsuario +=
                new System.EventHandler
                <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs>
                (configGeraisFormatoCartao_OnNotificarParaUsuario);

            var gerenciadorConfigGerais =
                GerenciadorConfigEmpregadorRepPlus.getInstance(repBase);
            gerenciadorConfigGerais.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarParaUsuarioEventArgs>(
                    EmpregadorConfigGerais_OnNotificarParaUsuario);

            // Only the employees manager receives enviarSincronizacao; the other factories here
            // take just the unit.
            var gerenciadorConfigRetorno = GerenciadorConfigEmpregadosRepPlus.
                getInstance(repBase, enviarSincronizacao);

            // Set before the task is queued, so the flag is already in place whenever the queue
            // later runs this task.
            gerenciadorConfigRetorno.ChamadaPeloSenior = true;

            gerenciadorConfigRetorno.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarParaUsuarioEventArgs>(
                    EmpregadosConfigGerais_OnNotificarParaUsuario);

            var gerenciadorConfigHorarioVeraoREPRepPlus =
                GerenciadorConfigHorarioVeraoREPRepPlus.
                    getInstance(repBase);
            gerenciadorConfigHorarioVeraoREPRepPlus.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarParaUsuarioEventArgs>(
                    HorarioVeraoConfigGerais_OnNotificarParaUsuario);

            var gerenciadorConfigSenhas = GerenciadorConfigSenhasREPRepPlus.
                getInstance(repBase);
            gerenciadorConfigSenhas.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarParaUsuarioEventArgs>(
                    SenhasConfigGerais_OnNotificarParaUsuario);

            // Called after the five managers are created but before any of them are added, so the
            // time-zone task, when created, sits ahead of them in the queue.
            PrepararFusoHorarioREPREPPlus(repDominio);

            // Queue order from here is card format, employer, employees, passwords, daylight
            // saving. Note that the daylight-saving manager was created before the password
            // manager but is appended after it.
            gerenciadorConfigFormatoCartao.DataCriacao =
                System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigFormatoCartao);
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    CONFIGURACAO_FORMATO_CARTAO;

            gerenciadorConfigGerais.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigGerais);
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    CONFIGURACAO_EMPREGADOR;

            gerenciadorConfigRetorno.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigRetorno);
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    CONFIGURACAO_EMPREGADOS;

            gerenciadorConfigSenhas.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigSenhas);
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    CONFIGURACAO_SENHAS;

            gerenciadorConfigHorarioVeraoREPRepPlus.DataCriacao =
                System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigHorarioVeraoREPRepPlus);
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    HORARIO_DE_VERAO;

            // Zero or negative TecnologiaBio skips both biometric tasks. Any positive value adds a
            // reader-model task followed by a biometric-level task.
            if (repDominio.TecnologiaBio > 0)
            {
                BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina.
                    TarefasBioAbstract gerenciadorConfigModelo;
                // The value 1 selects the Sagem managers, as the log text states. Every other
                // positive value, including 7, which DefinirTabela maps to its own table, uses the
                // default RepPlus managers.
                if (repDominio.TecnologiaBio == 1)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                        "[PrepararConfiguracoesREPREPPlus] Biometria Sagem -> gerenciadores Sagem.",
                        repDominio.RepIdSenior);
                    gerenciadorConfigModelo =
                        GerenciadorTemplatesBioRepPlusSagem.getInstance(
                            repBase);
                }
                else
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                        "[PrepararConfiguracoesREPREPPlus] Biometria nao-Sagem -> gerenciadores padrao RepPlus.",
                        repDominio.RepIdSenior);
                    gerenciadorConfigModelo =
                        GerenciadorTemplatesBioRepPlus.getInstance(
                            repBase);
                }

                gerenciadorConfigModelo.OnNotificarParaUsuario +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.
                        NotificarParaUsuarioEventArgs>(
                        ModeloBio_OnNotificarParaUsuario);

                // This is a second subscription, to a placa-FIM event that only the biometric
                // template managers expose here. It is wired to
                // TipoPlacaFim_OnNotificarModeloTemplate.
                gerenciadorConfigModelo.OnNotificarTipoPlacaFIM +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.
                        NotificarTipoPlacaFIMEventArgs>(
                        TipoPlacaFim_OnNotificarModeloTemplate);

                gerenciadorConfigModelo.DataCriacao = System.DateTime.Now;
                repDominio.TarefaAbstrata.Add(gerenciadorConfigModelo);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].
                    TipoTarefa = BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.
                        TIPO_TAREFA.CONFIGURACAO_MODELO_LEITOR;

                // Declared as TarefaAbstrata rather than TarefasBioAbstract because the two level
                // managers are only needed as generic queue tasks.
                TarefaAbstrata gerenciadorBioAjuste;
                // The settings are read from storage once and passed to whichever level manager is
                // chosen below.
                var ajusteBiometrico = BuscarAjusteBiometrico(repDominio);

                // The same TecnologiaBio == 1 test as above, so Sagem reader-model and Sagem level
                // tasks always go together.
                if (repDominio.TecnologiaBio == 1)
                {
                    gerenciadorBioAjuste =
                        GerenciadorConfigNivelBiometriaRepPlusSagem.
                            getInstance(repBase, ajusteBiometrico);
                }
                else
                {
                    gerenciadorBioAjuste =
                        GerenciadorConfigNivelBiometriaRepPlus.
                            getInstance(repBase, ajusteBiometrico);
                }

                gerenciadorBioAjuste.OnNotificarParaUsuario +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.
                        NotificarParaUsuarioEventArgs>(
                        configAjusteBio_OnNotificarParaUsuario);

                // Appended after the reader-model task, so on a biometric unit the last two queued
                // tasks are CONFIGURACAO_MODELO_LEITOR and then CONFIGURACAO_BIO.
                repDominio.TarefaAbstrata.Add(gerenciadorBioAjuste);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].
                    TipoTarefa = BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.
                        TIPO_TAREFA.CONFIGURACAO_BIO;
            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararConfiguracoesREPREPPlus] Sem tecnologia biometrica. Tarefas de BIO nao criadas.",
                    repDominio.RepIdSenior);
            }
        }

        /// <summary>
        /// Loads the unit's stored biometric record by RepId and copies it into a new
        /// AjusteBiometrico field by field, so the returned object does not refer to the record.
        /// RepBio here is the unqualified class providing the lookup; the lookup returns the
        /// Entidade type of the same name.
        /// </summary>
        private static BrimeNo.GerenciadorRep.Bi.Entidade.AjusteBiometrico
            BuscarAjusteBiometrico(
            BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado
                repDominio)
        {
            var ajusteBiometrico = new
                BrimeNo.GerenciadorRep.Bi.Entidade.AjusteBiometrico();
            var adoTemp =
                new RepBio();

            // The lookup key is RepId, not RepIdSenior, which the log calls use.
            BrimeNo.GerenciadorRep.Bi.Entidade.RepBio repBio = adoTemp.RecuperaAjusteBiometricoPorRep(
                repDominio.RepId);

            // A null record from the lookup would throw NullReferenceException here. Nothing in
            // this method or its caller catches it, so it propagates out of
            // PrepararConfiguracoesREPREPPlus.
            ajusteBiometrico.AjusteBiometricoId = repBio.AjusteBiometricoId;

            ajusteBiometrico.BioCaptura = repBio.BioCaptura;
            ajusteBiometrico.BioDedoDuplicado = repBio.BioDedoDuplicado;
            ajusteBiometrico.BioFiltro = repBio.BioFiltro;
            ajusteBiometrico.BioIdent = repBio.BioIdent;
            ajusteBiometrico.BioIdentCama = repBio.BioIdentCama;
            ajusteBiometrico.BioLeitor = repBio.BioLeitor;
            ajusteBiometrico.BioLFD = repBio.BioLFD;
            ajusteBiometrico.BioTimeOut = repBio.BioTimeOut;
            ajusteBiometrico.BioTimeOutCama = repBio.BioTimeOutCama;
            ajusteBiometrico.BioVerif = repBio.BioVerif;

            // These are the fields whose names carry Sagem, plus FFD and AdvancedMadchine. They
            // are copied alongside the generic Bio fields regardless of TecnologiaBio, and the
            // level manager chosen by the caller picks what it needs.
            ajusteBiometrico.IdentSagem = repBio.IdentSagem;
            ajusteBiometrico.AdvancedMadchine = repBio.AdvancedMadchine;
            ajusteBiometrico.DedoDuplicadoSagem = repBio.DedoDuplicadoSagem;
            ajusteBiometrico.BioFiltro = repBio.BioFiltro;
            ajusteBiometrico.VerifSagem = repBio.VerifSagem;
            ajusteBiometrico.TimeoutSagem = repBio.TimeoutSagem;
            ajusteBiometrico.FFD = repBio.FFD;
            return ajusteBiometrico;
        }

        /// <summary>
        /// Queues a CHAVE_PUBLICA task without running it. The manager comes from
        /// GerenciadorChavePublica.getInstance on the RepUtilizado directly.
        /// </summary>
        private void PrepararSolicitarChavePublicaREPPlus(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                "[PrepararSolicitarChavePublicaREPPlus] Criando tarefa CHAVE_PUBLICA.",
                repDominio.RepIdSenior);
            var gerenciadorChavePublica = GerenciadorChavePublica.getInstance(repDominio);
            // The subscription is to OnNotificarChavePublica, not OnNotificarParaUsuario. Its
            // arguments are still NotificarParaUsuarioEventArgs, which is why
            // configGerais_OnNotificarParaUsuario can handle it.
            gerenciadorChavePublica.OnNotificarChavePublica +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs
                    >(configGerais_OnNotificarParaUsuario);
            gerenciadorChavePublica.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorChavePublica);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].
                TipoTarefa = BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.
                    TIPO_TAREFA.CHAVE_PUBLICA;
        }

        /// <summary>
        /// RepPlus daylight-saving task. Unlike the version inside PrepararConfiguracoesREPREPPlus,
        /// it constructs the manager with new and sets ChamadaPelaSenior. It is tagged
        /// HORARIO_DE_VERAO like the classic PreparaHorarioVeraoREP.
        /// </summary>
        private void PrepararHorarioVeraoREPREPPlus(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
            var gerenciadorConfigGeraisREP = new GerenciadorConfigHorarioVeraoREPRepPlus(repDominio);
            gerenciadorConfigGeraisREP.ChamadaPelaSenior = true;
            gerenciadorConfigGeraisREP.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarParaUsuarioEventArgs
                    >(ConfigHorarioVerao_OnNotificarParaUsuario);

            gerenciadorConfigGeraisREP.DataCriacao = System.DateTime.Now;

            repDominio.TarefaAbstrata.Add(gerenciadorConfigGeraisREP);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                      1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    HORARIO_DE_VERAO;
        }

        /// <summary>
        /// Queues a connection-test task for a classic REP, tagged CONFIG_AVANCADAS. isRepClient is
        /// copied onto the manager's RepClient before queuing.
        /// </summary>
        private void PrepararTesteConexao(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio, bool isRepClient)
        {
            var gerenciadorConfigREPClient = GerenciadorConfigREPClient.getInstance(repDominio);
            gerenciadorConfigREPClient.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs
                    >(configAvancadas_OnNotificarResultadoConfig);
            gerenciadorConfigREPClient.RepClient = isRepClient;

            gerenciadorConfigREPClient.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigREPClient);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                      1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    CONFIG_AVANCADAS;
        }

        /// <summary>
        /// RepPlus counterpart of PrepararTesteConexao. It uses the same handler, the same
        /// RepClient flag and the same CONFIG_AVANCADAS tag, so the two differ only in the manager
        /// class.
        /// </summary>
        private void PrepararTesteConexaoRepPlus(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio, bool isRepClient)
        {
            var gerenciadorConfigREPClient = GerenciadorConfigREPClientRepPlus.
                getInstance(repDominio);
            gerenciadorConfigREPClient.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs
                    >(configAvancadas_OnNotificarResultadoConfig);

            gerenciadorConfigREPClient.RepClient = isRepClient;

            gerenciadorConfigREPClient.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigREPClient);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                      1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    CONFIG_AVANCADAS;
        }

        /// <summary>
        /// Queues a LEITURA_TEMPLATES task for a classic REP that reads templates from the device.
        /// It subscribes to general, bio-model and per-template notifications.
        /// </summary>
        private void PrepararRecuperarTemplatesDoRep
            (BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado
                 repDominio)
        {
            var gerenciadorTemplate =
                BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina.
                    GerenciadorTemplatesBio.getInstance(repDominio);

            gerenciadorTemplate.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarParaUsuarioEventArgs>(
                    gerenciadorTemplateRecuperar_OnNotificarParaUsuario);

            gerenciadorTemplate.OnNotificarModeloBIO +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarModeloBIOEventArgs
                    >(gerenciadorTemplate_OnNotificarModeloBIO);

            // Removing the handler before adding it keeps a single subscription if this object
            // already carries one from an earlier call. In C#, -= with a delegate that is not
            // attached does nothing.
            gerenciadorTemplate.OnNotificarTemplateRecebido -=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarTemplateRecebidoEventArgs>(
                    gerenciadorTemplate_OnNotificarTemplateRecebido);

            gerenciadorTemplate.OnNotificarTemplateRecebido +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarTemplateRecebidoEventArgs>(
                    gerenciadorTemplate_OnNotificarTemplateRecebido);

            gerenciadorTemplate.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorTemplate);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                      1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    LEITURA_TEMPLATES;
        }

        /// <summary>
        /// RepPlus template reading. TecnologiaBio == 1 selects the Sagem manager and any other
        /// value selects the default one. The event wiring, including the remove-then-add on
        /// template-received, matches the classic version.
        /// </summary>
        private void PrepararRecuperarTemplatesDoRepPlus
            (BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado
                 repDominio)
        {
            TarefasBioAbstract gerenciadorTemplate;
            if (repDominio.TecnologiaBio == 1)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararRecuperarTemplatesDoRepPlus] Usando gerenciador Sagem.",
                    repDominio.RepIdSenior);
                gerenciadorTemplate =
                    BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina.
                        GerenciadorTemplatesBioRepPlusSagem.getInstance(
                            repDominio);
            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararRecuperarTemplatesDoRepPlus] Usando gerenciador padrao RepPlus.",
                    repDominio.RepIdSenior);
                gerenciadorTemplate =
                    BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina.
                        GerenciadorTemplatesBioRepPlus.getInstance(
                            repDominio);
            }

            gerenciadorTemplate.OnNotificarParaUsuario +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarParaUsuarioEventArgs>(
                    gerenciadorTemplateRecuperar_OnNotificarParaUsuario);

            gerenciadorTemplate.OnNotificarModeloBIO +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarModeloBIOEventArgs
                    >(gerenciadorTemplate_OnNotificarModeloBIO);

            gerenciadorTemplate.OnNotificarTemplateRecebido -=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarTemplateRecebidoEventArgs>(
                    gerenciadorTemplate_OnNotificarTemplateRecebido);

            gerenciadorTemplate.OnNotificarTemplateRecebido +=
                new System.EventHandler
                    <BrimeNo.GerenciadorRep.Bi.Entidade.
                    NotificarTemplateRecebidoEventArgs>(
                    gerenciadorTemplate_OnNotificarTemplateRecebido);

            gerenciadorTemplate.DataCriacao = System.DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorTemplate);
            repDominio.
                TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                               1].TipoTarefa =
                BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                    LEITURA_TEMPLATES;
        }

        /// <summary>
        /// Queues an IMPORTA_TEMPLATES task for a classic REP from pending send records. If nothing
        /// is pending, it clears the pending marker and queues nothing. Any exception is logged and
        /// the unit is passed to EnvironmentHelper.LiberarRep, so failures never reach the caller.
        /// </summary>
        private void PrepararImportarTemplatesDoRep(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
            try
            {
                var envioREP = new EnvioREP();

                // The "R" argument filters the pending records; the same value is used in the
                // RepPlus import.
                var listaUsuariosBio =
                    envioREP.PesquisarEnvioTemplatesREPPorRep(repDominio.RepId,
                        "R");

                // Both null and an empty list take the no-work path.
                if (listaUsuariosBio == null || listaUsuariosBio.Count == 0)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                        "[PrepararImportarTemplatesDoRep] Nenhum template pendente para importar. Envio limpo e tarefa nao criada.",
                        repDominio.RepIdSenior);
                    // The pending marker is cleared with an empty string before returning, so the
                    // unit is not left flagged as started when no task was queued.
                    AtualizarEnvioREPIniciado(repDominio.RepId, "");
                    return;
                }

                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararImportarTemplatesDoRep] " + listaUsuariosBio.Count + " template(s) para importar.",
                    repDominio.RepIdSenior);

                // A fresh manager is built with new, so plain += subscriptions cannot double up
                // here, unlike the getInstance paths that remove the handler first.
                var gerenciadorTemplate =
                    new
                        BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina.
                        GerenciadorTemplatesBio(repDominio);

                gerenciadorTemplate.OnNotificarParaUsuario +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.
                        NotificarParaUsuarioEventArgs>(
                        ImportarTemplates_OnNotificarParaUsuario);

                gerenciadorTemplate.OnNotificarModeloBIO +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.
                        NotificarModeloBIOEventArgs>(
                        gerenciadorTemplate_OnNotificarModeloBIO);

                gerenciadorTemplate.OnNotificarTemplateRecebido +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.
                        NotificarTemplateRecebidoEventArgs>(
                        gerenciadorTemplate_OnNotificarTemplateRecebido);

                // Records are marked processed before the list is handed to the manager and before
                // the task is queued. If CarregarMsgSolicitUsuarioBio throws, they stay marked and
                // the catch below releases the unit.
                MarcarTemplatesEnvioRepProcessado(repDominio.RepId, listaUsuariosBio);
                gerenciadorTemplate.ListaUsuariosBio = listaUsuariosBio;
                // The list must already be set, because this call follows the assignment of
                // ListaUsuariosBio.
                gerenciadorTemplate.CarregarMsgSolicitUsuarioBio();

                gerenciadorTemplate.DataCriacao = System.DateTime.Now;

                repDominio.TarefaAbstrata.Add(gerenciadorTemplate);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                          1].TipoTarefa =
                    BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                        IMPORTA_TEMPLATES;
            }
            catch (System.Exception exception)
            {
                // This logging overload takes a category string and a message that embeds RepId,
                // rather than the message and RepIdSenior used elsewhere.
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "exception", "PrepararImportarTemplatesDoRep REP " + repDominio.RepId + ": " + exception.Message);
                
                
                EnvironmentHelper.LiberarRep(repDominio.RepId);

            }
        }

        /// <summary>
        /// RepPlus import: the storage table is chosen from TecnologiaBio, pending "R" records are
        /// read from it, and a Sagem or default manager is built. Any exception is logged and the
        /// unit is passed to EnvironmentHelper.LiberarRep.
        /// </summary>
        private void PrepararImportarTemplatesDoRepPlus(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
            try
            {
                // For example, TecnologiaBio 7 queries TemplatesNitgen but still gets the default
                // GerenciadorTemplatesBioRepPlus below, because only value 1 selects Sagem.
                string tabela = DefinirTabela(repDominio);

                var envioREP = new EnvioREP();

                var listaUsuariosBio =
                    envioREP.PesquisarEnvioTemplatesREPPorRepPlusSenior(
                        repDominio.RepId, tabela, "R");

                // Only a non-empty list creates a task. Unlike the classic version there is no
                // separate null test; a null list would throw here and be caught below.
                if (listaUsuariosBio.Count > 0)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                        "[PrepararImportarTemplatesDoRepPlus] " + listaUsuariosBio.Count + " template(s) para importar.",
                        repDominio.RepIdSenior);

                    TarefasBioAbstract gerenciadorTemplate;
                    if (repDominio.TecnologiaBio == 1)
                    {
                        gerenciadorTemplate =
                            new
                                BrimeNo.GerenciadorRep.Bi.Dominio.Controller.
                                Maquina.GerenciadorTemplatesBioRepPlusSagem(
                                    repDominio);
                    }
                    else
                    {
                        gerenciadorTemplate =
                            new
                                BrimeNo.GerenciadorRep.Bi.Dominio.Controller.
                                Maquina.GerenciadorTemplatesBioRepPlus(
                                    repDominio);
                    }

                    gerenciadorTemplate.OnNotificarParaUsuario +=
                        new System.EventHandler
                            <BrimeNo.GerenciadorRep.Bi.Entidade.
                            NotificarParaUsuarioEventArgs>(
                            ImportarTemplates_OnNotificarParaUsuario);

                    gerenciadorTemplate.OnNotificarModeloBIO +=
                        new System.EventHandler
                            <BrimeNo.GerenciadorRep.Bi.Entidade.
                            NotificarModeloBIOEventArgs>(
                            gerenciadorTemplate_OnNotificarModeloBIO);

                    gerenciadorTemplate.OnNotificarTemplateRecebido +=
                        new System.EventHandler
                            <BrimeNo.GerenciadorRep.Bi.Entidade.
                            NotificarTemplateRecebidoEventArgs>(
                            gerenciadorTemplate_OnNotificarTemplateRecebido);

                    // Marking happens before the task is queued, in the same order as the classic
                    // import.
                    MarcarTemplatesEnvioRepProcessado(repDominio.RepId, listaUsuariosBio);
                    gerenciadorTemplate.ListaUsuariosBio = listaUsuariosBio;
                    gerenciadorTemplate.CarregarMsgSolicitUsuarioBio();

                    gerenciadorTemplate.DataCriacao = System.DateTime.Now;

                    repDominio.TarefaAbstrata.Add(gerenciadorTemplate);
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                              1].TipoTarefa =
                        BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.
                            TIPO_TAREFA.IMPORTA_TEMPLATES;
                }
                else
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                        "[PrepararImportarTemplatesDoRepPlus] Nenhum template pendente para importar. Envio limpo e tarefa nao criada.",
                        repDominio.RepIdSenior);
                    // Same cleanup as the classic import: the pending marker is reset with an
                    // empty string and nothing is queued.
                    AtualizarEnvioREPIniciado(repDominio.RepId, "");
                }
            }
            catch (System.Exception exception)
            {
                 string exMensage = exception.Message;
                     BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                         "exception", "PrepararImportarTemplatesDoRepPlus REP " + repDominio.RepId + ": " + exMensage);

                 // The unit is released only on failure; on success it stays with the queued task.
                 EnvironmentHelper.LiberarRep(repDominio.RepId);
            }


        }

        /// <summary>
        /// Maps TecnologiaBio to a template table name: 1 gives TemplatesSagem, 7 gives
        /// TemplatesNitgen, and every other value, including 0 or negatives, gives TemplatesCama.
        /// </summary>
        private string DefinirTabela(BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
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
        /// Queues an EXPORTA_USUARIO_BIO task that sends the given users' templates to a classic
        /// REP, or clears the pending marker when the list is empty. Marking and clearing use the
        /// RepID argument rather than repDominio.RepId.
        /// </summary>
        private void PrepararExportarTemplatesNoRep
            (BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepUtilizado
                 repDominio, int RepID, string RepDesc,
             BrimeNo.GerenciadorRep.Ferramentas.SortableBindingList
                 <BrimeNo.GerenciadorRep.Bi.Entidade.UsuarioBio>
                 ListaUsuariosBio)
        {
            // An empty list queues nothing and only resets the pending marker.
            if (ListaUsuariosBio.Count > 0)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararExportarTemplatesNoRep] Exportando " + ListaUsuariosBio.Count + " template(s). ModeloFim=" + repDominio.ModeloFim,
                    repDominio.RepIdSenior);

                BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepBase
                    repBase = repDominio;

                var gerenciadorTemplate = new
                    BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina.
                    GerenciadorTemplatesBio(repBase);

                gerenciadorTemplate.OnNotificarParaUsuario +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.NotificarParaUsuarioEventArgs
                        >(gerenciadorTemplate_OnNotificarExportacaoParaUsuario);

                gerenciadorTemplate.OnNotificarModeloBIO +=
                    new System.EventHandler
                        <BrimeNo.GerenciadorRep.Bi.Entidade.
                        NotificarModeloBIOEventArgs>(
                        gerenciadorTemplate_OnNotificarModeloBIO);

                // The users go to ListaUsuariosBioNoDb here, whereas the import paths fill
                // ListaUsuariosBio.
                gerenciadorTemplate.ListaUsuariosBioNoDb = ListaUsuariosBio;

                // Marked processed before the message load and before queuing, so the records are
                // marked even if a later step throws; nothing in this method catches it.
                MarcarTemplatesEnvioRepProcessado(RepID, ListaUsuariosBio);

                // ModeloFim 1 or 4 sets PlacaFim1_4K to false; any other value, such as 2, sets it
                // true. Both branches then call CarregarMsgSolicitInclusaoUsuarioBio, so the flag
                // is always in place before the messages are loaded.
                if (repDominio.ModeloFim == 1 || repDominio.ModeloFim == 4)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                        "[PrepararExportarTemplatesNoRep] Placa light (ModeloFim 1/4).",
                        repDominio.RepIdSenior);
                    gerenciadorTemplate.PlacaFim1_4K = false;
                    gerenciadorTemplate.
                        CarregarMsgSolicitInclusaoUsuarioBio();
                }
                else
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                        "[PrepararExportarTemplatesNoRep] Placa nao-light (1_4K).",
                        repDominio.RepIdSenior);
                    gerenciadorTemplate.PlacaFim1_4K = true;
                    gerenciadorTemplate.
                        CarregarMsgSolicitInclusaoUsuarioBio();
                }


                gerenciadorTemplate.DataCriacao = System.DateTime.Now;
                repDominio.TarefaAbstrata.Add(gerenciadorTemplate);
                repDominio.
                    TarefaAbstrata[repDominio.TarefaAbstrata.Count -
                                   1].TipoTarefa =
                    BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.
                        EXPORTA_USUARIO_BIO;

            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog(
                    "[PrepararExportarTemplatesNoRep] Nenhum template para enviar. Limpando envio pendente.",
                    repDominio.RepIdSenior);
                // Clears using the RepID parameter, matching the marking call above.
                AtualizarEnvioREPIniciado(RepID, "");
            }
        }
    }
}
