/*
 * Pairs a subscription plan name with a count.
 */
namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class RemainingCountsDTO
    {
        public string SubscriptionPlanName { get; set; }

        public int Count { get; set; }
    }
}
