using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The card formats a REP can read, in three lists (Inner Rep; REP Plus bar code; REP Plus
    /// proximity), and the one each REP configuration keeps per list, with its own mask and fixed
    /// digits.
    /// </summary>
    public class FormatoCartao : AcessoDados
    {
        private const int LIVRE = 0;
        private const int LIVRE_REP_PLUS = 1;
        private const int ABATRACK_REP_PLUS = 2;

        /// <summary>
        /// The list in screen order (on the Inner Rep list the id is the position).
        /// </summary>
        public List<Entidade.FormatoCartao> PesquisarFormatosCartao()
        {
            return Listar(LIVRE, 0);
        }

        public List<Entidade.FormatoCartao> PesquisarFormatosCartaoBarrasRepPlus(int configuracaoId)
        {
            return Listar(LIVRE_REP_PLUS, configuracaoId);
        }

        public List<Entidade.FormatoCartao> PesquisarFormatosCartaoProxRepPlus(int configuracaoId)
        {
            return Listar(ABATRACK_REP_PLUS, configuracaoId);
        }

        public static Entidade.FormatoCartao PesquisarLstFormatosCartao(int formatoCartaoID, int configId)
        {
            return Pesquisar(LIVRE, formatoCartaoID, configId);
        }

        public static Entidade.FormatoCartao PesquisarLstFormatosCartaoBarrasRepPlus(int formatoCartaoID, int configId)
        {
            return Pesquisar(LIVRE_REP_PLUS, formatoCartaoID, configId);
        }

        public static Entidade.FormatoCartao PesquisarLstFormatosCartaoProxRepPlus(int formatoCartaoID, int configId)
        {
            return Pesquisar(ABATRACK_REP_PLUS, formatoCartaoID, configId);
        }

        public static void AtualizarFormatoPadraoLivre(string formatoCartao, int formatoCartaoID, int configId)
        {
            Gravar(LIVRE, formatoCartao, formatoCartaoID, 0, configId);
        }

        public static void AtualizarFormatoPadraoLivreRepPlus(string formatoCartao, int formatoCartaoID, int numDigitosFixos, int configId)
        {
            Gravar(LIVRE_REP_PLUS, formatoCartao, formatoCartaoID, numDigitosFixos, configId);
        }

        public static void AtualizarFormatoPadraoAbatrackRepPlus(string formatoCartao, int formatoCartaoID, int numDigitosFixos, int configId)
        {
            Gravar(ABATRACK_REP_PLUS, formatoCartao, formatoCartaoID, numDigitosFixos, configId);
        }

        /// <summary>
        /// The list, with the mask and fixed digits the configuration keeps for its format (a format
        /// kept with no mask keeps its name, which the screen's list shows).
        /// </summary>
        private List<Entidade.FormatoCartao> Listar(int tipo, int configId)
        {
            return Consultar("SELECT f.formatoCartaoID, COALESCE(NULLIF(k.formatoCartao, ''), f.formatoCartao) AS formatoCartao,"
                + " COALESCE(k.numDigitosFixos, f.numDigitosFixos) AS numDigitosFixos FROM FormatoCartao f"
                + " LEFT JOIN FormatoCartaoConfiguracao k ON k.ConfiguracaoId = @ConfiguracaoId AND k.Tipo = f.Tipo AND k.formatoCartaoID = f.formatoCartaoID"
                + " WHERE f.Tipo = @Tipo ORDER BY f.Ordem", LerFormato, ValidaInteiro("@Tipo", tipo), ValidaInteiro("@ConfiguracaoId", configId));
        }

        /// <summary>
        /// The format as the configuration keeps it, or as the list offers it when the
        /// configuration keeps another one (Origem puts the configuration's row first).
        /// </summary>
        private static Entidade.FormatoCartao Pesquisar(int tipo, int formatoCartaoID, int configId)
        {
            FormatoCartao dao = new FormatoCartao();
            List<Entidade.FormatoCartao> lista = dao.Consultar("SELECT formatoCartaoID, formatoCartao, numDigitosFixos, 0 AS Origem FROM FormatoCartaoConfiguracao"
                + " WHERE ConfiguracaoId = @ConfiguracaoId AND Tipo = @Tipo AND formatoCartaoID = @formatoCartaoID"
                + " UNION ALL SELECT formatoCartaoID, formatoCartao, numDigitosFixos, 1 FROM FormatoCartao WHERE Tipo = @Tipo AND formatoCartaoID = @formatoCartaoID"
                + " ORDER BY Origem",
                LerFormato, dao.ValidaInteiro("@ConfiguracaoId", configId), dao.ValidaInteiro("@Tipo", tipo), dao.ValidaInteiro("@formatoCartaoID", formatoCartaoID));
            return lista.Count > 0 ? lista[0] : new Entidade.FormatoCartao();
        }

        private static void Gravar(int tipo, string formatoCartao, int formatoCartaoID, int numDigitosFixos, int configId)
        {
            FormatoCartao dao = new FormatoCartao();
            dao.Executar("INSERT INTO FormatoCartaoConfiguracao (ConfiguracaoId, Tipo, formatoCartaoID, formatoCartao, numDigitosFixos)"
                + " VALUES (@ConfiguracaoId, @Tipo, @formatoCartaoID, @formatoCartao, @numDigitosFixos) ON CONFLICT (ConfiguracaoId, Tipo) DO UPDATE"
                + " SET formatoCartaoID = EXCLUDED.formatoCartaoID, formatoCartao = EXCLUDED.formatoCartao, numDigitosFixos = EXCLUDED.numDigitosFixos",
                dao.ValidaInteiro("@ConfiguracaoId", configId), dao.ValidaInteiro("@Tipo", tipo), dao.ValidaInteiro("@formatoCartaoID", formatoCartaoID),
                dao.ValidaString("@formatoCartao", formatoCartao), dao.ValidaInteiro("@numDigitosFixos", numDigitosFixos));
        }

        private static Entidade.FormatoCartao LerFormato(DbDataReader dr)
        {
            Entidade.FormatoCartao formato = new Entidade.FormatoCartao();
            formato.formatoCartaoID = LerInteiro(dr, "formatoCartaoID");
            formato.formatoCartao = Texto(dr, "formatoCartao");
            formato.numDigitosFixos = LerInteiro(dr, "numDigitosFixos");
            return formato;
        }
    }
}
