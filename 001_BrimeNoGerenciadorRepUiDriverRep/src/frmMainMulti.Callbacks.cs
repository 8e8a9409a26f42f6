using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;


namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Formulario principal da aplicação
    /// </summary>
    public partial class frmMainMulti : Form
    {
        /// <summary>
        /// Static, so one worker is shared by every form instance; RunWorkerAsync while it is still
        /// busy throws InvalidOperationException.
        /// </summary>
        private static BackgroundWorker BWorkerEnviarConfiguracoesRepSenior = new BackgroundWorker();
        // Dicionario para armazenar o status do REP antes de enviar as configurações (inicio do trabalho em multiplos reps)
        private static Dictionary<int, int> dicStatusRep = new Dictionary<int, int>();
        /// <summary>
        /// Static and shared in the same way, so only one status request can run at a time.
        /// </summary>
        private static BackgroundWorker BWorkerSolicitarStatusRepSenior = new BackgroundWorker();
        // Dicionario usado para manter os parametros das configurações do REP - usado apenas nos REPs Senior
        private static Dictionary<int, List<object>> dicEnvioConfiguracoesRepSenior = new Dictionary<int, List<object>>();

        // Dicionário para armazenar o GerenciadorSolicitarRelogioREP de cada novo Relógio struct Senior usado no Up/Down
        private static Dictionary<int, GerenciadorSolicitaRelogioREP> dicSolicitarRelogioRepSenior = new Dictionary<int, GerenciadorSolicitaRelogioREP>();
        /// <summary>
        /// REP Plus managers are kept apart from the plain REP managers, so the same key can exist
        /// in both dictionaries.
        /// </summary>
        private static Dictionary<int, GerenciadorSolicitaRelogioREPPlus> dicSolicitarRelogioRepPlusSenior = new Dictionary<int, GerenciadorSolicitaRelogioREPPlus>();

        // Dicionário para armazenar o RepComunicacao de cada novo Relógio struct Senior usado no Up/Down
        private static Dictionary<int, RepComunicacao> dicRepComunicacao = new Dictionary<int, RepComunicacao>();

        //delegate para a atualização do status do notificador de inicio de coleta automatica
        public delegate void AtualizaInicioNotificacaoCallback(string tipoNotificacao);
        //delegate para a atualização do status do notificador de termino de coleta automatica
        public delegate void AtualizaTerminoNotificacaoCallback(string tipoNotificacao);

        //delegate para a atualização da comboempregador
        public delegate void AtualizaComboEmpregadorCallback();

        //delegate para atualizar o grid de coleta com os dados de coleta auto
        public delegate void UpdateGridColetaCallback(List<ResultadoColetaAuto> e);

        //delegate para atualizar o grid de impressoras com o status das impressoras
        public delegate void UpdateGridImpressorasCallback(List<ResultadoStatusImpressora> e);

        public delegate void AtualizaGridCallback();
        public delegate void AtualizaGridRepCallback();

        /// <summary>
        /// Values start at 1, so the default value 0 matches no member.
        /// </summary>
        private enum AssociadoEmpregador
        {
            empregados = 1,
            rep = 2,
            arquivo = 3,
            grupoRep = 4,
            grupoRepXempregado = 5
        }

        public struct ResultadoComunicacao
        {
            /// <summary>
            /// SUCESSO is 0, so an int result that was never assigned reads as success rather than
            /// as one of the other codes.
            /// </summary>
            public const int SUCESSO = 0;
            public const int ERRO = 1;
            public const int TIMEOUT = 2;
            public const int REPOUSO = 3;
            public const int AGUARDANDO = 4;
        }

        public struct StatusRep
        {
            /// <summary>
            /// Only these two byte values are named; any other status value has no name here.
            /// </summary>
            public const byte Online = 3;
            public const byte OffLine = 2;
        }
    }
}
