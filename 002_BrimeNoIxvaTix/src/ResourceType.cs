namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Resource codes in status notifications. Battery applies only to REP Plus and paper only to
    /// models with a printer.
    /// </summary>
    public struct ResourceType
    {
        /// <summary>
        /// Memória livre da REP.
        /// </summary>
        public const byte MEMORIA_LIVRE = 1;

        /// <summary>
        /// Vida da bateria. Esse recurso somente para REP Plus.
        /// </summary>
        public const byte BATERIA = 2;

        /// <summary>
        /// Recurso de papel, usado para o REP Basic. ou seja é específico para quem tem impressora.
        /// </summary>
        public const byte BOBINA_PAPEL = 3;
    }
}
