/*
 * Keeps the last paper reading per REP in the StatusPapel table. StatusPapelDAO runs the SQL and
 * maps each row into a ResultadoStatusImpressora, casting the stored integers back to the two
 * printer enums. StatusImpressoras offers static entry points that create a new DAO on every call.
 * Readings are only ever inserted, never updated. Replacing a REP's reading therefore means
 * deleting its row, through ExcluirStatusPapel or one of the bulk deletes, before inserting the
 * new one.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Da.Conexao;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A última situação do papel lida das impressoras de cada REP (tabela StatusPapel).
    /// </summary>
    public class StatusPapelDAO : AcessoBancoComando
    {
        /// <summary>
        /// Column list shared by both reads; the trailing space lets a WHERE clause be appended.
        /// </summary>
        private const string consulta = "SELECT RepId, StatusImpressora1, StatusImpressora2, StatusImpressoraRepPlus1, MsgImpressora1, MsgImpressora2 FROM StatusPapel ";

        /// <summary>
        /// A situação guardada do REP; sem leitura guardada, uma situação com papel e sem mensagens.
        /// </summary>
        public ResultadoStatusImpressora PesquisarStatusPapelById(int repId)
        {
            List<ResultadoStatusImpressora> lista = Pesquisar(consulta + "WHERE RepId = @RepId LIMIT 1", "Não foi possível pesquisar o papel do REP.",
                LerStatus, ValidaInteiro("@RepId", repId));
            // The fallback is not stored: a REP with no row gets a new ResultadoStatusImpressora
            // carrying its RepID, built anew on every call.
            return lista.Count > 0 ? lista[0] : new ResultadoStatusImpressora() { RepID = repId };
        }

        public void ExcluirStatusPapel(int repId)
        {
            Executar("DELETE FROM StatusPapel WHERE RepId = @RepId", "Não foi possível excluir o papel do REP.", ValidaInteiro("@RepId", repId));
        }

        public void InserirListaStatusPapel(List<ResultadoStatusImpressora> lstResult)
        {
            // One INSERT per reading, each through its own Executar call; an empty list writes
            // nothing.
            foreach (ResultadoStatusImpressora status in lstResult)
            {
                Executar("INSERT INTO StatusPapel (RepId, StatusImpressora1, StatusImpressora2, StatusImpressoraRepPlus1, MsgImpressora1, MsgImpressora2) "
                       + "VALUES (@RepId, @StatusImpressora1, @StatusImpressora2, @StatusImpressoraRepPlus1, @MsgImpressora1, @MsgImpressora2)",
                    "Não foi possível gravar o papel do REP.", ValidaInteiro("@RepId", status.RepID),
                    ValidaInteiro("@StatusImpressora1", (int)status.StatusImpressora1), ValidaInteiro("@StatusImpressora2", (int)status.StatusImpressora2),
                    ValidaInteiro("@StatusImpressoraRepPlus1", (int)status.StatusImpressoraRepPlus1),
                    ValidaString("@MsgImpressora1", status.MsgImpressora1), ValidaString("@MsgImpressora2", status.MsgImpressora2));
            }
        }

        internal List<ResultadoStatusImpressora> PesquisarSemPapel(int repId)
        {
            // A row matches when any one printer column holds SEM_PAPEL: StatusImpressora1 = 0
            // with StatusImpressora2 = 1 is enough. Each enum gets its own parameter, so each
            // column is compared with its own enum's value even though both are 1.
            return Pesquisar(consulta + "WHERE RepId = @RepId AND (StatusImpressora1 = @SemPapel OR StatusImpressora2 = @SemPapel "
                           + "OR StatusImpressoraRepPlus1 = @SemPapelPlus) LIMIT 1", "Não foi possível pesquisar o papel do REP.", LerStatus,
                ValidaInteiro("@RepId", repId), ValidaInteiro("@SemPapel", (int)STATUS_IMPRESSORA.SEM_PAPEL),
                ValidaInteiro("@SemPapelPlus", (int)STATUS_IMPRESSORA_REP_PLUS.SEM_PAPEL));
        }

        /// <summary>
        /// filtro is pasted verbatim after the table name, so any text passed must be a complete
        /// WHERE clause. An empty string deletes every row. The callers in this file pass fixed
        /// strings only.
        /// </summary>
        internal void Excluir(string filtro)
        {
            Executar("DELETE FROM StatusPapel " + filtro, "Não foi possível excluir o papel dos REPs.");
        }

        private static ResultadoStatusImpressora LerStatus(DbDataReader dr)
        {
            ResultadoStatusImpressora status = new ResultadoStatusImpressora();
            status.RepID = LerInteiro(dr, "RepId");
            // The cast does not check the range: a stored value other than 0 or 1 becomes an enum
            // value with no name.
            status.StatusImpressora1 = (STATUS_IMPRESSORA)LerInteiro(dr, "StatusImpressora1");
            status.StatusImpressora2 = (STATUS_IMPRESSORA)LerInteiro(dr, "StatusImpressora2");
            status.StatusImpressoraRepPlus1 = (STATUS_IMPRESSORA_REP_PLUS)LerInteiro(dr, "StatusImpressoraRepPlus1");
            status.MsgImpressora1 = LerString(dr, "MsgImpressora1");
            status.MsgImpressora2 = LerString(dr, "MsgImpressora2");
            return status;
        }
    }

    /// <summary>
    /// A situação do papel vista pelo gerenciador e pelo envio ao sistema de RH.
    /// </summary>
    public class StatusImpressoras
    {
        public static ResultadoStatusImpressora PesquisarStatusNoBDById(int repId)
        {
            // Each call builds a new DAO; no state is kept between calls.
            return new StatusPapelDAO().PesquisarStatusPapelById(repId);
        }

        /// <summary>
        /// A situação guardada do REP quando alguma impressora está sem papel; senão null.
        /// </summary>
        public static ResultadoStatusImpressora PesquisarStatusNoBDSemPapel(int repId)
        {
            List<ResultadoStatusImpressora> lista = new StatusPapelDAO().PesquisarSemPapel(repId);
            // Unlike PesquisarStatusNoBDById, there is no fallback object. Null means either that
            // no printer of the REP is out of paper or that the REP has no stored row.
            return lista.Count > 0 ? lista[0] : null;
        }

        public static void ExluirStatusNoBD()
        {
            // The empty filter leaves the DELETE without a WHERE, clearing every REP's reading.
            new StatusPapelDAO().Excluir("");
        }

        /// <summary>
        /// Só os REPs ativos têm o papel verificado: a situação guardada dos demais é descartada.
        /// </summary>
        public static void VericarStatusPapelSenior()
        {
            // A row is deleted when its REP has no RepBase row or that row's Ativo is false; rows
            // of active REPs stay.
            new StatusPapelDAO().Excluir("WHERE RepId NOT IN (SELECT RepId FROM RepBase WHERE Ativo)");
        }
    }
}
