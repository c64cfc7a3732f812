/*
 * Calls the Iris bank-account endpoints at ConnectionConsts.IrisIPAddress and returns each
 * HttpResponseMessage unread. Every method builds a new HttpClient on one shared static handler,
 * with a 3.5-minute timeout, or 5 minutes for the OBB transaction fetch. A Basic Authorization
 * header of "email:password" is added only when both values are non-empty; otherwise the request
 * goes out without one. Every method except DeletePendingIban sends an API version in the query, 8
 * by default. The email is URL-encoded, while bulstat and the account identifiers are placed in
 * the URL as given.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Iris;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Services.Iris
{
    public class Banks
    {
        /// <summary>
        /// Created once by the static constructor; every client in Banks wraps this same handler.
        /// </summary>
        static HttpClientHandler clientHandler;

        static Banks()
        {
            clientHandler = new HttpClientHandler();
        }

        /// <summary>
        /// Lists banks for the company identified by bulstat. The country filter is added only when
        /// it has non-whitespace text, so "BG" gives "&amp;country=BG" just before
        /// "&amp;version=8", and a blank country sends no country parameter.
        /// </summary>
        public static async Task<HttpResponseMessage> GetBanks(string email, string password, string bulstat, string country = "", int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            // The credentials are joined with a colon, UTF-8 encoded and Base64 encoded, as Basic
            // authentication expects.
            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            string queryFilter = string.Empty;
            if (!string.IsNullOrWhiteSpace(country))
                queryFilter = "&country=" + WebUtility.UrlEncode(country);

            var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + $"api/v1/bankAccounts/banks?email={WebUtility.UrlEncode(email)}&bulstat={bulstat}{queryFilter}&version={version}");
            return response;
        }

        /// <summary>
        /// Posts the whole consent DTO as JSON with Newtonsoft. The login for the Authorization
        /// header comes from consentRequest.Email, so a null consentRequest throws
        /// NullReferenceException before any request is made.
        /// </summary>
        public static async Task<HttpResponseMessage> Consent(BankAccountConsentRequestDTO consentRequest, string password, int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(consentRequest.Email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(consentRequest.Email + ":" + password)));

            string requestUrl = ConnectionConsts.IrisIPAddress + $"api/v1/bankAccounts/consent?version={version}";
            var requestBody = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(consentRequest), Encoding.UTF8, "application/json");

            var response = await client.PostAsync(requestUrl, requestBody);
            return response;
        }

        /// <summary>
        /// Gets the IBANs registered for the company, with email, bulstat and version in the query.
        /// </summary>
        public static async Task<HttpResponseMessage> GetIbans(string email, string password, string bulstat, int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + $"api/v1/bankAccounts/ibans?email={WebUtility.UrlEncode(email)}&bulstat={bulstat}&version={version}");
            return response;
        }

        /// <summary>
        /// Sends a DELETE with no body. The numeric ibanId and the other parameters all travel in
        /// the query string.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteIban(string email, string password, int ibanId, string bulstat, int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Delete,
                RequestUri = new Uri(ConnectionConsts.IrisIPAddress + $"api/v1/bankAccounts/iban?ibanId={ibanId}&email={WebUtility.UrlEncode(email)}&bulstat={bulstat}&version={version}")
            };

            // Disposing the request after the send only releases the request; the response stays
            // open for the caller.
            using (request)
            {
                var response = await client.SendAsync(request);
                return response;
            }
        }

        /// <summary>
        /// Unlike DeleteIban, ibanId here is a string and is inserted into the query without
        /// changes.
        /// </summary>
        public static async Task<HttpResponseMessage> GetAccountBalance(string email, string password, string ibanId, string bulstat, int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + $"api/v1/bankAccounts/balance?ibanId={ibanId}&email={WebUtility.UrlEncode(email)}&bulstat={bulstat}&version={version}");
            return response;
        }

        /// <summary>
        /// Each date bound is optional on its own and is formatted as yyyy-MM-dd. When a bound is
        /// null, its parameter is left out rather than sent empty.
        /// </summary>
        public static async Task<HttpResponseMessage> GetAccountTransactions(string email, string password, string ibanId, string bulstat, DateTime? dateFrom = null, DateTime? dateTo = null, int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            List<string> queryFilters = new();
            if (dateFrom != null)
                queryFilters.Add($"dateFrom={dateFrom:yyyy-MM-dd}");
            if (dateTo != null)
                queryFilters.Add($"dateTo={dateTo:yyyy-MM-dd}");

            string query = string.Empty;
            // The "&" joiner is added only when at least one filter exists. With both bounds the
            // suffix is "&dateFrom=…&dateTo=…", and with none the URL ends at version.
            if (queryFilters.Count > 0)
                query = "&" + string.Join("&", queryFilters);

            var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + $"api/v1/bankAccounts/transactions?ibanId={ibanId}&email={WebUtility.UrlEncode(email)}&bulstat={bulstat}&version={version}" + query);
            return response;
        }

        /// <summary>
        /// Builds the same query as GetAccountTransactions but calls the obb-transactions endpoint
        /// with a longer 5-minute timeout.
        /// </summary>
        public static async Task<HttpResponseMessage> GetOBBAccountTransactions(string email, string password, string ibanId, string bulstat, DateTime? dateFrom = null, DateTime? dateTo = null, int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            List<string> queryFilters = new();
            if (dateFrom != null)
                queryFilters.Add($"dateFrom={dateFrom:yyyy-MM-dd}");
            if (dateTo != null)
                queryFilters.Add($"dateTo={dateTo:yyyy-MM-dd}");

            string query = string.Empty;
            if (queryFilters.Count > 0)
                query = "&" + string.Join("&", queryFilters);

            var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + $"api/v1/bankAccounts/obb-transactions?ibanId={ibanId}&email={WebUtility.UrlEncode(email)}&bulstat={bulstat}&version={version}" + query);
            return response;
        }

        /// <summary>
        /// Deletes a pending IBAN by the IBAN text itself rather than by id. The iban and bulstat
        /// are concatenated unencoded, and no version parameter is sent.
        /// </summary>
        public static async Task<HttpResponseMessage> DeletePendingIban(string email, string password, string iban, string bulstat)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Delete,
                RequestUri = new Uri(ConnectionConsts.IrisIPAddress + "api/v1/bankAccounts/pendingIban?iban=" + iban + "&email=" + WebUtility.UrlEncode(email) + "&bulstat=" + bulstat)
            };

            using (request)
            {
                var response = await client.SendAsync(request);
                return response;
            }
        }
    }
}
