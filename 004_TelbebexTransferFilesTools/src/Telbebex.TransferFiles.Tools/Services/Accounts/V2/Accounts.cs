/*
 * Converts chart-of-accounts records to and from the TransferData XML form and calls the transfer
 * service's version 2 accounts endpoints. The HTTP methods extend a caller-supplied HttpClient, so
 * authorization headers and the handler come from that client. Every call passes the company EIK
 * in the query string. The methods that take a body or an account number return 400 locally when
 * it is missing, so no request is made in that case.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Services.Accounts.V2
{
    public static class Accounts
    {
        /// <summary>
        /// Reads a full TransferData document and keeps only its accounts. If the document has
        /// none, an empty list comes back rather than null.
        /// </summary>
        public static List<AccountDTO> Deserialize(string xml)
        {
            XmlSerializer xmlDeserializer = new XmlSerializer(typeof(TransferData));
            var reader = new StringReader(xml);
            var transferData = (TransferData)xmlDeserializer.Deserialize(reader);
            return transferData.Accounts?.ToList() ?? new List<AccountDTO>();
        }

        /// <summary>
        /// Writes the accounts under a TransferData root as UTF-8 without a byte order mark, then
        /// returns the result as a string.
        /// </summary>
        public static string Serialize(List<AccountDTO> accounts)
        {
            TransferData transferData = new TransferData()
            {
                Accounts = accounts.ToArray()
            };

            using (var memoryStream = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(memoryStream, new UTF8Encoding(false)))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(TransferData));
                    xmlSerializer.Serialize(writer, transferData);
                    return Encoding.UTF8.GetString(memoryStream.ToArray());
                }
            }
        }

        /// <summary>
        /// Posts an already serialized JSON body to the plural accounts route. Only a null body is
        /// rejected here, so an empty string is still sent.
        /// </summary>
        public static async Task<HttpResponseMessage> AddAccountsJson(this HttpClient client, string accounts, string companyEIK)
        {
            if (accounts == null)
                return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var content = new StringContent(accounts, Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts/accounts?companyEIK={companyEIK}", content);
        }

        /// <summary>
        /// Matches AddAccountsJson except that it targets the singular account route.
        /// </summary>
        public static async Task<HttpResponseMessage> AddAccountJson(this HttpClient client, string accounts, string companyEIK)
        {
            if (accounts == null)
                return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var content = new StringContent(accounts, Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts/account?companyEIK={companyEIK}", content);
        }

        /// <summary>
        /// Posts the JSON body to the route that replaces the company's chart of accounts. A null
        /// body gets a local 400 response.
        /// </summary>
        public static async Task<HttpResponseMessage> ReplaceChartOfAccounts(this HttpClient client, string account, string companyEIK)
        {
            if (account == null)
                return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var content = new StringContent(account, Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts/replace-chart-of-accounts?companyEIK={companyEIK}", content);
        }

        /// <summary>
        /// Returns the raw response, so the caller must read and parse the count from its body.
        /// </summary>
        public static async Task<HttpResponseMessage> GetAccountsCount(this HttpClient client, string companyEIK)
        {
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts/get-accounts-count?companyEIK={companyEIK}");
        }

        [Obsolete("Изполвайте GetAllAccounts(HttpClient client, string companyEIK, bool isEuro)")]
        public static async Task<HttpResponseMessage> GetAllAccounts(this HttpClient client, string companyEIK)
        {
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts?companyEIK={companyEIK}");
        }

        /// <summary>
        /// The bool is written through string interpolation, so the query carries True or False.
        /// </summary>
        public static async Task<HttpResponseMessage> GetAllAccounts(this HttpClient client, string companyEIK, bool isEuro)
        {
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts?companyEIK={companyEIK}&isEuro={isEuro}");
        }

        [Obsolete("Изполвайте DeleteAccount(this HttpClient client, string accountNumber, string companyEIK, bool isEuro)")]
        public static async Task<HttpResponseMessage> DeleteAccount(this HttpClient client, string accountNumber, string companyEIK)
        {
            if (string.IsNullOrEmpty(accountNumber))
                return new HttpResponseMessage(HttpStatusCode.BadRequest);

            return await client.DeleteAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts/{WebUtility.UrlEncode(accountNumber)}?companyEIK={companyEIK}");
        }

        /// <summary>
        /// The account number is URL-encoded, so characters such as a slash or a question mark stay
        /// inside one path segment instead of changing the route. A null or empty number returns
        /// 400 before any request is made.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteAccount(this HttpClient client, string accountNumber, string companyEIK, bool isEuro)
        {
            if (string.IsNullOrEmpty(accountNumber))
                return new HttpResponseMessage(HttpStatusCode.BadRequest);

            return await client.DeleteAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/accounts/{WebUtility.UrlEncode(accountNumber)}?companyEIK={companyEIK}&isEuro={isEuro}");
        }
    }
}
