using System;

namespace BrimeNo.Framework.Core
{
    /// <summary>
    /// Catching this type misses AppBrimenoComunicacaoException, which derives from Exception
    /// directly.
    /// </summary>
    public class AppBrimenoException : Exception
    {
        public AppBrimenoException()
        {
        }

        public AppBrimenoException(string message)
            : base(message)
        {
        }

        public AppBrimenoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
