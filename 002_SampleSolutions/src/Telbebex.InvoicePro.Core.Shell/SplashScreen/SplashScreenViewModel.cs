namespace Telbebex.InvoicePro.Core.Shell.SplashScreen
{
    using Telbebex.Framework.Core.Events;
    using Telbebex.Framework.Core.Interfaces.UI;
    using Telbebex.Framework.Core.Models;
    using Telbebex.Framework.Core.Services;
    using Telbebex.Framework.Core.ViewModels;
    using Telbebex.Framework.Translation;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Unity;
    using System;
    using System.Reflection;
    using System.Security.Policy;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// View model for splash screen.
    /// </summary>
    internal class SplashScreenViewModel : BaseViewModel, ISplashScreen
    {
        #region Fields

        /// <summary>
        /// Message of the indicator.
        /// </summary>
        string message;

        /// <summary>
        /// Flag that determines when message is changed.
        /// </summary>
        bool isMessageChanged;

        /// <summary>
        /// Animation delay
        /// </summary>
        private const int ANIMATION_DELAY = 400;

        /// <summary>
        /// The shut down command.
        /// </summary>
        private DelegateCommand<object> shutDownCommand;

        /// <summary>
        /// The minimize command.
        /// </summary>
        private DelegateCommand<object> minimizeCommand;

        /// <summary>
        /// Window state of the indicator
        /// </summary>
        private WindowState windowState;
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the message is changed.
        /// </summary>
        public bool IsMessageChanged
        {
            get
            {
                return this.isMessageChanged;
            }

            set
            {
                if (this.isMessageChanged == value)
                {
                    return;
                }

                this.isMessageChanged = value;
                this.OnPropertyChanged("IsMessageChanged");
            }
        }

        /// <summary>
        /// Gets or sets message of the indicator.
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                if (this.message == value)
                {
                    return;
                }

                this.message = value;
                this.OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Gets or sets informational container.
        /// </summary>
        /// <value>
        /// The container.
        /// </value>
        public Unity.IUnityContainer Container
        {
            get
            {
                return this.container;
            }

            set
            {
                this.container = value;
                if (this.container != null)
                {
                    this.container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<SplashScreenStatusChangedEvent>().Subscribe(this.SetMessage);
                }
            }
        }

        /// <summary>
        /// Gets or sets dispatcher.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }


        /// <summary>
        /// Gets or sets the window state.
        /// </summary>
        public WindowState WindowState
        {
            get
            {
                return this.windowState;
            }

            set
            {
                if (this.windowState == value)
                {
                    return;
                }

                this.windowState = value;
                this.OnPropertyChanged("WindowState");
            }
        }

        /// <summary>
        /// Gets the shut down command.
        /// </summary>
        public DelegateCommand<object> ShutDownCommand
        {
            get
            {
                if (this.shutDownCommand == null)
                {
                    this.shutDownCommand = new DelegateCommand<object>((arg) =>
                      {
                          Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);

                          Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                          {
                              System.Windows.Application.Current.Shutdown();
                          }));

                      });
                }

                return this.shutDownCommand;
            }
        }

        /// <summary>
        /// Gets the minimize command.
        /// </summary>
        public DelegateCommand<object> MinimizeCommand
        {
            get
            {
                if (this.minimizeCommand == null)
                {
                    this.minimizeCommand = new DelegateCommand<object>((arg) =>
                    {
                        this.WindowState = WindowState.Minimized;
                    });
                }

                return this.minimizeCommand;
            }
        }

        #endregion

        #region Methods      

        #region Public methods

        /// <summary>
        /// Sets the message of the indicator.
        /// </summary>
        public void SetMessage(string message)
        {
            this.IsMessageChanged = false;
            Thread.Sleep(ANIMATION_DELAY);
            this.Message = message;
            this.IsMessageChanged = true;
        }

        /// <summary>
        /// Stops the dispatcher of the splash screen thread.
        /// </summary>
        public override void Dispose()
        {
            if (this.Dispatcher != null)
            {
                this.Dispatcher.InvokeShutdown();
                this.Dispatcher = null;
            }
        }

        #endregion
        #endregion
    }
}
