using System;
using System.Threading.Tasks;

namespace Telbebex.Framework.Core.Services
{
    /// <summary>
    /// Runs work on the UI dispatcher's thread.
    /// </summary>
    public interface IDispatcherThreadService
    {
        Task InvokeAsync(Action action);
    }
}
