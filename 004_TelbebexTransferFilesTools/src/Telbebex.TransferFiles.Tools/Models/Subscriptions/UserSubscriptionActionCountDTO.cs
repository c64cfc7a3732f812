/*
 * Shows, for one email and plan, the start date and extended per-action details. These are
 * probably used to track how many actions a user has made under that plan.
 */
using Telbebex.TransferFiles.Tools.Models.Subscriptions.New;
using System;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class UserSubscriptionActionCountDTO
    {
        public string SubscriptionPlanName { get; set; }

        public DateTime StartDate { get; set; }

        public string Email { get; set; }

        public List<ExtendedSubscriptionDetailsDTO> SubscriptionDetails { get; set; }
    }
}
