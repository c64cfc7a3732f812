/*
 * Shared hub method name, declared static readonly, so it cannot be used where a compile-time
 * constant is required.
 */
namespace Telbebex.TransferFiles.Tools.Helpers
{
    public static class SignalRHubConstants
    {
        public static readonly string UPDATE_IBANS = "UpdateIBANs";
    }
}
