/*
 * Calls the Iris user endpoints: sign-up, status checks, and two requests that start enabling and
 * identification. Each method builds a new HttpClient with a 3.5-minute timeout on the one shared
 * handler. The three checks reduce the reply to IsSuccessStatusCode, so every non-2xx status,
 * including server errors, reads as false, while network failures and timeouts still throw.
 * SendEnableIrisEmail goes to ConnectionConsts.BundleIPAddress instead of the Iris host. Neither
 * it nor GetIdentificationURL sends an Authorization header.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Iris;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Services.Iris
{
    public class Users
    {
        /// <summary>
        /// Shared by every HttpClient that Users creates; set once in the static constructor.
        /// </summary>
        static HttpClientHandler clientHandler;

        static Users()
        {
            clientHandler = new HttpClientHandler();
        }

        /// <summary>
        /// Posts the sign-up DTO as JSON with the email also in the query. Basic credentials are
        /// attached only when both email and password are non-empty.
        /// </summary>
        public static async Task<HttpResponseMessage> SignUp(string email, string password, SignupDTO signupDTO, int version = 8)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(signupDTO), Encoding.UTF8, "application/json");

            var response = await client.PostAsync(ConnectionConsts.IrisIPAddress + $"api/users/signup?email={WebUtility.UrlEncode(email)}&version={version}", content);
            return response;
        }

        /// <summary>
        /// The response is disposed as soon as its status is read, because only success or failure
        /// is returned.
        /// </summary>
        public static async Task<bool> DoesUserHaveIrisRegistration(string email, string password, string bulstat)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            using var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + "api/users/isIrisUser?email=" + WebUtility.UrlEncode(email) + "&bulstat=" + bulstat);
            return response.IsSuccessStatusCode;
        }

        public static async Task<bool> IsUserEnabled(string email, string password, string bulstat)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            using var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + "api/users/isUserEnabled?email=" + WebUtility.UrlEncode(email) + "&bulstat=" + bulstat);
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Posts with null content, so the request has an empty body and no auth, and all inputs
        /// travel in the query.
        /// </summary>
        public static async Task<HttpResponseMessage> SendEnableIrisEmail(string email, string bulstat)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            var response = await client.PostAsync(ConnectionConsts.BundleIPAddress + "api/emails/EnableIrisEmail?email=" + WebUtility.UrlEncode(email) + "&bulstat=" + bulstat, null);
            return response;
        }

        /// <summary>
        /// Posts with no body and no auth. The response is returned unread, so the caller reads the
        /// body and checks the status.
        /// </summary>
        public static async Task<HttpResponseMessage> GetIdentificationURL(string email, string bulstat)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            var response = await client.PostAsync(ConnectionConsts.IrisIPAddress + "api/users/getIdentificationURL?email=" + WebUtility.UrlEncode(email) + "&bulstat=" + bulstat, null);
            return response;
        }

        /// <summary>
        /// Same pattern as IsUserEnabled against isUserIdentified: a 2xx status gives true, and any
        /// other status gives false.
        /// </summary>
        public static async Task<bool> IsUserIdentified(string email, string password, string bulstat)
        {
            var client = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3.5)
            };

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

            using var response = await client.GetAsync(ConnectionConsts.IrisIPAddress + "api/users/isUserIdentified?email=" + WebUtility.UrlEncode(email) + "&bulstat=" + bulstat);
            return response.IsSuccessStatusCode;
        }
    }
}
