// Stands in for the maker's activation server and its Sendera login page: it sends nothing and opens no page.
namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using System.Threading.Tasks;
    using Telbebex.Framework.Core.Interfaces.Services;

    /// <summary>
    /// The program's link with the activation server, which cannot be reached here.
    /// </summary>
    public class ActivationService : IActivationService
    {
        public Task SendProgramDataAsync()
        {
            return Task.CompletedTask;
        }

        public void StartListeningForMessages()
        {
        }

        public void ShowSenderaLoginPage(string username, string password)
        {
        }
    }
}
