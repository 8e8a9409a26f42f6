namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Sent in each message; a different value makes the REP report a protocol mismatch.
    /// </summary>
    public struct EnvelopeSeniorConst
    {
        /// <summary>
        /// Versão do protocolo, caso esse estiver diferente gera evento Protocol Mismatch na REP.
        /// </summary>
        public const byte PROTOCOL_VERSION = 5;
    }
}
