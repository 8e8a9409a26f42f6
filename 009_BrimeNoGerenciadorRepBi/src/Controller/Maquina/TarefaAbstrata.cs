using System;
using System.Threading;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.Framework.Core;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// One device operation on a REP (a job): the service queues it per REP, starts it with
    /// IniciarProcesso and learns its end from one final event. IniciarProcesso returns at once; the
    /// work runs on a background thread over one connection to the REP, which is closed before the
    /// final event. The final event is raised exactly once (the handler removes the head of the
    /// queue on it), and not at all when EncerrarConexao cancelled the job while it ran: whoever
    /// cancelled it has already taken it off the queue.
    /// </summary>
    public abstract class TarefaAbstrata
    {
        private readonly object trava = new object();
        private ClienteRep cliente;
        private bool executando;
        private bool encerrada;

        protected TarefaAbstrata(RepBase rep)
        {
            Rep = rep;
            DataCriacao = DateTime.Now;
        }

        /// <summary>
        /// The REP the job talks to (address, passwords, ids).
        /// </summary>
        protected RepBase Rep { get; private set; }

        public TIPO_TAREFA TipoTarefa { get; set; }

        /// <summary>
        /// PARADO (the default) until started; EXECUTANDO while it runs; EXECUTADO at its end.
        /// </summary>
        public STATUS_PROCESSO_TAREFA StatusProcesso { get; set; }

        public DateTime DataCriacao { get; set; }
        public DateTime DataLogSenior { get; set; }

        /// <summary>
        /// When the job last reported progress (MinValue: never); the service cancels a job that
        /// made none for 30 minutes.
        /// </summary>
        public DateTime DataUltimoProgresso { get; set; }

        /// <summary>
        /// Set by the service when an HR employee list arrived while this job ran.
        /// </summary>
        public bool ListaRecebidaDuranteTarefa { get; set; }

        public event EventHandler<NotificarParaUsuarioEventArgs> OnNotificarParaUsuario;

        /// <summary>
        /// Starts the job on a background thread and returns at once.
        /// </summary>
        public void IniciarProcesso()
        {
            if (Comecar())
            {
                new Thread(Executar) { IsBackground = true, Name = GetType().Name + " " + Rep.RepId }.Start();
            }
        }

        /// <summary>
        /// Runs the job on the calling thread, as IniciarProcesso does on its own: it returns after
        /// the final event.
        /// </summary>
        protected void ExecutarNaThreadAtual()
        {
            if (Comecar())
            {
                Executar();
            }
        }

        /// <summary>
        /// Marks the job running; false when it already is.
        /// </summary>
        private bool Comecar()
        {
            lock (trava)
            {
                if (executando)
                {
                    return false;
                }
                executando = true;
                encerrada = false;
            }
            StatusProcesso = STATUS_PROCESSO_TAREFA.EXECUTANDO;
            return true;
        }

        /// <summary>
        /// Closes the connection to the REP. Called while the job runs, it cancels it: the job ends
        /// without its final event.
        /// </summary>
        public void EncerrarConexao()
        {
            ClienteRep aberto;
            lock (trava)
            {
                if (executando)
                {
                    encerrada = true;
                }
                aberto = cliente;
                cliente = null;
            }
            if (aberto != null)
            {
                aberto.Desconectar();
            }
        }

        /// <summary>
        /// The job's work on the REP and the database; returns its final notification. An exception
        /// ends the job in failure with the exception's message.
        /// </summary>
        protected abstract NotificarParaUsuarioEventArgs Processar();

        /// <summary>
        /// The final notification of a job that failed.
        /// </summary>
        protected virtual NotificarParaUsuarioEventArgs Falha(string msg)
        {
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Falha, EnumEstadoResultadoFinalProcesso.FinalizadoComFalha, msg);
        }

        /// <summary>
        /// Raises the final event; a job whose handler listens on another event overrides it.
        /// </summary>
        protected virtual void NotificarFim(NotificarParaUsuarioEventArgs e)
        {
            NotificarParaUsuario(e);
        }

        protected void NotificarParaUsuario(NotificarParaUsuarioEventArgs e)
        {
            EventHandler<NotificarParaUsuarioEventArgs> evento = OnNotificarParaUsuario;
            if (evento != null)
            {
                evento(this, e);
            }
        }

        /// <summary>
        /// A progress notification (the job is not finished).
        /// </summary>
        protected void NotificarProgresso(string msg)
        {
            DataUltimoProgresso = DateTime.Now;
            NotificarParaUsuario(CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.NaoFinalizado, msg));
        }

        protected NotificarParaUsuarioEventArgs CriarNotificacao(EnumEstadoNotificacaoParaUsuario estado, EnumEstadoResultadoFinalProcesso resultado, string msg)
        {
            return new NotificarParaUsuarioEventArgs
            {
                RepId = Rep.RepId,
                RepDesc = Rep.Desc,
                Msg = msg ?? "",
                EstadoNotificacao = estado,
                EstadoResultadoProcesso = resultado
            };
        }

        /// <summary>
        /// The connection to the REP, opened on first use at its address: the host name when the REP
        /// is reached by name (TipoConexao 2), else its IP, and its port. It is also left in the
        /// REP's ClienteSocket. After EncerrarConexao cancelled the job it throws.
        /// </summary>
        protected ClienteRep Dispositivo
        {
            get
            {
                lock (trava)
                {
                    if (encerrada)
                    {
                        throw new AppBrimenoComunicacaoException("A conexão com o REP " + Rep.Desc + " foi encerrada.");
                    }
                    if (cliente == null)
                    {
                        string endereco = Rep.TipoConexao == 2 && !string.IsNullOrEmpty(Rep.Host) ? Rep.Host : Rep.IpAddress;
                        cliente = new ClienteRep(endereco, Rep.Port);
                        Rep.ClienteSocket = cliente;
                    }
                    return cliente;
                }
            }
        }

        private void Executar()
        {
            NotificarParaUsuarioEventArgs fim;
            try
            {
                fim = Processar();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                fim = Falha(ex.Message);
            }

            ClienteRep aberto;
            bool cancelada;
            lock (trava)
            {
                aberto = cliente;
                cliente = null;
                cancelada = encerrada;
                executando = false;
            }
            if (aberto != null)
            {
                aberto.Desconectar();
            }
            if (cancelada)
            {
                return;
            }

            StatusProcesso = STATUS_PROCESSO_TAREFA.EXECUTADO;
            try
            {
                NotificarFim(fim);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
            }
        }
    }
}
