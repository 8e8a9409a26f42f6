/*
 * Reads and writes employer rows through the inherited query helpers, which take SQL, a row reader
 * (LerEmpregador) and parameters. Insert and update share one parameter set from Parametros. The
 * look-ups by REP and by CNPJ or CPF report their result by setting EmpregadorId, so callers read
 * that property after the call. Insert writes the new id back onto the entity it was given.
 */
using System;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The employers' rows. The look-ups by document and by REP also leave the id found in
    /// EmpregadorId (0 when there is none).
    /// </summary>
    public class Empregador : AcessoDados
    {
        /// <summary>
        /// LerEmpregador reads these same columns by name, so a column added here must also be read
        /// there. Callers append WHERE, ORDER BY or the alias " e" to this text.
        /// </summary>
        private const string SqlEmpregador = "SELECT EmpregadorId, EmpregadorDesc, RazaoSocial, Cnpj, Cpf, isCnpj, Cei, Local FROM Empregador";

        public int EmpregadorId { get; set; }

        public SortableBindingList<Entidade.Empregador> PesquisarEmpregadores()
        {
            return Lista(Consultar(SqlEmpregador + " ORDER BY EmpregadorDesc", LerEmpregador));
        }

        /// <summary>
        /// The employers that have at least one active REP.
        /// </summary>
        public SortableBindingList<Entidade.Empregador> PesquisarEmpregadoresComAssociadosSenior()
        {
            // The alias " e" follows FROM Empregador so the EXISTS subquery can refer to
            // e.EmpregadorId. EXISTS does not repeat rows, so an employer with three active REPs
            // appears once.
            return Lista(Consultar(SqlEmpregador + " e WHERE EXISTS"
                + " (SELECT 1 FROM RepBase r WHERE r.EmpregadorId = e.EmpregadorId AND r.Ativo) ORDER BY EmpregadorDesc", LerEmpregador));
        }

        public int PesquisarQuatidadeEmpregadores()
        {
            return ConsultarInteiro("SELECT COUNT(*) FROM Empregador");
        }

        /// <summary>
        /// The REP's employer; an empty one (EmpregadorId 0) when the REP has none.
        /// </summary>
        public Entidade.Empregador PesquisarEmpregadorDeUmREP(int repId)
        {
            // If the REP does not exist or has no employer, the subquery gives no value and the
            // equality matches no row.
            var lista = Consultar(SqlEmpregador + " WHERE EmpregadorId = (SELECT EmpregadorId FROM RepBase WHERE RepId = @RepId)",
                LerEmpregador, ValidaInteiro("@RepId", repId));
            // With no row, the id stored below is whatever a new entity holds.
            Entidade.Empregador empregador = lista.Count > 0 ? lista[0] : new Entidade.Empregador();
            EmpregadorId = empregador.EmpregadorId;
            return empregador;
        }

        /// <summary>
        /// Leaves the REP's employer id in EmpregadorId.
        /// </summary>
        public void PesquisarEmpregadorDeUmREPSenior(int repId)
        {
            PesquisarEmpregadorDeUmREP(repId);
        }

        public void PesquisarEmpregadorPorCNPJ(string cnpj, string cei)
        {
            // Both CNPJ and CEI must match exactly. MIN keeps a single id when several rows match:
            // with ids 7 and 12 matching, EmpregadorId becomes 7.
            EmpregadorId = ConsultarInteiro("SELECT MIN(EmpregadorId) FROM Empregador WHERE Cnpj = @Cnpj AND Cei = @Cei",
                ValidaString("@Cnpj", cnpj), ValidaString("@Cei", cei));
        }

        public void PesquisarEmpregadorPorCPF(string cpf, string cei)
        {
            EmpregadorId = ConsultarInteiro("SELECT MIN(EmpregadorId) FROM Empregador WHERE Cpf = @Cpf AND Cei = @Cei",
                ValidaString("@Cpf", cpf), ValidaString("@Cei", cei));
        }

        /// <summary>
        /// Inserts the employer and sets its new id on it.
        /// </summary>
        public int InserirEmpregadorSenior(Entidade.Empregador inEmpregador)
        {
            // RETURNING hands back the generated id in the same statement. @EmpregadorId is also
            // passed but the INSERT does not use it.
            inEmpregador.EmpregadorId = ConsultarInteiro("INSERT INTO Empregador (EmpregadorDesc, RazaoSocial, Cnpj, Cpf, isCnpj, Cei, Local)"
                + " VALUES (@EmpregadorDesc, @RazaoSocial, @Cnpj, @Cpf, @isCnpj, @Cei, @Local) RETURNING EmpregadorId", Parametros(inEmpregador));
            // The result is a count of inserted rows, 1 or 0, not the new id.
            return inEmpregador.EmpregadorId > 0 ? 1 : 0;
        }

        public int AtualizarEmpregador(Entidade.Empregador item)
        {
            return Executar("UPDATE Empregador SET EmpregadorDesc = @EmpregadorDesc, RazaoSocial = @RazaoSocial, Cnpj = @Cnpj, Cpf = @Cpf,"
                + " isCnpj = @isCnpj, Cei = @Cei, Local = @Local WHERE EmpregadorId = @EmpregadorId", Parametros(item));
        }

        public int ExcluirEmpregador(Entidade.Empregador empregadorEnt)
        {
            return Executar("DELETE FROM Empregador WHERE EmpregadorId = @EmpregadorId", ValidaInteiro("@EmpregadorId", empregadorEnt.EmpregadorId));
        }

        /// <summary>
        /// A single array serves both INSERT and UPDATE. Each statement uses only the names it
        /// contains.
        /// </summary>
        private DbParameter[] Parametros(Entidade.Empregador empregador)
        {
            return new DbParameter[] {
                ValidaInteiro("@EmpregadorId", empregador.EmpregadorId), ValidaString("@EmpregadorDesc", empregador.EmpregadorDesc),
                ValidaString("@RazaoSocial", empregador.RazaoSocial), ValidaString("@Cnpj", empregador.Cnpj), ValidaString("@Cpf", empregador.Cpf),
                ValidaBIT("@isCnpj", empregador.isCnpj), ValidaString("@Cei", empregador.Cei), ValidaString("@Local", empregador.Local) };
        }

        /// <summary>
        /// Passed as the row reader to Consultar, which calls it once per result row.
        /// </summary>
        private static Entidade.Empregador LerEmpregador(DbDataReader dr)
        {
            Entidade.Empregador empregador = new Entidade.Empregador();
            empregador.EmpregadorId = LerInteiro(dr, "EmpregadorId");
            empregador.EmpregadorDesc = Texto(dr, "EmpregadorDesc");
            empregador.RazaoSocial = Texto(dr, "RazaoSocial");
            empregador.Cnpj = Texto(dr, "Cnpj");
            empregador.Cpf = Texto(dr, "Cpf");
            empregador.isCnpj = LerBIT(dr, "isCnpj");
            empregador.Cei = Texto(dr, "Cei");
            empregador.Local = Texto(dr, "Local");
            return empregador;
        }
    }
}
