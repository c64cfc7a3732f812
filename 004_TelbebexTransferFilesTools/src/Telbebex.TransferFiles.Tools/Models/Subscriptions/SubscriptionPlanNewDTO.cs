/*
 * Input for a new subscription plan, with an optional default plan id, program and allowances.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class SubscriptionPlanNewDTO
    {
        public string Name { get; set; }

        public int? DefaultSubscriptionPlanId { get; set; }

        public SubscriptionProgramDTO SubscriptionProgram { get; set; }

        public ICollection<SubscriptionDetailsDTO> SubscriptionDetails { get; set; }
    }
}
