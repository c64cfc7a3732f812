namespace Telbebex.InvoicePro.Core.Interfaces.Services
{
    /// <summary>
    /// Keeps the records that prevent two users editing one document at once.
    /// </summary>
    public interface IDeadlockPreventionService
    {
        void DeleteAllDeadlockPreventions();
    }
}
