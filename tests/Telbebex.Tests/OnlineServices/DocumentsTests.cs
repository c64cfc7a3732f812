using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Telbebex.TransferFiles.Tools.Models.Users;
using Telbebex.TransferFiles.Tools.Services.Documents.V2;
using Xunit;
using Companies = Telbebex.TransferFiles.Tools.Services.Companies.Companies;
using Documents = Telbebex.TransferFiles.Tools.Services.Documents.Documents;
using OldTransferDocuments = Telbebex.TransferFiles.Tools.Services.Documents.TransferDocuments;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class DocumentsTests
    {
        internal static async Task Join(string email, string eik)
        {
            Assert.True(await Client.Owner(email, eik, "p") > 0);
        }

        internal static async Task<T> Read<T>(Task<HttpResponseMessage> call)
        {
            var response = await call;
            Assert.True(response.IsSuccessStatusCode, response.StatusCode.ToString());
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        private static ServiceDocument Document(string eik, int number, int type = 1, int day = 1, string partner = "Бета ООД") => new ServiceDocument
        {
            Number = number.ToString(), DocumentType = type.ToString(), Date = DateTimeParser.ParseDateTimeToFormatedString(new DateTime(2026, 1, day, 10, 0, 0)),
            PaymentType = "1", TotalAmount = "10.50", TotalVatAmount = "1.75", DocumentDetails = new DocumentDetailDTO[0], Identifier = eik + "-" + number,
            CompanySender = new ServicePartner { Name = "Телбебекс ООД", EIK = eik }, CompanyRecipient = new ServicePartner { Name = partner }
        };

        private static async Task<List<int>> AddXml(string email, string eik, params ServiceDocument[] documents) =>
            await Read<List<int>>(Documents.AddXML(email, Documents.Serialize(documents.ToList()), eik));

        private static Task<List<ServiceDocumentsLightDTO>> Light(GetDocumentsFilterDTO filter, bool all = false) =>
            Read<List<ServiceDocumentsLightDTO>>(all ? Documents.GetAllLightServiceDocuments(filter) : Documents.GetLightServiceDocuments(filter));

        private static async Task<IEnumerable<string>> Numbers(Task<HttpResponseMessage> call) =>
            (await Read<List<ServiceDocumentsLightDTO>>(call)).Select(d => d.Number);

        [Fact]
        public async Task ServiceDocumentAddedAsXmlIsFoundDownloadedAndDeleted()
        {
            const string email = "t5@telbebex.bg", eik = "405000005";
            await Join(email, eik);
            await AddXml(email, eik, Document(eik, 101, partner: "Клиент ЕООД"));

            var found = Assert.Single(await Read<List<ServiceDocumentsLightDTO>>(Documents.GetLightDocuments(email, eik)));
            Assert.Equal(("101", "Клиент ЕООД", 10.50m), (found.Number, found.PartnerName, found.TotalAmount));
            var download = await Documents.DownloadByIds(new DownloadDocumentsDTO { Email = email, CompanyEIK = eik, Format = "xml", Ids = { found.Id } });
            Assert.Equal("101", Assert.Single(Documents.Deserialize(await download.Content.ReadAsStringAsync())).Number);
            Assert.True((await Documents.DeleteByIds(email, eik, new List<int> { found.Id })).IsSuccessStatusCode);
            Assert.Empty(await Read<List<ServiceDocumentsLightDTO>>(Documents.GetLightDocuments(email, eik)));
        }

        [Fact]
        public async Task TransferDocumentIsAddedListedAndDownloadedOnceByAProgram()
        {
            const string email = "t6@telbebex.bg", eik = "406000006";
            await Join(email, eik);
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":p")));
            var sent = new TransferDocument
            {
                Number = "7", DocumentType = "1", Date = new DateTime(2026, 5, 6, 10, 0, 0), PaymentType = "1", TotalAmount = "2", TotalVatAmount = "0",
                CompanySender = new ServicePartner { EIK = eik }, CompanyRecipient = new ServicePartner { Name = "Гама" }, DocumentDetails = new DocumentDetailDTO[0]
            };
            Assert.True((await client.AddDocumentJson(JsonConvert.SerializeObject(sent), eik)).IsSuccessStatusCode);

            var filter = new TransferDocumentsFilter { CompanyEIK = eik, ProgramId = 5 };
            int id = int.Parse(Assert.Single(await Read<List<TransferLightDocument>>(client.GetLightTransferDocuments(filter))).Id);
            var ids = new DownloadDocumentsDTO { CompanyEIK = eik, ProgramId = 5, Ids = { id } };
            var got = Assert.Single(await Read<List<TransferDocument>>(client.GetTransferDocumentsByIds(ids)));
            Assert.Equal((sent.Number, sent.Date, "Гама"), (got.Number, got.Date, got.CompanyRecipient.Name));
            Assert.Empty(await Read<List<TransferLightDocument>>(client.GetLightTransferDocuments(filter)));
            Assert.Single(await Read<List<TransferLightDocument>>(client.GetAllLightTransferDocuments(filter)));
            Assert.Empty(await Read<List<int>>(client.GetAllDownloadedDocumentsIds(eik, -1, 5)));
            Assert.Equal(new[] { id }, await Read<List<int>>(OldTransferDocuments.GetAllDownloadedDocumentsIds(email, eik, -1, 7)));
        }

        [Fact]
        public async Task FiltersPagingAndOrderingWorkOnTheStoredDocuments()
        {
            const string email = "documents+filters@telbebex.bg", eik = "407000007";
            await Join(email, eik);
            var documents = new ServiceDocumentsDTO { Email = email, CompanyEIK = eik, ProgramId = 4 };
            documents.ServiceDocuments.AddRange(Enumerable.Range(1, 21).Select(i => Document(eik, i, 2 - i % 2, i, i <= 3 ? "Алфа АД" : "Бета ООД")));
            Assert.True((await Documents.AddJSON(documents)).IsSuccessStatusCode);

            Assert.Equal(Enumerable.Range(1, 20).Select(i => i.ToString()), await Numbers(Documents.GetLightDocuments(email, eik)));
            Assert.Equal(new[] { "21" }, await Numbers(Documents.GetLightDocuments(email, eik, 1)));
            Assert.Equal(new[] { "6", "8" }, await Numbers(Documents.GetLightDocuments(email, eik, 0, new DateTime(2026, 1, 5), new DateTime(2026, 1, 9), "6", documentTypes: "2")));
            Assert.Equal(new[] { "1", "3", "2", "4" }, await Numbers(Documents.GetLightDocuments(email, eik, fromNumber: "1", toNumber: "4", orderBy: "DocumentType")));
            Assert.Equal(new[] { "1", "2", "3" }, await Numbers(Documents.GetLightDocuments(email, eik, partnerName: "алфа")));
            Assert.Equal(new[] { "18", "20" }, Documents.Deserialize(await (await Documents.GetServiceDocuments(email, eik, "xml", "4", null, null, null, null, "18", "21", 2))
                .Content.ReadAsStringAsync()).Select(d => d.Number));
            var filter = new GetDocumentsFilterDTO { Email = email, CompanyEIK = eik, FromDate = new DateTime(2026, 1, 20) };
            Assert.Equal(new[] { "20", "21" }, (await Light(filter, true)).Select(d => d.Number));
        }

        [Fact]
        public async Task DownloadedMarksAndExceptCheckedActOnTheStoredSet()
        {
            const string email = "marks@telbebex.bg", eik = "408000008";
            await Join(email, eik);
            var ids = await AddXml(email, eik, Document(eik, 1), Document(eik, 2), Document(eik, 3));
            var filter = new GetDocumentsFilterDTO { Email = email, CompanyEIK = eik, ProgramId = 9 };

            Assert.True((await Documents.UpdateDownloadedBy(email, ids[0], "9")).IsSuccessStatusCode);
            Assert.Equal(new[] { "2", "3" }, (await Light(filter)).Select(d => d.Number));
            Assert.Equal(new[] { "9", "", "" }, (await Light(filter, true)).Select(d => d.DownloadedBy));

            var data = new ExpandoObject();
            dynamic checkedData = data;
            (checkedData.Email, checkedData.CompanyEIK, checkedData.Ids, checkedData.Format, checkedData.ProgramId) = (email, eik, new List<int> { ids[1] }, "xml", 9);
            var downloaded = await Documents.DownloadExcept(data);
            Assert.Equal(new[] { "1", "3" }, Documents.Deserialize(await downloaded.Content.ReadAsStringAsync()).Select(d => d.Number));
            Assert.Equal(new[] { "2" }, (await Light(filter)).Select(d => d.Number));
            Assert.True((await Documents.DeleteExcept(data)).IsSuccessStatusCode);
            Assert.Equal(new[] { "2" }, (await Light(filter, true)).Select(d => d.Number));
        }

        [Fact]
        public async Task InfoNumbersTypesReportAndCountComeFromTheStoredDocuments()
        {
            const string email = "info@telbebex.bg", eik = "409000009";
            await Join(email, eik);
            int count = int.Parse(await (await Documents.GetDocumentsCount()).Content.ReadAsStringAsync());
            var ids = await AddXml(email, eik, Document(eik, 12, 3), Document(eik, 5, 1));

            Assert.Equal((count + 2).ToString(), await (await Documents.GetDocumentsCount()).Content.ReadAsStringAsync());
            Assert.Equal("5", await (await Documents.GetMinNumber(email, eik)).Content.ReadAsStringAsync());
            Assert.Equal("12", await (await Documents.GetMaxNumber(email, eik)).Content.ReadAsStringAsync());
            Assert.Equal("12", (await Read<ServiceDocumentsLightDTO>(Documents.GetInfoById(email, eik, ids[0]))).Number);
            Assert.Contains("3", await Read<List<string>>(Documents.GetDocumentTypes()));
            Assert.Equal("3", await (await Documents.GetDocumentTypeIdentifier(eik + "-12")).Content.ReadAsStringAsync());
            var report = await Read<List<Dictionary<string, object>>>(Documents.GetDocumentsInfoReport(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1)));
            Assert.Equal(2L, report.Single(r => (string)r["CompanyEIK"] == eik)["DocumentsCount"]);
        }

        [Fact]
        public async Task UnknownDocumentsCompaniesAndCredentialsGetErrorStatuses()
        {
            const string email = "errors@telbebex.bg", eik = "410000010";
            await Join(email, eik);
            Assert.Equal(HttpStatusCode.NotFound, (await Documents.GetInfoById(email, eik, 999999)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Documents.DeleteById(email, eik, 999999)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Documents.AddXML(email, Documents.Serialize(new List<ServiceDocument> { Document("1", 1) }), "405000005")).StatusCode);
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":wrong")));
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAllDownloadedDocumentsIds(eik)).StatusCode);
        }
    }
}
