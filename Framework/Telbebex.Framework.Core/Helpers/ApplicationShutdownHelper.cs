using System;

namespace Telbebex.Framework.Core.Helpers
{
    /// <summary>
    /// Tells the exceptions that the application's shutdown causes from the others.
    /// </summary>
    public static class ApplicationShutdownHelper
    {
        /// <summary>
        /// Whether the exception, or one it wraps, is an operation cancelled because the application shuts down.
        /// </summary>
        public static bool IsShutdownException(Exception exception)
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current is OperationCanceledException)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
