/*
 * Gives the allowed count for one subscription action type.
 */
using Telbebex.TransferFiles.Tools.Helpers;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class SubscriptionDetailsDTO
    {
        public int AllowedCount { get; set; }

        public SubscriptionActionType SubscriptionActionId { get; set; }
    }
}
