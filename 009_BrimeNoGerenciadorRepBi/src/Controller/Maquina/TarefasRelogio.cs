using System;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// Sets the REP's clock to the time given (the HR server's time, or the REP's local time when
    /// that one is more than an hour off); the REP writes an AFD clock-set record.
    /// </summary>
    public class GerenciadorRelogio : TarefaAbstrata
    {
        private readonly DateTime dataHora;

        /// <summary>
        /// chamadaPeloDriver: the service sets the clock on the HR server's command (the only caller).
        /// </summary>
        public GerenciadorRelogio(RepBase rep, DateTime dataHora, bool chamadaPeloDriver)
            : base(rep)
        {
            this.dataHora = dataHora;
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            Dispositivo.AjustarRelogio(dataHora);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                "Relógio ajustado para " + dataHora.ToString("dd/MM/yyyy HH:mm:ss"));
        }
    }

    public class GerenciadorRelogioRepPlus : GerenciadorRelogio
    {
        public GerenciadorRelogioRepPlus(RepBase rep, DateTime dataHora, bool chamadaPeloDriver)
            : base(rep, dataHora, chamadaPeloDriver)
        {
        }
    }

    /// <summary>
    /// Sets the time zone of a REP Plus with firmware 5 or later. The offset is in whole hours west
    /// of UTC (3 for UTC-3), as the service works it out from the REP's Gmt in minutes.
    /// </summary>
    public class GerenciadorConfigFusoHorarioREPRepPlus : TarefaAbstrata
    {
        private readonly int offsetHoras;

        public GerenciadorConfigFusoHorarioREPRepPlus(RepBase rep, int offsetHoras)
            : base(rep)
        {
            this.offsetHoras = offsetHoras;
        }

        /// <summary>
        /// The time zone of the REP's Gmt.
        /// </summary>
        public static GerenciadorConfigFusoHorarioREPRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorConfigFusoHorarioREPRepPlus(rep, (rep.Gmt * -1) / 60);
        }

        /// <summary>
        /// The REP has firmware 5 or later (the service queues this job only then).
        /// </summary>
        public bool EquipamentoV5 { get; set; }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            Dispositivo.ConfigurarFusoHorario(-offsetHoras);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.ComSucesso,
                "Fuso horário configurado: UTC" + (-offsetHoras).ToString("+0;-0"));
        }

        /// <summary>
        /// SemSucesso is what the time zone handler releases the REP on.
        /// </summary>
        protected override NotificarParaUsuarioEventArgs Falha(string msg)
        {
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.SemSucesso, EnumEstadoResultadoFinalProcesso.comFalha, msg);
        }
    }

    /// <summary>
    /// Sends a REP Plus the daylight saving period of its configuration (none turns it off).
    /// </summary>
    public class GerenciadorConfigHorarioVeraoREPRepPlus : TarefaAbstrata
    {
        public GerenciadorConfigHorarioVeraoREPRepPlus(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorConfigHorarioVeraoREPRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorConfigHorarioVeraoREPRepPlus(rep);
        }

        /// <summary>
        /// The HR server sent the period (it is in the REP's configuration either way).
        /// </summary>
        public bool ChamadaPelaSenior { get; set; }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                EnviarHorarioVerao(Dispositivo, new RepBase().PesquisarRepPorID(Rep.RepId)));
        }

        /// <summary>
        /// Sends the period of the REP's configuration row; returns the message.
        /// </summary>
        internal static string EnviarHorarioVerao(ClienteRep dispositivo, Entidade.RepBase configuracao)
        {
            dispositivo.ConfigurarHorarioVerao(configuracao.InicioHorarioVerao, configuracao.FimHorarioVerao);
            return configuracao.InicioHorarioVerao == DateTime.MinValue ? "Horário de verão desligado"
                : "Horário de verão de " + configuracao.InicioHorarioVerao.ToString("dd/MM/yyyy") + " a " + configuracao.FimHorarioVerao.ToString("dd/MM/yyyy");
        }
    }
}
