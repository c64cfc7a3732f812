/*
 * The WPF application starts in a fixed order. Optional login credentials are read from the first
 * command-line argument, then culture is set, saved control state is loaded, and the Unity
 * container and shell are bootstrapped. The shell is shown disabled behind the splash screen, and
 * about a second later, on the UI thread, the user logs in and a series of checks runs. Exceptions
 * from the startup path, from other threads through the AppDomain event, and from the delayed
 * continuation all reach HandleException. HandleException either rethrows or ends the process.
 * Control state is written back to the same file on exit.
 */
using Telbebex.Framework.Core.Common;
using Telbebex.Framework.Core.Helpers;
using Telbebex.Framework.Core.Interfaces.DatabaseServices;
using Telbebex.Framework.Core.Interfaces.UI;
using Telbebex.Framework.Core.Interfaces.Model;
using Telbebex.Framework.Core.Interfaces.Services;
using Telbebex.Framework.Core.Persistency;
using Telbebex.Framework.Translation;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Markup;
using Telbebex.Framework.Core.Events;
using Telbebex.InvoicePro.Core.Shell.SplashScreen;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using System.ComponentModel;

namespace Telbebex.InvoicePro.Core.Shell
{
    public abstract class ApplicationBase : Application
    {
        /// <summary>
        /// This stays null until RunApplication copies it from the bootstrapper, which is why
        /// HandleException resolves through it with a null check.
        /// </summary>
        protected IUnityContainer container;

        /// <summary>
        /// Bootstrapper.CreateShell invokes this callback with the container before the shell is
        /// created. A null value skips registration.
        /// </summary>
        protected Action<IUnityContainer> initializeApplicationInfo;
        protected BackgroundWorker backGroundWorker;

        public string ProductPersistancePath { get; set; }

        /// <summary>
        /// This is the product name handed to Translator. Subclasses may override the default.
        /// </summary>
        protected virtual string TranslatorProductName { get { return "All"; } }

        public ResourceManager ApplicationResourceManager { get; set; }

        /// <summary>
        /// When this is null or empty, SetXamlLanguage falls back to the name of the current
        /// culture.
        /// </summary>
        public string WPFLanguageTag { get; set; }

        /// <summary>
        /// FetchCredentials fills these two fields. They are used only when both are non-empty,
        /// once the shell is ready.
        /// </summary>
        private string username;
        private string password;

        #region Methods

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Run returns once the shell is shown. The login continuation is queued and runs later
            // on the dispatcher.
            Run(e);

            //необходимо е зада бъде ShutdownMode-a на приложението , тъй като при Debug-а на
            //приложението той е OnMainWindowClose, а при Release e OnLastWindowClose.
            //От това възниква разлика и грешка при освобождаването на ресурсите.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // State is saved before base.OnExit, while the process can still write the file.
            SavePersistance();
            base.OnExit(e);
        }

        public void Run(StartupEventArgs e)
        {
            // Credentials must be read first, because the delayed continuation in RunApplication
            // checks them.
            FetchCredentials(e);
            RunInReleaseMode();
        }
        #endregion

        #region Service methods
        private void RunInDebugMode()
        {
            RunApplication();
        }

        private void RunInReleaseMode()
        {
            //App domain
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
            try { RunApplication(); }
            catch (Exception a) { HandleException(a, "Unhandled Policy"); }
        }

