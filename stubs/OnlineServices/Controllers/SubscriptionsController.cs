// Part of the online-services stand-in: the Subscriptions API (plans, users' subscriptions, allowed actions and
// action logs), over https. A user is allowed nothing until a plan is saved, the user added and given it with dates.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Subscriptions;
using Telbebex.TransferFiles.Tools.Models.Subscriptions.New;
using PlanDTO = Telbebex.TransferFiles.Tools.Models.Subscriptions.SubscriptionPlanDTO;
using NewPlanDTO = Telbebex.TransferFiles.Tools.Models.Subscriptions.New.SubscriptionPlanDTO;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:44341")]
    [Route("api")]
    public class SubscriptionsController : ControllerBase
    {
        private readonly Store store;

        public SubscriptionsController(Store store)
        {
            this.store = store;
        }

        private SubscriptionsState State => this.store.Of<SubscriptionsState>();

        [HttpPost("v1/Subscriptions/savePlan")]
        public IActionResult SavePlan(StoredPlan plan)
        {
            lock (this.store)
            {
                plan.Id = this.State.Plans.Count + 1;
                plan.SubscriptionDetails ??= new List<SubscriptionDetailsDTO>();
                this.State.Plans.Add(plan);
                return Ok(New(plan));
            }
        }

        [HttpGet("v1/Subscriptions/subscriptionPlans")]
        public IActionResult Plans(int programId)
        {
            lock (this.store)
            {
                return Ok(this.State.Plans.Where(p => p.SubscriptionProgram?.Id == programId).Select(New).ToList());
            }
        }

        [HttpGet("Subscriptions/subscriptionPlans")]
        public IActionResult AllPlans()
        {
            lock (this.store)
            {
                return Ok(this.State.Plans.Select(Old).ToList());
            }
        }

        [HttpPost("Users/addUser/{email}")]
        public IActionResult AddUser(string email)
        {
            lock (this.store)
            {
                if (this.store.User(email) == null || this.State.Users.ContainsKey(email))
                {
                    return this.store.User(email) == null ? NotFound("User not found") : Conflict("User already added");
                }
                this.State.Users[email] = new List<SubscriptionDTO>();
                return Ok();
            }
        }

        /// <summary>
        /// Moves the user's subscription from the current plan to the new one (a user without the current plan gets the
        /// new one) and sets the dates that are sent.
        /// </summary>
        [HttpPut("v1/Users/updateSubscription/{identificator}")]
        public IActionResult UpdateSubscription(string identificator, UpdateSubscriptionDTO update)
        {
            return this.ForUser(identificator, () =>
            {
                var plan = this.State.Plan(update.NewSubscriptionPlanId);
                if (plan == null)
                {
                    return NotFound("Subscription plan not found");
                }
                var subscriptions = this.State.Users[identificator];
                var subscription = subscriptions.FirstOrDefault(s => s.SubscriptionPlanId == update.CurrentSubscriptionPlanId);
                if (subscription == null)
                {
                    subscriptions.Add(subscription = new SubscriptionDTO());
                }
                subscription.SubscriptionPlanId = plan.Id;
                subscription.SubscriptionPlanName = plan.Name;
                subscription.StartDate = update.StartDate ?? subscription.StartDate;
                subscription.EndDate = update.EndDate ?? subscription.EndDate;
                return Ok(subscription);
            });
        }

        /// <summary>
        /// OK (true) while an active plan leaves actions of the kind; 403 (false) otherwise: unpaid by default.
        /// </summary>
        [HttpGet("v1/Users/isUserAllowed/{actionType}/{email}")]
        [HttpGet("Users/isUserAllowed/{email}/{actionType}")]
        public IActionResult IsUserAllowed(SubscriptionActionType actionType, string email)
        {
            return this.ForUser(email, () => this.State.Remaining(email, actionType).Count > 0 ? Ok(true) : StatusCode(403, false));
        }

        [HttpPost("v1/ActionLogs/createActionLog/{email}")]
        [HttpPost("ActionLogs/createActionLog/{email}")]
        public IActionResult LogAction(string email, StoredActionLog log)
        {
            return this.ForUser(email, () =>
            {
                log.Email = email;
                log.Date = log.Date == default ? DateTime.Now : log.Date;
                this.State.Logs.Add(log);
                return Ok();
            });
        }

        [HttpGet("v1/Users/RemainingActions/{actionType}/{email}")]
        [HttpGet("Users/getRemainingActionCountOfUser/{email}/{actionType}")]
        public IActionResult RemainingActions(SubscriptionActionType actionType, string email)
        {
            return this.ForUser(email, () =>
            {
                var remaining = this.State.Remaining(email, actionType);
                return Ok(new RemainingCountsDTO { SubscriptionPlanName = remaining.Subscription?.SubscriptionPlanName, Count = Math.Max(remaining.Count, 0) });
            });
        }

        [HttpGet("v1/Users/activeSubscriptionPlan")]
        public IActionResult ActiveSubscriptionPlan(int programId, string email)
        {
            return this.ForUser(email, () =>
            {
                var active = this.State.Active(email).FirstOrDefault(s => this.State.Plan(s).SubscriptionProgram?.Id == programId);
                return active == null ? NotFound("No active subscription plan") : Ok(active);
            });
        }

        [HttpGet("Users/getUser/{email}")]
        public IActionResult GetUser(string email)
        {
            return this.ForUser(email, () =>
            {
                var active = this.State.Active(email).FirstOrDefault();
                return Ok(new UserSubscriptionActionCountDTO
                {
                    Email = email,
                    SubscriptionPlanName = active?.SubscriptionPlanName,
                    StartDate = active?.StartDate ?? default,
                    SubscriptionDetails = active == null ? new List<ExtendedSubscriptionDetailsDTO>() : this.State.Plan(active).SubscriptionDetails
                        .Select(d => new ExtendedSubscriptionDetailsDTO { Action = d.SubscriptionActionId.ToString(), AllowedCount = d.AllowedCount, ConsumedActionCount = this.State.Consumed(email, active, d.SubscriptionActionId) }).ToList()
                });
            });
        }

        [HttpGet("Subscriptions/subscriptionPlan/{email}")]
        public IActionResult UserSubscriptionPlan(string email)
        {
            return this.ForUser(email, () =>
            {
                var active = this.State.Active(email).FirstOrDefault();
                return active == null ? NotFound("No active subscription plan") : Ok(Old(this.State.Plan(active)));
            });
        }

        /// <summary>
        /// The user's subscriptions to plans of the product (its identifier and version do not narrow them here).
        /// </summary>
        [HttpGet("Subscriptions/allSubscriptions")]
        public IActionResult AllSubscriptions(int productId, string email)
        {
            return this.ForUser(email, () => Ok(new UserSubscriptionsDTO
            {
                Identificator = email,
                Email = email,
                SubscriptionPlans = this.State.Users[email].Where(s => this.State.Plan(s).SubscriptionProgram?.Id == productId).ToList()
            }));
        }

        /// <summary>
        /// The answer for a user added to the subscriptions, under the store's lock; 404 for anyone else.
        /// </summary>
        private IActionResult ForUser(string email, Func<IActionResult> answer)
        {
            lock (this.store)
            {
                return email != null && this.State.Users.ContainsKey(email) ? answer() : NotFound("User not found");
            }
        }

        private static NewPlanDTO New(StoredPlan plan) => new NewPlanDTO { Id = plan.Id, Name = plan.Name, Details = plan.SubscriptionDetails };

        private static PlanDTO Old(StoredPlan plan) => new PlanDTO { Name = plan.Name, SubscriptionDetails = plan.SubscriptionDetails };
    }
}
