using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BrimeNo.GerenciadorRep.Da.Conexao;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Onde ficam as marcações (linhas AFD) de cada REP: numa tabela só dele, "AFD_" e o RepId com
    /// quatro dígitos (7 dá AFD_0007), criada e apagada em execução, ou em ColetaAFD quando a coleta
    /// é unificada. A tabela RepAFD guarda essa escolha. Um nome de tabela só é montado a partir de
    /// um RepId.
    /// </summary>
    public class RepAFD : AcessoBancoComando
    {
        public const string ColetaUnificada = "ColetaAFD";

        public static string NomeTabela(int repId)
        {
            return "AFD_" + repId.ToString().PadLeft(4, '0');
        }

        /// <summary>
        /// O nome remontado a partir do RepId que o nome dado traz (ou ColetaAFD); outro texto é
        /// recusado.
        /// </summary>
        public static string TabelaValida(string nomeTabela)
        {
            if (ColetaUnificada.Equals(nomeTabela, StringComparison.OrdinalIgnoreCase))
            {
                return ColetaUnificada;
            }
            Match m = Regex.Match(nomeTabela ?? "", @"^AFD_(\d{1,9})$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                throw new ArgumentException("Tabela AFD desconhecida: " + nomeTabela);
            }
            return NomeTabela(int.Parse(m.Groups[1].Value));
        }

        /// <summary>
        /// Prepara o lugar das marcações do REP (cria a tabela dele quando a coleta não é
        /// unificada) e o registra em RepAFD.
        /// </summary>
        public static Entidade.RepAFD CriarRepAFD(int repId, bool unificaColetaAFD)
        {
            Entidade.RepAFD repAfd = new Entidade.RepAFD() { repID = repId, nomeTabela = unificaColetaAFD ? ColetaUnificada : NomeTabela(repId) };
            RepAFD dao = new RepAFD();
            if (!unificaColetaAFD)
            {
                dao.Executar("CREATE TABLE IF NOT EXISTS " + repAfd.nomeTabela + " (LIKE " + ColetaUnificada + " INCLUDING ALL)",
                    "Não foi possível criar a tabela de marcações do REP.");
            }
            dao.Executar("INSERT INTO RepAFD (repID, nomeTabela) VALUES (@repID, @nomeTabela) ON CONFLICT (repID) DO UPDATE SET nomeTabela = @nomeTabela",
                "Não foi possível registrar a tabela de marcações do REP.", dao.ValidaInteiro("@repID", repId), dao.ValidaString("@nomeTabela", repAfd.nomeTabela));
            return repAfd;
        }

        /// <summary>
        /// O lugar das marcações do REP, ou null quando ele ainda não tem.
        /// </summary>
        public static Entidade.RepAFD RecuperaRepAFD(int repId)
        {
            RepAFD dao = new RepAFD();
            List<Entidade.RepAFD> lista = dao.Pesquisar("SELECT repID, nomeTabela FROM RepAFD WHERE repID = @repID",
                "Não foi possível pesquisar a tabela de marcações do REP.", LerRepAFD, dao.ValidaInteiro("@repID", repId));
            return lista.Count > 0 ? lista[0] : null;
        }

        public static List<Entidade.RepAFD> PesquisarRegistrosRepAFD()
        {
            return new RepAFD().Pesquisar("SELECT repID, nomeTabela FROM RepAFD ORDER BY repID",
                "Não foi possível pesquisar as tabelas de marcações.", LerRepAFD);
        }

        /// <summary>
        /// Apaga a tabela própria de um REP (AFD_nnnn) e o seu registro.
        /// </summary>
        public static void ExcluirTabelaREPAFD(Entidade.RepAFD repAfdEnt)
        {
            string tabela = TabelaPropria(repAfdEnt);
            RepAFD dao = new RepAFD();
            dao.Executar("DROP TABLE IF EXISTS " + tabela, "Não foi possível excluir a tabela de marcações do REP.");
            dao.Executar("DELETE FROM RepAFD WHERE nomeTabela = @nomeTabela", "Não foi possível excluir a tabela de marcações do REP.",
                dao.ValidaString("@nomeTabela", tabela));
        }

        public static void ExcluirRegistrosRepAFD(Entidade.RepAFD repAFD)
        {
            string tabela = TabelaPropria(repAFD);
            RepAFD dao = new RepAFD();
            if (dao.Pesquisar("SELECT to_regclass(@tabela) IS NOT NULL AS Existe", "Não foi possível pesquisar a tabela de marcações do REP.",
                    dr => LerBIT(dr, "Existe"), dao.ValidaString("@tabela", tabela))[0])
            {
                dao.Executar("DELETE FROM " + tabela, "Não foi possível excluir as marcações do REP.");
            }
        }

        public static void ExcluirRegistrosColetaAFD(Entidade.RepAFD repAFD)
        {
            RepAFD dao = new RepAFD();
            dao.Executar("DELETE FROM " + ColetaUnificada + " WHERE RepId = @RepId", "Não foi possível excluir as marcações do REP.",
                dao.ValidaInteiro("@RepId", repAFD.repID));
        }

        /// <summary>
        /// A coleta do REP recomeça do primeiro NSR.
        /// </summary>
        public static void ZerarNsrColetaAFD(Entidade.RepAFD repAFD)
        {
            RepAFD dao = new RepAFD();
            dao.Executar("UPDATE RepBase SET UltimoNSR = 0 WHERE RepId = @RepId", "Não foi possível zerar o NSR do REP.",
                dao.ValidaInteiro("@RepId", repAFD.repID));
        }

        /// <summary>
        /// Apaga as marcações do REP a partir do NSR dado e faz a coleta voltar a ele.
        /// </summary>
        public void ExcluirRepAFDPorNSR(int repId, int nsr)
        {
            Entidade.RepAFD repAfd = RecuperaRepAFD(repId);
            if (repAfd != null)
            {
                Executar("DELETE FROM " + TabelaValida(repAfd.nomeTabela) + " WHERE RepId = @RepId AND NSR >= @NSR",
                    "Não foi possível excluir as marcações do REP.", ValidaInteiro("@RepId", repId), ValidaInteiro("@NSR", nsr));
            }
            Executar("UPDATE RepBase SET UltimoNSR = @NSR - 1 WHERE RepId = @RepId AND UltimoNSR >= @NSR", "Não foi possível atualizar o NSR do REP.",
                ValidaInteiro("@RepId", repId), ValidaInteiro("@NSR", nsr));
        }

        private static string TabelaPropria(Entidade.RepAFD repAfd)
        {
            string tabela = TabelaValida(repAfd.nomeTabela);
            if (tabela == ColetaUnificada)
            {
                throw new ArgumentException("A tabela unificada de marcações não pertence a um REP.");
            }
            return tabela;
        }

        private static Entidade.RepAFD LerRepAFD(System.Data.Common.DbDataReader dr)
        {
            return new Entidade.RepAFD() { repID = LerInteiro(dr, "repID"), nomeTabela = LerString(dr, "nomeTabela") };
        }
    }
}
