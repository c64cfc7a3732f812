// Stands in for the maker's update server and the updater that downloads from it: it knows of no newer version.
namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using System.Diagnostics;
    using System.Threading.Tasks;
    using Telbebex.Framework.Core.Interfaces.Services;

    /// <summary>
    /// Checks for updates of the program; there is never a newer version to install.
    /// </summary>
    public class UpdateCheckerService : IUpdateCheckerService
    {
        private readonly IUpdaterService updaterService;

        public UpdateCheckerService(IUpdaterService updaterService)
        {
            this.updaterService = updaterService;
        }

        public Task TryHiddenUpdateIfExistsAsync()
        {
            return Task.CompletedTask;
        }

        public void CheckForUpdate()
        {
            Trace.WriteLine(this.updaterService.HasNewVersion() ? "A newer version is available." : "No newer version is available.");
        }
    }

    /// <summary>
    /// Asks the update server for a newer version; none is known.
    /// </summary>
    public class UpdaterService : IUpdaterService
    {
        public bool HasNewVersion()
        {
            return false;
        }
    }
}
