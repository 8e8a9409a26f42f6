// Stand-in for the maker's device-communication library (BrimeNo.Framework.Comunicacao), which
// cannot be had here: the result of reading one AFD record by NSR (see ClienteRep.LerRegistroNsr).
namespace BrimeNo.Framework.Comunicacao.REPAFD
{
    public enum ResultadoBuscaRegistroNsr
    {
        /// <summary>The record exists and later ones follow.</summary>
        TemRegistro,
        /// <summary>The record is the REP's last one.</summary>
        UltimoRegistro,
        /// <summary>The REP has no record at all.</summary>
        RepAcabouDeSerIniciado,
        /// <summary>The NSR is past the REP's last record.</summary>
        RepReseted
    }
}
