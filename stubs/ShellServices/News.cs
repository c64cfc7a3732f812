// Stands in for the maker's news server: it has no news.
namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using Telbebex.Framework.Core.Interfaces.Services;

    /// <summary>
    /// Checks for news of the product; there are none to show.
    /// </summary>
    public class NewsCheckerService : INewsCheckerService
    {
        public void CheckForNews()
        {
        }
    }
}
