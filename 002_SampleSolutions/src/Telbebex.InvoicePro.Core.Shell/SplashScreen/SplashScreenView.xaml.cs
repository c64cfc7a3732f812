using System.Windows;

namespace Telbebex.InvoicePro.Core.Shell.SplashScreen
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    public partial class SplashScreenView : Window
    {
        public SplashScreenView()
        {
            this.InitializeComponent();
        }
    }
}
