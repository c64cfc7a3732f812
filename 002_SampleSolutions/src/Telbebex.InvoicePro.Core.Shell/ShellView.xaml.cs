/*
 * This is the main window. After loading, it checks at most once per calendar day whether a newer
 * version exists, and if so runs the update-checker menu command. On closing it asks for
 * confirmation, and when confirmed it publishes ClosingWindowEvent and records a logout for the
 * active user. It also serves as IUiDispatcherService by returning its own Dispatcher, under which
 * Bootstrapper registers it.
 */
using System;
using Telbebex.Framework.Core.Common;
using Telbebex.Framework.Core.Events;
using Telbebex.Framework.Core.Helpers;
using Telbebex.Framework.Core.Interfaces.Common;
using Telbebex.Framework.Core.Interfaces.DatabaseServices;
using Telbebex.Framework.Core.Interfaces.Services;
using Telbebex.Framework.Translation;
using Microsoft.Practices.Composite.Events;
using Unity;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Telbebex.InvoicePro.Core.Shell
{
    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : Window, IUiDispatcherService
    {
        private IUnityContainer container;

        public ShellView(IUnityContainer container, string productPersistancePath)
        {
            // Resolving an unmapped interface fails in Unity, so this needs IProductIdentifiers
            // registered before the window is created.
            var productService = container.Resolve<IProductIdentifiers>();
            InitializeComponent();

            this.container = container;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // While the About flag is set, a key press only clears the flag and is marked handled,
            // so it goes no further.
            if ((this.DataContext as ShellViewModel).AboutWindowOpened)
            {
                (this.DataContext as ShellViewModel).AboutWindowOpened = false;
                e.Handled = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The check runs on the thread pool, and the menu command runs on the UI thread. If
            // the check threw, task.Result rethrows it there as an AggregateException.
            Task.Factory.StartNew(() => this.CheckForNewVersion()).ContinueWith((task) =>
            {
                if (task.Result == true)
                {
                    var mainMenuManagerService = container.Resolve<IMainMenuManagerService>();
                    mainMenuManagerService.GetItem("mnuHelpUpdateChecker").Command.Execute(null);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private bool CheckForNewVersion()
        {
            var configService = container.Resolve<IConfigurationServiceBase>();

            var result = configService.GetLocalConfiguration(ConfigurationKeyBase.IsCheckForUpdate);
            // If the setting is missing, no check is made.
            if (result == null)
            {
                return false;
            }

            bool isCheckForUpdate = (bool)result;
            if (isCheckForUpdate == false)
            {
                return false;
            }

            result = configService.GetLocalConfiguration(ConfigurationKeyBase.LastCheckForUpdateDate);
            DateTime lastCheckedForUpdate = DateTime.MinValue;

            // A missing or unparsable value leaves MinValue, which always differs from today, so
            // the check runs.
            if (result != null && !string.IsNullOrEmpty(result.ToString()))
            {
                DateTime.TryParse(result.ToString(), out lastCheckedForUpdate);
            }

            // Example: if the last check was yesterday, the dates differ, today is stored and the
            // updater is asked. If a check already ran today, this returns false.
            if (lastCheckedForUpdate.Date != DateTime.Now.Date)
            {
                // The date is stored before the query, so a query that throws still counts as
                // today's check.
                configService.SetLocalConfiguration(ConfigurationKeyBase.LastCheckForUpdateDate, DateTime.Now.ToString("d"));
                var updaterService = container.Resolve<IUpdaterService>();
                return updaterService.HasNewVersion();
            }
            return false;
        }

        public System.Windows.Threading.Dispatcher GetUiDispatcher()
        {
            return Dispatcher;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            var dialogManager = this.container.Resolve<IDialogWindowManagerService>();
            var result = dialogManager.ShowMessageBox(
                Translator.GetString("strExit"),
                Translator.GetString("strWarning"),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                // Subscribers are notified only after the user confirms the exit.
                eventAggregator.GetEvent<ClosingWindowEvent>().Publish(null);

                var usersService = this.container.Resolve<IUsersServiceBase>();
                var activeUser = usersService.ActiveUser;

                // With no logged-in user, no logout activity is written.
                if (activeUser != null)
                {
                    var dataActivityDatabaseService = this.container.Resolve<IDataActivityDatabaseService>();
                    dataActivityDatabaseService.SaveDataActivity(
                        ActivityType.Logout,
                        EntityTypeName.User,
                        activeUser.Name);
                }
            }
            else
            {
                // Answering No cancels the close and keeps the window open.
                e.Cancel = true;
            }
        }
    }
}
