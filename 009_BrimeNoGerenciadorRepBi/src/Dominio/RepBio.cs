/*
 * Reads biometric adjustment settings for REPs with a fingerprint reader through the inherited
 * query helpers. One query returns a single adjustment id from the AjusteBiometrico table. The
 * other follows a REP to its newest ConfiguracaoGeral row, joins that configuration's
 * ConfiguracoesBio row to the adjustment it points at, and maps the resulting row into an
 * Entidade.RepBio.
 */
using System;
using System.Collections.Generic;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A REP with a fingerprint reader: its biometric adjustment.
    /// </summary>
    public class RepBio : RepBase
    {
        /// <summary>
        /// The adjustment new REP Plus configurations take.
        /// </summary>
        public int PequisarAjusteBiometricoRecomendado()
        {
            // MIN picks one id when several adjustments are flagged recommended: with ids 3 and 7
            // both flagged, the result is 3.
            return ConsultarInteiro("SELECT MIN(AjusteBiometricoId) FROM AjusteBiometrico WHERE Recomendado");
        }

        /// <summary>
        /// The adjustment and reader type of the REP's configuration; null when it has none.
        /// </summary>
        public Entidade.RepBio RecuperaAjusteBiometricoPorRep(int repId)
        {
            // Only the REP's highest ConfiguracaoId is used, so with configurations 10 and 12 for
            // the REP, the settings of 12 come back. The inner join yields no row when that
            // configuration has no ConfiguracoesBio row or its adjustment id has no
            // AjusteBiometrico row.
            List<Entidade.RepBio> lista = Consultar("SELECT a.*, b.BioLFD, b.FFD FROM ConfiguracoesBio b"
                + " JOIN AjusteBiometrico a ON a.AjusteBiometricoId = b.AjusteBiometricoId"
                + " WHERE b.ConfiguracaoId = (SELECT MAX(ConfiguracaoId) FROM ConfiguracaoGeral WHERE RepId = @RepId)", dr =>
                {
                    Entidade.RepBio bio = new Entidade.RepBio();
                    bio.AjusteBiometricoId = LerInteiro(dr, "AjusteBiometricoId");
                    bio.BioDescricao = Texto(dr, "BioDescricao");
                    bio.BioCaptura = LerInteiro(dr, "BioCaptura");
                    bio.BioFiltro = LerInteiro(dr, "BioFiltro");
                    bio.BioIdent = LerInteiro(dr, "BioIdent");
                    bio.BioVerif = LerInteiro(dr, "BioVerif");
                    bio.BioLeitor = LerInteiro(dr, "BioLeitor");
                    bio.BioTimeOut = LerInteiro(dr, "BioTimeOut");
                    bio.BioDedoDuplicado = LerInteiro(dr, "BioDedoDuplicado");
                    bio.BioIdentCama = LerInteiro(dr, "BioIdentCama");
                    bio.BioTimeOutCama = LerInteiro(dr, "BioTimeOutCama");
                    bio.IdentSagem = LerInteiro(dr, "IdentSagem");
                    bio.VerifSagem = LerInteiro(dr, "VerifSagem");
                    bio.TimeoutSagem = LerInteiro(dr, "TimeoutSagem");
                    bio.DedoDuplicadoSagem = LerInteiro(dr, "DedoDuplicadoSagem");
                    bio.AdvancedMadchine = LerInteiro(dr, "AdvancedMadchine");
                    // BioLFD and FFD come from the per-configuration ConfiguracoesBio row; every
                    // other field comes from the shared adjustment row.
                    bio.BioLFD = LerInteiro(dr, "BioLFD");
                    bio.FFD = LerInteiro(dr, "FFD");
                    return bio;
                }, ValidaInteiro("@RepId", repId));
            return lista.Count > 0 ? lista[0] : null;
        }
    }
}
