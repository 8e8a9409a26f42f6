namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Os eventos de REP que o driver notifica à Senior (M03_04), nos códigos de TipoEventoSenior.
    /// </summary>
    public static class Enumerador
    {
        public enum enumEventos
        {
            ALIMENTACAO = TipoEventoSenior.INICIADO,
            TROCAR_BOBINA_PAPEL = TipoEventoSenior.BOBINA_PAPEL_TROCADA,
            ACABOU_PAPEL = TipoEventoSenior.SEM_PAPEL
        }
    }
}
