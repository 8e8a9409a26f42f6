using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// A base das telas que falam com um REP: mostra o REP e as mensagens das tarefas, roda as
    /// tarefas uma após a outra com o REP marcado em uso (o serviço o deixa em paz) e devolve o
    /// código que frmComunicRep mostra: 1 ok, 2 falha, 4 REP em uso por outro processo.
    /// </summary>
    public class frmTarefasRep : Form
    {
        public const int OK = 1;
        public const int FALHA = 2;
        public const int REP_EM_USO = 4;

        protected readonly Label lblRep = new Label();
        protected readonly ListBox lstMensagens = new ListBox();
        protected readonly FlowLayoutPanel pnlBotoes = new FlowLayoutPanel();
        protected readonly Button btnFechar = new Button();
        protected RepBase _rep;
        protected int _resultado = FALHA;
        /// <summary>
        /// false: a tela não fala com o REP (o serviço fala), e não o marca em uso.
        /// </summary>
        protected bool _marcarEmUso = true;
        private Func<bool> _aoMostrar;
        private bool _fecharNoSucesso;
        private bool _fecharNaFalha;

        public bool MultiRep { get; set; }

        public frmTarefasRep()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Verdana", 8.25F);
            ClientSize = new Size(520, 300);

            lblRep.Dock = DockStyle.Top;
            lblRep.Height = 40;
            lblRep.Padding = new Padding(8);
            lstMensagens.Dock = DockStyle.Fill;
            lstMensagens.HorizontalScrollbar = true;
            pnlBotoes.Dock = DockStyle.Bottom;
            pnlBotoes.Height = 40;
            pnlBotoes.FlowDirection = FlowDirection.RightToLeft;
            btnFechar.Text = "Fechar";
            btnFechar.Width = 110;
            btnFechar.Click += delegate { Close(); };
            pnlBotoes.Controls.Add(btnFechar);
            Controls.Add(lstMensagens);
            Controls.Add(lblRep);
            Controls.Add(pnlBotoes);
            Shown += frmTarefasRep_Shown;
        }

        /// <summary>
        /// Outro processo (o serviço ou outro gerenciador) está falando com o REP?
        /// </summary>
        protected static bool EmUso(RepBase rep)
        {
            return rep.RepId > 0 && EnvironmentHelper.RepEmUsoPorOutro(rep.RepId);
        }

        /// <summary>
        /// Abre a tela do REP; aoMostrar, quando há, roda assim que ela aparece e o seu resultado dá
        /// o código devolvido. Ao terminar a tela fecha sozinha quando deu certo e fecharNoSucesso,
        /// ou quando deu errado e fecharNaFalha; senão fica aberta com as mensagens.
        /// </summary>
        protected int Mostrar(RepBase rep, string titulo, bool fecharNoSucesso, bool fecharNaFalha, Func<bool> aoMostrar)
        {
            _rep = rep;
            _fecharNoSucesso = fecharNoSucesso;
            _fecharNaFalha = fecharNaFalha;
            _aoMostrar = aoMostrar;
            Text = titulo;
            lblRep.Text = "REP: " + rep.Desc + "  (" + (rep.TipoConexao == 2 && !string.IsNullOrEmpty(rep.Host) ? rep.Host : rep.IpAddress) + ":" + rep.Port + ")";
            Interface.RecuperarLayout(this);
            base.ShowDialog();
            return _resultado;
        }

        private void frmTarefasRep_Shown(object sender, EventArgs e)
        {
            if (_aoMostrar == null)
            {
                return;
            }
            _resultado = Trabalhar(_aoMostrar) ? OK : FALHA;
            if (_resultado == OK ? _fecharNoSucesso : _fecharNaFalha)
            {
                Close();
            }
        }

        /// <summary>
        /// Roda o trabalho com o REP marcado em uso e o libera no fim; um erro é escrito na lista e
        /// dá false.
        /// </summary>
        protected bool Trabalhar(Func<bool> trabalho)
        {
            Cursor = Cursors.WaitCursor;
            pnlBotoes.Enabled = false;
            if (_marcarEmUso && _rep.RepId > 0)
            {
                EnvironmentHelper.SetarRepEmUso(_rep.RepId);
            }
            try
            {
                return trabalho();
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (rethrow) { throw; }

                Escrever(ex.Message);
                return false;
            }
            finally
            {
                if (_marcarEmUso && _rep.RepId > 0)
                {
                    EnvironmentHelper.LiberarRep(_rep.RepId);
                }
                pnlBotoes.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Roda as tarefas na ordem e para na primeira que não dá certo.
        /// </summary>
        protected bool RodarTodas(params TarefaAbstrata[] tarefas)
        {
            foreach (TarefaAbstrata tarefa in tarefas)
            {
                if (!Sucesso(Rodar(tarefa)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Inicia a tarefa e espera o seu evento final, escrevendo as mensagens dela; a tela segue
        /// respondendo enquanto isso.
        /// </summary>
        protected NotificarParaUsuarioEventArgs Rodar(TarefaAbstrata tarefa)
        {
            NotificarParaUsuarioEventArgs fim = null;
            EventHandler<NotificarParaUsuarioEventArgs> aviso = delegate(object sender, NotificarParaUsuarioEventArgs e)
            {
                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NaoFinalizado)
                {
                    BeginInvoke(new Action<string>(Escrever), e.Msg);
                }
                else
                {
                    fim = e;
                }
            };
            tarefa.OnNotificarParaUsuario += aviso;
            // A coleta de um Inner Rep termina bem neste outro evento.
            GerenciadorColetaAFD coleta = tarefa as GerenciadorColetaAFD;
            if (coleta != null)
            {
                coleta.OnNotificarConexaoEncerrada += aviso;
            }
            tarefa.IniciarProcesso();
            while (fim == null)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            Escrever(fim.Msg);
            return fim;
        }

        protected static bool Sucesso(NotificarParaUsuarioEventArgs fim)
        {
            return fim.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso
                || fim.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucessoSemTemplates;
        }

        protected void Escrever(string msg)
        {
            lstMensagens.Items.Add(msg);
            lstMensagens.TopIndex = lstMensagens.Items.Count - 1;
        }

        protected Button AdicionarBotao(string texto, EventHandler clique)
        {
            Button botao = new Button();
            botao.Text = texto;
            botao.Width = 170;
            botao.Click += clique;
            pnlBotoes.Controls.Add(botao);
            return botao;
        }
    }
}
