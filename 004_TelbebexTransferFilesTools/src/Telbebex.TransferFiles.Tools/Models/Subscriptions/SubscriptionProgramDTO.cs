/*
 * Groups subscription plans under a program that has an id and a name.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class SubscriptionProgramDTO
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public List<SubscriptionPlanDTO> SubscriptionPlans { get; set; }
    }
}
