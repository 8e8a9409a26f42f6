using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// A job on the fingerprint templates of a REP's reader. What it does is what was loaded into it
    /// before it started: the HR link's synchronous mode (mode 2) gives a process and a list
    /// (CarregaListaSdkParaProcessar); otherwise a Carregar* call or else the job's type says it:
    /// read all the REP's templates (LEITURA_TEMPLATES), import those of the users in
    /// ListaUsuariosBio (CarregarMsgSolicitUsuarioBio), write those of ListaUsuariosBioNoDb
    /// (lTarefaGravarTemplatesTodosEmpregados, CarregarMsgSolicitInclusaoUsuarioBio), delete those
    /// of the users in ListaUsuariosBio (lTarefaExcluirTemplate, CarregarMsgSolicitExclusaoUsuarioBio);
    /// any other job reports the reader's model and board type. The REP keeps a user's templates
    /// under the id its employee has there (PIS, or CPF from firmware 5 on), else the biometric id,
    /// in 11 digits. A REP without a reader (board type 255) fails every job but the report.
    /// </summary>
    public abstract class TarefasBioAbstract : TarefaAbstrata
    {
        private const int SEM_LEITOR = 255;

        /// <summary>
        /// The constructors' mode of the HR link: IniciarProcesso(processo) runs on the caller's
        /// thread and ends in AtribuidoSucesso or AtribuidoErro.
        /// </summary>
        private const int MODO_SINCRONO = 2;

        protected enum Operacao
        {
            Modelo,
            LerTodos,
            Importar,
            Gravar,
            Excluir
        }

        private readonly int modo;
        protected Operacao? operacao;

        protected TarefasBioAbstract(RepBase rep, int modo)
            : base(rep)
        {
            this.modo = modo;
            ListaUsuariosBio = new SortableBindingList<UsuarioBio>();
            ListaUsuariosBioNoDb = new SortableBindingList<UsuarioBio>();
        }

        /// <summary>
        /// In: the users whose templates are imported or deleted. Out: the users read from the REP,
        /// with their templates.
        /// </summary>
        public SortableBindingList<UsuarioBio> ListaUsuariosBio { get; set; }

        /// <summary>
        /// The users whose templates are written (from the database); each one written gets
        /// EnviadoEquipamento.
        /// </summary>
        public SortableBindingList<UsuarioBio> ListaUsuariosBioNoDb { get; set; }

        public event EventHandler<NotificarModeloBIOEventArgs> OnNotificarModeloBIO;
        public event EventHandler<NotificarTipoPlacaFIMEventArgs> OnNotificarTipoPlacaFIM;

        /// <summary>
        /// Once per user read from the REP, before the final event.
        /// </summary>
        public event EventHandler<NotificarTemplateRecebidoEventArgs> OnNotificarTemplateRecebido;

        /// <summary>
        /// The job imports the templates of the users in ListaUsuariosBio.
        /// </summary>
        public void CarregarMsgSolicitUsuarioBio()
        {
            operacao = Operacao.Importar;
        }

        /// <summary>
        /// The synchronous mode's process on the users given: SelecionarMenorVersaoTemplates writes
        /// their templates, SelecionarTodosEmpregados reads them; any other reads all the REP's users
        /// with their templates.
        /// </summary>
        public void CarregaListaSdkParaProcessar(ProcessoTemplates processo, List<UsuarioBio> listaBio)
        {
            operacao = processo == ProcessoTemplates.SelecionarMenorVersaoTemplates ? Operacao.Gravar
                : processo == ProcessoTemplates.SelecionarTodosEmpregados ? Operacao.Importar : Operacao.LerTodos;
            ListaUsuariosBio = new SortableBindingList<UsuarioBio>();
            foreach (UsuarioBio usuario in listaBio)
            {
                ListaUsuariosBio.Add(usuario);
            }
            ListaUsuariosBioNoDb = ListaUsuariosBio;
        }

        /// <summary>
        /// In the synchronous mode runs the process loaded with the list on the calling thread and
        /// returns after the final event; otherwise starts the job as IniciarProcesso() (the
        /// service passes no process).
        /// </summary>
        public void IniciarProcesso(ProcessoTemplates processo)
        {
            if (modo == MODO_SINCRONO)
            {
                ExecutarNaThreadAtual();
            }
            else
            {
                IniciarProcesso();
            }
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            int modelo;
            int placa = Dispositivo.LerTipoPlaca(out modelo);
            Operacao executar = operacao ?? (TipoTarefa == TIPO_TAREFA.LEITURA_TEMPLATES ? Operacao.LerTodos
                : TipoTarefa == TIPO_TAREFA.lTarefaGravarTemplatesTodosEmpregados ? Operacao.Gravar
                : TipoTarefa == TIPO_TAREFA.lTarefaExcluirTemplate ? Operacao.Excluir : Operacao.Modelo);
            if (executar == Operacao.Modelo)
            {
                EventHandler<NotificarModeloBIOEventArgs> modeloBio = OnNotificarModeloBIO;
                if (modeloBio != null)
                {
                    modeloBio(this, new NotificarModeloBIOEventArgs { RepId = Rep.RepId, ModeloBIO = modelo });
                }
                EventHandler<NotificarTipoPlacaFIMEventArgs> tipoPlaca = OnNotificarTipoPlacaFIM;
                if (tipoPlaca != null)
                {
                    tipoPlaca(this, new NotificarTipoPlacaFIMEventArgs { repId = Rep.RepId, TipoPlacaFim = placa });
                }
                return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                    placa == SEM_LEITOR ? "O REP não tem leitor biométrico" : "Leitor biométrico: placa " + placa + ", modelo " + modelo);
            }
            if (placa == SEM_LEITOR)
            {
                return Falha("O REP " + Rep.Desc + " não tem leitor biométrico.");
            }

            SortableBindingList<UsuarioBio> lista = executar == Operacao.Gravar ? ListaUsuariosBioNoDb : ListaUsuariosBio;
            if (executar == Operacao.LerTodos)
            {
                lista = new SortableBindingList<UsuarioBio>();
                foreach (string id in Dispositivo.ListarTemplates())
                {
                    lista.Add(new UsuarioBio { Pis = id, IdBiometria = ulong.Parse(id) });
                }
            }
            if (executar == Operacao.LerTodos || executar == Operacao.Importar)
            {
                return Ler(lista, placa);
            }

            int feitos = 0;
            foreach (UsuarioBio usuario in lista)
            {
                string id = Usuario(usuario);
                if (id == "")
                {
                    continue;
                }
                if (executar == Operacao.Gravar)
                {
                    Dispositivo.GravarTemplates(id, usuario.Template1 ?? "", usuario.Template2 ?? "");
                }
                else
                {
                    Dispositivo.ExcluirTemplates(id);
                }
                usuario.EnviadoEquipamento = true;
                feitos++;
            }
            return Final(string.Format("{0} de {1} usuários {2} no REP", feitos, lista.Count,
                executar == Operacao.Gravar ? "gravados" : "excluídos"), lista);
        }

        /// <summary>
        /// Reads the templates of the users given; those the REP has become ListaUsuariosBio, each
        /// matched to its employee of the REP's employer and announced by OnNotificarTemplateRecebido.
        /// </summary>
        private NotificarParaUsuarioEventArgs Ler(SortableBindingList<UsuarioBio> usuarios, int placa)
        {
            Dictionary<string, Entidade.Empregado> empregados = new Dictionary<string, Entidade.Empregado>();
            if (Rep.RepId > 0)
            {
                int empregadorId = new Empregador().PesquisarEmpregadorDeUmREP(Rep.RepId).EmpregadorId;
                foreach (Entidade.Empregado empregado in new Empregado().PesquisarEmpregadosPorEmpregador(empregadorId))
                {
                    foreach (string id in new[] { Identificador(empregado.Cpf), Identificador(empregado.Pis) })
                    {
                        if (id != "")
                        {
                            empregados[id] = empregado;
                        }
                    }
                }
            }
            // The board types with a template table: 0 Nitgen, 1 Cama, 2 Sagem (MaquinaUtils.TipoPlaca).
            string tabela = placa == 1 ? "TemplatesCama" : placa == 2 ? "TemplatesSagem" : "TemplatesNitgen";

            SortableBindingList<UsuarioBio> lidos = new SortableBindingList<UsuarioBio>();
            foreach (UsuarioBio usuario in usuarios)
            {
                string id = Usuario(usuario);
                string[] templates = id == "" ? null : Dispositivo.LerTemplates(id);
                if (templates == null)
                {
                    continue;
                }
                usuario.Template1 = templates[0];
                usuario.Template2 = templates.Length > 1 ? templates[1] : "";
                Entidade.Empregado empregado;
                if (usuario.EmpregadoId == 0 && empregados.TryGetValue(id, out empregado))
                {
                    usuario.EmpregadoId = empregado.EmpregadoId;
                    usuario.EmpregadorID = empregado.EmpregadorId;
                    usuario.Cpf = empregado.Cpf;
                    usuario.Nome = empregado.Nome;
                }
                lidos.Add(usuario);

                EventHandler<NotificarTemplateRecebidoEventArgs> recebido = OnNotificarTemplateRecebido;
                if (recebido != null)
                {
                    recebido(this, new NotificarTemplateRecebidoEventArgs { RepId = Rep.RepId, EmpregadoId = usuario.EmpregadoId,
                        EmpregadorId = usuario.EmpregadorID, Pis = usuario.Pis, Tabela = tabela, Template1 = usuario.Template1, Template2 = usuario.Template2 });
                }
            }
            ListaUsuariosBio = lidos;
            if (lidos.Count == 0 && modo != MODO_SINCRONO)
            {
                return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.NenhumUsuarioBioCadastrado,
                    EnumEstadoResultadoFinalProcesso.nenhumUsuarioBioCadastrados, "Nenhum usuário biométrico no REP");
            }
            return Final(lidos.Count + " usuários biométricos lidos do REP", lidos);
        }

        /// <summary>
        /// The final (successful) notification of the REP's reader, with the users it handled
        /// (AtribuidoSucesso, in the synchronous mode, is FinalizadoComSucesso).
        /// </summary>
        private NotificarParaUsuarioEventArgs Final(string msg, SortableBindingList<UsuarioBio> usuarios)
        {
            NotificarParaUsuarioEventArgs fim = CriarNotificacao(EnumEstadoNotificacaoParaUsuario.EnviadoPorRepBio,
                EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, msg);
            fim.ListaUsuarios = usuarios;
            return fim;
        }

        /// <summary>
        /// The user as the REP keeps its templates: under its id as the employee send gives it, else
        /// its biometric id, in 11 digits; "" when it has none.
        /// </summary>
        private string Usuario(UsuarioBio usuario)
        {
            string id = GerenciadorConfigEmpregados.Identificador(Rep, usuario.Pis, usuario.Cpf);
            return Identificador(id != "" ? id : usuario.IdBiometria.ToString());
        }

        private static string Identificador(string documento)
        {
            string digitos = GerenciadorConfigEmpregador.Digitos(documento).TrimStart('0');
            return digitos == "" ? "" : digitos.PadLeft(11, '0');
        }
    }

    /// <summary>
    /// The template jobs of an Inner Rep.
    /// </summary>
    public class GerenciadorTemplatesBio : TarefasBioAbstract
    {
        public GerenciadorTemplatesBio(RepBase rep)
            : base(rep, 0)
        {
        }

        /// <summary>
        /// modo 2: the HR link's synchronous mode.
        /// </summary>
        public GerenciadorTemplatesBio(RepBase rep, int modo)
            : base(rep, modo)
        {
        }

        public static GerenciadorTemplatesBio getInstance(RepBase rep)
        {
            return new GerenciadorTemplatesBio(rep);
        }

        /// <summary>
        /// The service's note of the reader board from the REP's ModeloFim: false for the light
        /// boards (models 1 and 4).
        /// </summary>
        public bool PlacaFim1_4K { get; set; }

        /// <summary>
        /// The job writes the templates of ListaUsuariosBioNoDb.
        /// </summary>
        public void CarregarMsgSolicitInclusaoUsuarioBio()
        {
            operacao = Operacao.Gravar;
        }

        /// <summary>
        /// The job deletes the templates of the users in ListaUsuariosBio.
        /// </summary>
        public void CarregarMsgSolicitExclusaoUsuarioBio()
        {
            operacao = Operacao.Excluir;
        }
    }

    /// <summary>
    /// The template jobs of a REP Plus.
    /// </summary>
    public class GerenciadorTemplatesBioRepPlus : TarefasBioAbstract
    {
        public GerenciadorTemplatesBioRepPlus(RepBase rep)
            : base(rep, 0)
        {
        }

        /// <summary>
        /// modo 2: the HR link's synchronous mode.
        /// </summary>
        public GerenciadorTemplatesBioRepPlus(RepBase rep, int modo)
            : base(rep, modo)
        {
        }

        public static GerenciadorTemplatesBioRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorTemplatesBioRepPlus(rep);
        }
    }

    /// <summary>
    /// The template jobs of a REP Plus with a Sagem reader.
    /// </summary>
    public class GerenciadorTemplatesBioRepPlusSagem : TarefasBioAbstract
    {
        public GerenciadorTemplatesBioRepPlusSagem(RepBase rep)
            : base(rep, 0)
        {
        }

        public static GerenciadorTemplatesBioRepPlusSagem getInstance(RepBase rep)
        {
            return new GerenciadorTemplatesBioRepPlusSagem(rep);
        }
    }
}
