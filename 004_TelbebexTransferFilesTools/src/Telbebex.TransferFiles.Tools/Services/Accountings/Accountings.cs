/*
 * Converts accounting records to and from the TransferData XML form and calls the transfer
 * service's accountings endpoints. Several calls first resolve the company's numeric id through
 * Companies.GetCompanyId. If that lookup fails, its response goes straight back to the caller and
 * no accountings request is sent. Each call builds its own HttpClient over one shared handler, so
 * the certificate rule set in the static constructor applies to every request.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Services.Accountings
{
    public class Accountings
    {
        /// <summary>
        /// Shared by all clients that these methods create, so handler settings are made once and
        /// apply everywhere.
        /// </summary>
        private static HttpClientHandler clientHandler;

        static Accountings()
        {
            clientHandler = new HttpClientHandler();
            // The callback returns true only when the platform reports no SSL policy errors, so
            // any certificate problem rejects the connection.
            clientHandler.ServerCertificateCustomValidationCallback = (HttpRequestMessage sender, X509Certificate2 cert, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
        }

        /// <summary>
        /// Reads a full TransferData document and returns only its accountings. If the document has
        /// no accountings array, an empty list comes back instead of null.
        /// </summary>
        public static List<AccountingDTO> Deserialize(string xml)
        {
            XmlSerializer xmlDeserializer = new XmlSerializer(typeof(TransferData));
            var reader = new StringReader(xml);
            var transferData = (TransferData)xmlDeserializer.Deserialize(reader);
            return transferData.Accountings?.ToList() ?? new List<AccountingDTO>();
        }

        /// <summary>
        /// Wraps the list in a TransferData root and writes it as UTF-8 without a byte order mark.
        /// The memory stream's bytes are then decoded back into a string for the caller.
        /// </summary>
        public static string Serialize(List<AccountingDTO> documents)
        {
            TransferData transferData = new TransferData()
            {
                Accountings = documents.ToArray()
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
        /// The company id is looked up from the filter's email and EIK, parsed as an integer and
        /// written into the filter before the filter is posted as JSON. A success body that is not
        /// an integer makes int.Parse throw instead of returning a response. The caller's filter
        /// object is changed as a side effect.
        /// </summary>
        public static async Task<HttpResponseMessage> GetLightServiceAccountings(GetDocumentsFilterDTO filter)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.Companies.GetCompanyId(filter.Email, filter.CompanyEIK);

            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/accountings/DTObyProgramIdFilter", content);
        }

        /// <summary>
        /// Follows the same lookup, parse and post steps as GetLightServiceAccountings, but posts
        /// to the endpoint that returns all matching light accountings.
        /// </summary>
        public static async Task<HttpResponseMessage> GetAllLightServiceAccountings(GetDocumentsFilterDTO filter)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.Companies.GetCompanyId(filter.Email, filter.CompanyEIK);

            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/accountings/allLightServiceAccountingsByFilter", content);
        }


        /// <summary>
        /// Posts raw XML text as-is, with the email Base64-encoded into a Basic authorization
        /// header. A null document gives a 400 response without contacting the server. When an EIK
        /// is given, the company id is fetched first and sent without parsing, Base64-encoded
        /// beside the EIK. When the EIK is null or empty, the lookup is skipped and neither header
        /// is sent.
        /// </summary>
        public static async Task<HttpResponseMessage> AddXML(string email, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);

            if (documents != null)
            {
                var content = new StringContent(documents, Encoding.UTF8, "text/xml");

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));

                if (!string.IsNullOrEmpty(companyEIK))
                {
                    var response = await Companies.Companies.GetCompanyId(email, companyEIK);

                    if (!response.IsSuccessStatusCode) return response;

                    string companyId = await response.Content.ReadAsStringAsync();

                    client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));

                    client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
                }


                // This header is added whether or not an EIK was supplied.
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyName)));

                return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/accountings/xml", content);
            }
            else
                return new HttpResponseMessage(HttpStatusCode.BadRequest);

        }

        /// <summary>
        /// Sends the accounting id and program id as form fields, authorized by the Base64-encoded
        /// email, to the base accountings endpoint.
        /// </summary>
        public static async Task<HttpResponseMessage> UpdateDownloadedBy(string email, int id, string programId)
        {
            var client = new HttpClient(clientHandler);

            var pairs = new List<KeyValuePair<string, string>>
            {
                 new KeyValuePair<string, string>( "id", id.ToString() ),
                 new KeyValuePair<string, string>( "programId", programId )
            };
            var content = new FormUrlEncodedContent(pairs);

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/accountings", content);
        }
    }
}
