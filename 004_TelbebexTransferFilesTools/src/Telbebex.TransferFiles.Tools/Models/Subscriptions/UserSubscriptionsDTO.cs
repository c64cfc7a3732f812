/*
 * Lists the subscription plans of one user, keyed by identificator and email.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class UserSubscriptionsDTO
    {
        public string Identificator { get; set; }

        public string Email { get; set; }

        public IEnumerable<SubscriptionDTO> SubscriptionPlans { get; set; }
    }
}
