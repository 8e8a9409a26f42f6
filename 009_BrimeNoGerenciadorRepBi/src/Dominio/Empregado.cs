using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The employees' rows, kept per employer. A PIS or CPF of zeros is an employee without one, so
    /// it never counts as in use. A card number is 0 when the employee has no such card.
    /// </summary>
    public class Empregado : AcessoDados
    {
        /// <summary>
        /// How many employees a REP holds: a REP Plus, and any other REP.
        /// </summary>
        private const int LIMITE_EMPREGADOS_REP_PLUS = 15000;
        private const int LIMITE_EMPREGADOS_REP = 5000;

        private const string SqlEmpregado = "SELECT e.EmpregadoId, e.EmpregadorId, e.PersonId, e.Nome, e.NomeExibicao, e.Pis, e.Cpf, e.Cartao,"
            + " e.CartaoBarras, e.CartaoProx, e.Teclado, e.Senha, e.VerificaBiometria, e.AcaoImportacao FROM Empregado e";

        /// <summary>
        /// Removes the employees' group links before their rows.
        /// </summary>
        private const string SqlExcluirVinculos = "DELETE FROM GrupoRepXempregados WHERE empregadoId IN (SELECT EmpregadoId FROM Empregado WHERE ";

        #region Pesquisas
        public SortableBindingList<Entidade.Empregado> PesquisarEmpregadosPorEmpregador(int empregadorId)
        {
            return Lista(Consultar(SqlEmpregado + " WHERE e.EmpregadorId = @EmpregadorId ORDER BY e.Nome",
                LerEmpregado, ValidaInteiro("@EmpregadorId", empregadorId)));
        }

        /// <summary>
        /// The employees of a group of REPs (a REP from the HR server has its own group).
        /// </summary>
        public SortableBindingList<Entidade.Empregado> PesquisarEmpregadosPorEmpregadorSenior(int grupoId)
        {
            return Lista(Consultar(SqlEmpregado + " JOIN GrupoRepXempregados g ON g.empregadoId = e.EmpregadoId"
                + " WHERE g.grupoID = @grupoID ORDER BY e.Nome", LerEmpregado, ValidaInteiro("@grupoID", grupoId)));
        }

        /// <summary>
        /// The employee's id when the employer already has this person: the data received is kept
        /// and saving it then updates that row.
        /// </summary>
        public Entidade.Empregado PesquisarEmpregadoPorPersonIdSenior(Entidade.Empregado entEmpregado)
        {
            entEmpregado.EmpregadoId = ConsultarInteiro("SELECT MIN(EmpregadoId) FROM Empregado WHERE EmpregadorId = @EmpregadorId AND PersonId = @PersonId",
                ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId), ValidaString("@PersonId", entEmpregado.PersonId));
            return entEmpregado;
        }

        /// <summary>
        /// The stored employee with this person id that holds one of the cards given; the one given
        /// (EmpregadoId 0) when there is none.
        /// </summary>
        public Entidade.Empregado PesquisarEmpregadoPorPersonId_CartaoSenior(Entidade.Empregado entEmpregado)
        {
            List<Entidade.Empregado> lista = Consultar(SqlEmpregado + " WHERE e.EmpregadorId = @EmpregadorId AND e.PersonId = @PersonId AND "
                + CondicaoCartoes("e") + " ORDER BY e.EmpregadoId", LerEmpregado, ParametrosCartoes(entEmpregado,
                ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId), ValidaString("@PersonId", entEmpregado.PersonId)));
            return lista.Count > 0 ? lista[0] : entEmpregado;
        }

        public void PesquisarEmpregadoPorPis(Entidade.Empregado entEmpregado)
        {
            entEmpregado.EmpregadoId = ConsultarInteiro("SELECT MIN(EmpregadoId) FROM Empregado WHERE EmpregadorId = @EmpregadorId AND Pis = @Pis",
                ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId), ValidaString("@Pis", entEmpregado.Pis));
        }

        public void PesquisarEmpregadoPorCpf(Entidade.Empregado entEmpregado)
        {
            entEmpregado.EmpregadoId = ConsultarInteiro("SELECT MIN(EmpregadoId) FROM Empregado WHERE EmpregadorId = @EmpregadorId AND Cpf = @Cpf",
                ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId), ValidaString("@Cpf", entEmpregado.Cpf));
        }

        public bool PisUtilizado(Entidade.Empregado entEmpregado)
        {
            return Preenchido(entEmpregado.Pis) && ConsultarInteiro("SELECT COUNT(*) FROM Empregado WHERE EmpregadorId = @EmpregadorId AND Pis = @Pis",
                ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId), ValidaString("@Pis", entEmpregado.Pis)) > 0;
        }

        public bool CpfUtilizado(Entidade.Empregado entEmpregado)
        {
            return Preenchido(entEmpregado.Cpf) && ConsultarInteiro("SELECT COUNT(*) FROM Empregado WHERE EmpregadorId = @EmpregadorId AND Cpf = @Cpf",
                ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId), ValidaString("@Cpf", entEmpregado.Cpf)) > 0;
        }

        /// <summary>
        /// How many employees have this PIS.
        /// </summary>
        public int VerificaSePisExiste(string pis)
        {
            return Preenchido(pis) ? ConsultarInteiro("SELECT COUNT(*) FROM Empregado WHERE Pis = @Pis", ValidaString("@Pis", pis)) : 0;
        }

        /// <summary>
        /// Whether another employee of the employer holds one of this employee's cards.
        /// </summary>
        public bool CartaoUtilizado(Entidade.Empregado entEmpregado)
        {
            return PesquisarEmpregadoPorCartao(entEmpregado).EmpregadoId != 0;
        }

        /// <summary>
        /// The other employee of the employer that holds one of this employee's cards; an empty one
        /// when there is none.
        /// </summary>
        public Entidade.Empregado PesquisarEmpregadoPorCartao(Entidade.Empregado entEmpregado)
        {
            List<Entidade.Empregado> lista = Consultar(SqlEmpregado + " WHERE e.EmpregadorId = @EmpregadorId AND e.EmpregadoId <> @EmpregadoId AND "
                + CondicaoCartoes("e") + " ORDER BY e.EmpregadoId", LerEmpregado, ParametrosCartoes(entEmpregado,
                ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId), ValidaInteiro("@EmpregadoId", entEmpregado.EmpregadoId)));
            return lista.Count > 0 ? lista[0] : new Entidade.Empregado();
        }

        /// <summary>
        /// The other employee of the employer whose card of that technology has this number; an
        /// empty one (no PIS) when there is none.
        /// </summary>
        public Entidade.Empregado PesquisarEmpregadoPorCartaoTecnologia(Entidade.Empregado entEmpregado, string numeroCartao, int tecnologia)
        {
            List<Entidade.Empregado> lista = Consultar(SqlEmpregado + " WHERE e.EmpregadorId = @EmpregadorId AND e.EmpregadoId <> @EmpregadoId AND e."
                + CampoCartao(tecnologia) + " = @Numero ORDER BY e.EmpregadoId", LerEmpregado, ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId),
                ValidaInteiro("@EmpregadoId", entEmpregado.EmpregadoId), ValidaCartao("@Numero", ulong.Parse(numeroCartao)));
            return lista.Count > 0 ? lista[0] : new Entidade.Empregado();
        }

        /// <summary>
        /// Whether the employer's employees and quantidadeNova more exceed what a REP (a REP Plus
        /// when repPlus) holds.
        /// </summary>
        public bool LimiteDeEmpregadosUltrapassado(int quantidadeNova, int empregadorId, bool repPlus)
        {
            int quantidade = ConsultarInteiro("SELECT COUNT(*) FROM Empregado WHERE EmpregadorId = @EmpregadorId", ValidaInteiro("@EmpregadorId", empregadorId));
            return quantidade + quantidadeNova > (repPlus ? LIMITE_EMPREGADOS_REP_PLUS : LIMITE_EMPREGADOS_REP);
        }
        #endregion

        #region Gravações
        /// <summary>
        /// Inserts the employee; returns the new id, which is also set on it.
        /// </summary>
        public int InserirEmpregadoPorEmpregadorSenior(Entidade.Empregado entEmpregado)
        {
            entEmpregado.EmpregadoId = ConsultarInteiro("INSERT INTO Empregado (EmpregadorId, PersonId, Nome, NomeExibicao, Pis, Cpf, Cartao,"
                + " CartaoBarras, CartaoProx, Teclado, Senha, VerificaBiometria, AcaoImportacao) VALUES (@EmpregadorId, @PersonId, @Nome,"
                + " @NomeExibicao, @Pis, @Cpf, @Cartao, @CartaoBarras, @CartaoProx, @Teclado, @Senha, @VerificaBiometria, @AcaoImportacao)"
                + " RETURNING EmpregadoId", Parametros(entEmpregado));
            return entEmpregado.EmpregadoId;
        }

        /// <summary>
        /// Saves the employee under its id. A list from the HR side empties the REP's group first,
        /// and the card check then deletes an employee left in no group, so an employee the list
        /// sends again may be gone by now: its row is put back under the same id.
        /// </summary>
        public int AtualizarEmpregadoSenior(Entidade.Empregado entEmpregado)
        {
            return Executar("INSERT INTO Empregado (EmpregadoId, EmpregadorId, PersonId, Nome, NomeExibicao, Pis, Cpf, Cartao, CartaoBarras, CartaoProx,"
                + " Teclado, Senha, VerificaBiometria, AcaoImportacao) VALUES (@EmpregadoId, @EmpregadorId, @PersonId, @Nome, @NomeExibicao, @Pis, @Cpf,"
                + " @Cartao, @CartaoBarras, @CartaoProx, @Teclado, @Senha, @VerificaBiometria, @AcaoImportacao) ON CONFLICT (EmpregadoId) DO UPDATE SET"
                + " EmpregadorId = EXCLUDED.EmpregadorId, PersonId = EXCLUDED.PersonId, Nome = EXCLUDED.Nome, NomeExibicao = EXCLUDED.NomeExibicao,"
                + " Pis = EXCLUDED.Pis, Cpf = EXCLUDED.Cpf, Cartao = EXCLUDED.Cartao, CartaoBarras = EXCLUDED.CartaoBarras, CartaoProx = EXCLUDED.CartaoProx,"
                + " Teclado = EXCLUDED.Teclado, Senha = EXCLUDED.Senha, VerificaBiometria = EXCLUDED.VerificaBiometria, AcaoImportacao = EXCLUDED.AcaoImportacao",
                Parametros(entEmpregado));
        }

        public void RemoverCartaoBarrasEmpSenior(Entidade.Empregado entEmpregado)
        {
            RemoverCartao("CartaoBarras", entEmpregado.EmpregadorId, entEmpregado.CartaoBarras);
        }

        public void RemoverCartaoProxEmpSenior(Entidade.Empregado entEmpregado)
        {
            RemoverCartao("CartaoProx", entEmpregado.EmpregadorId, entEmpregado.CartaoProx);
        }

        public void RemoverCartaoSmartEmpSenior(Entidade.Empregado entEmpregado)
        {
            RemoverCartao("Cartao", entEmpregado.EmpregadorId, entEmpregado.Cartao);
        }

        /// <summary>
        /// Zeroes the card with this number in that field on the employer's employees.
        /// </summary>
        private void RemoverCartao(string campo, int empregadorId, ulong numero)
        {
            Executar("UPDATE Empregado SET " + campo + " = 0 WHERE EmpregadorId = @EmpregadorId AND " + campo + " = @Numero AND @Numero <> 0",
                ValidaInteiro("@EmpregadorId", empregadorId), ValidaCartao("@Numero", numero));
        }

        /// <summary>
        /// Zeroes this employee's card of that technology when it has this number.
        /// </summary>
        public void ZerarCartaoTecnologiaEmpregadoSenior(Entidade.Empregado entEmpregado, string numeroCartao, int tecnologia)
        {
            string campo = CampoCartao(tecnologia);
            Executar("UPDATE Empregado SET " + campo + " = 0 WHERE EmpregadoId = @EmpregadoId AND " + campo + " = @Numero",
                ValidaInteiro("@EmpregadoId", entEmpregado.EmpregadoId), ValidaCartao("@Numero", ulong.Parse(numeroCartao)));
        }

        /// <summary>
        /// The employee that held the new employee's card loses it: all its cards are zeroed.
        /// </summary>
        public void ExcluirEmpregadoComPisExistente(Entidade.Empregado entEmpregadoExistente)
        {
            Executar("UPDATE Empregado SET Cartao = 0, CartaoBarras = 0, CartaoProx = 0, Teclado = 0 WHERE EmpregadoId = @EmpregadoId",
                ValidaInteiro("@EmpregadoId", entEmpregadoExistente.EmpregadoId));
        }
        #endregion

        #region Exclusões
        public int ExcluirEmpregadoPorEmpregador(Entidade.Empregado empregadoEnt)
        {
            return Executar(SqlExcluirVinculos + "EmpregadoId = @EmpregadoId AND EmpregadorId = @EmpregadorId);"
                + " DELETE FROM Empregado WHERE EmpregadoId = @EmpregadoId AND EmpregadorId = @EmpregadorId",
                ValidaInteiro("@EmpregadoId", empregadoEnt.EmpregadoId), ValidaInteiro("@EmpregadorId", empregadoEnt.EmpregadorId));
        }

        public void ExcluirListaEmpregados(SortableBindingList<Entidade.Empregado> resultadoEmpregado)
        {
            foreach (Entidade.Empregado empregado in resultadoEmpregado)
            {
                ExcluirEmpregadoPorEmpregador(empregado);
            }
        }

        /// <summary>
        /// Deletes the employer's employees left with no card.
        /// </summary>
        public void ExcluirEmpregadoZeradoSenior(Entidade.Empregado entEmpregado)
        {
            const string zerado = "EmpregadorId = @EmpregadorId AND Cartao = 0 AND CartaoBarras = 0 AND CartaoProx = 0";
            Executar(SqlExcluirVinculos + zerado + "); DELETE FROM Empregado WHERE " + zerado, ValidaInteiro("@EmpregadorId", entEmpregado.EmpregadorId));
        }

        /// <summary>
        /// Empties the group (the REP's employee list) before a new list fills it again.
        /// </summary>
        public void ExcluirEmpregadoTemplateGrupo(int grupoId)
        {
            Executar("DELETE FROM GrupoRepXempregados WHERE grupoID = @grupoID", ValidaInteiro("@grupoID", grupoId));
        }
        #endregion

        /// <summary>
        /// The card field of a technology: bar code, proximity, smart card (default bar code).
        /// </summary>
        private static string CampoCartao(int tecnologia)
        {
            switch (tecnologia)
            {
                case (int)TecnologiaCartao.proximidade:
                    return "CartaoProx";
                case (int)TecnologiaCartao.smart:
                    return "Cartao";
                default:
                    return "CartaoBarras";
            }
        }

        /// <summary>
        /// A card field of the row equals one of the (non-zero) cards given.
        /// </summary>
        private static string CondicaoCartoes(string t)
        {
            string cartoes = " IN (@C1, @C2, @C3)";
            return "((" + t + ".Cartao <> 0 AND " + t + ".Cartao" + cartoes + ") OR (" + t + ".CartaoBarras <> 0 AND " + t + ".CartaoBarras" + cartoes
                + ") OR (" + t + ".CartaoProx <> 0 AND " + t + ".CartaoProx" + cartoes + "))";
        }

        private DbParameter[] ParametrosCartoes(Entidade.Empregado empregado, params DbParameter[] outros)
        {
            List<DbParameter> parametros = new List<DbParameter>(outros);
            parametros.Add(ValidaCartao("@C1", empregado.Cartao));
            parametros.Add(ValidaCartao("@C2", empregado.CartaoBarras));
            parametros.Add(ValidaCartao("@C3", empregado.CartaoProx));
            return parametros.ToArray();
        }

        private static bool Preenchido(string documento)
        {
            return !string.IsNullOrEmpty(documento) && documento.Trim('0', ' ') != "";
        }

        private DbParameter[] Parametros(Entidade.Empregado empregado)
        {
            return new DbParameter[] {
                ValidaInteiro("@EmpregadoId", empregado.EmpregadoId), ValidaInteiro("@EmpregadorId", empregado.EmpregadorId),
                ValidaString("@PersonId", empregado.PersonId), ValidaString("@Nome", empregado.Nome), ValidaString("@NomeExibicao", empregado.NomeExibicao),
                ValidaString("@Pis", empregado.Pis), ValidaString("@Cpf", empregado.Cpf), ValidaCartao("@Cartao", empregado.Cartao),
                ValidaCartao("@CartaoBarras", empregado.CartaoBarras), ValidaCartao("@CartaoProx", empregado.CartaoProx),
                ValidaCartao("@Teclado", empregado.Teclado), ValidaString("@Senha", empregado.Senha),
                ValidaBIT("@VerificaBiometria", empregado.VerificaBiometria), ValidaInteiro("@AcaoImportacao", empregado.AcaoImportacao) };
        }

        private static Entidade.Empregado LerEmpregado(DbDataReader dr)
        {
            Entidade.Empregado empregado = new Entidade.Empregado();
            empregado.EmpregadoId = LerInteiro(dr, "EmpregadoId");
            empregado.EmpregadorId = LerInteiro(dr, "EmpregadorId");
            empregado.PersonId = Texto(dr, "PersonId");
            empregado.Nome = Texto(dr, "Nome");
            empregado.NomeExibicao = Texto(dr, "NomeExibicao");
            empregado.Pis = Texto(dr, "Pis");
            empregado.Cpf = Texto(dr, "Cpf");
            empregado.Cartao = Cartao(dr, "Cartao");
            empregado.CartaoBarras = Cartao(dr, "CartaoBarras");
            empregado.CartaoProx = Cartao(dr, "CartaoProx");
            empregado.Teclado = Cartao(dr, "Teclado");
            empregado.Senha = Texto(dr, "Senha");
            empregado.VerificaBiometria = LerBIT(dr, "VerificaBiometria");
            empregado.AcaoImportacao = LerInteiro(dr, "AcaoImportacao");
            return empregado;
        }
    }
}
