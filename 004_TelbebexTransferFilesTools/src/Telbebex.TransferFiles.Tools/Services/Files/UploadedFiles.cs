/*
 * Wraps the document-exchange service's files API for listing, fetching, adding and re-stating
 * uploaded files, and adds a dated report and a total count. Four of the calls first resolve the
 * company id through Companies.GetCompanyId from the email and EIK, and then put that id in the
 * query string or the JSON body, so the lookup always runs before the main request. Every method
 * except GetFilesCount builds its client on the one static handler set up in the static
 * constructor. The POST methods send a Basic header holding the Base64 of the email, while the GET
 * methods that take an email pass it URL-encoded in the query.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Files;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Services.Files
{
    public class UploadedFiles
    {
        /// <summary>
        /// Shared by every client in the class except the one in GetFilesCount. It is configured
        /// once, before any method runs.
        /// </summary>
        static HttpClientHandler clientHandler;

        static UploadedFiles()
        {
            clientHandler = new HttpClientHandler();

            // Accepts a server certificate only when no SSL policy errors are reported.
            clientHandler.ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }

        #region GET REQUEST METHODS

        /// <summary>
        /// Get all uploaded files by company
        /// </summary>
        public static async Task<Stream> GetAllUploadedFilesAsync(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
            // The 30-minute limit covers the whole request, and the result is handed back as a
            // stream instead of a buffered response message.
            client.Timeout = TimeSpan.FromMinutes(30);

            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            // The lookup's status is not checked, and its body goes into the query without URL
            // encoding.
            var companyId = await response.Content.ReadAsStringAsync();

            return await client.GetStreamAsync(ConnectionConsts.DocumentsExchangeIPAddress + $"api/files/getAllFilesAsync?email={WebUtility.UrlEncode(email)}&companyId={companyId}");
        }

        /// <summary>
        /// Има проблем с този ендпойнт при повече документи.
        /// </summary>
        [Obsolete("Има проблем с този ендпойнт при повече документи. Изполвайте GetAllUploadedFilesAsync")]
        public static async Task<HttpResponseMessage> GetAllUploadedFiles(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
           
            // Uses the same lookup as the streaming variant, but the whole response comes back as
            // one message under the default client timeout.
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            return await client.GetAsync(ConnectionConsts.DocumentsExchangeIPAddress + $"api/files/getAllFiles?email={WebUtility.UrlEncode(email)}&companyId={companyId}");
        }

        /// <summary>
        /// Get uploaded file by id
        /// </summary>
        public static async Task<HttpResponseMessage> GetUploadedFileById(string email, int id)
        {
            var client = new HttpClient(clientHandler);

            // No company lookup is needed here, because the file is addressed by its id and the
            // email alone.
            return await client.GetAsync(ConnectionConsts.DocumentsExchangeIPAddress + $"api/files/getFileById?email={WebUtility.UrlEncode(email)}&" + $"id={id}");
        }

        #endregion

        #region POST REQUEST METHODS

        /// <summary>
        /// Add one file for upload in client database
        /// </summary>
        public static async Task<HttpResponseMessage> AddFile(string email, string companyEIK, string description, int paymentTypeId, byte[] fileBytes, string fileName, long? documentTypeId = null, string partnerName = "" )
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            // A failed lookup is returned to the caller unchanged, so no upload is attempted.
            if (!response.IsSuccessStatusCode) return response;
            // If the body is not an integer, TryParse leaves companyId at 0 and the upload still
            // goes ahead with that value.
            int.TryParse(await response.Content.ReadAsStringAsync(), out int companyId);

            // FileSize is the byte count as text, so 2048 bytes gives "2048", and a null fileBytes
            // throws here before any request is made. Extension keeps the dot, so report.pdf gives
            // .pdf and a name without an extension gives an empty string. DocumentTypeId turns 0
            // into 1, while null stays null because a null nullable never equals 0.
            var file = new UploadedFileDTO()
            {
                CompanyId = companyId,
                DataFiles = fileBytes,
                FileSize = fileBytes.Length.ToString(),
                Extension = Path.GetExtension(fileName),
                FileName = fileName,
                PartnerName = partnerName,
                UploadDate = DateTime.Now,
                UploadedFileAdditionalData = new UploadedFileAdditionalDataDTO()
                {
                    Description = description,
                    DocumentTypeId = documentTypeId == 0 ? 1 : documentTypeId,
                    PaymentTypeId = paymentTypeId,                  
                }
            };

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));

            return await client.PostAsync(ConnectionConsts.DocumentsExchangeIPAddress + $"api/files/file", new StringContent(JsonConvert.SerializeObject(file), Encoding.UTF8, "application/json"));
        }

        public static async Task<HttpResponseMessage> GetCompaniesFilesNames(string email, List<int> companyIds)
        {
            var client = new HttpClient(clientHandler);

            // Each id becomes its own repeated parameter, so ids 3 and 7 give
            // companyIds=3&companyIds=7, and an empty list leaves one empty companyIds=.
            string requestUrl = ConnectionConsts.DocumentsExchangeIPAddress + $"api/files/getCompaniesFilesNames?email={WebUtility.UrlEncode(email)}&companyIds={string.Join("&companyIds=", companyIds)}";

            HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUrl);

            // The GET carries an empty body only so that the request has an application/json
            // Content-Type header.
            requestMessage.Content = new StringContent("", Encoding.UTF8, "application/json");

            return await client.SendAsync(requestMessage);
        }

        /// <summary>
        /// Update file status as In process, Need update, done and current can be use with [FilesStatusTypes] enum
        /// </summary>
        public static async Task<HttpResponseMessage> UpdateFileStatus(string email, string bulstat, int fileId, FilesStatusTypes fileStatus)
        {
            var client = new HttpClient(clientHandler);

            // The EIK arrives here under the name bulstat, and the failure and parse rules are the
            // same as in AddFile.
            var response = await Companies.Companies.GetCompanyId(email, bulstat);
            if (!response.IsSuccessStatusCode) return response;
            int.TryParse(await response.Content.ReadAsStringAsync(), out int companyId);

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));

            // The body fields are camelCase anonymous properties, and fileStatus is written as the
            // enum's numeric value under Newtonsoft's default settings.
            return await client.PostAsync(ConnectionConsts.DocumentsExchangeIPAddress + $"api/files/updateFileStatus", new StringContent(JsonConvert.SerializeObject(new
            {
                companyId = companyId,
                fileId = fileId,
                fileStatus = fileStatus
            }), Encoding.UTF8, "application/json"));
        }

        #endregion

        #region OTHERS

        /// <summary>
        /// Get uploaded files info report for a period
        /// </summary>
        public static async Task<HttpResponseMessage> GetUploadedFilesInfoReport(DateTime? fromDate, DateTime? toDate)
        {
            var client = new HttpClient(clientHandler);

            // A missing bound widens the range: a null fromDate gives 01/01/0001 and a null toDate
            // gives DateTime.MaxValue less five days, 26/12/9999. Both are written dd/MM/yyyy with
            // the invariant culture, so the day comes first and the separators are slashes on any
            // machine.
            var fDate = fromDate == null ? DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : ((DateTime)fromDate).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            var tDate = toDate == null ? DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : ((DateTime)toDate).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            string requestUrl = ConnectionConsts.DocumentsExchangeIPAddress + $"api/files/getUploadedFilesInfoReport?fromDate={fDate}&toDate={tDate}";

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, requestUrl);

            // As in GetCompaniesFilesNames, an empty JSON body is attached to the GET.
            request.Content = new StringContent("", Encoding.UTF8, "application/json");

            return await client.SendAsync(request);
        }

        /// <summary>
        /// Get files count
        /// </summary>
        public static async Task<HttpResponseMessage> GetFilesCount()
        {
            // A local handler stands in for the static one because the using client below disposes
            // its handler along with itself. Disposing the shared handler would break every later
            // call in the class.
            var clientHandler = new HttpClientHandler();

            clientHandler.ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };

            using var client = new HttpClient(clientHandler);

            return await client.GetAsync(ConnectionConsts.DocumentsExchangeIPAddress + "api/files/getFilesCount");
        }

        #endregion      
    }
}
