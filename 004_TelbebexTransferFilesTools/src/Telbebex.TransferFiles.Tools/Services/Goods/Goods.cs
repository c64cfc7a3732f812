/*
 * Sends goods data to the transfer-files server at ConnectionConsts.TransferFilesIPAddress, and
 * converts lists of ServiceGood to and from XML through the TransferData wrapper. Six of the eight
 * request methods first call Companies.GetCompanyId with the email and EIK, then read that
 * response body as the company id. They put the id either in the query string or in a
 * Base64-encoded header. Each request method builds a new HttpClient on the one shared static
 * handler. The HttpResponseMessage goes back unread, so the caller checks the status and reads the
 * body.
 */
using System;
using System.Threading.Tasks;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using Telbebex.TransferFiles.Tools.Services.Companies;

namespace Telbebex.TransferFiles.Tools.Services.Goods
{
    public class Goods
    {
        /// <summary>
        /// Created once by the static constructor and passed to every HttpClient made in this
        /// class, so all requests from Goods go through the same handler.
        /// </summary>
        static HttpClientHandler clientHandler;
        /// <summary>
        /// Sent as pageSize by GetLight; callers choose only the page index, not how many goods a
        /// page holds.
        /// </summary>
        const int pageSize = 20;

        static Goods()
        {
            clientHandler = new HttpClientHandler();
        }

        /// <summary>
        /// Parses XML whose root maps to TransferData and unwraps its ServiceGoods array. When that
        /// array comes back null, the method returns an empty list instead of null. XmlSerializer
        /// throws InvalidOperationException on XML it cannot map.
        /// </summary>
        public static List<ServiceGood> Deserialize(string xml)
        {
            var serializer = new XmlSerializer(typeof(TransferData));
            var reader = new StringReader(xml);
            var transferData = (TransferData)serializer.Deserialize(reader);
            return transferData.ServiceGoods?.ToList() ?? new List<ServiceGood>();
        }

        /// <summary>
        /// Wraps the list in TransferData and writes it to a memory stream. The bytes are then
        /// decoded as UTF-8 to give the returned string, so the XML declaration names utf-8.
        /// </summary>
        public static string Serialize(List<ServiceGood> goods)
        {
            var transferData = new TransferData() { ServiceGoods = goods.ToArray() };

            using (var memoryStream = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte-order mark, so the decoded string starts with
                // the XML declaration rather than an invisible U+FEFF character.
                using (var streamWriter = new StreamWriter(memoryStream, new System.Text.UTF8Encoding(false)))
                {
                    var serializer = new XmlSerializer(typeof(TransferData));
                    serializer.Serialize(streamWriter, transferData);
                    return Encoding.UTF8.GetString(memoryStream.ToArray());
                }
            }
        }

        /// <summary>
        /// Posts an already-serialized goods XML string as text/xml. When goods is null, no request
        /// is sent and a locally built 400 response comes back, which callers see the same as a
        /// server rejection.
        /// </summary>
        public static async Task<HttpResponseMessage> AddXML(string email, string goods, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);

            if (goods != null)
            {
                var content = new StringContent(goods, Encoding.UTF8, "text/xml");
                // The lookup runs before any header is set, because the returned body text is used
                // verbatim as the CompanyId header value.
                var response = await Companies.Companies.GetCompanyId(email, companyEIK);
                string companyId = await response.Content.ReadAsStringAsync();
                // Each identity value is UTF-8 encoded and then Base64 encoded, so non-ASCII text
                // such as a Cyrillic company name fits in header-safe characters. The
                // Authorization value here carries the email alone.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyName)));

                HttpResponseMessage responseMessage = await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/goods/xml", content);

                return responseMessage;
            }
            else
            {
                HttpResponseMessage messageError = new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
                return messageError;
            }
        }

