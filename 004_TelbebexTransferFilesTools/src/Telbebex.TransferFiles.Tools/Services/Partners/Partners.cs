/*
 * Wraps the partner endpoints of the transfer-files web service as static async methods. Each
 * method builds a new HttpClient over one shared handler, sends one request and returns the raw
 * HttpResponseMessage without interpreting its status. Most methods first call
 * Companies.GetCompanyId with the email and EIK, then send the returned company id in the query
 * string or as a Base64 header. Methods that authenticate put the Base64 of the bare email under
 * the Basic scheme. Deserialize and Serialize convert between a partner list and the XML
 * TransferData envelope.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Newtonsoft.Json;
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
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Services.Partners
{
    /// <summary>
    /// The false argument makes use of this class a compiler warning, not an error; the V2 static
    /// class offers the same calls as HttpClient extension methods.
    /// </summary>
    [Obsolete("Този клас е препоръчително да не се използва, защото използва стария начин за Login. Препоръчително е да се мине към V2", false)]
    public class Partners
    {
        /// <summary>
        /// Created once by the static constructor and passed to every HttpClient these methods
        /// create, so all requests share its connections.
        /// </summary>
        static HttpClientHandler clientHandler;
        /// <summary>
        /// Sent as pageSize on every GetLightPartners call, so each page holds at most 20 partners.
        /// </summary>
        private const int pageSize = 20;
        static Partners()
        {
            clientHandler = new HttpClientHandler();
        }

        /// <summary>
        /// Malformed XML makes XmlSerializer throw InvalidOperationException. A document without a
        /// ServicePartners element gives an empty list rather than null.
        /// </summary>
        public static List<ServicePartner> Deserialize(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TransferData));
            StringReader sr = new StringReader(xml);
            var data = (TransferData)serializer.Deserialize(sr);

            return data.ServicePartners?.ToList() ?? new List<ServicePartner>();
        }

        public static string Serialize(List<ServicePartner> partners)
        {
            // A null partners list throws ArgumentNullException here, before any XML is written.
            TransferData transferData = new TransferData() { ServicePartners = partners.ToArray() };
            using (MemoryStream ms = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte-order mark, so the returned string does not
                // begin with U+FEFF.
                using (StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false)))
                {
                    XmlSerializer mySerializer = new XmlSerializer(typeof(TransferData));
                    mySerializer.Serialize(sw, transferData);
                    // The bytes are decoded with UTF-8, the same encoding the writer used.
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// A null goods string returns a local 400 response without any network call. Otherwise the
        /// XML body is posted with company EIK, id and name in Base64 headers.
        /// </summary>
        public static async Task<HttpResponseMessage> AddXML(string email, string goods, string companyEIK, string companyName = "")
        {
            HttpClient client = new HttpClient(clientHandler);

            if (goods != null)
            {
                var content = new StringContent(goods, Encoding.UTF8, "text/xml");

                // The body of this lookup response is used as the company id text; its status code
                // is not examined.
                var response = await Companies.Companies.GetCompanyId(email, companyEIK);
                var companyId = await response.Content.ReadAsStringAsync();


                // The Basic credential is the Base64 of the email alone, with no colon or password
                // part.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));

                // Base64 keeps each header value ASCII, whatever characters the EIK, id or name
                // contain.
                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyName)));

                var resp = await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/xml", content);

                return resp;
            }
            else
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// A null DTO gives a local 400. A failed company lookup is returned to the caller
        /// unchanged, so its status and body reach the caller as is.
        /// </summary>
        public static async Task<HttpResponseMessage> Add(ServicePartnersDTO servicePartners)
        {
            HttpClient client = new HttpClient(clientHandler);

            if (servicePartners != null)
            {
                var response = await Companies.Companies.GetCompanyId(servicePartners.Email, servicePartners.CompanyEIK);
                if (!response.IsSuccessStatusCode) return response;
                // int.Parse throws FormatException if the lookup body is not a plain integer. The
                // parsed id is written into the caller's DTO before it is serialized.
                servicePartners.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
                var content = new StringContent(JsonConvert.SerializeObject(servicePartners), Encoding.UTF8, "application/json");

                // No Authorization header is set here; the server gets the email only inside the
                // JSON body.
                var resp = await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/json", content);

                return resp;
            }
            else
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
        }

        public static async Task<HttpResponseMessage> GetLightPartners(string email, string companyEIK, int documentsCount = 0, DateTime? fromDate = null,
            DateTime? toDate = null, string partnerName = null, string personInChargeName = null, string employees = null, string orderBy="Name")
        {
            var client = new HttpClient(clientHandler);

            // A null fromDate is sent as 01/01/0001, the DateTime.MinValue date.
            var fDate = fromDate != null ? ((DateTime)fromDate).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            // A null toDate becomes DateTime.MaxValue minus five days: 31/12/9999 minus 5 days
            // gives 26/12/9999.
            var tDate = toDate != null ? ((DateTime)toDate).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);



            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            // documentsCount is passed unchanged as pageIndex. WebUtility.UrlEncode returns null
            // for a null filter, so an omitted partnerName, personInChargeName or employees
            // becomes an empty value such as "partnerName=". orderBy is inserted without encoding.
            var requestUrl = $"{ConnectionConsts.TransferFilesIPAddress}api/partners/partnersWithFilter?email={WebUtility.UrlEncode(email)}&" +
                $"companyId={companyId}&" +
                $"pageIndex={documentsCount}&" +
                $"pageSize={pageSize}&" +
                $"fromDate={fDate}&toDate={tDate}&" +
                $"partnerName={WebUtility.UrlEncode(partnerName)}&" +
                $"personInChargeName={WebUtility.UrlEncode(personInChargeName)}&" +
                $"employees={WebUtility.UrlEncode(employees)}&" +
                $"orderBy={orderBy}";


            var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUrl);
            // The GET carries an empty body only so the request has an application/json
            // Content-Type.
            requestMessage.Content = new StringContent("", Encoding.UTF8, "application/json");

            var resp = await client.SendAsync(requestMessage);

            return resp;
        }

        /// <summary>
        /// Posts id and programId as form fields to api/partners. It makes no company lookup; the
        /// email is sent only as the Basic credential.
        /// </summary>
        public static async Task<HttpResponseMessage> UpdateDownloadedBy(string email, int id, string programId)
        {
            HttpClient client = new HttpClient(clientHandler);
            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("id", id.ToString()),
                new KeyValuePair<string, string>("programId", programId)
            });

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));

            var resp = await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners", content);
            return resp;
        }

        public static async Task<HttpResponseMessage> GetPartnersByEmail(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            // Disposing the request after SendAsync leaves the returned response usable by the
            // caller.
            using (var request = new HttpRequestMessage(HttpMethod.Get, $"{ConnectionConsts.TransferFilesIPAddress}api/partners/partnersFromFilter?email={WebUtility.UrlEncode(email)}&companyId={companyId}"))
            {
                request.Content = new StringContent("", Encoding.UTF8, "application/json");

                var resp = await client.SendAsync(request);

                return resp;
            }
        }

        /// <summary>
        /// Same flow as GetPartnersByEmail, against the importedPartnersForFilter endpoint.
        /// </summary>
        public static async Task<HttpResponseMessage> GetImported(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            using (var request = new HttpRequestMessage(HttpMethod.Get, $"{ConnectionConsts.TransferFilesIPAddress}api/partners/importedPartnersForFilter?email={WebUtility.UrlEncode(email)}&companyId={companyId}"))
            {
                request.Content = new StringContent("", Encoding.UTF8, "application/json");

                var resp = await client.SendAsync(request);

                return resp;
            }
        }

        /// <summary>
        /// The deletion is requested with GET and query parameters. A null id interpolates as
        /// nothing, sending "id=" with an empty value.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteById(string email, string companyEIK, int? id)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/delete?email={WebUtility.UrlEncode(email)}&companyId={companyId}&" +
                $"id={id}");
        }

        /// <summary>
        /// Sends ids in the body of a DELETE request, serialized by System.Text.Json as a JSON
        /// array, e.g. [3,7]. The email and company id travel in headers instead of the query
        /// string.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteByIds(string email, string companyEIK, List<int> ids)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));

            using (var request = new HttpRequestMessage
            {
                Content = new StringContent(System.Text.Json.JsonSerializer.Serialize(ids), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Delete,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/partners/DeletePartners"),
            })
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Sends the members of data as a JSON object, serialized by Newtonsoft, in the body of a
        /// DELETE request. It adds no company lookup and no headers, so the request carries only
        /// what data holds.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteExcept(ExpandoObject data)
        {
            var client = new HttpClient(clientHandler);
            using (var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Delete,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/partners/DeleteExceptChecked"),
            })
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Mirror of DeleteByIds using POST to DownloadPartners, with the same Base64 email and
        /// CompanyId headers.
        /// </summary>
        public static async Task<HttpResponseMessage> DownloadByIds(string email, string companyEIK, List<int> ids)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));

            using (var request = new HttpRequestMessage
            {
                Content = new StringContent(System.Text.Json.JsonSerializer.Serialize(ids), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/partners/DownloadPartners"),
            })
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Mirror of DeleteExcept that sends POST instead of DELETE, with the same bare
        /// ExpandoObject body and no headers.
        /// </summary>
        public static async Task<HttpResponseMessage> DownloadExcept(ExpandoObject data)
        {
            var client = new HttpClient(clientHandler);
            using (var request = new HttpRequestMessage
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri($"{ConnectionConsts.TransferFilesIPAddress}api/partners/DownloadPartnersExceptChecked"),
            })
            {
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// Identifies the partner by the partnerId query key alongside the looked-up company id.
        /// </summary>
        public static async Task<HttpResponseMessage> GetById(string email, string companyEIK, int id)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/getPartnerInfo?email={WebUtility.UrlEncode(email)}&companyId={companyId}&" +
                $"partnerId={id}");
        }

        /// <summary>
        /// Only partnerName and email are URL-encoded; the company id text from the lookup is
        /// inserted raw.
        /// </summary>
        public static async Task<HttpResponseMessage> GetWithExtenderFilter(string email, string companyEIK, string partnerName)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();

            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/withExetendedFilter?email={WebUtility.UrlEncode(email)}&companyId={companyId}&partnerName={WebUtility.UrlEncode(partnerName)}");
        }

        /// <summary>
        /// format and programId go into the query unencoded, while productIdentifitier and
        /// partnerName are URL-encoded. A null value becomes an empty parameter.
        /// </summary>
        public static async Task<HttpResponseMessage> GetServicePartners(string email, string companyEIK, string format, string programId, string productIdentifitier, string partnerName)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            var companyId = await response.Content.ReadAsStringAsync();
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/byProgramIdFilter?email={WebUtility.UrlEncode(email)}&companyId={companyId}&format={format}&programId={programId}&productIdentifitier={WebUtility.UrlEncode(productIdentifitier)}&partnerName={WebUtility.UrlEncode(partnerName)}");
        }
    }
}
