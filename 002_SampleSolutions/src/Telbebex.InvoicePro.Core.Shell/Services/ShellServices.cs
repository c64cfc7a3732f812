namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using Telbebex.Framework.Core.Common;
    using Telbebex.Framework.Core.Events;
    using Telbebex.Framework.Core.Interfaces.Common;
    using Telbebex.Framework.Core.Interfaces.Services;
    using Telbebex.Framework.Core.Interfaces.UI;
    using Telbebex.Framework.Core.Services;
    using Telbebex.Framework.Translation;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Unity;

    /// <summary>
    /// Shows the application's message boxes.
    /// </summary>
    public class DialogWindowManagerService : IDialogWindowManagerService
    {
        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(message, caption, button, icon);
        }
    }

    /// <summary>
    /// Runs work on the dispatcher of the shell's UI thread.
    /// </summary>
    public class DispatcherThreadService : IDispatcherThreadService
    {
        private readonly IUnityContainer container;

        public DispatcherThreadService(IUnityContainer container)
        {
            this.container = container;
        }

        public Task InvokeAsync(Action action)
        {
            return this.container.Resolve<IUiDispatcherService>().GetUiDispatcher().InvokeAsync(action).Task;
        }
    }

    /// <summary>
    /// Opens the pages of the shell.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly IUnityContainer container;

        public NavigationService(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Opens the schedule page as a tab of the shell and makes it the active view.
        /// </summary>
        public void OpenScheduleView()
        {
            var shellViewModel = (ShellViewModel)this.container.Resolve<IMainWindowService>();
            var tabs = ((ShellView)shellViewModel.View).Main;
            var schedulePage = new TabItem { Header = Translator.GetString("strSchedule") };

            tabs.Items.Add(schedulePage);
            tabs.SelectedItem = schedulePage;
            shellViewModel.ActiveView = schedulePage;
        }
    }

    /// <summary>
    /// The main menu of the shell, shown once the application is initialized.
    /// </summary>
    public class MainMenuManagerService : IMainMenuManagerService
    {
        private readonly Menu menu = new Menu();

        public MainMenuManagerService(IUnityContainer container)
        {
            var help = new MenuItem { Header = Translator.GetString("strHelp") };
            help.Items.Add(new MainMenuItem
            {
                Name = "mnuHelpUpdateChecker",
                Header = Translator.GetString("strCheckForUpdate"),
                Command = new DelegateCommand<object>(o => container.Resolve<IUpdateCheckerService>().CheckForUpdate())
            });
            this.menu.Items.Add(help);

            container.Resolve<IEventAggregator>().GetEvent<ApplicationInitializedEvent>().Subscribe(o =>
                ((ShellView)((ShellViewModel)container.Resolve<IMainWindowService>()).View).MainMenu.Content = this.menu);
        }

        public IMainMenuItem GetItem(string name)
        {
            return this.menu.Items.OfType<MenuItem>().SelectMany(item => item.Items.OfType<MainMenuItem>()).FirstOrDefault(item => item.Name == name);
        }

        private class MainMenuItem : MenuItem, IMainMenuItem
        {
        }
    }

    /// <summary>
    /// Tells the user once that a new theme is available.
    /// </summary>
    public class NewThemePromptService : INewThemePromptService
    {
        private readonly IUnityContainer container;

        public NewThemePromptService(IUnityContainer container)
        {
            this.container = container;
        }

        public void CheckForNewThemePrompt()
        {
            var configurationService = this.container.Resolve<IConfigurationServiceBase>();
            if (configurationService.GetLocalConfiguration(ConfigurationKeyBase.IsNewThemePrompted) == null)
            {
                this.container.Resolve<IDialogWindowManagerService>().ShowMessageBox(
                    Translator.GetString("strNewThemeAvailable"),
                    Translator.GetString("strInfo"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
                configurationService.SetLocalConfiguration(ConfigurationKeyBase.IsNewThemePrompted, true);
            }
        }
    }

    /// <summary>
    /// The identifiers of InvoicePro.
    /// </summary>
    public class ProductIdentifiers : IProductIdentifiers
    {
    }
}
