using Telbebex.TransferFiles.Tools.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Telbebex.TransferFiles.Tools.Services.Emails
{
    /// <summary>
    /// Static helpers that post JSON bodies to the bundle service's email endpoints and hand back
    /// the raw response without checking its status.
    /// </summary>
    public class Emails
    {
        /// <summary>
        /// Send alert emails
        /// </summary>
        /// <typeparam name="T">It can be string that represent the "TO" email and <see cref="MailRecipientDto"/> that send more info for the email</typeparam>
        public static async Task<HttpResponseMessage> SendEmails<T>(Dictionary<string, List<T>> emails)
        {
            using var client = new HttpClient();

            // Newtonsoft writes the dictionary as a JSON object whose keys become property names,
            // and each value as an array shaped by T.
            return await client.PostAsync(ConnectionConsts.BundleIPAddress + "api/Emails", new StringContent(JsonConvert.SerializeObject(emails), Encoding.UTF8, "application/json"));
        }

        /// <summary>
        /// Send email to partner that his data is edited by client
        /// </summary>
        public static async Task<HttpResponseMessage> SendEditedPartnersEmails(Dictionary<string, List<string>> emails)
        {
            using var client = new HttpClient();

            return await client.PostAsync(ConnectionConsts.BundleIPAddress + "api/Emails/EditedPartnersEmails", new StringContent(JsonConvert.SerializeObject(emails), Encoding.UTF8, "application/json"));
        }

        /// <summary>
        /// Send email to partner that his bank data is edited by client
        /// </summary>
        public static async Task<HttpResponseMessage> SendEditedAccountsEmail(Dictionary<string, List<string>> emails)
        {
            using var client = new HttpClient();

            return await client.PostAsync(ConnectionConsts.BundleIPAddress + "api/Emails/EditedAccountsEmail", new StringContent(JsonConvert.SerializeObject(emails), Encoding.UTF8, "application/json"));
        }      
    }
}
