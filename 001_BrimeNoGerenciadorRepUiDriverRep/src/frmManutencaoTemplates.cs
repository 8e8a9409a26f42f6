using System;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Os templates biométricos de um REP. SolicitarModeloFIM pergunta ao REP o tipo da placa do
    /// leitor (OnNotificarTipoPlacaFIM; uma falha vem em OnNotificarParaUsuario como
    /// FalhaConexaoBiometriaFIM). A tela envia ao REP os templates guardados dos empregados do
    /// empregador que ele ainda não tem e recebe os que ele tem, guardando-os como lidos do REP
    /// (o serviço os passa ao sistema de RH).
    /// </summary>
    public class frmManutencaoTemplates : frmTarefasRep
    {
        private const int SEM_LEITOR = 255;

        private RepBase _repPlaca;
        private int _tipoPlacaFim;

        public event EventHandler<NotificarTipoPlacaFIMEventArgs> OnNotificarTipoPlacaFIM;

        public event EventHandler<NotificarParaUsuarioEventArgs> OnNotificarParaUsuario;

        public frmManutencaoTemplates()
        {
            AdicionarBotao("Receber templates do REP", btnReceber_Click);
            AdicionarBotao("Enviar templates ao REP", btnEnviar_Click);
        }

        public frmManutencaoTemplates(RepBase rep)
            : this()
        {
            _repPlaca = rep;
        }

        /// <summary>
        /// Pede o tipo da placa ao REP do construtor; a resposta chega pelos eventos.
        /// </summary>
        public void SolicitarModeloFIM()
        {
            TarefasBioAbstract tarefa = CriarTarefa(_repPlaca, -1);
            EnvironmentHelper.SetarRepEmUso(_repPlaca.RepId);
            tarefa.OnNotificarTipoPlacaFIM += delegate(object sender, NotificarTipoPlacaFIMEventArgs e)
            {
                EventHandler<NotificarTipoPlacaFIMEventArgs> evento = OnNotificarTipoPlacaFIM;
                if (evento != null)
                {
                    evento(this, e);
                }
            };
            tarefa.OnNotificarParaUsuario += delegate(object sender, NotificarParaUsuarioEventArgs e)
            {
                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NaoFinalizado)
                {
                    return;
                }
                EnvironmentHelper.LiberarRep(e.RepId);
                EventHandler<NotificarParaUsuarioEventArgs> evento = OnNotificarParaUsuario;
                if (!Sucesso(e) && evento != null)
                {
                    e.EstadoNotificacao = EnumEstadoNotificacaoParaUsuario.FalhaConexaoBiometriaFIM;
                    evento(this, e);
                }
            };
            tarefa.IniciarProcesso();
        }

        public int ShowDialog(RepBase rep, int tipoPlacaFim)
        {
            if (EmUso(rep))
            {
                return REP_EM_USO;
            }
            _tipoPlacaFim = tipoPlacaFim;
            string leitor = tipoPlacaFim == 1 ? "Cama" : tipoPlacaFim == 2 ? "Sagem" : tipoPlacaFim == SEM_LEITOR ? "nenhum" : "Nitgen";
            Mostrar(rep, "Manutenção de templates - leitor " + leitor, false, false, null);
            return _resultado;
        }

        /// <summary>
        /// A tarefa de templates do modelo do REP e do tipo da placa (2 Sagem; -1 ainda não se sabe).
        /// </summary>
        private static TarefasBioAbstract CriarTarefa(RepBase rep, int tipoPlacaFim)
        {
            if (!UIValidacoes.isRepPlus(rep.TipoTerminalId))
            {
                return new GerenciadorTemplatesBio(rep);
            }
            return tipoPlacaFim == 2 ? (TarefasBioAbstract)new GerenciadorTemplatesBioRepPlusSagem(rep) : new GerenciadorTemplatesBioRepPlus(rep);
        }

        /// <summary>
        /// O tipo de template (a tabela) do leitor: 4 Cama, 5 Sagem, 2 Nitgen.
        /// </summary>
        private int Tecnologia
        {
            get { return _tipoPlacaFim == 1 ? 4 : _tipoPlacaFim == 2 ? 5 : 2; }
        }

        private void btnEnviar_Click(object sender, EventArgs e)
        {
            _resultado = Trabalhar(() =>
            {
                Bi.Entidade.RepBase repEnt = _rep.PesquisarRepPorID(_rep.RepId);
                EnvioREP envio = new EnvioREP();
                SortableBindingList<UsuarioBio> usuarios = UIValidacoes.isRepPlus(_rep.TipoTerminalId)
                    ? envio.PesquisarTemplatesNoRepPlusNaoRecebidos(repEnt, Tecnologia) : envio.PesquisarTemplatesNoRepNaoRecebidos(repEnt);
                Escrever(usuarios.Count + " empregados com templates a enviar.");
                if (usuarios.Count == 0)
                {
                    return true;
                }
                TarefasBioAbstract tarefa = CriarTarefa(_rep, _tipoPlacaFim);
                tarefa.TipoTarefa = TIPO_TAREFA.lTarefaGravarTemplatesTodosEmpregados;
                tarefa.ListaUsuariosBioNoDb = usuarios;
                return Sucesso(Rodar(tarefa));
            }) ? OK : FALHA;
        }

        private void btnReceber_Click(object sender, EventArgs e)
        {
            _resultado = Trabalhar(() =>
            {
                TarefasBioAbstract tarefa = CriarTarefa(_rep, _tipoPlacaFim);
                tarefa.TipoTarefa = TIPO_TAREFA.LEITURA_TEMPLATES;
                if (!Sucesso(Rodar(tarefa)))
                {
                    return false;
                }
                EnvioREP envio = new EnvioREP();
                foreach (UsuarioBio usuario in tarefa.ListaUsuariosBio)
                {
                    if (usuario.EmpregadoId == 0)
                    {
                        Escrever(usuario.Pis + ": não é empregado do empregador do REP.");
                        continue;
                    }
                    envio.ExcluirTemplatesREPAtualizado(_rep.RepId, usuario.EmpregadoId);
                    envio.InserirTemplatesREPAtualizadoSenior(new EnvioTemplatesRep { Rep = _rep.RepId, empregadorID = usuario.EmpregadorID,
                        empregadoID = usuario.EmpregadoId, TipoTemplate = Tecnologia, Acao = "I", Nome = usuario.Nome,
                        Template1 = usuario.Template1, Template2 = usuario.Template2 });
                    Escrever(usuario.Pis + " - " + usuario.Nome);
                }
                return true;
            }) ? OK : FALHA;
        }
    }
}
