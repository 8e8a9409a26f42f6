namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// A paper status of zero means the paper ran out and the REP is locked.
    /// </summary>
    public struct ResourceBoninaPapel
    {
        /// <summary>
        /// O papel acabou e a REP travou.
        /// </summary>
        public const byte PAPEL_ACABOU = 0;
    }
}
