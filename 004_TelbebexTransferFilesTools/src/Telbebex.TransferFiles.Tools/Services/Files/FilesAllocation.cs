/*
 * Posts complete document bundles, as XML text, JSON text or an Excel stream, to the
 * transfer-files service's filesAllocation endpoints. Each method builds an HttpClient on one
 * shared handler, answers null content locally with a 400 response, and sets a Basic header
 * carrying only the Base64 of the email. When an EIK is given, it first asks
 * Companies.GetCompanyId for the company id and then adds the EIK and the id as Base64 headers.
 * That lookup has to finish before the post, because its response body becomes the CompanyId
 * header.
 */
using System;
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
    public static class FilesAllocation
    {
        /// <summary>
        /// Created once in the static constructor and shared by every client the three upload
        /// methods build, so they all use the same handler and its certificate rule.
        /// </summary>
        static HttpClientHandler clientHandler;

        static FilesAllocation()
        {
            clientHandler = new HttpClientHandler();

            // Accepts a server certificate only when the platform reports no SSL policy errors,
            // which gives the same outcome as default validation.
            clientHandler.ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
        }

        /// <summary>
        /// Send full xml bundle
        /// </summary>
        /// <param name="email">Company email</param>
        /// <param name="documents">Xml body that represents a part of a bundle, containing base64-encoded strings of dataFiles</param>
        public static async Task<HttpResponseMessage> AddXML(string email, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);

            // A null body returns a 400 built locally, and nothing is sent to the server.
            if (documents == null) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var content = new StringContent(documents, Encoding.UTF8, "text/xml");

            // The Basic credential is the UTF-8 Base64 of the email alone, with no colon or
            // password part.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            if (!string.IsNullOrEmpty(companyEIK))
            {
                // The lookup's status is not checked, so whatever body comes back, including an
                // error body, is used as the company id text.
                var response = await Companies.Companies.GetCompanyId(email, companyEIK);
                var companyId = await response.Content.ReadAsStringAsync();

                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
            }
            // This header is sent even when companyName is the default empty string, and then its
            // value is empty.
            client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyName)));
            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/filesAllocation/xml", content);
        }

        /// <summary>
        /// Send full json bundle
        /// </summary>
        /// <param name="email">Company email</param>
        /// <param name="documents">Json body that represents a part of a bundle, containing base64-encoded strings of dataFiles</param>
        public static async Task<HttpResponseMessage> AddJSON(string email, string documents, string companyEIK)
        {
            var client = new HttpClient(clientHandler);

            // Follows the same checks and header flow as AddXML, but the body goes out as
            // application/json and no CompanyName header is added.
            if (documents == null) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var content = new StringContent(documents, Encoding.UTF8, "application/json");

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            if (!string.IsNullOrEmpty(companyEIK))
            {
                var response = await Companies.Companies.GetCompanyId(email, companyEIK);
                var companyId = await response.Content.ReadAsStringAsync();

                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
            }
            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/filesAllocation/json", content);
        }

        /// <summary>
        /// Send full Excel bundle
        /// </summary>
        /// <param name="email">Company email</param>
        /// <param name="content">Content of excel file containing dataFiles</param>
        public static async Task<HttpResponseMessage> AddExcel(string email, StreamContent content, string companyEIK)
        {
            var client = new HttpClient(clientHandler);

            if (content == null) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            MultipartFormDataContent multipartContent = new MultipartFormDataContent();
            // The stream is added as a form part named file with the file name excelFile, and
            // these are the names the server receives.
            multipartContent.Add(content, "file", "excelFile");

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            if (!string.IsNullOrEmpty(companyEIK))
            {
                var response = await Companies.Companies.GetCompanyId(email, companyEIK);
                var companyId = await response.Content.ReadAsStringAsync();

                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
            }
            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/filesAllocation/excel", multipartContent);
        }
    }
}
