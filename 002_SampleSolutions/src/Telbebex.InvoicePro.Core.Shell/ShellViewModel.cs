namespace Telbebex.InvoicePro.Core.Shell
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using Telbebex.Framework.Core.Common;
    using Telbebex.Framework.Core.Events;
    using Telbebex.Framework.Core.Helpers.Extensions;
    using Telbebex.Framework.Core.Interfaces.DatabaseServices;
    using Telbebex.Framework.Core.Interfaces.Services;
    using Telbebex.Framework.Core.Models;
    using Telbebex.Framework.Core.ViewModels;
    using Telbebex.Framework.Translation;
    using Telbebex.InvoicePro.Core.Common;
    using Telbebex.InvoicePro.Core.Interfaces.Services;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Unity;

  public class ShellViewModel : BasePageViewModel, IMainWindowService
    {
        private bool aboutWindowOpened;

        private bool isOpenErrorWindow;

        private object aboutWindow;

        private object errorWindow;

        private bool inputBindingsEnabled;

        /// <summary>
        /// Dictionary that contains all commands with key and command that wraps it.
        /// </summary>
        /// <remarks>
        /// This is the only solution to bind keys that should be active only when a command can be executed.
        /// </remarks>
        private Dictionary<ICommand, DelegateCommand<object>> commandWrappers;

        /// <summary>
        /// Counter that shows how many functions changes the value of the Mouse.OverrideCursor to Wait.
        /// </summary>
        private int mouseBusyCounter;

        /// <summary>
        /// Flag that indicates whether the workspace is enabled.
        /// </summary>
        private bool workspaceEnabled;

        /// <summary>
        /// Active visible start page.
        /// </summary>
        private object activeView;

        /// <summary>
        /// Busy indicator.
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// Flag that indicates when the cancel button should be enabled.
        /// </summary>
        private bool isCancelButtonEnabled;

        /// <summary>
        /// Flag that indicates when the cancel button should be visible.
        /// </summary>
        private bool isCancelButtonVisible;

        /// <summary>
        /// Progress header text.
        /// </summary>
        private string progressHeader;

        /// <summary>
        /// Progress status text.
        /// </summary>
        private string progressStatus;

        /// <summary>
        /// Progress Value
        /// </summary>
        private decimal progressPercentValue;

        /// <summary>
        /// Cancel operation command.
        /// </summary>
        private DelegateCommand<object> cancelProgressCommand;

        /// <summary>
        /// Show current database information details.
        /// </summary>
        private DelegateCommand<object> showActiveDatabaseCommand;

        /// <summary>
        /// Clear deadlock prevention.
        /// </summary>
        private DelegateCommand<object> clearDeadlockPreventionCommand;

        /// <summary>
        /// Idus is set and the module configuration is read before anything else. If the
        /// configuration read throws, the exception leaves the constructor and no shell is created.
        /// </summary>
        public ShellViewModel(IUnityContainer container)
        {
            this.container = container;
            // initialize the idus for date time
            DateTimeExtension.Idus = Activation.ReadGUIDFromRegistry().ToString().ToUpper();

            this.ReadModulesConfiguration();

            // Bindings start enabled, so each wrapper's CanExecute follows only its wrapped
            // command until InputBindingsEnabled is turned off.
            this.inputBindingsEnabled = true;
            this.workspaceEnabled = true;
            this.mouseBusyCounter = 0;
            // AddInputBinding adds to this dictionary with Add, so it must exist before any
            // binding is registered, and the same command registered twice throws
            // ArgumentException.
            this.commandWrappers = new Dictionary<ICommand, DelegateCommand<object>>();

            SetDynamicUrls();
        }

        /// <summary>
        /// Gets or sets the content of the popup window.
        /// </summary>
        public object AboutWindow
        {
            get
            {
                return this.aboutWindow;
            }

            set
            {
                this.aboutWindow = value;
                this.OnPropertyChanged("AboutWindow");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the about popup window is opened.
        /// </summary>
        public bool AboutWindowOpened
        {
            get
            {
                return this.aboutWindowOpened;
            }

            set
            {
                if (this.aboutWindowOpened == value)
                {
                    return;
                }

                this.aboutWindowOpened = value;
                this.OnPropertyChanged("AboutWindowOpened");
            }
        }

        /// <summary>
        /// Gets or sets error view model
        /// </summary>
        public object ErrorWindow
        {
            get { return this.errorWindow; }
            set
            {
                this.errorWindow = value;
                this.OnPropertyChanged("ErrorWindow");
            }
        }

        public bool IsOpenErrorWindow
        {
            get { return this.isOpenErrorWindow; }
            set
            {
                if (isOpenErrorWindow == value)
                    return;

                this.isOpenErrorWindow = value;
                this.OnPropertyChanged("IsOpenErrorWindow");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether workspace region is enabled.
        /// <remarks>
        /// The workspace shall be disabled when a process should block the user to change workspace.
        /// </remarks>
        /// </summary>
        public bool WorkspaceEnabled
        {
            get
            {
                return this.workspaceEnabled;
            }

            set
            {
                if (this.workspaceEnabled == value)
                {
                    return;
                }

                this.workspaceEnabled = value;
                this.OnPropertyChanged("WorkspaceEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the main view.
        /// </summary>
        public object ActiveView
        {
            get
            {
                return this.activeView;
            }

            set
            {
                // This is a reference comparison, so setting the same view again publishes
                // nothing.
                if (this.activeView == value)
                {
                    return;
                }

                this.activeView = value;

                // The page view model is published when a view is set, and null when the view is
                // cleared. The help text is then reset to empty on every change.
                if (this.activeView != null)
                {
                    // publish event for active view when is active new page view
                    this.container.Resolve<IEventAggregator>().GetEvent<ActivePageChangedEvent>().Publish((activeView as FrameworkElement).DataContext as BasePageViewModel);
                }
                else
                {
                    // publish event for active view when is active new page view
                    this.container.Resolve<IEventAggregator>().GetEvent<ActivePageChangedEvent>().Publish(null);
                }

                this.container.Resolve<IEventAggregator>().GetEvent<HelpChangedEvent>().Publish(string.Empty);

                // A view that is not a FrameworkElement, or whose DataContext is not a
                // BaseViewModel, gives null here.
                BaseViewModel currentViewModel = (this.activeView as FrameworkElement)?.DataContext as BaseViewModel; 
                // Dynamic help URLs come from the page view model when there is one, and from the
                // shell itself when no view is active.
                if (currentViewModel != null)
                {

                    currentViewModel?.SetDynamicUrls();
                }
                else if (this.activeView == null)
                {
                    this.SetDynamicUrls();
                }
                else
                {
                    // A view without a BaseViewModel data context publishes a null URL list. The
                    // cast gives the null the event's payload type.
                    this.container.Resolve<IEventAggregator>().GetEvent<HelpDynamicUrlsChangedEvent>().Publish((List<DynamicUrlDTO>)null);
                }
                
                // PropertyChanged is raised last, after all the events for the new view have been
                // published.
                OnPropertyChanged("ActiveView");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the edition should be blocked.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            set
            {
                if (this.isBusy == value)
                {
                    return;
                }

                this.isBusy = value;
                this.OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cancel button should be enabled.
        /// </summary>
        public bool IsCancelButtonEnabled
        {
            get
            {
                return this.isCancelButtonEnabled;
            }

            set
            {
                if (this.isCancelButtonEnabled == value)
                {
                    return;
                }

                this.isCancelButtonEnabled = value;
                this.OnPropertyChanged("IsCancelButtonEnabled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cancel button should be visible.
        /// </summary>
        public bool IsCancelButtonVisible
        {
            get
            {
                return this.isCancelButtonVisible;
            }

            set
            {
                if (this.isCancelButtonVisible == value)
                {
                    return;
                }

                this.isCancelButtonVisible = value;
                this.OnPropertyChanged("IsCancelButtonVisible");
            }
        }

        /// <summary>
        /// Gets or sets the progress header.
        /// </summary>
        public string ProgressHeader
        {
            get
            {
                return this.progressHeader;
            }

            set
            {
                if (this.progressHeader == value)
                {
                    return;
                }

                this.progressHeader = value;
                this.OnPropertyChanged("ProgressHeader");
            }
        }

        /// <summary>
        /// Gets or sets the progress status.
        /// </summary>
        public string ProgressStatus
        {
            get
            {
                return this.progressStatus;
            }

            set
            {
                if (this.progressStatus == value)
                {
                    return;
                }

                this.progressStatus = value;
                this.OnPropertyChanged("ProgressStatus");
            }
        }
        /// <summary>
        /// Gets the progress current percent.
        /// </summary>
        public string ProgressPercent
        {
            get
            {
                // The value is formatted with the current culture, so 42.5 gives "42.5 %" or "42,5
                // %" depending on the culture's decimal separator.
                return string.Format("{0} %", this.progressPercentValue);
            }
        }

        /// <summary>
        /// Gets or sets the progress current percent.
        /// </summary>
        public decimal ProgressPercentValue
        {
            get
            {
                return this.progressPercentValue;
            }

            set
            {
                if (this.progressPercentValue == value)
                {
                    return;
                }

                this.progressPercentValue = value;
                this.OnPropertyChanged("ProgressPercentValue");
                // ProgressPercent is derived from this value, so it is notified as well.
                this.OnPropertyChanged("ProgressPercent");
            }
        }

        /// <summary>
        /// Gets the cancel progress command.
        /// </summary>
        public DelegateCommand<object> CancelProgressCommand
        {
            get
            {
                // The command is created on the first get and the same instance is returned
                // afterwards.
                return this.cancelProgressCommand ?? (this.cancelProgressCommand = new DelegateCommand<object>(this.CancelProgress));
            }
        }

        public DelegateCommand<object> ShowActiveDatabaseCommand
        {
            get
            {
                return this.showActiveDatabaseCommand ?? (this.showActiveDatabaseCommand = new DelegateCommand<object>(this.ShowActiveDatabase, this.CanShowActiveDatabase));
            }
        }

        bool CanShowActiveDatabase(object param)
        {
            return true;
        }

        void ShowActiveDatabase(object param) 
        {
            var configurationService = this.container.Resolve<IConfigurationServiceBase>();
            var currentCompanyDetails = configurationService.GetActiveCompany();
            // With no active company, the name and version are shown as empty strings.
            string companyName = currentCompanyDetails != null ? currentCompanyDetails.CompanyName : string.Empty;
            string companyVersion = currentCompanyDetails != null ? currentCompanyDetails.Version : string.Empty;

            // The cast throws InvalidCastException if the stored configuration value is not a
            // string.
            string sqlServer = (string)configurationService.GetLocalConfiguration(ConfigurationKeyBase.Server);
            string database = (string)configurationService.GetLocalConfiguration(ConfigurationKeyBase.Catalog);

            var dialogService = this.container.Resolve<IDialogWindowManagerService>();

            // The translated text receives the company name, database, version and server as {0}
            // to {3}, in that order.
            dialogService.ShowMessageBox(string.Format(Translator.GetString("strActiveDatabaseInfo"), companyName, database, companyVersion, sqlServer),
                                               Translator.GetString("strInfo"),
                                               MessageBoxButton.OK,
                                               MessageBoxImage.Information);
        }

        public DelegateCommand<object> ClearDeadlockPreventionCommand
        {
            get
            {
                return this.clearDeadlockPreventionCommand ?? (this.clearDeadlockPreventionCommand = new DelegateCommand<object>(this.ClearDeadlockPrevention));
            }
        }

        void ClearDeadlockPrevention(object param)
        {
            #region DeadLock Prevention
            // Clear deadlock prevention table
            IDeadlockPreventionService deadlockPreventionService = this.container.Resolve<IDeadlockPreventionService>();
            // Every deadlock prevention entry is removed through the service, whatever parameter
            // the command receives.
            deadlockPreventionService.DeleteAllDeadlockPreventions();
            #endregion // DeadLock Prevention
        }

        /// <summary>
        /// Adds the input binding to a window.
        /// </summary>
        /// <param name="command">Command which should be executed.</param>
        /// <param name="key">Key for the command.</param>
        /// <param name="modifierKey">Modified key for the command.</param>
        public void AddInputBinding(ICommand command, Key key, ModifierKeys modifierKey)
        {
            // A command wrapper is created to protect the command binding if input bindings are disabled.
            var wrapperCommand = new DelegateCommand<object>(
                (object o) => { command.Execute(o); },
                (object o) =>
                {
                    // Hides the InputBindings with that command
                    return command.CanExecute(o) && this.InputBindingsEnabled;
                });

            // Subscribes for the command can execute changed to know when to hide or show it.
            command.CanExecuteChanged += new EventHandler(this.command_CanExecuteChanged);

            // Adds the command and its wrapper to the dictionary.
            this.commandWrappers.Add(command, wrapperCommand);

            // Adds the wrapper command
            (this.View as Window).InputBindings.Add(
                new InputBinding(
                    wrapperCommand,
                    new KeyGesture(key, modifierKey)));
        }

        /// <summary>
        /// Occurs when<see cref="ICommand.CanExecuteChanged"/> event is raised on the current <see cref="ICommand"/>.
        /// </summary>
        /// <param name="sender">Object that rises the event.</param>
        /// <param name="e">Not used event arguments.</param>
        private void command_CanExecuteChanged(object sender, EventArgs e)
        {
            // Gets the sender command
            ICommand c = sender as ICommand;
            // Each command registered through AddInputBinding forwards its change to its own
            // wrapper, so the key gesture re-queries both the command and InputBindingsEnabled.
            // The indexer throws KeyNotFoundException for a sender that was never registered
            // there.
            this.commandWrappers[c].RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Requests application shut down.
        /// </summary>
        public void RequestApplicationShutDown()
        {
            IDialogWindowManagerService dialogWindowManager = this.container.Resolve<IDialogWindowManagerService>();

            // Shuts down the application if ok.
            if (dialogWindowManager.ShowMessageBox(
                Translator.GetString("strExit"),
                Translator.GetString("strWarning"),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.Yes)
            {

                // The logout activity is written before Shutdown, and it reads ActiveUser.Name, so
                // an active user must be set at this point.
                IUsersServiceBase _userService = this.container.Resolve<IUsersServiceBase>();

                IDataActivityDatabaseService _dataActivityDatabaseService = this.container.Resolve<IDataActivityDatabaseService>();

                _dataActivityDatabaseService.SaveDataActivity(
                    ActivityType.Logout
                    , EntityTypeName.IP_Catalog_User
                    , _userService.ActiveUser.Name
                    , 0);

                // Shut down
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Called when [mouse busy] property changed.
        /// </summary>
        /// <param name="busy">if set to <c>true</c> [busy].</param>
        public void OnMouseBusy(bool busy)
        {
            // Calls from background threads, such as thread pool work, are ignored entirely, so
            // the counter only counts calls made on foreground threads.
            if (Thread.CurrentThread.IsBackground)
            {
                return;
            }

            // The counter lets nested busy sections share one cursor. For example, busy, busy, not
            // busy, not busy gives 1, 2, 1, 0: the cursor becomes Wait at the first call and is
            // cleared only when the count returns to 0.
            this.mouseBusyCounter += busy ? 1 : -1;

            // If there is no busy operation restore the cursor.
            if (this.mouseBusyCounter == 1)
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }
            else if (this.mouseBusyCounter == 0)
            {
                Mouse.OverrideCursor = null;
            }
            else if (this.mouseBusyCounter < 0)
            {
                // An unmatched "not busy" call would drop the count to -1. It is clamped to 0 and
                // the cursor is left as it is, so the next busy call brings the count to 1 and
                // sets Wait again.
                this.mouseBusyCounter = 0;
            }
        }

        /// <summary>
        /// Shows the about window.
        /// </summary>
        /// <param name="aboutWindow">The about pop up window.</param>
        public void ShowAboutWindow(object aboutWindow)
        {
            // The content is assigned before the open flag, so it is already in place when the
            // popup opens.
            this.AboutWindow = aboutWindow;
            this.AboutWindowOpened = true;
        }

        /// <summary>
        /// Shows the error window.
        /// </summary>
        /// <param name="errorWindow">The error window</param>
        public void ShowErrorWindow(object errorWindow)
        {
            // The content is assigned before the open flag, so it is already in place when the
            // window opens.
            this.ErrorWindow = errorWindow;
            this.IsOpenErrorWindow = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether input should be disabled.
        /// </summary>
        public bool InputBindingsEnabled
        {
            get
            {
                return this.inputBindingsEnabled;
            }

            set
            {
                if (this.inputBindingsEnabled == value)
                {
                    return;
                }

                this.inputBindingsEnabled = value;

                // This raises no PropertyChanged. Its effect is that every wrapper re-queries
                // CanExecute, so registered key gestures stop or resume working at once.
                foreach (var commandWrapper in this.commandWrappers.Values)
                {
                    commandWrapper.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Sets the busy status.
        /// </summary>
        /// <param name="busy">Determines if the shell should be busy or not.</param>
        /// <param name="header">Progress header during the operation.</param>
        /// <param name="isCancelButtonEnabled">flag when cancel button should be enabled.</param>
        /// <param name="isCancelButtonVisible">flag when cancel button should be visible.</param>
        public void SetBusyStatus(bool busy, string header, bool isCancelButtonEnabled, bool isCancelButtonVisible = true)
        {
            // Subscriptions follow the busy flag: being busy subscribes to progress events, and
            // leaving the busy state unsubscribes.
            if (busy)
            {
                this.container.Resolve<IEventAggregator>().GetEvent<ProgressPercentChangedEvent>().Subscribe(this.OnProgressPercentChanged);
                this.container.Resolve<IEventAggregator>().GetEvent<ProgressStatusChangedEvent>().Subscribe(this.OnProgressStatusChanged);
            }
            else
            {
                this.container.Resolve<IEventAggregator>().GetEvent<ProgressPercentChangedEvent>().Unsubscribe(this.OnProgressPercentChanged);
                this.container.Resolve<IEventAggregator>().GetEvent<ProgressStatusChangedEvent>().Unsubscribe(this.OnProgressStatusChanged);
            }

            // The cancel button state is applied before IsBusy changes, and the header after it.
            this.IsCancelButtonEnabled = isCancelButtonEnabled;
            this.IsCancelButtonVisible = isCancelButtonVisible;
            this.IsBusy = busy;
            this.ProgressHeader = header;
        }

        /// <summary>
        /// Shows the busy indicator.
        /// </summary>
        /// <param name="headerText">Busy indicator header text.</param>
        /// <param name="workToDo">Background work to do.</param>
        /// <param name="workWhenCompleted">Background work when it is completed.</param>
        public void ShowStatus(string headerText, Action workToDo, Action workWhenCompleted)
        {
            // The header text goes to ProgressStatus, not ProgressHeader. The subscriptions are
            // made before the work starts so progress published early in the work reaches the
            // shell.
            this.IsBusy = true;
            this.ProgressStatus = headerText;
            this.container.Resolve<IEventAggregator>().GetEvent<ProgressPercentChangedEvent>().Subscribe(this.OnProgressPercentChanged);
            this.container.Resolve<IEventAggregator>().GetEvent<ProgressStatusChangedEvent>().Subscribe(this.OnProgressStatusChanged);

            // Background task
            Task.Factory.StartNew(workToDo).ContinueWith((obj) =>
                 {
                     this.IsBusy = false;
                     this.container.Resolve<IEventAggregator>().GetEvent<ProgressPercentChangedEvent>().Unsubscribe(this.OnProgressPercentChanged);
                     this.container.Resolve<IEventAggregator>().GetEvent<ProgressStatusChangedEvent>().Unsubscribe(this.OnProgressStatusChanged);
                     if (obj.IsFaulted)
                     {
                         // Exception is an AggregateException and its InnerException is the work's
                         // exception. On failure workWhenCompleted is skipped and only this
                         // message box is shown.
                         this.container.Resolve<IDialogWindowManagerService>().ShowMessageBox(obj.Exception.InnerException.Message, Translator.GetString("strError"), MessageBoxButton.OK, MessageBoxImage.Error);
                         return;
                     }

                     workWhenCompleted();
                 }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Shows the busy indicator.
        /// </summary>
        /// <typeparam name="TResult">The type of the returning value of the long running function.</typeparam>
        /// <param name="headerText">Busy indicator header text.</param>
        /// <param name="workToDo">Background work to do.</param>
        /// <returns>Returns the progress task.</returns>
        public Task<TResult> ShowStatus<TResult>(string headerText, Func<TResult> workToDo)
        {
            this.IsBusy = true;
            this.ProgressStatus = headerText;
            this.container.Resolve<IEventAggregator>().GetEvent<ProgressPercentChangedEvent>().Subscribe(this.OnProgressPercentChanged);
            this.container.Resolve<IEventAggregator>().GetEvent<ProgressStatusChangedEvent>().Subscribe(this.OnProgressStatusChanged);

            // Run the background task
            return this.DoWorkAsync(workToDo);
        }

        /// <summary>
        /// Runs the work in background and clears the busy state when it is completed.
        /// </summary>
        /// <typeparam name="TResult">The type of the returning value of the long running function.</typeparam>
        /// <param name="workToDo">Background work to do.</param>
        /// <returns>Returns the work task, completed once the busy state is cleared.</returns>
        private Task<TResult> DoWorkAsync<TResult>(Func<TResult> workToDo)
        {
            // The returned task is the continuation, not the work task, so awaiting callers resume
            // only after IsBusy is false and both progress subscriptions are removed.
            Task<TResult> workTask = Task.Factory.StartNew(workToDo);

            workTask = workTask.ContinueWith((obj) =>
                {
                    this.IsBusy = false;
                    this.container.Resolve<IEventAggregator>().GetEvent<ProgressPercentChangedEvent>().Unsubscribe(this.OnProgressPercentChanged);
                    this.container.Resolve<IEventAggregator>().GetEvent<ProgressStatusChangedEvent>().Unsubscribe(this.OnProgressStatusChanged);
                    // GetResult rethrows the work's own exception rather than an
                    // AggregateException, so the returned task faults with that exception, but
                    // only after the busy state has been cleared.
                    return obj.GetAwaiter().GetResult();
                });

            return workTask;
        }

        public void ShowServiceWindow()
        {
        }

        /// <summary>
        /// Handles the event for cancel.
        /// </summary>
        /// <param name="o">Not used.</param>
        private void CancelProgress(object o)
        {
            // Raises a cancel event
            this.container.Resolve<IEventAggregator>().GetEvent<CancelProgressEvent>().Publish(null);

        }


        /// <summary>
        /// Handles the event for progress percent change.
        /// </summary>
        /// <param name="value">New progress value.</param>
        private void OnProgressPercentChanged(decimal value)
        {
            // This runs only while subscribed, that is, between the start and the end of a busy
            // state.
            this.ProgressPercentValue = value;
        }

        /// <summary>
        /// Handles event when status is changed.
        /// </summary>
        /// <param name="status"></param>
        private void OnProgressStatusChanged(string status)
        {
            ProgressStatus = status;
        }

        /// <summary>
        /// Reads configuration of all modules on start up.
        /// </summary>
        /// <returns></returns>
        bool ReadModulesConfiguration()
        {
            // Any failure here, including a failure to read the registry, is replaced by a generic
            // exception with a fixed message, and the original exception is not kept.
            try
            {
                string presentationCoreVersion = ReadPresentationCoreVersion();

                // detect SMSS Edition
                if (!string.IsNullOrWhiteSpace(presentationCoreVersion) &&
                    presentationCoreVersion.Contains("4.6.1080.1"))
                {
                    // The flag is only ever set here, never cleared, and only when the stored
                    // value contains the listed version string.
                    GlobalConstraints.IsSMSS = true;
                }
            }
            catch
            {
                // Throws an exception if configuration can not be set
                throw new Exception("Error Code 1606: Unable to Configure Modules");
            }
            return true;


        }

        /// <summary>
        /// Reads presentation core version
        /// </summary>
        /// <returns></returns>
        string ReadPresentationCoreVersion()
        {
            // Registry.GetValue returns null when the key is missing or the value name is missing,
            // so the caller then skips the check.
            string result = Microsoft.Win32.Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Telbebex\Invoice Pro",
                "PresentationCoreVersion",
                null)?.ToString();

            return result;
        }
    }
}
