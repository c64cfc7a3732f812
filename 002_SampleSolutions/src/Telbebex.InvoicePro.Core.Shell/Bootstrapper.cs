/*
 * The Composite UnityBootstrapper is adapted so that the shell is built only after the
 * application's own registrations. Inside CreateShell, the registration callback runs first. Then
 * ShellView and ShellViewModel are created, linked and registered as IMainWindowService and
 * IUiDispatcherService, which RunApplication later resolves. Modules are listed by a
 * ConfigurationModuleCatalog.
 */
using System;
using Telbebex.Framework.Core.Interfaces.Services;
using Telbebex.Framework.Core.Interfaces.UI;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;
using Unity;
using System.Windows;

namespace Telbebex.InvoicePro.Core.Shell
{
    public class Bootstrapper : UnityBootstrapper
    {
        private ISplashScreen splashScreen;
        private string productPersistancePath;
        private Action<IUnityContainer> initializeApplicationInfo;

        public Bootstrapper(ISplashScreen splashScreen, string productPersistancePath, Action<IUnityContainer> initializeApplicationInfo)
        {
            this.splashScreen = splashScreen;
            this.productPersistancePath = productPersistancePath;
            this.initializeApplicationInfo = initializeApplicationInfo;
        }

        protected override DependencyObject CreateShell()
        {
            // This must happen before ShellView is constructed, because its constructor resolves
            // IProductIdentifiers from the container.
            if (this.initializeApplicationInfo != null)
            {
                this.initializeApplicationInfo(this.Container);
            }

            var mainShell = new ShellView(this.Container, this.productPersistancePath);
            var viewModel = new ShellViewModel(this.Container);

            // The splash screen receives the container only once it exists here.
            this.splashScreen.Container = this.Container;
            this.Container.RegisterInstance<IMainWindowService>(viewModel);
            this.Container.RegisterInstance<IUiDispatcherService>(mainShell);

            // RunApplication and ShellView.Window_KeyDown rely on this pairing: the view's
            // DataContext is the view model, and the view model's View is the view.
            mainShell.DataContext = viewModel;
            viewModel.View = mainShell;

            return mainShell;
        }

        protected override IModuleCatalog GetModuleCatalog()
        {
            // Modules come from the application configuration rather than being listed in code.
            return new ConfigurationModuleCatalog();
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
        }
    }
}
