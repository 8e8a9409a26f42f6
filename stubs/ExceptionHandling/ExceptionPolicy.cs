// Stand-in for Enterprise Library's Exception Handling Application Block (ExceptionPolicy), which
// no package served here provides. It applies the three policies the code names, as their uses
// show them:
// - "Politica Da": the data layer fills ex.Data["mensagem"] and the screens catch an
//   AppBrimenoException and read InnerException.Data["mensagem"], so this policy wraps the
//   exception in an AppBrimenoException and throws it (Enterprise Library's wrap handler with
//   ThrowNewException);
// - "Politica Ui" and "Politica Erro Tratado": the error is logged and false is returned, so the
//   caller shows its own message instead of rethrowing.
using System;
using System.Diagnostics;
using BrimeNo.Framework.Core;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        /// <summary>
        /// Returns true when the caller must rethrow. Throws the wrapped exception under "Politica Da".
        /// </summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            Trace.TraceError("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, policyName, exceptionToHandle);

            if (policyName == "Politica Da")
            {
                throw new AppBrimenoException(exceptionToHandle.Message, exceptionToHandle);
            }
            return false;
        }
    }
}
