/*
 * Reports an action's allowed count alongside how many times it has been used.
 */
namespace Telbebex.TransferFiles.Tools.Models.Subscriptions.New
{
    public class ExtendedSubscriptionDetailsDTO
    {
        public int ConsumedActionCount { get; set; }

        public string Action { get; set; }

        public int AllowedCount { get; set; }
    }
}
