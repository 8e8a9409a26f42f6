using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.Framework.Comunicacao.REPAFD;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// Collects the REP's AFD records with an NSR above the last one collected (UltimoNSR of the
    /// REP's row) into the REP's AFD table (RepAFD: its own AFD_nnnn, or ColetaAFD when collection
    /// is unified), from where the HR link forwards the punches. Each batch stored moves UltimoNSR
    /// in the REP's row, so a collection broken off, or the service's reload of the REP, starts
    /// after the last record stored; a record already stored is not stored again. On an Inner Rep
    /// the end of the collection is OnNotificarConexaoEncerrada (a failure ends on
    /// OnNotificarParaUsuario).
    /// </summary>
    public class GerenciadorColetaAFD : TarefaAbstrata
    {
        private const int TAMANHO_LOTE = 100;

        protected GerenciadorColetaAFD(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorColetaAFD getInstance(RepBase rep)
        {
            return new GerenciadorColetaAFD(rep);
        }

        /// <summary>
        /// The user asked for the collection (the service's are automatic); it collects the same.
        /// </summary>
        public bool coletaManual { get; set; }

        public event EventHandler<NotificarInicioColetaEventArgs> OnNotificarInicioColeta;
        public event EventHandler<NotificarTotBilhetesParaUsuarioEventArgs> OnNotificarBilhetesProcessadosParaUsuario;
        public event EventHandler<NotificarParaUsuarioEventArgs> OnNotificarConexaoEncerrada;

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            EventHandler<NotificarInicioColetaEventArgs> inicio = OnNotificarInicioColeta;
            if (inicio != null)
            {
                inicio(this, new NotificarInicioColetaEventArgs { RepId = Rep.RepId });
            }
            Entidade.RepBase registro = new RepBase().PesquisarRepPorID(Rep.RepId);
            if (registro.RepId == 0)
            {
                return Falha("O REP " + Rep.Desc + " não está cadastrado.");
            }
            List<string> linhas = Dispositivo.LerRegistros(registro.UltimoNSR + 1);
            int gravados = 0;
            for (int i = 0; i < linhas.Count; i += TAMANHO_LOTE)
            {
                List<string> lote = linhas.Skip(i).Take(TAMANHO_LOTE).ToList();
                gravados += GravarRegistros(Rep.RepId, registro.RepIdLeitoraSenior, lote);
                ColetaAutomatica.GravarUltimoNsr(Rep.RepId, ClienteRep.NsrDoRegistro(lote[lote.Count - 1]));
                DataUltimoProgresso = DateTime.Now;
                EventHandler<NotificarTotBilhetesParaUsuarioEventArgs> evento = OnNotificarBilhetesProcessadosParaUsuario;
                if (evento != null)
                {
                    evento(this, new NotificarTotBilhetesParaUsuarioEventArgs { RepID = Rep.RepId });
                }
            }
            string msg = linhas.Count == 0 ? "Nenhum registro novo no REP"
                : string.Format("{0} registros coletados (NSR {1} a {2}), {3} novos", linhas.Count, ClienteRep.NsrDoRegistro(linhas[0]),
                    ClienteRep.NsrDoRegistro(linhas[linhas.Count - 1]), gravados);
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, msg);
        }

        /// <summary>
        /// Success ends on OnNotificarConexaoEncerrada, its message first reported as progress.
        /// </summary>
        protected override void NotificarFim(NotificarParaUsuarioEventArgs e)
        {
            if (e.EstadoResultadoProcesso != EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
            {
                NotificarParaUsuario(e);
                return;
            }
            NotificarProgresso(e.Msg);
            EventHandler<NotificarParaUsuarioEventArgs> encerrada = OnNotificarConexaoEncerrada;
            if (encerrada != null)
            {
                encerrada(this, e);
            }
        }

        /// <summary>
        /// Stores AFD lines in the REP's AFD table (made the first time, unified or not as the
        /// general settings say); returns how many were new. dtRegistro is the record's date as
        /// yyMMddHHmm.
        /// </summary>
        internal static int GravarRegistros(int repId, int leitorSenior, List<string> linhas)
        {
            Entidade.RepAFD repAfd = RepAFD.RecuperaRepAFD(repId)
                ?? RepAFD.CriarRepAFD(repId, new ConfiguracoesGerais().PesquisarConfigGerais().UnificaColetaAFD);
            List<RegistroAFD> registros = linhas.Select(l => new RegistroAFD
            {
                RepId = repId,
                NSR = ClienteRep.NsrDoRegistro(l),
                tipoRegistro = ClienteRep.TipoDoRegistro(l).ToString(),
                dadosRegistro = l,
                dtRegistro = ClienteRep.DataDoRegistro(l).ToString("yyMMddHHmm", CultureInfo.InvariantCulture),
                LeitorSenior = leitorSenior
            }).ToList();
            return new Da.RegistroAFD().InserirRegistrosAFD(repAfd, registros);
        }
    }

    /// <summary>
    /// The collection on a REP Plus: it ends on OnNotificarParaUsuario.
    /// </summary>
    public class GerenciadorColetaAFDRepPlus : GerenciadorColetaAFD
    {
        private GerenciadorColetaAFDRepPlus(RepBase rep)
            : base(rep)
        {
        }

        public static new GerenciadorColetaAFDRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorColetaAFDRepPlus(rep);
        }

        protected override void NotificarFim(NotificarParaUsuarioEventArgs e)
        {
            NotificarParaUsuario(e);
        }
    }

    /// <summary>
    /// Reads the one record of the NSR asked for (SolicitaRegistroDoNsr, before the job starts):
    /// TemRegistro when it exists and later ones follow, UltimoRegistro when it is the REP's last,
    /// RepAcabouDeSerIniciado when the REP has no record, RepReseted when the NSR is past its last.
    /// A record read is stored in the REP's AFD table; NsrSolicitado is its NSR, or the REP's last
    /// NSR when there is none. The job ends on OnNotificarColetaParaDriverSenior, whose handler
    /// keeps the NSR and finishes the job; a failure ends on OnNotificarParaUsuario.
    /// </summary>
    public class GerenciadorColetaNSRSenior : TarefaAbstrata
    {
        private int nsrSolicitado;
        private NotificarRegistroDoNsrSolicitadoSeniorEventArgs resultado;

        public GerenciadorColetaNSRSenior(RepBase rep)
            : base(rep)
        {
        }

        public event EventHandler<NotificarInicioColetaEventArgs> OnNotificarInicioColeta;
        public event EventHandler<NotificarRegistroDoNsrSolicitadoSeniorEventArgs> OnNotificarColetaParaDriverSenior;

        public void SolicitaRegistroDoNsr(int nsrColetar)
        {
            nsrSolicitado = nsrColetar;
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            EventHandler<NotificarInicioColetaEventArgs> inicio = OnNotificarInicioColeta;
            if (inicio != null)
            {
                inicio(this, new NotificarInicioColetaEventArgs { RepId = Rep.RepId });
            }
            string linha;
            int ultimoNsr;
            ResultadoBuscaRegistroNsr busca = Dispositivo.LerRegistroNsr(nsrSolicitado, out linha, out ultimoNsr);
            bool lido = busca == ResultadoBuscaRegistroNsr.TemRegistro || busca == ResultadoBuscaRegistroNsr.UltimoRegistro;
            if (lido)
            {
                GerenciadorColetaAFD.GravarRegistros(Rep.RepId, new RepBase().PesquisarRepPorID(Rep.RepId).RepIdLeitoraSenior, new List<string> { linha });
            }
            resultado = new NotificarRegistroDoNsrSolicitadoSeniorEventArgs
            {
                RepId = Rep.RepId,
                ResultadoBuscaRegistroNsr = busca,
                NsrSolicitado = (lido ? nsrSolicitado : ultimoNsr).ToString()
            };
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                "NSR " + nsrSolicitado + ": " + busca + " (último NSR do REP: " + ultimoNsr + ")");
        }

        protected override void NotificarFim(NotificarParaUsuarioEventArgs e)
        {
            if (e.EstadoResultadoProcesso != EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
            {
                NotificarParaUsuario(e);
                return;
            }
            NotificarProgresso(e.Msg);
            EventHandler<NotificarRegistroDoNsrSolicitadoSeniorEventArgs> evento = OnNotificarColetaParaDriverSenior;
            if (evento != null)
            {
                evento(this, resultado);
            }
        }
    }

    public class GerenciadorColetaRepPlusNSRSenior : GerenciadorColetaNSRSenior
    {
        private GerenciadorColetaRepPlusNSRSenior(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorColetaRepPlusNSRSenior getInstance(RepBase rep)
        {
            return new GerenciadorColetaRepPlusNSRSenior(rep);
        }

        /// <summary>
        /// The REP has firmware 5 or later (its records carry ISO dates, which the collection reads).
        /// </summary>
        public bool EquipamentoV5 { get; set; }
    }
}
