/*
 * Reads and deletes the rows of table CartaoEmpregado, which tie a card to a facial reader, an
 * employee and an employer. Each method runs one parameterized statement through the AcessoDados
 * helpers.
 */
using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Da;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The cards that each facial reader holds.
    /// </summary>
    public class CartaoEmpregado : AcessoDados
    {
        /// <summary>
        /// The card numbers tied to one facial reader, in the order of the Cartao column.
        /// </summary>
        public List<string> CartoesSenior(int idLeitorFacial)
        {
            return Consultar("SELECT Cartao FROM CartaoEmpregado WHERE idLeitorFacial = @idLeitorFacial ORDER BY Cartao",
                dr => Texto(dr, "Cartao"), ValidaInteiro("@idLeitorFacial", idLeitorFacial));
        }

        public void ExcluirFotoLeitorFacial(int idLeitorFacial, int idEmpregado, string cartao)
        {
            // Only the row that matches all three keys goes, so the same card kept under another
            // reader or employee stays.
            Executar("DELETE FROM CartaoEmpregado WHERE idLeitorFacial = @idLeitorFacial AND EmpregadoId = @EmpregadoId AND Cartao = @Cartao",
                ValidaInteiro("@idLeitorFacial", idLeitorFacial), ValidaInteiro("@EmpregadoId", idEmpregado), ValidaString("@Cartao", cartao));
        }

        public void ExcluirCartoesPorEmpregador(Entidade.Empregador empregadorEnt)
        {
            // Clears the employer's cards on all its facial readers in one statement.
            Executar("DELETE FROM CartaoEmpregado WHERE EmpregadorId = @EmpregadorId", ValidaInteiro("@EmpregadorId", empregadorEnt.EmpregadorId));
        }
    }
}
