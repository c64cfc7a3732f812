// Part of the online-services stand-in: the Subscriptions API's state (plans, the users' subscriptions and their
// action logs) and the counts computed from them. Nothing is paid for until the client's own calls give a plan.
using System;
using System.Collections.Generic;
using System.Linq;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Subscriptions;

namespace Telbebex.OnlineServices
{
    public class StoredPlan : SubscriptionPlanNewDTO
    {
        public int Id { get; set; }
    }

    public class StoredActionLog : SubscriptionActionLogDTO
    {
        public string Email { get; set; }
    }

    public class SubscriptionsState
    {
        public List<StoredPlan> Plans { get; } = new List<StoredPlan>();
        public Dictionary<string, List<SubscriptionDTO>> Users { get; } = new Dictionary<string, List<SubscriptionDTO>>(StringComparer.OrdinalIgnoreCase);
        public List<StoredActionLog> Logs { get; } = new List<StoredActionLog>();

        public StoredPlan Plan(int id) => this.Plans.FirstOrDefault(p => p.Id == id);

        public StoredPlan Plan(SubscriptionDTO subscription) => this.Plan(subscription.SubscriptionPlanId);

        /// <summary>
        /// The user's subscriptions in force now: started (a subscription without a start date has not) and not ended.
        /// </summary>
        public IEnumerable<SubscriptionDTO> Active(string email)
        {
            var now = DateTime.Now;
            return this.Users[email].Where(s => s.StartDate <= now && !(s.EndDate < now));
        }

        /// <summary>
        /// The actions of one kind that the user logged within the subscription's dates.
        /// </summary>
        public int Consumed(string email, SubscriptionDTO subscription, SubscriptionActionType action)
        {
            return this.Logs.Where(l => string.Equals(l.Email, email, StringComparison.OrdinalIgnoreCase) && l.Action == action
                && l.Date >= subscription.StartDate && !(l.Date > subscription.EndDate)).Sum(l => l.Count);
        }

        /// <summary>
        /// The active subscription that leaves the most actions of one kind and how many it leaves ((null, 0) without a plan in force).
        /// </summary>
        public (SubscriptionDTO Subscription, int Count) Remaining(string email, SubscriptionActionType action)
        {
            return this.Active(email)
                .Select(s => (s, this.Plan(s).SubscriptionDetails.Where(d => d.SubscriptionActionId == action).Sum(d => d.AllowedCount) - this.Consumed(email, s, action)))
                .OrderByDescending(r => r.Item2).FirstOrDefault();
        }
    }
}
