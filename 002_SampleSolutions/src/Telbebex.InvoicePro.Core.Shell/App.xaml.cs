/*
 * The constructor sets up the shared startup code in the base class. It gives the folder name for
 * persisted state, the resource manager used for translations, and the callback that fills the
 * Unity container. Bootstrapper runs RegisterServices while it creates the shell, before ShellView
 * and ShellViewModel are built, so every service they or the later startup steps resolve must be
 * registered here.
 */
using System;
using System.IO;
using System.Windows;
using Telbebex.Framework.Core.Interfaces.Common;
using Telbebex.Framework.Core.Interfaces.DatabaseServices;
using Telbebex.Framework.Core.Interfaces.Services;
using Telbebex.Framework.Core.Services;
using Telbebex.InvoicePro.Core.Interfaces.Services;
using Telbebex.InvoicePro.Core.Shell.Services;
using Unity;

namespace Telbebex.InvoicePro.Core.Shell
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : ApplicationBase
    {
        public App()
        {
            // This value becomes a folder segment under CommonApplicationData. It is used both for
            // ControlsState.xml and for the ConfigurationService folder, so changing it moves
            // where saved state is read and written.
            this.ProductPersistancePath = "InvoicePro";
            this.ApplicationResourceManager = Telbebex.InvoicePro.Core.Shell.Properties.Resources.ResourceManager;
            // The base class passes this callback to Bootstrapper inside RunApplication, so it
            // must be assigned before OnStartup runs.
            this.initializeApplicationInfo = this.RegisterServices;
        }

        private void RegisterServices(IUnityContainer container)
        {
            // This builds the same folder as ApplicationBase.GetPersistancePath:
            // CommonApplicationData, a fixed vendor segment, then ProductPersistancePath.
            var configurationService = new ConfigurationService(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Telbebex", this.ProductPersistancePath));
            container.RegisterInstance(configurationService);
            // The instance is registered twice, so resolving the concrete type and resolving
            // IConfigurationServiceBase return the same object.
            container.RegisterInstance<IConfigurationServiceBase>(configurationService);
            container.RegisterSingleton<IDialogWindowManagerService, DialogWindowManagerService>();
            container.RegisterSingleton<IDispatcherThreadService, DispatcherThreadService>();
            container.RegisterSingleton<IDataActivityDatabaseService, DataActivityDatabaseService>();
            container.RegisterSingleton<IDeadlockPreventionService, DeadlockPreventionService>();
            container.RegisterSingleton<IConvertingInEuroService, ConvertingInEuroService>();
            container.RegisterSingleton<INewThemePromptService, NewThemePromptService>();
            container.RegisterSingleton<INavigationService, NavigationService>();
            // Unlike the lazy singletons, this service is built at once with the container and
            // shared as one instance. ShellView resolves it to run menu commands.
            container.RegisterInstance<IMainMenuManagerService>(new MainMenuManagerService(container));
            container.RegisterSingleton<IProductIdentifiers, ProductIdentifiers>();

            // stand-ins for the maker's servers and the sign-in (stubs/ShellServices)
            container.RegisterSingleton<IUpdaterService, UpdaterService>();
            // Each RegisterSingleton mapping returns the same object on every Resolve. For
            // example, both IUpdateCheckerService lookups in RunApplication get one instance.
            container.RegisterSingleton<IUpdateCheckerService, UpdateCheckerService>();
            container.RegisterSingleton<INewsCheckerService, NewsCheckerService>();
            container.RegisterSingleton<IActivationService, ActivationService>();
            container.RegisterSingleton<IErrorReportingService, ErrorReportingService>();
            // OnUserLogin and ShellView.OnClosing resolve this service for login and for the
            // active user.
            container.RegisterSingleton<IUsersServiceBase, UsersService>();
        }
    }
}
