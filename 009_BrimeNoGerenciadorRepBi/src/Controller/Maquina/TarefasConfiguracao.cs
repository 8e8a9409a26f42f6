/*
 * Each job here pushes one part of a REP's configuration (card format, passwords, daylight saving,
 * biometric level, REP-client mode) or reads its public key. Processar reads its values from the
 * REP's database row through PesquisarRepPorID, from fields of Rep, or from the AjusteBiometrico
 * it was given, makes Dispositivo calls, and returns a notification from CriarNotificacao. The
 * general settings job sends daylight saving through
 * GerenciadorConfigHorarioVeraoREPRepPlus.EnviarHorarioVerao, so both jobs send it the same way.
 * The Sagem job differs from its base only in the virtual Nivel it reads.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// The general settings of an Inner Rep, read from its configuration row: card format,
    /// passwords and daylight saving time; or, made with somenteHorarioVerao (the HR server's DST
    /// command), the daylight saving time alone.
    /// </summary>
    public class GerenciadorConfigGeraisREP : TarefaAbstrata
    {
        /// <summary>
        /// Set only through the public constructor; getInstance always passes false, so the
        /// DST-only job must be built with the constructor.
        /// </summary>
        private readonly bool somenteHorarioVerao;

        public GerenciadorConfigGeraisREP(RepBase rep, bool somenteHorarioVerao)
            : base(rep)
        {
            this.somenteHorarioVerao = somenteHorarioVerao;
        }

        public static GerenciadorConfigGeraisREP getInstance(RepBase rep)
        {
            return new GerenciadorConfigGeraisREP(rep, false);
        }

        public bool ChamadaPelaSenior { get; set; }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            // The row is read once and serves both steps; the daylight saving step runs whether
            // somenteHorarioVerao is true or false.
            Entidade.RepBase configuracao = new RepBase().PesquisarRepPorID(Rep.RepId);
            if (!somenteHorarioVerao)
            {
                Dispositivo.ConfigurarFormatoCartao(configuracao.FormatoCartaoId);
                Dispositivo.ConfigurarSenhas(configuracao.SenhaRelogio, configuracao.SenhaComunic, configuracao.SenhaBio);
            }
            // EnviarHorarioVerao sends InicioHorarioVerao and FimHorarioVerao as they are; an
            // Inicio of DateTime.MinValue yields "Horário de verão desligado", so a full run
            // reports "Configurações gerais enviadas. Horário de verão desligado".
            string msg = GerenciadorConfigHorarioVeraoREPRepPlus.EnviarHorarioVerao(Dispositivo, configuracao);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                somenteHorarioVerao ? msg : "Configurações gerais enviadas. " + msg);
        }
    }

    /// <summary>
    /// The card format of the REP's configuration, on a REP Plus.
    /// </summary>
    public class GerenciadorConfigFormatoCartaoREPRepPlus : TarefaAbstrata
    {
        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        private GerenciadorConfigFormatoCartaoREPRepPlus(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorConfigFormatoCartaoREPRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorConfigFormatoCartaoREPRepPlus(rep);
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            // The format comes from the row read now, not from the Rep object the job was built
            // with.
            int formato = new RepBase().PesquisarRepPorID(Rep.RepId).FormatoCartaoId;
            Dispositivo.ConfigurarFormatoCartao(formato);
            // Unlike its sibling jobs, this one reports MensagemUsuario instead of Sucesso, while
            // the final result is still FinalizadoComSucesso.
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.MensagemUsuario, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                "Formato de cartão " + formato + " configurado");
        }
    }

    /// <summary>
    /// The menu, communication and biometric passwords of the REP's configuration, on a REP Plus.
    /// </summary>
    public class GerenciadorConfigSenhasREPRepPlus : TarefaAbstrata
    {
        private GerenciadorConfigSenhasREPRepPlus(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorConfigSenhasREPRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorConfigSenhasREPRepPlus(rep);
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            Entidade.RepBase configuracao = new RepBase().PesquisarRepPorID(Rep.RepId);
            Dispositivo.ConfigurarSenhas(configuracao.SenhaRelogio, configuracao.SenhaComunic, configuracao.SenhaBio);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, "Senhas configuradas");
        }
    }

    /// <summary>
    /// The identification level of the REP Plus's fingerprint reader (Nitgen or Cama), from the
    /// biometric adjustment of its configuration.
    /// </summary>
    public class GerenciadorConfigNivelBiometriaRepPlus : TarefaAbstrata
    {
        /// <summary>
        /// Protected so the Sagem subclass can read its own level from the same adjustment.
        /// </summary>
        protected readonly AjusteBiometrico ajuste;

        protected GerenciadorConfigNivelBiometriaRepPlus(RepBase rep, AjusteBiometrico ajuste)
            : base(rep)
        {
            this.ajuste = ajuste;
        }

        public static GerenciadorConfigNivelBiometriaRepPlus getInstance(RepBase rep, AjusteBiometrico ajuste)
        {
            return new GerenciadorConfigNivelBiometriaRepPlus(rep, ajuste);
        }

        /// <summary>
        /// Processar reads this twice, once to send and once for the message; subclasses change the
        /// level only by overriding it.
        /// </summary>
        protected virtual int Nivel
        {
            get { return ajuste.BioIdent; }
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            Dispositivo.ConfigurarNivelBiometria(Nivel);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                "Nível de biometria " + Nivel + " configurado");
        }
    }

    /// <summary>
    /// The same for a Sagem reader, whose level is IdentSagem.
    /// </summary>
    public class GerenciadorConfigNivelBiometriaRepPlusSagem : GerenciadorConfigNivelBiometriaRepPlus
    {
        private GerenciadorConfigNivelBiometriaRepPlusSagem(RepBase rep, AjusteBiometrico ajuste)
            : base(rep, ajuste)
        {
        }

        public static new GerenciadorConfigNivelBiometriaRepPlusSagem getInstance(RepBase rep, AjusteBiometrico ajuste)
        {
            return new GerenciadorConfigNivelBiometriaRepPlusSagem(rep, ajuste);
        }

        /// <summary>
        /// Same job and message as the base; only the field sent changes, IdentSagem instead of
        /// BioIdent.
        /// </summary>
        protected override int Nivel
        {
            get { return ajuste.IdentSagem; }
        }
    }

    /// <summary>
    /// Reads the REP Plus's public key; it comes in the Msg of OnNotificarChavePublica, the job's
    /// only final event.
    /// </summary>
    public class GerenciadorChavePublica : TarefaAbstrata
    {
        private GerenciadorChavePublica(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorChavePublica getInstance(RepBase rep)
        {
            return new GerenciadorChavePublica(rep);
        }

        public event EventHandler<NotificarParaUsuarioEventArgs> OnNotificarChavePublica;

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            // The key string returned by LerChavePublica becomes the notification's Msg, which
            // NotificarFim passes on unchanged.
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                Dispositivo.LerChavePublica());
        }

        /// <summary>
        /// It does not look at EstadoResultadoProcesso, unlike the collection jobs: every e it
        /// receives goes to OnNotificarChavePublica, NotificarParaUsuario is never called, and with
        /// no subscriber nothing is raised.
        /// </summary>
        protected override void NotificarFim(NotificarParaUsuarioEventArgs e)
        {
            EventHandler<NotificarParaUsuarioEventArgs> evento = OnNotificarChavePublica;
            if (evento != null)
            {
                evento(this, e);
            }
        }
    }

    /// <summary>
    /// Turns REP-client mode on or off: on, the REP connects out to the server of its configuration
    /// (ipServidor, else nomeServidor, at portaServidor).
    /// </summary>
    public class GerenciadorConfigREPClient : TarefaAbstrata
    {
        protected GerenciadorConfigREPClient(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorConfigREPClient getInstance(RepBase rep)
        {
            return new GerenciadorConfigREPClient(rep);
        }

        public bool RepClient { get; set; }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            // ipServidor wins when it is non-empty; otherwise nomeServidor is used, and a null one
            // becomes "", so with both empty the REP gets an empty server name.
            string servidor = string.IsNullOrEmpty(Rep.ipServidor) ? Rep.nomeServidor ?? "" : Rep.ipServidor;
            // Server and port are sent even when RepClient is false; only the message differs.
            Dispositivo.ConfigurarRepClient(RepClient, servidor, Rep.portaServidor);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                RepClient ? "REP cliente de " + servidor + ":" + Rep.portaServidor : "REP cliente desligado");
        }
    }

    /// <summary>
    /// Adds no behaviour; the private constructor forces creation through its getInstance.
    /// </summary>
    public class GerenciadorConfigREPClientRepPlus : GerenciadorConfigREPClient
    {
        private GerenciadorConfigREPClientRepPlus(RepBase rep)
            : base(rep)
        {
        }

        /// <summary>
        /// The new modifier hides the base getInstance, so calling it through this class returns a
        /// GerenciadorConfigREPClientRepPlus rather than the base job.
        /// </summary>
        public static new GerenciadorConfigREPClientRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorConfigREPClientRepPlus(rep);
        }
    }
}
