using System;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class SubscriptionDTO
    {
        public int SubscriptionPlanId { get; set; }

        public string SubscriptionPlanName { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }

    public class UpdateSubscriptionDTO
    {
        public int CurrentSubscriptionPlanId { get; set; }

        public int NewSubscriptionPlanId { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
