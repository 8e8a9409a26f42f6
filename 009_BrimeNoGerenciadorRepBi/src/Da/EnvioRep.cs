using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Da.Conexao;

namespace BrimeNo.GerenciadorRep.Da
{
    /// <summary>
    /// Consultas da recuperação de templates a partir do AFD: os registros de alteração de
    /// empregado (tipo 5) ainda não lidos, o empregado que eles citam e os pedidos de leitura (R).
    /// </summary>
    public class EnvioRep : AcessoBancoComando
    {
        /// <summary>
        /// As linhas AFD de alteração de empregado do REP ainda não processadas, por NSR.
        /// </summary>
        public List<string> PesquisarRegistrosAFDPendentes(int repId)
        {
            RepAFD repAfd = Bi.Dominio.RepAFD.RecuperaRepAFD(repId);
            if (repAfd == null)
            {
                return new List<string>();
            }
            return Pesquisar("SELECT dadosRegistro FROM " + Bi.Dominio.RepAFD.TabelaValida(repAfd.nomeTabela)
                           + " WHERE RepId = @RepId AND tipoRegistro = '5' AND NOT Processado ORDER BY NSR",
                "Não foi possível pesquisar os registros AFD.", dr => LerString(dr, "dadosRegistro"), ValidaInteiro("@RepId", repId));
        }

        public void MarcarRegistrosAFDComoProcessados(int repId)
        {
            RepAFD repAfd = Bi.Dominio.RepAFD.RecuperaRepAFD(repId);
            if (repAfd != null)
            {
                Executar("UPDATE " + Bi.Dominio.RepAFD.TabelaValida(repAfd.nomeTabela) + " SET Processado = true WHERE RepId = @RepId AND tipoRegistro = '5'",
                    "Não foi possível marcar os registros AFD.", ValidaInteiro("@RepId", repId));
            }
        }

        /// <summary>
        /// O empregado do empregador com esse CPF (comparado só pelos dígitos), ou 0.
        /// </summary>
        public int PesquisarEmpregadoPorCpf(string idRegistro, int empregadorId)
        {
            return PesquisarEmpregado("Cpf", 11, idRegistro, empregadorId);
        }

        public int PesquisarEmpregadoPorPis(string idRegistro, int empregadorId)
        {
            return PesquisarEmpregado("Pis", 12, idRegistro, empregadorId);
        }

        private int PesquisarEmpregado(string coluna, int digitos, string idRegistro, int empregadorId)
        {
            string numero = Bi.Dominio.Controller.Maquina.GerenciadorConfigEmpregador.Digitos(idRegistro).PadLeft(digitos, '0');
            return ConsultarInteiro("SELECT EmpregadoId FROM Empregado WHERE EmpregadorId = @EmpregadorId "
                                  + "AND lpad(regexp_replace(COALESCE(" + coluna + ", ''), '[^0-9]', '', 'g'), @Digitos, '0') = @Numero ORDER BY EmpregadoId",
                "Não foi possível pesquisar o empregado.",
                ValidaInteiro("@EmpregadorId", empregadorId), ValidaInteiro("@Digitos", digitos), ValidaString("@Numero", numero));
        }

        /// <summary>
        /// O empregado está no grupo do REP? Um REP sem grupo atende a todos do seu empregador.
        /// </summary>
        public bool EmpregadoNoGrupoDoRep(int repId, int empregadoID)
        {
            return Pesquisar("SELECT r.RepId FROM RepBase r JOIN Empregado e ON e.EmpregadoId = @EmpregadoId WHERE r.RepId = @RepId "
                           + "AND ((r.grupoId = 0 AND e.EmpregadorId = r.EmpregadorId) "
                           + "OR EXISTS (SELECT 1 FROM GrupoRepXempregados g WHERE g.grupoID = r.grupoId AND g.empregadoId = e.EmpregadoId))",
                "Não foi possível pesquisar o grupo do REP.", dr => LerInteiro(dr, "RepId"),
                ValidaInteiro("@EmpregadoId", empregadoID), ValidaInteiro("@RepId", repId)).Count > 0;
        }

        /// <summary>
        /// Já há pedido de leitura (R) dos templates do empregado nesse REP?
        /// </summary>
        public bool TemplateEnvioRepRecuperarExiste(int repId, int empregadoID)
        {
            return Pesquisar("SELECT IdEnvioTemplate FROM TemplatesEnvioRep WHERE Rep = @Rep AND empregadoID = @empregadoID AND Acao = 'R'",
                "Não foi possível pesquisar os templates do REP.", dr => LerInteiro(dr, "IdEnvioTemplate"),
                ValidaInteiro("@Rep", repId), ValidaInteiro("@empregadoID", empregadoID)).Count > 0;
        }

        /// <summary>
        /// Quando os templates do empregado foram gravados (pelo tipo: 4 Cama, 5 Sagem, os demais
        /// Nitgen); DateTime.MinValue quando não há.
        /// </summary>
        public DateTime PesquisarDataCadastroTemplate(int empregadoID, int tipoTemplate)
        {
            List<DateTime> datas = Pesquisar("SELECT MAX(DataCadastro) AS DataCadastro FROM " + Bi.Dominio.TemplateBio.TabelaDaTecnologia(tipoTemplate)
                                           + " WHERE EmpregadoID = @EmpregadoID",
                "Não foi possível pesquisar os templates do empregado.",
                dr => Data(dr, "DataCadastro"), ValidaInteiro("@EmpregadoID", empregadoID));
            return datas.Count > 0 ? datas[0] : DateTime.MinValue;
        }

        public void InserirTemplatesEnvioREPSenior(EnvioTemplatesRep envioTemplate)
        {
            Executar("INSERT INTO TemplatesEnvioRep (Rep, empregadorID, empregadoID, TipoTemplate, Acao, Enviado, Status, Nome, Senha, Cartao, Template1, Template2) "
                   + "VALUES (@Rep, @empregadorID, @empregadoID, @TipoTemplate, @Acao, @Enviado, @Status, @Nome, @Senha, @Cartao, @Template1, @Template2)",
                "Não foi possível incluir o template a enviar.",
                ValidaInteiro("@Rep", envioTemplate.Rep), ValidaInteiro("@empregadorID", envioTemplate.empregadorID),
                ValidaInteiro("@empregadoID", envioTemplate.empregadoID), ValidaInteiro("@TipoTemplate", envioTemplate.TipoTemplate),
                ValidaString("@Acao", envioTemplate.Acao), ValidaBIT("@Enviado", envioTemplate.Enviado), ValidaInteiro("@Status", envioTemplate.Status),
                ValidaString("@Nome", envioTemplate.Nome), ValidaString("@Senha", envioTemplate.Senha), ValidaCartao("@Cartao", envioTemplate.Cartao),
                ValidaString("@Template1", envioTemplate.Template1), ValidaString("@Template2", envioTemplate.Template2));
        }
    }
}
