/*
 * Wraps the subscription service's HTTP API in static async calls. Each call builds a URL from
 * ConnectionConsts.SubscriptionsIPAddress, may send a JSON body serialized with Newtonsoft.Json,
 * and returns the raw HttpResponseMessage for the caller to read. Obsolete members use unversioned
 * routes, and those that take an email check it first, answering with a locally built 400 and
 * making no request. Most newer members use api/v1 routes, and many accept an optional handler.
 * Every call creates a new HttpClient over the handler it was given or, failing that, the shared
 * static one.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Subscriptions;
using Newtonsoft.Json;
using Plans = Telbebex.TransferFiles.Tools.Models.Subscriptions;

namespace Telbebex.TransferFiles.Tools.Services.Subscriptions
{
    public class Subscriptions
    {
        /// <summary>
        /// Shared by every call that gets no handler of its own. The static constructor sets its
        /// certificate callback before any member of the class can run.
        /// </summary>
        private static HttpClientHandler clientHandler = new HttpClientHandler();
        static Subscriptions()
        {
            // Accepts a server certificate only when SslPolicyErrors is None. A name mismatch, a
            // broken chain or a missing certificate fails the handshake, so the awaited call
            // throws instead of returning a response.
            clientHandler.ServerCertificateCustomValidationCallback = (HttpRequestMessage sender, System.Security.Cryptography.X509Certificates.X509Certificate2 cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
        }

        [Obsolete]
        public static async Task<HttpResponseMessage> LogAction(SubscriptionActionLogDTO log, string userEmail)
        {
            // The local 400 response lets callers handle a missing log or email the same way as a
            // server rejection, with no network round trip.
            if (log == null || string.IsNullOrEmpty(userEmail)) return new HttpResponseMessage(HttpStatusCode.BadRequest);
            var client = new HttpClient(clientHandler);
            var logJson = JsonConvert.SerializeObject(log);
            var content = new StringContent(logJson, Encoding.UTF8, "application/json");

            var response = await client.PostAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/ActionLogs/createActionLog/{userEmail}", content);

            return response;
        }

        /// <summary>
        /// No input check here. A null log serializes to the JSON text null, and an empty email
        /// leaves the route ending at createActionLog/.
        /// </summary>
        public static async Task<HttpResponseMessage> LogAction(SubscriptionActionLogDTO log, string email, HttpClientHandler handler = null)
        {
            // A caller's handler takes precedence. Passing null falls back to the shared handler
            // and its certificate rule.
            var client = new HttpClient(handler ?? clientHandler);
            var logJson = JsonConvert.SerializeObject(log);
            var content = new StringContent(logJson, Encoding.UTF8, "application/json");

            var response = await client.PostAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/v1/ActionLogs/createActionLog/{email}", content);

            return response;
        }

        [Obsolete]
        public static async Task<HttpResponseMessage> IsUserAllowedSubscriptionAction(SubscriptionActionType action, string userEmail)
        {
            if (string.IsNullOrEmpty(userEmail)) return new HttpResponseMessage(HttpStatusCode.BadRequest);
            var client = new HttpClient(clientHandler);

            // The route puts the email first and the action's numeric enum value second.
            var response = await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}" + $"api/Users/isUserAllowed/{userEmail}/{(int)action}");

            return response;
        }

        public static async Task<HttpResponseMessage> IsUserAllowedSubscriptionAction(SubscriptionActionType action, string email, HttpClientHandler handler = null)
        {
            var client = new HttpClient(handler ?? clientHandler);

            // The v1 route reverses the segment order of the obsolete overload: action number
            // first, email second.
            var response = await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}" + $"api/v1/Users/isUserAllowed/{(int)action}/{email}");

            return response;
        }

        public static async Task<HttpResponseMessage> AddUser(string userEmail)
        {
            if (string.IsNullOrEmpty(userEmail)) return new HttpResponseMessage(HttpStatusCode.BadRequest);
            var client = new HttpClient(clientHandler);

            var response = await client.PostAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/Users/addUser/" + userEmail, null);

            return response;
        }

        public static async Task<HttpResponseMessage> UpdateSubscriptionStartEndDate(string userIdentificator, int subscriptionId, DateTime? startdate = null, DateTime? endDate = null, HttpClientHandler handler = null)
        {
            if (string.IsNullOrEmpty(userIdentificator)) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            // Both plan ids are set to the same subscriptionId, so the request keeps the plan and
            // carries only the start and end dates, which are sent as given, including null.
            UpdateSubscriptionDTO dto = new UpdateSubscriptionDTO { StartDate = startdate, EndDate = endDate, CurrentSubscriptionPlanId = subscriptionId, NewSubscriptionPlanId = subscriptionId };
            var dtoJson = JsonConvert.SerializeObject(dto);
            var content = new StringContent(dtoJson, Encoding.UTF8, "application/json");

            var client = new HttpClient(handler ?? clientHandler);
            var res = await client.PutAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/v1/Users/updateSubscription/" + userIdentificator, content);

            return res;
        }

        public static async Task<HttpResponseMessage> UpdateUserSubscriptionPlan(string userIdentificator, int currentSubscriptionId, int newSubscriptionId, HttpClientHandler handler = null)
        {
            if (string.IsNullOrEmpty(userIdentificator)) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            // Only the two plan ids are set, with the dates left at their defaults. It uses the
            // same updateSubscription route as UpdateSubscriptionStartEndDate and differs only in
            // the body.
            UpdateSubscriptionDTO dto = new UpdateSubscriptionDTO {  CurrentSubscriptionPlanId = currentSubscriptionId, NewSubscriptionPlanId = newSubscriptionId };
            var dtoJson = JsonConvert.SerializeObject(dto);
            var content = new StringContent(dtoJson, Encoding.UTF8, "application/json");

            var client = new HttpClient(handler ?? clientHandler);
            var res = await client.PutAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/v1/Users/updateSubscription/" + userIdentificator, content);

            return res;
        }

        [Obsolete]
        public static async Task<HttpResponseMessage> GetSubscriptionActionLogsCountOfUser(string ownerEmail, SubscriptionActionType actionType)
        {
            if (string.IsNullOrEmpty(ownerEmail)) return new HttpResponseMessage(HttpStatusCode.BadRequest);
            var client = new HttpClient(clientHandler);

            // The enum is interpolated without an int cast, so its member name goes into the path.
            // GetSubscriptionActionLogsCountOfUserV1 casts to int and sends the number instead.
            var res = await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}" + $"api/Users/getRemainingActionCountOfUser/{ownerEmail}/{actionType}");

            return res;
        }

        public static async Task<HttpResponseMessage> GetSubscriptionActionLogsCountOfUserV1(SubscriptionActionType actionType, string email, HttpClientHandler handler = null)
        {
            var client = new HttpClient(handler ?? clientHandler);

            var res = await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}" + $"api/v1/Users/RemainingActions/{(int)actionType}/{email}");

            return res;
        }

        [Obsolete]
        public static async Task<HttpResponseMessage> GetAllSubscriptionPlans()
        {
            var client = new HttpClient(clientHandler);

            var res = await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/Subscriptions/subscriptionPlans");

            return res;
        }

        public static async Task<HttpResponseMessage> GetAllSubscriptionPlans(int productId, HttpClientHandler handler = null)
        {
            var client = new HttpClient(handler ?? clientHandler);

            // The productId argument is sent as the programId query parameter.
            var res = await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/v1/Subscriptions/subscriptionPlans?programId={productId}");

            return res;
        }

        /// <summary>
        /// Takes no handler, so the shared handler always applies. A null DTO is not rejected and
        /// is posted as the JSON text null.
        /// </summary>
        public static async Task<HttpResponseMessage> AddSubscriptionPlan(SubscriptionPlanNewDTO planDTO)
        {
            var planJson = JsonConvert.SerializeObject(planDTO);
            var content = new StringContent(planJson, Encoding.UTF8, "application/json");

            var client = new HttpClient(clientHandler);

            var res = await client.PostAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/v1/Subscriptions/savePlan", content);

            return res;
        }

        [Obsolete]
        public static async Task<HttpResponseMessage> GetUserSubscriptionPlan(string userEmail)
        {
            if (string.IsNullOrEmpty(userEmail)) return new HttpResponseMessage(HttpStatusCode.BadRequest);
            var client = new HttpClient(clientHandler);

            return await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/Subscriptions/subscriptionPlan/" + userEmail);
        }

        [Obsolete]
        public static async Task<HttpResponseMessage> GetUser(string email)
        {
            if (string.IsNullOrEmpty(email)) return new HttpResponseMessage(HttpStatusCode.BadRequest);
            var client = new HttpClient(clientHandler);

            return await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/Users/getUser/{email}");
        }

        public static async Task<HttpResponseMessage> GetUser(int productId, string email, HttpClientHandler handler = null)
        {
            // A productId of 0 is refused locally. The email is not checked, but it is
            // URL-encoded, so a null email leaves the email= parameter empty.
            if (productId == 0) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var client = new HttpClient(handler ?? clientHandler);

            return await client.GetAsync($"{ConnectionConsts.SubscriptionsIPAddress}api/v1/Users/activeSubscriptionPlan?programId={productId}&email={WebUtility.UrlEncode(email)}");
        }

        public static async Task<HttpResponseMessage> GetAllSubscriptions(int productId, string productIdentifier, string productVersion, string email)
        {
            var client = new HttpClient(clientHandler);
            // The trailing slash matters. Without it, the relative request below would replace the
            // Subscriptions segment instead of being appended after it.
            client.BaseAddress = new Uri($"{ConnectionConsts.SubscriptionsIPAddress}api/Subscriptions/");

            // Each text parameter is URL-encoded. For example, a productVersion of "1.0 beta" is
            // sent as 1.0+beta, and an @ in the email becomes %40.
            var response = await client.GetAsync($"allSubscriptions?productId={productId}&productIdentifier={WebUtility.UrlEncode(productIdentifier)}&productVersion={WebUtility.UrlEncode(productVersion)}&email={WebUtility.UrlEncode(email)}");

            return response;
        }
    }
}
