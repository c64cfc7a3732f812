/*
 * Provides the partner endpoint calls as extension methods on a caller-supplied HttpClient, mostly
 * against api/v2 paths. None of these methods creates a client or sets headers, so authentication
 * and any common headers come from how the caller configured the client. Apart from Add, which
 * still resolves the company id through Companies.GetCompanyId, the methods pass the company EIK
 * directly in the query string. The XML helpers behave like those in the obsolete class, except
 * that Deserialize disposes its reader.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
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

namespace Telbebex.TransferFiles.Tools.Services.Partners.V2
{
    /// <summary>
    /// Declared static because the methods extend HttpClient through their "this HttpClient"
    /// parameter.
    /// </summary>
    public static class Partners
    {
        /// <summary>
        /// Used only as the pageSize query value in GetLightPartners.
        /// </summary>
        private const int pageSize = 20;

        public static List<ServicePartner> Deserialize(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TransferData));

            using (StringReader sr = new StringReader(xml))
            {
                var data = (TransferData)serializer.Deserialize(sr);

                // A missing ServicePartners element yields an empty list instead of null.
                return data.ServicePartners?.ToList() ?? new List<ServicePartner>();
            }
        }

        public static string Serialize(List<ServicePartner> partners)
        {
            TransferData transferData = new TransferData() { ServicePartners = partners.ToArray() };
            using (MemoryStream ms = new MemoryStream())
            {
                // Writes without a byte-order mark, and the bytes are decoded back with UTF-8.
                using (StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false)))
                {
                    XmlSerializer mySerializer = new XmlSerializer(typeof(TransferData));
                    mySerializer.Serialize(sw, transferData);
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// The company lookup goes through the static Companies call, not through the supplied
        /// client. A failed lookup is returned unchanged, and a non-integer body makes int.Parse
        /// throw.
        /// </summary>
        public static async Task<HttpResponseMessage> Add(this HttpClient client, ServicePartnersDTO servicePartners)
        {
            if (servicePartners != null)
            {
                var response = await Companies.Companies.GetCompanyId(servicePartners.Email, servicePartners.CompanyEIK);
                if (!response.IsSuccessStatusCode) return response;
                servicePartners.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());
                var content = new StringContent(JsonConvert.SerializeObject(servicePartners), Encoding.UTF8, "application/json");

                var resp = await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/partners/json", content);

                return resp;
            }
            else
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// The EIK is sent under the query key companyId. Null dates default to 01/01/0001 and
        /// 26/12/9999, as in the obsolete class.
        /// </summary>
        public static async Task<HttpResponseMessage> GetLightPartners(this HttpClient client,string companyEIK, int documentsCount = 0, DateTime? fromDate = null,
            DateTime? toDate = null, string partnerName = null, string personInChargeName = null, string employees = null, string orderBy="Name")
        {
            var fDate = fromDate != null ? ((DateTime)fromDate).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            var tDate = toDate != null ? ((DateTime)toDate).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : DateTime.MaxValue.AddDays(-5).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            // companyEIK and orderBy are inserted unencoded, while the text filters are
            // URL-encoded, with null becoming an empty value.
            var requestUrl = $"{ConnectionConsts.TransferFilesIPAddress}api/v2/partners/partnersWithFilter?" +
                $"companyId={companyEIK}&" +
                $"pageIndex={documentsCount}&" +
                $"pageSize={pageSize}&" +
                $"fromDate={fDate}&toDate={tDate}&" +
                $"partnerName={WebUtility.UrlEncode(partnerName)}&" +
                $"personInChargeName={WebUtility.UrlEncode(personInChargeName)}&" +
                $"employees={WebUtility.UrlEncode(employees)}&" +
                $"orderBy={orderBy}";


            var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUrl);
            requestMessage.Content = new StringContent("", Encoding.UTF8, "application/json");

            var resp = await client.SendAsync(requestMessage);

            return resp;
        }

        /// <summary>
        /// Posts id and programId as form fields to api/v2/partners/downloaded.
        /// </summary>
        public static async Task<HttpResponseMessage> UpdateDownloadedBy(this HttpClient client, int id, string programId)
        {
            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("id", id.ToString()),
                new KeyValuePair<string, string>("programId", programId)
            });

            var resp = await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/partners/downloaded", content);
            return resp;
        }

        /// <summary>
        /// Unlike the obsolete version, this GET carries no body and no Content-Type.
        /// </summary>
        public static async Task<HttpResponseMessage> GetPartnersByEmail(this HttpClient client, string companyEIK)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, $"{ConnectionConsts.TransferFilesIPAddress}api/v2/partners/partnersFromFilter?companyEIK={companyEIK}"))
            {
                var resp = await client.SendAsync(request);

                return resp;
            }
        }

        public static async Task<HttpResponseMessage> GetImported(this HttpClient client, string companyEIK)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, $"{ConnectionConsts.TransferFilesIPAddress}api/v2/partners/importedPartnersForFilter?companyEIK={companyEIK}"))
            {
                var resp = await client.SendAsync(request);

                return resp;
            }
        }

        /// <summary>
        /// Uses HTTP DELETE on api/v2/partners. A null id sends "id=" with an empty value.
        /// </summary>
        public static async Task<HttpResponseMessage> DeleteById(this HttpClient client,string companyEIK, int? id)
        {
            return await client.DeleteAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/partners?" +
                $"companyEIK={companyEIK}&" +
                $"id={id}");
        }

        public static async Task<HttpResponseMessage> GetById(this HttpClient client,string companyEIK, int id)
        {
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v2/partners/getPartnerInfo?companyEIK={companyEIK}&" +
                $"partnerId={id}");
        }

        /// <summary>
        /// Targets the unversioned api/partners path, sending companyEIK where the obsolete class
        /// sends email and companyId.
        /// </summary>
        public static async Task<HttpResponseMessage> GetWithExtenderFilter(this HttpClient client, string companyEIK, string partnerName)
        {
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/withExetendedFilter?companyEIK={companyEIK}&partnerName={WebUtility.UrlEncode(partnerName)}");
        }

        /// <summary>
        /// Also targets the unversioned path. format, programId and companyEIK go in unencoded.
        /// </summary>
        public static async Task<HttpResponseMessage> GetServicePartners(this HttpClient client, string companyEIK, string format, string programId, string productIdentifitier, string partnerName)
        {
            return await client.GetAsync($"{ConnectionConsts.TransferFilesIPAddress}api/partners/byProgramIdFilter?companyEIK={companyEIK}&format={format}&programId={programId}&productIdentifitier={WebUtility.UrlEncode(productIdentifitier)}&partnerName={WebUtility.UrlEncode(partnerName)}");
        }
    }
}
