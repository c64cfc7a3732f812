using System.Windows.Input;
using Unity;

namespace Telbebex.Framework.Core.Interfaces.UI
{
    /// <summary>
    /// The splash screen shown while the application starts.
    /// </summary>
    public interface ISplashScreen
    {
        IUnityContainer Container { set; }

        void SetMessage(string message);
    }

    /// <summary>
    /// An item of the main menu.
    /// </summary>
    public interface IMainMenuItem
    {
        ICommand Command { get; }
    }
}
