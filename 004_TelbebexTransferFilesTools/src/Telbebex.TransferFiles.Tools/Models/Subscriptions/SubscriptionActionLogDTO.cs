/*
 * Logs one subscription action, with how many times it happened and when.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using System;

namespace Telbebex.TransferFiles.Tools.Models.Subscriptions
{
    public class SubscriptionActionLogDTO
    {
        public SubscriptionActionType Action { get; set; }

        /// <summary>
        /// Defaults to 1, so an entry that leaves Count unset counts as one action.
        /// </summary>
        public int Count { get; set; } = 1;

        public DateTime Date { get; set; }
    }
}
