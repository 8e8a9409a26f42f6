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
            return ConsultarInteiro("SELECT MIN(AjusteBiometricoId) FROM AjusteBiometrico WHERE Recomendado");
        }

        /// <summary>
        /// The adjustment and reader type of the REP's configuration; null when it has none.
        /// </summary>
        public Entidade.RepBio RecuperaAjusteBiometricoPorRep(int repId)
        {
            List<Entidade.RepBio> lista = Consultar("SELECT a.*, b.BioLFD, b.FFD FROM ConfiguracoesBio b"
                + " JOIN AjusteBiometrico a ON a.AjusteBiometricoId = b.AjusteBiometricoId"
                + " WHERE b.ConfiguracaoId = (SELECT MAX(ConfiguracaoId) FROM ConfiguracaoGeral WHERE RepId = @RepId)", dr =>
                {
                    Entidade.RepBio bio = new Entidade.RepBio();
                    bio.AjusteBiometricoId = Inteiro(dr, "AjusteBiometricoId");
                    bio.BioDescricao = Texto(dr, "BioDescricao");
                    bio.BioCaptura = Inteiro(dr, "BioCaptura");
                    bio.BioFiltro = Inteiro(dr, "BioFiltro");
                    bio.BioIdent = Inteiro(dr, "BioIdent");
                    bio.BioVerif = Inteiro(dr, "BioVerif");
                    bio.BioLeitor = Inteiro(dr, "BioLeitor");
                    bio.BioTimeOut = Inteiro(dr, "BioTimeOut");
                    bio.BioDedoDuplicado = Inteiro(dr, "BioDedoDuplicado");
                    bio.BioIdentCama = Inteiro(dr, "BioIdentCama");
                    bio.BioTimeOutCama = Inteiro(dr, "BioTimeOutCama");
                    bio.IdentSagem = Inteiro(dr, "IdentSagem");
                    bio.VerifSagem = Inteiro(dr, "VerifSagem");
                    bio.TimeoutSagem = Inteiro(dr, "TimeoutSagem");
                    bio.DedoDuplicadoSagem = Inteiro(dr, "DedoDuplicadoSagem");
                    bio.AdvancedMadchine = Inteiro(dr, "AdvancedMadchine");
                    bio.BioLFD = Inteiro(dr, "BioLFD");
                    bio.FFD = Inteiro(dr, "FFD");
                    return bio;
                }, ValidaInteiro("@RepId", repId));
            return lista.Count > 0 ? lista[0] : null;
        }
    }
}
