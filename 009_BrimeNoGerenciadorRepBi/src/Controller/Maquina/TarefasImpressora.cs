/*
 * Reads the REP's printer status texts, turns each into a has-paper or no-paper state, reports
 * them on an event and returns a success notification carrying the texts. Processar puts the first
 * text in the result and passes the raw array to the virtual Notificar, which sets the states and
 * raises the event. The final message then depends on whether Notificar set MsgImpressora2.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// Reads the paper status of the Inner Rep's two printers and reports it on
    /// OnNotificarStatusImpressora (the REP's own texts in MsgImpressora1/2) before the final
    /// notification.
    /// </summary>
    public class GerenciadorStatusImpressorasREP : TarefaAbstrata
    {
        protected GerenciadorStatusImpressorasREP(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorStatusImpressorasREP getInstance(RepBase rep)
        {
            return new GerenciadorStatusImpressorasREP(rep);
        }

        public event EventHandler<NotificarStatusImpressoraEventArgs> OnNotificarStatusImpressora;

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            string[] status = Dispositivo.LerStatusImpressora();
            // MsgImpressora1 is set here for both classes; Notificar fills in the rest.
            ResultadoStatusImpressora resultado = new ResultadoStatusImpressora { RepID = Rep.RepId, MsgImpressora1 = status[0] };
            Notificar(resultado, status);
            // MsgImpressora2 stays null when Notificar leaves it unset, as the REP Plus override
            // does, so the message shows only the first text; otherwise every text is joined, e.g.
            // two texts give "Impressora: first, second".
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                "Impressora: " + (resultado.MsgImpressora2 == null ? status[0] : string.Join(", ", status)));
        }

        /// <summary>
        /// Runs before the final notification is built, so handlers see the result first; the array
        /// needs at least two entries here.
        /// </summary>
        protected virtual void Notificar(ResultadoStatusImpressora resultado, string[] status)
        {
            resultado.StatusImpressora1 = SemPapel(status[0]) ? STATUS_IMPRESSORA.SEM_PAPEL : STATUS_IMPRESSORA.COM_PAPEL;
            resultado.StatusImpressora2 = SemPapel(status[1]) ? STATUS_IMPRESSORA.SEM_PAPEL : STATUS_IMPRESSORA.COM_PAPEL;
            resultado.MsgImpressora2 = status[1];
            EventHandler<NotificarStatusImpressoraEventArgs> evento = OnNotificarStatusImpressora;
            if (evento != null)
            {
                evento(this, new NotificarStatusImpressoraEventArgs { Resultado = resultado });
            }
        }

        /// <summary>
        /// Matches the whole text, ignoring case, so "sem_papel" means no paper; null or any other
        /// text means paper is present.
        /// </summary>
        protected static bool SemPapel(string status)
        {
            return "SEM_PAPEL".Equals(status, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The paper status of a REP Plus: one printer, the REP's first (StatusImpressoraRepPlus1).
    /// </summary>
    public class GerenciadorStatusImpressorasREPRepPlus : GerenciadorStatusImpressorasREP
    {
        private GerenciadorStatusImpressorasREPRepPlus(RepBase rep)
            : base(rep)
        {
        }

        public static new GerenciadorStatusImpressorasREPRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorStatusImpressorasREPRepPlus(rep);
        }

        /// <summary>
        /// A handler added through a GerenciadorStatusImpressorasREP reference goes to the hidden
        /// base event, which this class does not raise.
        /// </summary>
        public new event EventHandler<NotificarStatusImpressoraRepPlusEventArgs> OnNotificarStatusImpressora;

        /// <summary>
        /// Reads only status[0] and does not call the base, so StatusImpressora1/2 and
        /// MsgImpressora2 stay unset.
        /// </summary>
        protected override void Notificar(ResultadoStatusImpressora resultado, string[] status)
        {
            resultado.StatusImpressoraRepPlus1 = SemPapel(status[0]) ? STATUS_IMPRESSORA_REP_PLUS.SEM_PAPEL : STATUS_IMPRESSORA_REP_PLUS.COM_PAPEL;
            EventHandler<NotificarStatusImpressoraRepPlusEventArgs> evento = OnNotificarStatusImpressora;
            if (evento != null)
            {
                evento(this, new NotificarStatusImpressoraRepPlusEventArgs { Resultado = resultado });
            }
        }
    }
}
