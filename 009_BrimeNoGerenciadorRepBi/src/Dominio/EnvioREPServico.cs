using BrimeNo.GerenciadorRep.Ferramentas;
using EnvioRep = BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep;
using EnvioTemplatesRep = BrimeNo.GerenciadorRep.Bi.Entidade.EnvioTemplatesRep;
using UsuarioBio = BrimeNo.GerenciadorRep.Bi.Entidade.UsuarioBio;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A fila de templates como o serviço a lê para um REP Plus (toda a fila em aberto, na ordem,
    /// com os templates da tabela da tecnologia) e a retirada de pedidos dela.
    /// </summary>
    public partial class EnvioREP
    {
        /// <summary>
        /// Como PesquisarEnvioTemplatesREPPorRepSenior (o tipo de terminal não muda a fila).
        /// </summary>
        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesREPPorRepPlusSenior(int repId)
        {
            return PesquisarEnvioTemplatesREPPorRepSenior(repId, 0);
        }

        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesCamaREPPorRepPlusSenior(int repId)
        {
            return PesquisarEnvioTemplatesCamaREPPorRepSenior(repId);
        }

        public SortableBindingList<UsuarioBio> PesquisarEnvioTemplatesSagemREPPorRepPlusSenior(int repId)
        {
            return PesquisarEnvioTemplatesSagemREPPorRepSenior(repId);
        }

        /// <summary>
        /// Retira da fila do REP os pedidos com a ação dada para o empregado.
        /// </summary>
        public void ExcluirTemplatesEnviadosAcao(EnvioTemplatesRep envioTemplate)
        {
            Executar("DELETE FROM TemplatesEnvioRep WHERE Rep = @Rep AND Acao = @Acao AND empregadoID = @empregadoID",
                "Não foi possível excluir os templates do empregado.", ValidaInteiro("@Rep", envioTemplate.Rep),
                ValidaString("@Acao", envioTemplate.Acao), ValidaInteiro("@empregadoID", envioTemplate.empregadoID));
        }

        /// <summary>
        /// Retira da fila do REP o pedido de template de ID dado (o REP confirmou que o recebeu).
        /// </summary>
        public void ExcluirTemplatesEnviadosIDSenior(EnvioRep enviosRep)
        {
            Executar("DELETE FROM TemplatesEnvioRep WHERE IdEnvioTemplate = @Id AND Rep = @Rep", "Não foi possível excluir o template enviado.",
                ValidaInteiro("@Id", enviosRep.ID), ValidaInteiro("@Rep", enviosRep.Rep));
        }
    }
}
