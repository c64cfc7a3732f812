// Stands in for the maker's error-report server: the report is written to the trace.
namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using System;
    using System.Diagnostics;
    using Telbebex.Framework.Core.Interfaces.Services;

    /// <summary>
    /// Reports the program's unhandled errors.
    /// </summary>
    public class ErrorReportingService : IErrorReportingService
    {
        public void ReportError(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }
    }
}
