using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Subscriptions;
using Telbebex.TransferFiles.Tools.Models.Users;
using Xunit;
using NewPlanDTO = Telbebex.TransferFiles.Tools.Models.Subscriptions.New.SubscriptionPlanDTO;
using Subscriptions = Telbebex.TransferFiles.Tools.Services.Subscriptions.Subscriptions;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class SubscriptionsTests
    {
        private const int Program = 41;
        private const SubscriptionActionType Upload = SubscriptionActionType.UploadDocuments;

        private static async Task<string> NewUser(string email)
        {
            await Users.RegisterUser(new UserDTO { Email = email, Password = "p" });
            Assert.True((await Subscriptions.AddUser(email)).IsSuccessStatusCode);
            return email;
        }

        private static async Task<int> NewPlan(string name, int uploads)
        {
            var details = new List<SubscriptionDetailsDTO> { new SubscriptionDetailsDTO { SubscriptionActionId = Upload, AllowedCount = uploads } };
            var plan = new SubscriptionPlanNewDTO { Name = name, SubscriptionProgram = new SubscriptionProgramDTO { Id = Program }, SubscriptionDetails = details };
            return (await Client.Read<NewPlanDTO>(Subscriptions.AddSubscriptionPlan(plan))).Id;
        }

        private static async Task<HttpStatusCode> Allowed(string email, SubscriptionActionType action = Upload) => (await Subscriptions.IsUserAllowedSubscriptionAction(action, email, null)).StatusCode;

        [Fact]
        public async Task PaidPlanAllowsActionsAndCountsThem()
        {
            string email = await NewUser("subscriptions.job@telbebex.bg");
            int plan = await NewPlan("Стандарт", 2);
            Assert.Contains(await Client.Read<List<NewPlanDTO>>(Subscriptions.GetAllSubscriptionPlans(Program, null)), p => p.Id == plan && p.Name == "Стандарт");
            Assert.Equal(HttpStatusCode.Forbidden, await Allowed(email));

            Assert.True((await Subscriptions.UpdateUserSubscriptionPlan(email, 0, plan)).IsSuccessStatusCode);
            Assert.True((await Subscriptions.UpdateSubscriptionStartEndDate(email, plan, DateTime.Today, DateTime.Today.AddMonths(1))).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.OK, await Allowed(email));
            Assert.True((await Subscriptions.LogAction(new SubscriptionActionLogDTO { Action = Upload, Date = DateTime.Now }, email, null)).IsSuccessStatusCode);

            var remaining = await Client.Read<RemainingCountsDTO>(Subscriptions.GetSubscriptionActionLogsCountOfUserV1(Upload, email));
            Assert.Equal(("Стандарт", 1), (remaining.SubscriptionPlanName, remaining.Count));
            Assert.Equal(plan, (await Client.Read<SubscriptionDTO>(Subscriptions.GetUser(Program, email))).SubscriptionPlanId);
            Assert.Single((await Client.Read<UserSubscriptionsDTO>(Subscriptions.GetAllSubscriptions(Program, "invoicepro", "1.0 build #12", email))).SubscriptionPlans);
        }

        [Fact]
        public async Task NothingIsAllowedWithoutAPlanInForce()
        {
            Assert.Equal(HttpStatusCode.NotFound, (await Subscriptions.AddUser("nobody.subscriptions@telbebex.bg")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, await Allowed("nobody.subscriptions@telbebex.bg"));

            string email = await NewUser("subscriptions.unpaid@telbebex.bg");
            Assert.Equal(HttpStatusCode.Forbidden, await Allowed(email));
            Assert.Equal(0, (await Client.Read<RemainingCountsDTO>(Subscriptions.GetSubscriptionActionLogsCountOfUser(email, Upload))).Count);

            int plan = await NewPlan("Без дати", 5);
            await Subscriptions.UpdateUserSubscriptionPlan(email, 0, plan);
            Assert.Equal(HttpStatusCode.Forbidden, await Allowed(email));
            Assert.Equal(HttpStatusCode.NotFound, (await Subscriptions.GetUser(Program, email)).StatusCode);

            await Subscriptions.UpdateSubscriptionStartEndDate(email, plan, DateTime.Today.AddMonths(-2), DateTime.Today.AddMonths(-1));
            Assert.Equal(HttpStatusCode.Forbidden, await Allowed(email));
            Assert.Equal(HttpStatusCode.NotFound, (await Subscriptions.GetUserSubscriptionPlan(email)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Subscriptions.UpdateUserSubscriptionPlan(email, plan, 9999)).StatusCode);
        }

        [Fact]
        public async Task CountsRunOutPerUserActionAndPeriod()
        {
            int plan = await NewPlan("Малък", 2);
            string first = await NewUser("subscriptions.first@telbebex.bg"), second = await NewUser("subscriptions.second@telbebex.bg");
            foreach (string email in new[] { first, second })
            {
                await Subscriptions.UpdateSubscriptionStartEndDate(email, plan, DateTime.Today, null);
            }
            await Subscriptions.LogAction(new SubscriptionActionLogDTO { Action = Upload, Date = DateTime.Now }, first);
            await Subscriptions.LogAction(new SubscriptionActionLogDTO { Action = Upload, Date = DateTime.Now }, first, null);
            await Subscriptions.LogAction(new SubscriptionActionLogDTO { Action = Upload, Date = DateTime.Today.AddYears(-1), Count = 2 }, second, null);

            Assert.Equal(HttpStatusCode.Forbidden, (await Subscriptions.IsUserAllowedSubscriptionAction(Upload, first)).StatusCode);
            Assert.Equal(0, (await Client.Read<RemainingCountsDTO>(Subscriptions.GetSubscriptionActionLogsCountOfUserV1(Upload, first))).Count);
            Assert.Equal(2, (await Client.Read<UserSubscriptionActionCountDTO>(Subscriptions.GetUser(first))).SubscriptionDetails[0].ConsumedActionCount);
            Assert.Equal(HttpStatusCode.Forbidden, await Allowed(second, SubscriptionActionType.DownloadDocuments));
            Assert.Equal(2, (await Client.Read<RemainingCountsDTO>(Subscriptions.GetSubscriptionActionLogsCountOfUserV1(Upload, second))).Count);

            int bigger = await NewPlan("Голям", 5);
            Assert.True((await Subscriptions.UpdateUserSubscriptionPlan(first, plan, bigger)).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.OK, await Allowed(first));
            Assert.Equal(3, (await Client.Read<RemainingCountsDTO>(Subscriptions.GetSubscriptionActionLogsCountOfUserV1(Upload, first))).Count);
        }
    }
}
