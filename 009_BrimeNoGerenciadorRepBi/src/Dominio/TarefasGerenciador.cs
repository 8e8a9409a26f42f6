using System.Globalization;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The manager's status poll of a REP: reads its clock. Sucesso when the REP answers (its clock
    /// is in Msg), Falha when it does not; the manager then writes the REP online or failed.
    /// </summary>
    public class GerenciadorSolicitaRelogioREP : TarefaAbstrata
    {
        protected GerenciadorSolicitaRelogioREP(RepBase rep)
            : base(rep)
        {
        }

        /// <summary>
        /// automatico: the manager polls on its own (its only call); the poll is the same.
        /// </summary>
        public static GerenciadorSolicitaRelogioREP getInstance(RepBase rep, bool automatico)
        {
            return new GerenciadorSolicitaRelogioREP(rep);
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.Sucesso,
                Dispositivo.LerRelogio().ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
        }
    }

    public class GerenciadorSolicitaRelogioREPPlus : GerenciadorSolicitaRelogioREP
    {
        private GerenciadorSolicitaRelogioREPPlus(RepBase rep)
            : base(rep)
        {
        }

        public static new GerenciadorSolicitaRelogioREPPlus getInstance(RepBase rep, bool automatico)
        {
            return new GerenciadorSolicitaRelogioREPPlus(rep);
        }
    }

    /// <summary>
    /// Identifies the REP the manager's REP screen points at: LinhaProduto gets the terminal type the
    /// REP reports (0 until then), and the job ends with Informativa; Erro when the REP does not
    /// answer.
    /// </summary>
    public class GerenciadorConfigComunicacao : TarefaAbstrata
    {
        public GerenciadorConfigComunicacao(RepBase rep)
            : base(rep)
        {
        }

        public int LinhaProduto { get; set; }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            LinhaProduto = int.Parse(Dispositivo.LerEstado()["tipo"]);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Informativa, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                "Equipamento identificado");
        }
    }
}
