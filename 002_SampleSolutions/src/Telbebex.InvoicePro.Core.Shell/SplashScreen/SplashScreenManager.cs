namespace Telbebex.InvoicePro.Core.Shell.SplashScreen
{
    using Telbebex.Framework.Core.Interfaces.UI;
    using System;
    using System.Threading;
    using System.Windows.Threading;

    /// <summary>
    /// Manages in separated thread a view
    /// </summary>
    public class SplashScreenManager
    {
        /// <summary>
        /// mutex to (deadlock prevention) control access among different threads
        /// </summary>
        static object mutex = new object();

        /// <summary>
        /// Creates new splash window.
        /// </summary>
        /// <returns>New splash screen.</returns>
        public static ISplashScreen CreateSplashScreen()
        {
            lock (mutex)
            {
                var vm = new SplashScreenViewModel();

                AutoResetEvent ev = new AutoResetEvent(false);

                Thread uiThread = new Thread(new ThreadStart(() =>
                {
                    vm.Dispatcher = Dispatcher.CurrentDispatcher;
                    //Informs that the dispatcher is created and the current thread can proceed.
                    ev.Set();

                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        SplashScreenView view = new SplashScreenView() { Topmost = true, DataContext = vm };
                        view.Show();
                    }));
                    Dispatcher.Run();
                }));

                uiThread.SetApartmentState(ApartmentState.STA);
                uiThread.IsBackground = true;

                uiThread.Start();

                // wait UI Thread to be initialized
                ev.WaitOne();

                return vm;
            }
        }
    }
}
