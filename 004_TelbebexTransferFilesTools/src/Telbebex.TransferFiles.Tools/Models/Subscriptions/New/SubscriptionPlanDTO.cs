/*
 * Names a subscription plan by id and lists the details that belong to it.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions.New
{
    public class SubscriptionPlanDTO
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public IEnumerable<SubscriptionDetailsDTO> Details { get; set; }
    }
}
