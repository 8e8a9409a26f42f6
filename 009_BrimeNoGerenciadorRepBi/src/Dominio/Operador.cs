using System;
using System.Data.Common;
using System.Security.Cryptography;
using System.Text;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Os operadores do gerenciador (tabela Operador). A senha é guardada como o SHA-256 dela.
    /// </summary>
    public class Operador : AcessoDados
    {
        private const string SqlOperador = "SELECT OperadorId, Nome, Cpf, PrivilegiosCadastro FROM Operador";

        public SortableBindingList<Entidade.Operador> PesquisarOperadores()
        {
            return Lista(Consultar(SqlOperador + " ORDER BY Nome", LerOperador));
        }

        /// <summary>
        /// O operador do CPF, ou null quando não há.
        /// </summary>
        public Entidade.Operador PesquisarOperadorPorCpf(string cpf)
        {
            var lista = Consultar(SqlOperador + " WHERE Cpf = @Cpf", LerOperador, ValidaString("@Cpf", cpf));
            return lista.Count > 0 ? lista[0] : null;
        }

        /// <summary>
        /// Inclui o operador com a senha dada e põe nele o id novo.
        /// </summary>
        public void InserirOperador(Entidade.Operador operador, string senha)
        {
            operador.OperadorId = ConsultarInteiro("INSERT INTO Operador (Nome, Cpf, Senha, PrivilegiosCadastro)"
                + " VALUES (@Nome, @Cpf, @Senha, @Privilegios) RETURNING OperadorId", ValidaString("@Nome", operador.Nome),
                ValidaString("@Cpf", operador.Cpf), ValidaString("@Senha", Resumo(senha)), ValidaLong("@Privilegios", operador.PrivilegiosCadastro));
        }

        /// <summary>
        /// Grava nome, CPF e privilégios; com senha não vazia, também a senha.
        /// </summary>
        public int AtualizarOperador(Entidade.Operador operador, string senha)
        {
            return Executar("UPDATE Operador SET Nome = @Nome, Cpf = @Cpf, PrivilegiosCadastro = @Privilegios,"
                + " Senha = COALESCE(@Senha, Senha) WHERE OperadorId = @OperadorId",
                ValidaString("@Nome", operador.Nome), ValidaString("@Cpf", operador.Cpf), ValidaLong("@Privilegios", operador.PrivilegiosCadastro),
                ValidaString("@Senha", string.IsNullOrEmpty(senha) ? null : Resumo(senha)), ValidaInteiro("@OperadorId", operador.OperadorId));
        }

        public int ExcluirOperador(Entidade.Operador operador)
        {
            return Executar("DELETE FROM Operador WHERE OperadorId = @OperadorId", ValidaInteiro("@OperadorId", operador.OperadorId));
        }

        /// <summary>
        /// Troca a senha do operador quando a atual confere; devolve se trocou.
        /// </summary>
        public bool AlterarSenha(string cpf, string senhaAtual, string novaSenha)
        {
            return Executar("UPDATE Operador SET Senha = @Nova WHERE Cpf = @Cpf AND Senha = @Atual", ValidaString("@Nova", Resumo(novaSenha)),
                ValidaString("@Cpf", cpf), ValidaString("@Atual", Resumo(senhaAtual))) > 0;
        }

        private static string Resumo(string senha)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(senha ?? ""))).Replace("-", "").ToLowerInvariant();
            }
        }

        private static Entidade.Operador LerOperador(DbDataReader dr)
        {
            Entidade.Operador operador = new Entidade.Operador();
            operador.OperadorId = LerInteiro(dr, "OperadorId");
            operador.Nome = Texto(dr, "Nome");
            operador.Cpf = Texto(dr, "Cpf");
            operador.PrivilegiosCadastro = Convert.ToInt64(dr["PrivilegiosCadastro"]);
            return operador;
        }
    }
}
