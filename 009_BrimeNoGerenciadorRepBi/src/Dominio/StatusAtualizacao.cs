/*
 * Reads and deletes the pending employee-change rows in LogEmpregados. The class doubles as the
 * row type: each read runs the shared column list plus a WHERE, LerStatus turns every reader row
 * into a new instance, and Lista turns the result into the sortable binding list returned. Reads
 * filter by employer or by REP. Deletes clear everything, one REP or one employee.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// As alterações de empregados ainda não levadas a cada REP (tabela LogEmpregados): uma linha
    /// por REP e empregado. Enquanto o REP tem alguma, os templates não são enviados a ele.
    /// </summary>
    public class StatusAtualizacao : AcessoBancoComando
    {
        /// <summary>
        /// Ends in a space so the WHERE clauses below can be appended directly.
        /// </summary>
        private const string consulta = "SELECT RepId, EmpregadoId, EmpregadorId, DataAtualizacao FROM LogEmpregados ";

        public int RepId { get; set; }
        public int EmpregadoId { get; set; }
        public int EmpregadorId { get; set; }
        public DateTime DataAtualizacao { get; set; }

        public SortableBindingList<StatusAtualizacao> PesquisarTodosStatusAtualizacaoNoBD(int empregadorId)
        {
            // Oldest change first, by DataAtualizacao; the REP query below uses the same order.
            return Lista(Pesquisar(consulta + "WHERE EmpregadorId = @Id ORDER BY DataAtualizacao", "Não foi possível pesquisar as atualizações dos empregados.",
                LerStatus, ValidaInteiro("@Id", empregadorId)));
        }

        public SortableBindingList<StatusAtualizacao> PesquisarStatusAtualizacaoNoBDByRepSenior(int repId)
        {
            return Lista(Pesquisar(consulta + "WHERE RepId = @Id ORDER BY DataAtualizacao", "Não foi possível pesquisar as atualizações do REP.",
                LerStatus, ValidaInteiro("@Id", repId)));
        }

        public void ExluirStatusAtualizacaoNoBD()
        {
            // No WHERE: this removes the pending changes of every REP and every employer at once.
            Executar("DELETE FROM LogEmpregados", "Não foi possível excluir as atualizações dos empregados.");
        }

        public void ExluirStatusAtualizacaoNoBDByRepId(int repId)
        {
            Executar("DELETE FROM LogEmpregados WHERE RepId = @Id", "Não foi possível excluir as atualizações do REP.", ValidaInteiro("@Id", repId));
        }

        public void ExluirStatusAtualizacaoNoBDByEmpregadoId(int empregadoId)
        {
            // Only EmpregadoId is filtered, so the employee's rows go for every REP and every
            // employer.
            Executar("DELETE FROM LogEmpregados WHERE EmpregadoId = @Id", "Não foi possível excluir as atualizações do empregado.", ValidaInteiro("@Id", empregadoId));
        }

        private static StatusAtualizacao LerStatus(DbDataReader dr)
        {
            StatusAtualizacao status = new StatusAtualizacao();
            status.RepId = LerInteiro(dr, "RepId");
            status.EmpregadoId = LerInteiro(dr, "EmpregadoId");
            status.EmpregadorId = LerInteiro(dr, "EmpregadorId");
            // DataAtualizacao must be non-null: a database NULL arrives as DBNull, which
            // Convert.ToDateTime rejects with an InvalidCastException.
            status.DataAtualizacao = Convert.ToDateTime(dr["DataAtualizacao"]);
            return status;
        }
    }
}
