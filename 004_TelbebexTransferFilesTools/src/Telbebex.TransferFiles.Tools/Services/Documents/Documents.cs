/*
 * Wraps a remote transfer-files web API: each static method builds one HTTP request to a path
 * under ConnectionConsts.TransferFilesIPAddress and returns the raw HttpResponseMessage to the
 * caller without reading it. Most methods first call Companies.GetCompanyId with the email and
 * company EIK, then place the returned id in a DTO's CompanyId, in the query string or in a Base64
 * header. All clients except the one in GetDocumentsCount are created over one static
 * HttpClientHandler set up in the static constructor. Deserialize and Serialize convert between
 * XML text and ServiceDocument lists through a TransferData root object.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

using Newtonsoft.Json;

using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;

using JsonSerializer = System.Text.Json.JsonSerializer;

namespace Telbebex.TransferFiles.Tools.Services.Documents
{
    using Companies = Telbebex.TransferFiles.Tools.Services.Companies.Companies;

    /// <summary>
    /// Holds only static members and no per-call state apart from the shared handler, so a new
    /// HttpClient is created on every call and every request is independent of the others.
    /// </summary>
    public class Documents
    {
        /// <summary>
        /// Shared by every HttpClient created in this class except the one in GetDocumentsCount;
        /// those clients are never disposed here, so the handler stays alive for the lifetime of
        /// the process.
        /// </summary>
        private static HttpClientHandler clientHandler;
        /// <summary>
        /// Fixed page size sent with every GetLightDocuments request; callers choose only the page
        /// index.
        /// </summary>
        private const int pageSize = 20;

        /// <summary>
        /// Runs once before the first use of the class, so the handler is configured before any
        /// method can build a client on it.
        /// </summary>
        static Documents()
        {
            clientHandler = new HttpClientHandler();
            // The callback returns true only when the platform reported no SSL policy errors, so a
            // certificate with any chain, name or availability error makes the request fail.
            clientHandler.ServerCertificateCustomValidationCallback =
                            (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        public static List<ServiceDocument> Deserialize(string xml)
        {
            // The XML root must match TransferData; a different root element makes Deserialize
            // throw InvalidOperationException rather than return an empty list.
            XmlSerializer transferFilesSerializer = new XmlSerializer(typeof(TransferData));
            StringReader stringReader = new StringReader(xml);
            TransferData transfer = (TransferData)transferFilesSerializer.Deserialize(stringReader);

            // A document with no ServiceDocuments element yields an empty list instead of null, so
            // callers can enumerate the result directly.
            return transfer.ServiceDocuments?.ToList() ?? new List<ServiceDocument>();
        }

        public static string Serialize(List<ServiceDocument> documents)
        {
            // A null list makes ToArray throw ArgumentNullException before anything is written.
            var data = new TransferData { ServiceDocuments = documents.ToArray() };

            // UTF8Encoding(false) writes no byte-order mark, so the decoded string does not start
            // with an invisible U+FEFF character.
            using (MemoryStream memoryStream = new MemoryStream())
            using (StreamWriter streamWriter = new StreamWriter(memoryStream, new UTF8Encoding(false)))
            {
                XmlSerializer transferFilesSerializer = new XmlSerializer(typeof(TransferData));
                transferFilesSerializer.Serialize(streamWriter, data);

                // The bytes are read straight from the memory stream and decoded as UTF-8,
                // matching the encoding the writer used.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Resolves the company, writes its id into the caller's filter object (the change is
        /// visible after return), then posts the whole filter as JSON.
        /// </summary>
        public async static Task<HttpResponseMessage> GetLightServiceDocuments(GetDocumentsFilterDTO filter)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.GetCompanyId(filter.Email, filter.CompanyEIK);
            // A failed company lookup is returned as is, so the caller sees that status instead of
            // a result from the documents endpoint.
            if (!response.IsSuccessStatusCode) return response;
            // The lookup body must be a plain integer; any other text makes int.Parse throw
            // FormatException.
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DTObyProgramIdFilter", content);
        }

        /// <summary>
        /// Same lookup and filter mutation as GetLightServiceDocuments; only the target endpoint
        /// differs.
        /// </summary>
        public async static Task<HttpResponseMessage> GetAllLightServiceDocuments(GetDocumentsFilterDTO filter)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.GetCompanyId(filter.Email, filter.CompanyEIK);
            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/allLightServiceDocumentsByFilter", content);
        }

        /// <summary>
        /// Sends all filters as query parameters of a GET; email, product identifier and partner
        /// name are URL-encoded, while the other strings go into the URL as given.
        /// </summary>
        public async static Task<HttpResponseMessage> GetServiceDocuments(string email, string companyEIK, string format, string programId, string productIdentifier, string partnerName, DateTime? fromDate, DateTime? toDate, string fromNumber, string toNumber, int documentTypes = 0)
        {
            var client = new HttpClient(clientHandler);

            // InvariantCulture keeps the slashes literal whatever the current culture; a null
            // fromDate becomes "01/01/0001" (DateTime.MinValue).
            var fDate = fromDate == null ? DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : fromDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            // A null toDate becomes DateTime.MaxValue minus five days, that is 31/12/9999 minus 5
            // days, giving "26/12/9999".
            var tDate = toDate == null ? DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : toDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            // Unlike the DTO-based methods, the lookup status is not checked: whatever body comes
            // back, including an error text, is placed in the companyId parameter.
            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/byProgramIdFilter?email={WebUtility.UrlEncode(email)}&companyId={companyId}&format={format}&programId={programId}&productIdentifier={WebUtility.UrlEncode(productIdentifier)}&partnerName={WebUtility.UrlEncode(partnerName)}&fromDate={fDate}&toDate={tDate}&fromNumber={fromNumber}&toNumber={toNumber}&" +
                                     $"documentTypes={documentTypes}");
        }

        /// <summary>
        /// Same date defaults and unchecked company lookup as GetServiceDocuments, but without
        /// format, program or product filters, against a different endpoint.
        /// </summary>
        public async static Task<HttpResponseMessage> GetAllServiceDocuments(string email, string companyEIK, string partnerName, DateTime? fromDate, DateTime? toDate, string fromNumber, string toNumber, int documentTypes = 0)
        {
            var client = new HttpClient(clientHandler);

            var fDate = fromDate == null ? DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : fromDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            var tDate = toDate == null ? DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : toDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/withExetendedFilter?email={WebUtility.UrlEncode(email)}&companyId={companyId}&partnerName={WebUtility.UrlEncode(partnerName)}&fromDate={fDate}&toDate={tDate}&fromNumber={fromNumber}&toNumber={toNumber}&" +
                                         $"documentTypes={documentTypes}");
        }

        /// <summary>
        /// Marks one document as downloaded by a program, sending the id and programId as form
        /// fields rather than JSON.
        /// </summary>
        public async static Task<HttpResponseMessage> UpdateDownloadedBy(string email, int id, string programId)
        {
            var client = new HttpClient(clientHandler);
            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("id", id.ToString()),
                new KeyValuePair<string, string>("programId", programId)
        });
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
               Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents", content);
        }

        /// <summary>
        /// Uploads a raw XML string; a null string returns a locally built 400 response and makes
        /// no network call at all.
        /// </summary>
        public async static Task<HttpResponseMessage> AddXML(string email, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);

            if (documents != null)
            {
                // The XML text is sent unchanged with a text/xml content type; it is not parsed or
                // validated here.
                var content = new StringContent(documents, Encoding.UTF8, "text/xml");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));

                // With a null or empty EIK the company lookup is skipped, so neither the
                // CompanyEIK nor the CompanyId header is sent.
                if (!string.IsNullOrEmpty(companyEIK))
                {
                    var response = await Companies.GetCompanyId(email, companyEIK);
                    var companyId = await response.Content.ReadAsStringAsync();
                    // Header values are Base64 of the UTF-8 bytes, so non-ASCII text such as a
                    // company name reaches the server as plain ASCII characters.
                    client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
                    client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
                }

                // CompanyName is always added; the default empty name encodes to an empty Base64
                // string.
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));
                return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/xml", content);
            }

            return new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Identical flow to AddXML, posting to the accountingXml endpoint instead.
        /// </summary>
        public async static Task<HttpResponseMessage> AddAccountingXML(string email, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);

            if (documents != null)
            {
                var content = new StringContent(documents, Encoding.UTF8, "text/xml");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));

                if (!string.IsNullOrEmpty(companyEIK))
                {
                    var response = await Companies.GetCompanyId(email, companyEIK);
                    var companyId = await response.Content.ReadAsStringAsync();
                    client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
                    client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
                }

                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));
                return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/accountingXml", content);
            }

            return new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Unlike AddXML, the company lookup and both company headers are always added, so a null
        /// companyEIK makes GetBytes throw ArgumentNullException after the lookup call.
        /// </summary>
        public async static Task<HttpResponseMessage> AddJSON(string email, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);

            if (documents != null)
            {
                var content = new StringContent(documents, Encoding.UTF8, "application/json");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));

                var response = await Companies.GetCompanyId(email, companyEIK);
                var companyId = await response.Content.ReadAsStringAsync();
                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));

                // This overload posts to the filesAllocation route, not to the documents route
                // used by the DTO overload.
                return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/filesAllocation/json", content);
            }

            return new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// A null DTO or a null ServiceDocuments collection returns a local 400 without calling the
        /// company service.
        /// </summary>
        public async static Task<HttpResponseMessage> AddJSON(ServiceDocumentsDTO serviceDocuments)
        {
            var client = new HttpClient(clientHandler);
            if (serviceDocuments?.ServiceDocuments != null)
            {
                var response = await Companies.GetCompanyId(serviceDocuments.Email, serviceDocuments.CompanyEIK);
                if (!response.IsSuccessStatusCode) return response;
                // CompanyId on the caller's DTO is overwritten with the looked-up id before the
                // DTO is serialized with Newtonsoft.Json.
                serviceDocuments.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

                var content = new StringContent(JsonConvert.SerializeObject(serviceDocuments), Encoding.UTF8, "application/json");

                return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/json", content);
            }

            return new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Requests one page of documents: documentsCount is passed as pageIndex and pageSize is
        /// always 20; text filters default to empty strings, with orderBy "Number" and filterDate
        /// "Date".
        /// </summary>
        public async static Task<HttpResponseMessage> GetLightDocuments(string email, string companyEIK, int documentsCount = 0
            , DateTime? fromDate = null, DateTime? toDate = null, string fromNumber = "", string toNumber = ""
            , string partnerName = null, string employees = null, string documentTypes = "", string orderBy = "Number", string filterDate = "Date")
        {
            var client = new HttpClient(clientHandler);

            var fDate = fromDate == null ? DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : fromDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            var tDate = toDate == null ? DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : toDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            // The lookup result is not checked, so an error body ends up in the companyId query
            // parameter.
            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            // Email, partner name and employees are URL-encoded; numbers, document types, ordering
            // fields and the EIK are inserted as given, and a null partnerName encodes to an empty
            // value.
            var requestUrl = $"{ConnectionConsts.TransferFilesIPAddress}api/documents/fromService?email={WebUtility.UrlEncode(email)}&" +
                $"pageIndex={documentsCount}&" +
                $"pageSize={pageSize}&" +
                $"fromDate={fDate}&toDate={tDate}&fromNumber={fromNumber}&toNumber={toNumber}&partnerName={WebUtility.UrlEncode(partnerName)}&employees={WebUtility.UrlEncode(employees)}&documentTypes={documentTypes}" +
                                $"&orderBy={orderBy}&filterDate={filterDate}&companyId={companyId}&companyEIK={companyEIK}";

            var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUrl);

            // The GET request carries an empty JSON body only so that a Content-Type of
            // application/json is sent with it.
            requestMessage.Content = new StringContent("", Encoding.UTF8, "application/json");

            return await client.SendAsync(requestMessage);
        }

        /// <summary>
        /// Deletes a single document through a GET with query parameters; a null id is rendered as
        /// an empty value, giving "id=".
        /// </summary>
        public async static Task<HttpResponseMessage> DeleteById(string email, string companyEIK, int? id)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/delete?email={WebUtility.UrlEncode(email)}&companyId={companyId}&" +
                                         $"id={id}");
        }

        /// <summary>
        /// Deletes a list of documents with an HTTP DELETE whose JSON body is the id array; e.g.
        /// ids 3 and 7 serialize as "[3,7]".
        /// </summary>
        public async static Task<HttpResponseMessage> DeleteByIds(string email, string companyEIK, List<int> ids)
        {
            var client = new HttpClient(clientHandler);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
               Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));

            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            // The company id travels Base64-encoded in a header here, not in the URL or body as in
            // other methods.
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));

            // Uses System.Text.Json through the JsonSerializer alias rather than Newtonsoft.Json;
            // for a list of ints both produce the same array text.
            var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonSerializer.Serialize(ids), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Delete,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DeleteDocuments")
            };

            // Disposing the request after the awaited send releases its content; the returned
            // response remains usable by the caller.
            using (request)
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// No company lookup or authorization header is added; the JSON body is whatever dynamic
        /// members the caller set on the ExpandoObject, serialized by Newtonsoft.Json as an object.
        /// </summary>
        public async static Task<HttpResponseMessage> DeleteExcept(ExpandoObject data)
        {
            var client = new HttpClient(clientHandler);

            var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Delete,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DeleteExceptChecked")
            };

            using (request)
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Fetches the document type list with no parameters; the empty JSON body only supplies a
        /// Content-Type header.
        /// </summary>
        public async static Task<HttpResponseMessage> GetDocumentTypes()
        {
            var client = new HttpClient(clientHandler);

            var request = new HttpRequestMessage(HttpMethod.Get,
                $"{ConnectionConsts.TransferFilesIPAddress}api/documents/getDocumentTypes");

            using (request)
            {
                request.Content = new StringContent("", Encoding.UTF8, "application/json");
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// The identifier is URL-encoded, so spaces or symbols in it cannot break the query string.
        /// </summary>
        public async static Task<HttpResponseMessage> GetDocumentTypeIdentifier(string identifier)
        {
            var client = new HttpClient(clientHandler);

            var requestUrl = $"{ConnectionConsts.TransferFilesIPAddress}api/documents/getDocumentTypeIdentifier?identifier={WebUtility.UrlEncode(identifier)}";

            var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUrl);

            requestMessage.Content = new StringContent("", Encoding.UTF8, "application/json");

            return await client.SendAsync(requestMessage);
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any call to this overload fails to compile;
        /// the DTO overload below is the usable path.
        /// </summary>
        [Obsolete("This method is obsolote. Use DownloadDocuments(DownloadDocumentsDTO)!", true)]
        public async static Task<HttpResponseMessage> DownloadByIds(string email, string companyEIK, List<int> ids)
        {
            var client = new HttpClient(clientHandler);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
               Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));

            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));

            var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonSerializer.Serialize(ids), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DownloadDocuments")
            };

            using (request)
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Resolves the company, then posts the DTO as JSON; a failed lookup is returned unchanged
        /// to the caller.
        /// </summary>
        public async static Task<HttpResponseMessage> DownloadByIds(DownloadDocumentsDTO downloadDocumentsDTO)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.GetCompanyId(downloadDocumentsDTO.Email, downloadDocumentsDTO.CompanyEIK);
            if (!response.IsSuccessStatusCode) return response;
            downloadDocumentsDTO.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
            // IsNewDateFormat is forced to true, overwriting whatever the caller set on the DTO.
            downloadDocumentsDTO.IsNewDateFormat = true;

            var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonSerializer.Serialize(downloadDocumentsDTO), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DownloadDocumentsJson")
            };

            using (request)
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Same flow as DownloadByIds, including the forced IsNewDateFormat, but against the
        /// FromSendera endpoint.
        /// </summary>
        public async static Task<HttpResponseMessage> DownloadByIdsFromSendera(DownloadDocumentsDTO downloadDocumentsDTO)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.GetCompanyId(downloadDocumentsDTO.Email, downloadDocumentsDTO.CompanyEIK);
            if (!response.IsSuccessStatusCode) return response;
            downloadDocumentsDTO.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
            downloadDocumentsDTO.IsNewDateFormat = true;

            var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonSerializer.Serialize(downloadDocumentsDTO), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DownloadDocumentsJsonFromSendera")
            };

            using (request)
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Like DeleteExcept, sends the caller's dynamic object as is, with no company lookup, but
        /// as a POST to the download-except endpoint.
        /// </summary>
        public async static Task<HttpResponseMessage> DownloadExcept(ExpandoObject data)
        {
            var client = new HttpClient(clientHandler);

            var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DownloadDocumentsExceptChecked")
            };

            using (request)
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Fetches details for one document id; the lookup status is not checked before its body is
        /// used as companyId.
        /// </summary>
        public async static Task<HttpResponseMessage> GetInfoById(string email, string companyEIK, int id)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            var request = new HttpRequestMessage(HttpMethod.Get,
                $"{ConnectionConsts.TransferFilesIPAddress}api/documents/getDocumentInfo?email={WebUtility.UrlEncode(email)}&" +
                                         $"documentId={id}&" +
                                         $"companyId={companyId}");

            using (request)
            {
                request.Content = new StringContent("", Encoding.UTF8, "application/json");
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Requests the highest document number for the company; GetMinNumber below has the same
        /// shape for the lowest.
        /// </summary>
        public async static Task<HttpResponseMessage> GetMaxNumber(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            var request = new HttpRequestMessage(HttpMethod.Get,
                $"{ConnectionConsts.TransferFilesIPAddress}api/documents/DocumentsMaxNumber?email={WebUtility.UrlEncode(email)}&" +
                                         $"companyId={companyId}");

            using (request)
            {
                request.Content = new StringContent("", Encoding.UTF8, "application/json");
                return await client.SendAsync(request);
            }
        }

        public async static Task<HttpResponseMessage> GetMinNumber(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            var request = new HttpRequestMessage(HttpMethod.Get,
                $"{ConnectionConsts.TransferFilesIPAddress}api/documents/DocumentsMinNumber?email={WebUtility.UrlEncode(email)}&" +
                                         $"companyId={companyId}");

            using (request)
            {
                request.Content = new StringContent("", Encoding.UTF8, "application/json");
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Report over a date range only, with no email or company; null bounds default to
        /// "01/01/0001" and "26/12/9999" as in the other filters.
        /// </summary>
        public async static Task<HttpResponseMessage> GetDocumentsInfoReport(DateTime? fromDate, DateTime? toDate)
        {
            var client = new HttpClient(clientHandler);

            var fDate = fromDate == null ? DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : fromDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            var tDate = toDate == null ? DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : toDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            var requestUrl = $"{ConnectionConsts.TransferFilesIPAddress}api/documents/getDocumentInfoReport?fromDate={fDate}&toDate={tDate}";

            var request = new HttpRequestMessage(HttpMethod.Get, requestUrl);

            request.Content = new StringContent("", Encoding.UTF8, "application/json");

            return await client.SendAsync(request);
        }

        /// <summary>
        /// Builds its own handler because the client is disposed by the using declaration, and
        /// disposing an HttpClient created this way also disposes its handler; doing so with the
        /// shared handler would break every other method.
        /// </summary>
        public async static Task<HttpResponseMessage> GetDocumentsCount()
        {
            var clientHandler = new HttpClientHandler();
            // Same certificate rule as the shared handler: a certificate is accepted only when no
            // SSL policy errors were reported.
            clientHandler.ServerCertificateCustomValidationCallback =
                        (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            using var client = new HttpClient(clientHandler);

            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/getDocumentsCount");
        }

        /// <summary>
        /// Accounting counterpart of GetLightServiceDocuments: same lookup and filter mutation,
        /// different endpoint.
        /// </summary>
        public async static Task<HttpResponseMessage> GetLightServiceAccountings(GetDocumentsFilterDTO filter)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.GetCompanyId(filter.Email, filter.CompanyEIK);
            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DTOAccbyProgramIdFilter", content);
        }

        /// <summary>
        /// Accounting counterpart of GetAllLightServiceDocuments, with the same lookup check and
        /// CompanyId overwrite.
        /// </summary>
        public async static Task<HttpResponseMessage> GetAllLightServiceAccountings(GetDocumentsFilterDTO filter)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.GetCompanyId(filter.Email, filter.CompanyEIK);
            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/documents/allLightServiceAccountingsByFilter", content);
        }

        /// <summary>
        /// Unlike DownloadByIds, IsNewDateFormat is not set here, so the caller's value is sent
        /// unchanged.
        /// </summary>
        public async static Task<HttpResponseMessage> DownloadAccByIds(DownloadDocumentsDTO downloadDocumentsDTO)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.GetCompanyId(downloadDocumentsDTO.Email, downloadDocumentsDTO.CompanyEIK);
            if (!response.IsSuccessStatusCode) return response;
            downloadDocumentsDTO.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

            var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonSerializer.Serialize(downloadDocumentsDTO), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/documents/DownloadAccountingsJson")
            };

            using (request)
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Links a service document to a main document; both ids travel in the query string of a
        /// POST whose body is empty JSON.
        /// </summary>
        public async static Task<HttpResponseMessage> UpdateMainDocumentId(int serviceDocumentId, int mainDocumentId)
        {
            var client = new HttpClient(clientHandler);

            var requestUrl = $"{ConnectionConsts.TransferFilesIPAddress}api/documents/updateMainDocId?" +
                             $"serviceDocumentId={serviceDocumentId}&" +
                             $"mainDocumentId={mainDocumentId}";

            var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestUrl);

            requestMessage.Content = new StringContent("", Encoding.UTF8, "application/json");

            return await client.SendAsync(requestMessage);
        }
    }
}
