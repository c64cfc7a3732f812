// Stands in for the Enterprise Library Exception Handling Application Block.
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Handles exceptions by policy: each policy logs the exception through the trace listeners
    /// and handles it (no rethrow recommended), so the caller goes on with its own handling.
    /// </summary>
    public static class ExceptionPolicy
    {
        /// <summary>
        /// Handles the exception under the named policy.
        /// </summary>
        /// <returns>Whether the caller should rethrow the exception.</returns>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            Trace.TraceError("{0}: {1}", policyName, exceptionToHandle);
            return false;
        }
    }
}
