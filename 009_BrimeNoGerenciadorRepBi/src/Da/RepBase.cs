using System;
using System.Collections.Generic;

namespace BrimeNo.GerenciadorRep.Da
{
    /// <summary>
    /// The "list in processing" flag of the REPs: set while an employee list from the HR server is
    /// being stored for the REP.
    /// </summary>
    public class RepBase : AcessoDados
    {
        /// <summary>
        /// The REPs (RepId) whose flag is set.
        /// </summary>
        public List<int> PesquisarRepsProcessandoListaSenior()
        {
            return Consultar("SELECT RepId FROM RepBase WHERE ProcessandoLista ORDER BY RepId", dr => LerInteiro(dr, 0));
        }

        /// <summary>
        /// The REP's flag and its Sincronizado, as stored; both false for an unknown REP.
        /// </summary>
        public void PesquisarSituacaoListaSenior(int repId, out bool processandoLista, out bool sincronizado)
        {
            List<bool[]> linhas = Consultar("SELECT ProcessandoLista, Sincronizado FROM RepBase WHERE RepId = @RepId",
                dr => new bool[] { LerBIT(dr, "ProcessandoLista"), LerBIT(dr, "Sincronizado") }, ValidaInteiro("@RepId", repId));
            processandoLista = linhas.Count > 0 && linhas[0][0];
            sincronizado = linhas.Count > 0 && linhas[0][1];
        }

        /// <summary>
        /// Sets or clears one REP's flag.
        /// </summary>
        public void MarcarProcessandoListaSenior(int repId, bool processando)
        {
            Executar("UPDATE RepBase SET ProcessandoLista = @ProcessandoLista WHERE RepId = @RepId",
                ValidaBIT("@ProcessandoLista", processando), ValidaInteiro("@RepId", repId));
        }

        /// <summary>
        /// Clears every REP's flag (lists interrupted by a restart); returns how many were set.
        /// </summary>
        public int ZerarProcessandoListaSenior()
        {
            return Executar("UPDATE RepBase SET ProcessandoLista = false WHERE ProcessandoLista");
        }
    }
}
