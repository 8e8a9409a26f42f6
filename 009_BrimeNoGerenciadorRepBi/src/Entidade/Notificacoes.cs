using System;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Andamento e resultado de uma tarefa de REP. EstadoNotificacao diz o tipo da mensagem e
    /// EstadoResultadoProcesso se a tarefa terminou; sem valor, os dois ficam no padrão
    /// (mensagem normal, tarefa em andamento).
    /// </summary>
    public class NotificarParaUsuarioEventArgs : EventArgs
    {
        public int RepId { get; set; }
        public string RepDesc { get; set; }
        public string Msg { get; set; }
        public EnumEstadoNotificacaoParaUsuario EstadoNotificacao { get; set; }
        public EnumEstadoResultadoFinalProcesso EstadoResultadoProcesso { get; set; }
        /// <summary>
        /// Os usuários biométricos tratados pela tarefa, quando ela é de templates.
        /// </summary>
        public SortableBindingList<UsuarioBio> ListaUsuarios { get; set; }
    }

    /// <summary>
    /// Início de uma coleta de marcações num REP.
    /// </summary>
    public class NotificarInicioColetaEventArgs : EventArgs
    {
        public int RepId { get; set; }
    }

    /// <summary>
    /// Um lote de marcações coletadas de um REP foi processado.
    /// </summary>
    public class NotificarTotBilhetesParaUsuarioEventArgs : EventArgs
    {
        public int RepID { get; set; }
    }

    /// <summary>
    /// Resultado da leitura de um NSR pedido a um REP; NsrSolicitado é o NSR do registro lido ou,
    /// sem registro (REP iniciado ou reiniciado), o último NSR do REP.
    /// </summary>
    public class NotificarRegistroDoNsrSolicitadoSeniorEventArgs : EventArgs
    {
        public int RepId { get; set; }
        public string NsrSolicitado { get; set; }
        public BrimeNo.Framework.Comunicacao.REPAFD.ResultadoBuscaRegistroNsr ResultadoBuscaRegistroNsr { get; set; }
    }

    /// <summary>
    /// Modelo do leitor biométrico informado por um REP.
    /// </summary>
    public class NotificarModeloBIOEventArgs : EventArgs
    {
        public int RepId { get; set; }
        public int ModeloBIO { get; set; }
    }

    /// <summary>
    /// Tipo da placa do leitor biométrico informado por um REP.
    /// </summary>
    public class NotificarTipoPlacaFIMEventArgs : EventArgs
    {
        public int repId { get; set; }
        public int TipoPlacaFim { get; set; }
    }

    /// <summary>
    /// Os templates de um empregado lidos de um REP. Tabela é a tabela de templates do leitor
    /// onde eles estão gravados.
    /// </summary>
    public class NotificarTemplateRecebidoEventArgs : EventArgs
    {
        public int RepId { get; set; }
        public int EmpregadoId { get; set; }
        public int EmpregadorId { get; set; }
        public string Pis { get; set; }
        public string Tabela { get; set; }
        public string Template1 { get; set; }
        public string Template2 { get; set; }
    }

    /// <summary>
    /// Situação do papel lida de um Inner Rep.
    /// </summary>
    public class NotificarStatusImpressoraEventArgs : EventArgs
    {
        public ResultadoStatusImpressora Resultado { get; set; }
    }

    /// <summary>
    /// Situação do papel lida de um REP Plus.
    /// </summary>
    public class NotificarStatusImpressoraRepPlusEventArgs : EventArgs
    {
        public ResultadoStatusImpressora Resultado { get; set; }
    }

    /// <summary>
    /// Aviso do vínculo com o sistema de RH sobre um REP (RepID) ou sobre todos (RepID 0).
    /// </summary>
    public class NotificarSeniorEventArgs : EventArgs
    {
        public NotificarSeniorEventArgs(string msg)
        {
            Msg = msg;
        }

        public NotificarSeniorEventArgs(int repId)
        {
            RepID = repId;
        }

        public NotificarSeniorEventArgs(string msg, int repId)
        {
            Msg = msg;
            RepID = repId;
        }

        public string Msg { get; private set; }
        public int RepID { get; set; }
        /// <summary>
        /// O REP em execução no serviço que um assinante devolve para o RepID pedido.
        /// </summary>
        public Dominio.RepBase repBase { get; set; }
    }

    /// <summary>
    /// Mensagem do vínculo com o sistema de RH (conexão, desconexão, notificações).
    /// </summary>
    public class NotificarInicioNotificacaoSeniorEventArgs : EventArgs
    {
        public NotificarInicioNotificacaoSeniorEventArgs(string msg)
        {
            Msg = msg;
        }

        public string Msg { get; private set; }
    }

    /// <summary>
    /// O sistema de RH confirmou (ACK) uma mensagem.
    /// </summary>
    public class ChegouAckSeniorEventArgs : EventArgs
    {
    }

    /// <summary>
    /// O sistema de RH recusou (NACK) uma mensagem.
    /// </summary>
    public class ChegouNackSeniorEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Atualização de um texto da tela de configuração do RH.
    /// </summary>
    public class OnUpdateLabelEventArgsBI : EventArgs
    {
    }
}
