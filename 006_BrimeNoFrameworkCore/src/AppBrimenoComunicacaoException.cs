using System;

namespace BrimeNo.Framework.Core
{
    /// <summary>
    /// Not an AppBrimenoException subclass, so handlers for that type never receive this one.
    /// </summary>
    public class AppBrimenoComunicacaoException : Exception
    {
        public AppBrimenoComunicacaoException()
        {
        }

        public AppBrimenoComunicacaoException(string message)
            : base(message)
        {
        }

        public AppBrimenoComunicacaoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