        /// <summary>
        /// Sends the delete as a GET, with email, company id and id all in the query string and no
        /// headers. A null id renders as an empty value: id 42 gives "&amp;id=42", while null gives
        /// "&amp;id=".
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteById(string email, string companyEIK, int? id)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            string companyId = await response.Content.ReadAsStringAsync();
            var responseMessage = await client.GetAsync(ConnectionConsts.TransferFilesIPAddress + "api/goods/delete?email=" + WebUtility.UrlEncode(email) + "&companyId=" + companyId + $"&id={id}");
            return responseMessage;
        }

        /// <summary>
        /// Sends an HTTP DELETE whose body is the ids as a JSON array, for example [3,7]. The
        /// caller's identity travels in the Authorization and CompanyId headers instead of the
        /// query.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteByIds(string email, string companyEIK, List<int> ids)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            string companyId = await response.Content.ReadAsStringAsync();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));

            var request = new HttpRequestMessage()
            {
                Content = new StringContent(System.Text.Json.JsonSerializer.Serialize(ids), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Delete,
                RequestUri = new Uri(ConnectionConsts.TransferFilesIPAddress + "api/goods/DeleteGoods")

            };
            // Disposing the request also disposes its JSON content once the send completes. The
            // returned response is not disposed here and belongs to the caller.
            using (request)
            {
                var responseMessage = await client.SendAsync(request);
                return responseMessage;
            }
        }

        /// <summary>
        /// Serializes every member of the ExpandoObject as one JSON object with Newtonsoft and
        /// sends it in a DELETE body. No company lookup or header is added, so anything the server
        /// needs must already be in data.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteExcept(ExpandoObject data)
        {
            var client = new HttpClient(clientHandler);

            var request = new HttpRequestMessage()
            {
                Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Delete,
                RequestUri = new Uri(ConnectionConsts.TransferFilesIPAddress + "api/goods/DeleteExceptChecked")

            };

            using (request)
            {
                var responseMessage = await client.SendAsync(request);
                return responseMessage;
            }
        }

        /// <summary>
        /// Requests the goods list used for filtering, passing email and the looked-up company id
        /// in the query.
        /// </summary>
        public static async Task<HttpResponseMessage> GetImported(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            string companyId = await response.Content.ReadAsStringAsync();
            var request = new HttpRequestMessage(HttpMethod.Get, ConnectionConsts.TransferFilesIPAddress + "api/goods/importedGoodsForFilter?email=" + WebUtility.UrlEncode(email) + "&companyId=" + companyId);

            using (request)
            {
                // An empty body is attached only so the GET carries an application/json content
                // type.
                request.Content = new StringContent("", Encoding.UTF8, "application/json");
                var responseMessage = await client.SendAsync(request);
                return responseMessage;
            }
        }

        /// <summary>
        /// Fetches one page of goods. documentsCount is sent as pageIndex, and pageSize is fixed.
        /// Dates use dd/MM/yyyy in the invariant culture, so the separator is always "/". A missing
        /// fromDate becomes "01/01/0001". A missing toDate becomes DateTime.MaxValue minus five
        /// days, which is "26/12/9999".
        /// </summary>
        public static async Task<HttpResponseMessage> GetLight(string email, string companyEIK, int documentsCount = 0, DateTime? fromDate = null, DateTime? toDate = null, string goodName = null, string orderBy = "Name")
        {
            string fDate = fromDate == null ? DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : fromDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            string tDate = toDate == null ? DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : toDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            var client = new HttpClient(clientHandler);
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            string companyId = await response.Content.ReadAsStringAsync();
            // WebUtility.UrlEncode returns null for a null goodName, and concatenating null adds
            // nothing, so the query then ends in "goodName=&orderBy=Name" with the default order.
            var responseMessage = await client.GetAsync(ConnectionConsts.TransferFilesIPAddress + "api/goods/goodsWithFilter?email=" + WebUtility.UrlEncode(email) +
                    "&companyId=" + companyId +
                    $"&pageIndex={documentsCount}&" +
                    $"pageSize={pageSize}&" +
                    $"fromDate={fDate}&" +
                    $"toDate={tDate}&" +
                    "goodName=" + WebUtility.UrlEncode(goodName) +
                    "&orderBy=" + orderBy);
            return responseMessage;
        }

        /// <summary>
        /// Posts the ids as a JSON array and sends the same Authorization and CompanyId headers as
        /// DeleteByIds. The response body is returned to the caller unread.
        /// </summary>
        public static async Task<HttpResponseMessage> DownloadByIds(string email, string companyEIK, List<int> ids)
        {
            var client = new HttpClient(clientHandler);
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);
            string companyId = await response.Content.ReadAsStringAsync();
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));

            var request = new HttpRequestMessage()
            {
                Content = new StringContent(System.Text.Json.JsonSerializer.Serialize(ids), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri(ConnectionConsts.TransferFilesIPAddress + "api/goods/DownloadGoods")
            };

            using (request)
            {
                var responseMessage = await client.SendAsync(request);
                return responseMessage;
            }
        }

        /// <summary>
        /// Mirrors DeleteExcept but uses POST to the DownloadGoodsExceptChecked endpoint. The
        /// ExpandoObject body alone identifies what to download.
        /// </summary>
        public static async Task<HttpResponseMessage> DownloadExcept(ExpandoObject data)
        {
            var client = new HttpClient(clientHandler);

            var request = new HttpRequestMessage()
            {
                Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"),
                Method = HttpMethod.Post,
                RequestUri = new Uri(ConnectionConsts.TransferFilesIPAddress + "api/goods/DownloadGoodsExceptChecked")

            };

            using (request)
            {
                var responseMessage = await client.SendAsync(request);
                return responseMessage;
            }
        }
    }
}
