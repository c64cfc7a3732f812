/*
 * Describes a subscription plan with its name, description and per-action allowances.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class SubscriptionPlanDTO
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public ICollection<SubscriptionDetailsDTO> SubscriptionDetails { get; set; }
    }
}
