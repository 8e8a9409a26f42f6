using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Groups of REPs. A REP from the HR server has its own group, named "Grupo Rep - " and its
    /// device id; the description identifies it.
    /// </summary>
    public class GrupoRepBI : AcessoDados
    {
        private const string SqlGrupo = "SELECT grupoID, nomeGrupo, descGrupo, empregadorId FROM GrupoRep";

        public static void InserirGrupoRepSenior(Entidade.GrupoRep grupoRepEnt)
        {
            GrupoRepBI dao = new GrupoRepBI();
            dao.Executar("INSERT INTO GrupoRep (nomeGrupo, descGrupo, empregadorId) VALUES (@nomeGrupo, @descGrupo, @empregadorId)", dao.Parametros(grupoRepEnt));
        }

        /// <summary>
        /// Rewrites the group with this description.
        /// </summary>
        public static void AtualizaGrupoRepSenior(Entidade.GrupoRep grupoRepEnt)
        {
            GrupoRepBI dao = new GrupoRepBI();
            dao.Executar("UPDATE GrupoRep SET nomeGrupo = @nomeGrupo, empregadorId = @empregadorId WHERE descGrupo = @descGrupo", dao.Parametros(grupoRepEnt));
        }

        /// <summary>
        /// Deletes the employer's groups and the employees' links to them.
        /// </summary>
        public static void ExcluirGrupoRepPorEmpregador(int empregadorId)
        {
            GrupoRepBI dao = new GrupoRepBI();
            dao.Executar("DELETE FROM GrupoRepXempregados WHERE grupoID IN (SELECT grupoID FROM GrupoRep WHERE empregadorId = @empregadorId);"
                + " DELETE FROM GrupoRep WHERE empregadorId = @empregadorId", dao.ValidaInteiro("@empregadorId", empregadorId));
        }

        public static SortableBindingList<Entidade.GrupoRep> PesquisarGrupoPorEmpregador(int empregadorId)
        {
            GrupoRepBI dao = new GrupoRepBI();
            return Lista(dao.Consultar(SqlGrupo + " WHERE empregadorId = @empregadorId ORDER BY nomeGrupo",
                LerGrupo, dao.ValidaInteiro("@empregadorId", empregadorId)));
        }

        /// <summary>
        /// The group; an empty one when there is none.
        /// </summary>
        public static Entidade.GrupoRep PesquisarPorGrupoId(int grupoId)
        {
            GrupoRepBI dao = new GrupoRepBI();
            List<Entidade.GrupoRep> lista = dao.Consultar(SqlGrupo + " WHERE grupoID = @grupoID", LerGrupo, dao.ValidaInteiro("@grupoID", grupoId));
            return lista.Count > 0 ? lista[0] : new Entidade.GrupoRep();
        }

        /// <summary>
        /// The newest group with this description.
        /// </summary>
        public static int PesquisarUltimoGrupoIdPorEmpregador(string descGrupo)
        {
            GrupoRepBI dao = new GrupoRepBI();
            return dao.ConsultarInteiro("SELECT MAX(grupoID) FROM GrupoRep WHERE descGrupo = @descGrupo", dao.ValidaString("@descGrupo", descGrupo));
        }

        private DbParameter[] Parametros(Entidade.GrupoRep grupo)
        {
            return new DbParameter[] { ValidaString("@nomeGrupo", grupo.nomeGrupo), ValidaString("@descGrupo", grupo.descGrupo),
                ValidaInteiro("@empregadorId", grupo.empregadorId) };
        }

        private static Entidade.GrupoRep LerGrupo(DbDataReader dr)
        {
            Entidade.GrupoRep grupo = new Entidade.GrupoRep();
            grupo.grupoID = LerInteiro(dr, "grupoID");
            grupo.nomeGrupo = Texto(dr, "nomeGrupo");
            grupo.descGrupo = Texto(dr, "descGrupo");
            grupo.empregadorId = LerInteiro(dr, "empregadorId");
            return grupo;
        }
    }

    /// <summary>
    /// The employees of each group of REPs: the employees a REP receives.
    /// </summary>
    public class GrupoRepXempregadoBI : AcessoDados
    {
        /// <summary>
        /// Links the employee to the group (once).
        /// </summary>
        public static void InserirGrupoRep(Entidade.GrupoRepXempregados entGrupoEmpregado)
        {
            GrupoRepXempregadoBI dao = new GrupoRepXempregadoBI();
            dao.Executar("INSERT INTO GrupoRepXempregados (grupoID, empregadoId) VALUES (@grupoID, @empregadoId) ON CONFLICT DO NOTHING",
                dao.ValidaInteiro("@grupoID", entGrupoEmpregado.grupoID), dao.ValidaInteiro("@empregadoId", entGrupoEmpregado.empregadoId));
        }

        public static void ExcluirEmpregadoDoGrupo(Entidade.GrupoRepXempregados grupoEmpregado)
        {
            GrupoRepXempregadoBI dao = new GrupoRepXempregadoBI();
            dao.Executar("DELETE FROM GrupoRepXempregados WHERE grupoID = @grupoID AND empregadoId = @empregadoId",
                dao.ValidaInteiro("@grupoID", grupoEmpregado.grupoID), dao.ValidaInteiro("@empregadoId", grupoEmpregado.empregadoId));
        }

        /// <summary>
        /// Removes the employee from the groups that no active REP uses.
        /// </summary>
        public static void ExcluirEmpregadoDoGrupoRepInativo(int empregadoId)
        {
            GrupoRepXempregadoBI dao = new GrupoRepXempregadoBI();
            dao.Executar("DELETE FROM GrupoRepXempregados x WHERE x.empregadoId = @empregadoId"
                + " AND NOT EXISTS (SELECT 1 FROM RepBase r WHERE r.grupoId = x.grupoID AND r.Ativo)", dao.ValidaInteiro("@empregadoId", empregadoId));
        }

        /// <summary>
        /// Deletes the employee when no group holds it any more; returns 1 when it was deleted.
        /// </summary>
        public static int ExcluirEmpregadoSemGrupoSenior(int empregadoId)
        {
            GrupoRepXempregadoBI dao = new GrupoRepXempregadoBI();
            return dao.Executar("DELETE FROM Empregado e WHERE e.EmpregadoId = @empregadoId"
                + " AND NOT EXISTS (SELECT 1 FROM GrupoRepXempregados x WHERE x.empregadoId = e.EmpregadoId)", dao.ValidaInteiro("@empregadoId", empregadoId));
        }

        /// <summary>
        /// Deletes the employee's fingerprint templates of every reader type.
        /// </summary>
        public static void ExcluirTemplatesDoEmpregado(Entidade.Empregado entEmpregadoExistente)
        {
            GrupoRepXempregadoBI dao = new GrupoRepXempregadoBI();
            dao.Executar("DELETE FROM TemplatesNitgen WHERE EmpregadoID = @EmpregadoID; DELETE FROM TemplatesCama WHERE EmpregadoID = @EmpregadoID;"
                + " DELETE FROM TemplatesSagem WHERE EmpregadoID = @EmpregadoID", dao.ValidaInteiro("@EmpregadoID", entEmpregadoExistente.EmpregadoId));
        }
    }
}
