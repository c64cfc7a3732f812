using System.Windows;
using System.Windows.Threading;

namespace Telbebex.Framework.Core.Interfaces.Services
{
    /// <summary>
    /// Shows the application's dialog windows.
    /// </summary>
    public interface IDialogWindowManagerService
    {
        MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button, MessageBoxImage icon);
    }

    /// <summary>
    /// Gives the dispatcher of the UI thread.
    /// </summary>
    public interface IUiDispatcherService
    {
        Dispatcher GetUiDispatcher();
    }
}
