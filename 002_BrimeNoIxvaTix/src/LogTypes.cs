/*
 * Lowercase string labels for log categories, as compile-time constants.
 */
namespace BrimeNo.IxvaTix
{
    public struct LogTypes
    {
        public const string COMUNIC = "comunic";
        public const string BI = "bi";
        public const string UI = "ui";
        public const string EXCEPTION = "exception";
    }
}