        private void RunApplication()
        {
            //set splash screen
            ISplashScreen progressReporter = SplashScreenManager.CreateSplashScreen();
            // Culture and translator must be ready before the first Translator.GetString, so the
            // splash message appears in the startup language.
            InitializeCultureSettings();
            progressReporter.SetMessage(Translator.GetString("strSplashScreenStatusLoadApplication"));

            // Saved control state is loaded before the bootstrapper creates the shell view.
            InitializePersistance();

            //set bootstrapper
            Bootstrapper bootstrapper = new Bootstrapper(progressReporter, ProductPersistancePath,
            initializeApplicationInfo);
            bootstrapper.Run();
            container = bootstrapper.Container;

            // The check runs on a thread-pool thread while the UI thread blocks on Wait. The skin
            // and shell appear only after it finishes. A failure arrives as an AggregateException,
            // which is caught in RunInReleaseMode.
            Task.Run(() => container.Resolve<IUpdateCheckerService>().TryHiddenUpdateIfExistsAsync()).Wait();

            LoadApplicationSkin();
            IActivationService activationService = container.Resolve<IActivationService>();
            activationService.SendProgramDataAsync();
            activationService.StartListeningForMessages();

            var mainWindowService = container.Resolve<IMainWindowService>();
            // Bootstrapper.CreateShell registers the ShellViewModel under IMainWindowService and
            // sets its View to the ShellView, so both casts match.
            var viewModel = mainWindowService as ShellViewModel;
            var programShell = viewModel.View as ShellView;
            programShell.Show();

            var task = new Task(() =>
            {
                Thread.Sleep(1000);
            });
            // The shell stays disabled until the continuation has run the login, so the user
            // cannot interact with it beforehand.
            programShell.IsEnabled = false;
            task.Start();
            // FromCurrentSynchronizationContext is captured here on the UI thread, so the
            // continuation may touch the window.
            task.ContinueWith((a) =>
            {
                ((IDisposable)progressReporter).Dispose();
                programShell.Activate();

                // specifically overridden by the consumer
                OnUserLogin();

                programShell.IsEnabled = true;
                programShell.Focus();
                // The event is published only after login and after re-enabling the shell, so
                // subscribers see a logged-in, usable window.
                container.Resolve<IEventAggregator>().GetEvent<ApplicationInitializedEvent>().Publish(null);

                container.Resolve<IUpdateCheckerService>().CheckForUpdate();
                container.Resolve<INewsCheckerService>().CheckForNews();
                container.Resolve<INavigationService>().OpenScheduleView();
                container.Resolve<IConvertingInEuroService>().CheckIfDatabaseIsConvertedInEuro();
                container.Resolve<INewThemePromptService>().CheckForNewThemePrompt();

                if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                {
                    activationService.ShowSenderaLoginPage(username, password);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext())
            .ContinueWith((a) => HandleException(a.Exception.InnerException, "Unhandled Policy"), CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
        }


        private void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is not always an Exception, and in that case the cast yields null.
            HandleException(e.ExceptionObject as Exception, "Unhandled Policy");
        }

        private void HandleException(Exception ex, string policy)
        {
            bool rethrow = false;
            try
            {
                // A true result from the Enterprise Library policy means the caller should
                // rethrow.
                rethrow = ExceptionPolicy.HandleException(ex, policy);
            }
            catch (Exception exception)
            {
                MessageBox.Show("An unexpected exception occured while calling HandleException with policy '" + policy + "'. " + Environment.NewLine + exception.ToString(), "Application Errror", MessageBoxButton.OK, MessageBoxImage.Error);

                // rethrow the unhandled exception
                throw ex;
            }

            // Shutdown-type exceptions end the process with code 0 and no prompt. Other handled
            // errors always end it with code 1 after the prompt.
            if (ApplicationShutdownHelper.IsShutdownException(ex))
                Environment.Exit(0);
            else if (rethrow)
                throw ex;

            if (MessageBox.Show(Translator.GetString("strErrorOccuredSend"), Translator.GetString("strError"), MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
            {
                // If the failure happened before bootstrapping, the container is null and nothing
                // is reported even after the user answers Yes.
                var errorReportingService = container?.Resolve<IErrorReportingService>();
                errorReportingService?.ReportError(ex);
            }
            Environment.Exit(1);
        }

        private void FetchCredentials(StartupEventArgs e)
        {
            if (e.Args.Length != 0)
            {
                try
                {
                    var query = System.Web.HttpUtility.HtmlDecode(e.Args[0].Replace("invoiceprourl://open/", ""));
                    var credentials = System.Web.HttpUtility.ParseQueryString(query);
                    this.username = credentials["username"];
                    this.password = credentials["password"];
                }
                catch { }
            }
        }

        private void LoadApplicationSkin()
        {
            var configurationService = container.Resolve<IConfigurationServiceBase>();
            configurationService.LoadApplicationSkinFromSettings();
        }
        #endregion

        #region Culture settings
        private void InitializeCultureSettings()
        {
            Translator.Current.ProductName = TranslatorProductName;
            string startupLanguage = GetStartupLanguage();
            Translator.Current.Culture = CultureInfo.GetCultureInfo(startupLanguage);
            Translator.Current.ProductResourceManager = ApplicationResourceManager;

            // Instances made with new CultureInfo are writable, unlike those from GetCultureInfo.
            // The UI culture keeps the user's system date and time separators and short patterns,
            // but uses a dot as decimal separator and a minus sign.
            CultureInfo info = new CultureInfo(startupLanguage);
            CultureInfo systemInfo = new CultureInfo(CultureInfo.CurrentCulture.Name);

            info.NumberFormat.NumberDecimalSeparator = ".";
            info.NumberFormat.CurrencyDecimalSeparator = ".";
            info.NumberFormat.NegativeSign = "-";
            info.DateTimeFormat.DateSeparator = systemInfo.DateTimeFormat.DateSeparator;
            info.DateTimeFormat.ShortDatePattern = systemInfo.DateTimeFormat.ShortDatePattern;
            info.DateTimeFormat.TimeSeparator = systemInfo.DateTimeFormat.TimeSeparator;
            info.DateTimeFormat.ShortTimePattern = systemInfo.DateTimeFormat.ShortTimePattern;

            Thread.CurrentThread.CurrentUICulture = info;

            // The formatting culture uses fixed patterns: dates as dd.MM.yyyy and times as
            // HH:mm:ss, whatever the system settings are.
            CultureInfo cultureInfo = new CultureInfo(startupLanguage);

            cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
            cultureInfo.NumberFormat.CurrencyDecimalSeparator = ".";
            cultureInfo.NumberFormat.NegativeSign = "-";
            cultureInfo.DateTimeFormat.DateSeparator = ".";
            cultureInfo.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
            cultureInfo.DateTimeFormat.LongDatePattern = "dd.MM.yyyy";
            cultureInfo.DateTimeFormat.TimeSeparator = ":";
            cultureInfo.DateTimeFormat.ShortTimePattern = "HH:mm:ss";
            cultureInfo.DateTimeFormat.LongTimePattern = "HH:mm:ss";

            Thread.CurrentThread.CurrentCulture = cultureInfo;

            // This must follow the CurrentCulture assignment, because SetXamlLanguage reads
            // CultureInfo.CurrentCulture.
            SetXamlLanguage(WPFLanguageTag);
        }

        /// <summary>
        /// Set XAML:Language
        /// https://stackoverflow.com/questions/46824500/setting-custom-xamllanguage-to-language
        /// </summary>
        public void SetXamlLanguage(string languageTag)
        {
            // WPF accepts only one metadata override per type, so a second call to this method
            // throws. After the call, every FrameworkElement defaults to this language when
            // bindings format values.
            var currentCulture = CultureInfo.CurrentCulture;
            var xmlLanguage = XmlLanguage.GetLanguage(string.IsNullOrEmpty(languageTag) ? currentCulture.Name : languageTag);
            this.SetCulture(xmlLanguage, currentCulture);
            var metadata = new FrameworkPropertyMetadata(xmlLanguage);
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), metadata);
        }

        private void SetCulture(XmlLanguage lang, CultureInfo cult)
        {
            // These private XmlLanguage fields are set through reflection so that the language
            // resolves to the customized culture passed in, with its separators. InvokeMember
            // throws if a field name is not present.
            var varsToSet = new string[] { "_equivalentCulture", "_specificCulture", "_compatibleCulture" };
            foreach (var varName in varsToSet)
                typeof(XmlLanguage).InvokeMember(varName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetField, null, lang, new object[] { cult });
        }
        #endregion

        #region Persistance
        private void InitializePersistance()
        {
            // OpenOrCreate means the first run creates an empty ControlsState.xml instead of
            // failing.
            using (Stream stream = File.Open(this.GetPersistancePath(), FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
            {
                ElementStateOperations.Load(stream);
            }
        }

        private void SavePersistance()
        {
            // FileMode.Create truncates an existing file, so the saved state fully replaces the
            // old one.
            using (Stream stream = File.Open(this.GetPersistancePath(), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                ElementStateOperations.Save(stream);
            }
        }

        private string GetPersistancePath()
        {
            const string fileName = "ControlsState.xml";
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            path = Path.Combine(path, "Telbebex");
            path = Path.Combine(path, this.ProductPersistancePath);

            // CreateDirectory also creates any missing parent folders, so the File.Open calls do
            // not fail on a fresh machine.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return Path.Combine(path, fileName);
        }

        #endregion
        /// <summary>
        /// The delayed startup continuation calls this on the UI thread, after the splash screen is
        /// disposed and before the shell is re-enabled.
        /// </summary>
        public virtual void OnUserLogin()
        {
            container.Resolve<IUsersServiceBase>().Login();
        }

        protected virtual string GetStartupLanguage()
        {
            // This tag drives the Translator culture, both thread cultures and, when
            // WPFLanguageTag is empty, the XAML language.
            return "bg";
        }
    }
}
