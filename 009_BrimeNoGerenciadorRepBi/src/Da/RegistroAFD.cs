using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;
using RepAFD = BrimeNo.GerenciadorRep.Bi.Entidade.RepAFD;

namespace BrimeNo.GerenciadorRep.Da
{
    /// <summary>
    /// As linhas AFD coletadas de um REP, na tabela que RepAFD dá para ele. As marcações (tipo 3)
    /// vão ao sistema de RH; EnviadoSenior marca as que ele já confirmou.
    /// </summary>
    public class RegistroAFD : AcessoBancoComando
    {
        private const string colunas = "RepId, NSR, tipoRegistro, dadosRegistro, dtRegistro, LeitorSenior";

        /// <summary>
        /// Guarda as linhas coletadas; um NSR já guardado fica como está. Devolve quantas entraram.
        /// </summary>
        public int InserirRegistrosAFD(RepAFD repAfd, List<Bi.Entidade.RegistroAFD> registros)
        {
            string tabela = Bi.Dominio.RepAFD.TabelaValida(repAfd.nomeTabela);
            int inseridos = 0;
            foreach (Bi.Entidade.RegistroAFD registro in registros)
            {
                inseridos += Executar("INSERT INTO " + tabela + " (" + colunas + ") VALUES (@RepId, @NSR, @tipoRegistro, @dadosRegistro, @dtRegistro, @LeitorSenior) "
                                    + "ON CONFLICT (RepId, NSR) DO NOTHING", "Não foi possível gravar as marcações do REP.",
                    ValidaInteiro("@RepId", repAfd.repID), ValidaInteiro("@NSR", registro.NSR), ValidaString("@tipoRegistro", registro.tipoRegistro),
                    ValidaString("@dadosRegistro", registro.dadosRegistro), ValidaString("@dtRegistro", registro.dtRegistro),
                    ValidaInteiro("@LeitorSenior", registro.LeitorSenior));
            }
            return inseridos;
        }

        /// <summary>
        /// As marcações do REP ainda não confirmadas pelo sistema de RH, feitas desde o início de
        /// uso do REP, por NSR, com o leitor do REP no sistema de RH.
        /// </summary>
        public IEnumerable<Bi.Entidade.RegistroAFD> PesquisarRegistrosDeMarcacaoNaoProcessados(RepAFD repAfd, DateTime dataInicioRep, int repIdLeitoraSenior)
        {
            // dtRegistro é yyMMddHHmm (anos de 2000 em diante); uma data anterior não limita.
            string inicio = dataInicioRep.Year < 2000 ? "0000000000" : dataInicioRep.ToString("yyMMddHHmm");
            List<Bi.Entidade.RegistroAFD> lista = Marcacoes(repAfd, "AND NOT EnviadoSenior AND dtRegistro >= @Inicio", ValidaString("@Inicio", inicio));
            foreach (Bi.Entidade.RegistroAFD registro in lista)
            {
                registro.LeitorSenior = repIdLeitoraSenior;
            }
            return lista;
        }

        public List<Bi.Entidade.RegistroAFD> PesquisarRegistrosDeMarcacaoEntreNSR(RepAFD afdRep, int nsrInicial, int nsrFinal)
        {
            return Marcacoes(afdRep, "AND NSR BETWEEN @Inicial AND @Final", ValidaInteiro("@Inicial", nsrInicial), ValidaInteiro("@Final", nsrFinal));
        }

        /// <summary>
        /// Início e fim no formato de dtRegistro (yyMMddHHmm), os dois incluídos.
        /// </summary>
        public List<Bi.Entidade.RegistroAFD> PesquisarRegistrosDeMarcacaoEntrePeriodo(RepAFD afdRep, string inicio, string fim)
        {
            return Marcacoes(afdRep, "AND dtRegistro BETWEEN @Inicio AND @Fim", ValidaString("@Inicio", inicio), ValidaString("@Fim", fim));
        }

        /// <summary>
        /// Todas as linhas guardadas do REP (de qualquer tipo) com a data no período, por NSR; início
        /// e fim como dtRegistro (yyMMddHHmm), os dois incluídos.
        /// </summary>
        public List<Bi.Entidade.RegistroAFD> PesquisarRegistrosEntrePeriodo(RepAFD afdRep, string inicio, string fim)
        {
            return Pesquisar("SELECT " + colunas + " FROM " + Bi.Dominio.RepAFD.TabelaValida(afdRep.nomeTabela)
                           + " WHERE RepId = @RepId AND dtRegistro BETWEEN @Inicio AND @Fim ORDER BY NSR",
                "Não foi possível pesquisar os registros do REP.", LerRegistro, ValidaInteiro("@RepId", afdRep.repID),
                ValidaString("@Inicio", inicio), ValidaString("@Fim", fim));
        }

        /// <summary>
        /// O sistema de RH confirmou a marcação.
        /// </summary>
        public void AtualizarRegistroAFDPorNSR(Bi.Entidade.RegistroAFD registro)
        {
            RepAFD repAfd = Bi.Dominio.RepAFD.RecuperaRepAFD(registro.RepId);
            if (repAfd != null)
            {
                Executar("UPDATE " + Bi.Dominio.RepAFD.TabelaValida(repAfd.nomeTabela) + " SET EnviadoSenior = true WHERE RepId = @RepId AND NSR = @NSR",
                    "Não foi possível marcar a marcação enviada.", ValidaInteiro("@RepId", registro.RepId), ValidaInteiro("@NSR", registro.NSR));
            }
        }

        private List<Bi.Entidade.RegistroAFD> Marcacoes(RepAFD repAfd, string filtro, params DbParameter[] parametros)
        {
            List<DbParameter> todos = new List<DbParameter>(parametros);
            todos.Add(ValidaInteiro("@RepId", repAfd.repID));
            return Pesquisar("SELECT " + colunas + " FROM " + Bi.Dominio.RepAFD.TabelaValida(repAfd.nomeTabela)
                           + " WHERE RepId = @RepId AND tipoRegistro = '3' " + filtro + " ORDER BY NSR",
                "Não foi possível pesquisar as marcações do REP.", LerRegistro, todos.ToArray());
        }

        private static Bi.Entidade.RegistroAFD LerRegistro(DbDataReader dr)
        {
            Bi.Entidade.RegistroAFD registro = new Bi.Entidade.RegistroAFD();
            registro.RepId = LerInteiro(dr, "RepId");
            registro.NSR = LerInteiro(dr, "NSR");
            registro.tipoRegistro = LerString(dr, "tipoRegistro");
            registro.dadosRegistro = LerString(dr, "dadosRegistro");
            registro.dtRegistro = LerString(dr, "dtRegistro");
            registro.LeitorSenior = LerInteiro(dr, "LeitorSenior");
            return registro;
        }
    }
}
