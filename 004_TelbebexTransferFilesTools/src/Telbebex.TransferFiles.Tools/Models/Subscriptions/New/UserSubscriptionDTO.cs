/*
 * Ties a user identifier to that user's set of subscriptions.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions.New
{
    public class UserSubscriptionDTO
    {
        public string UserIdentifier { get; set; }

        public IEnumerable<SubscriptionDTO> Subscriptions { get; set; }
    }
}
