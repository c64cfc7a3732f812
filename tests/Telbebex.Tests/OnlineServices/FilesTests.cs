using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Files;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Telbebex.TransferFiles.Tools.Services.Files;
using Xunit;
using Documents = Telbebex.TransferFiles.Tools.Services.Documents.Documents;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class FilesTests
    {
        [Fact]
        public async Task UploadedFileIsReadBackListedReportedAndItsStatusChanged()
        {
            const string email = "t13.user@telbebex.bg";
            int companyId = await Client.Owner(email, "300000131");
            byte[] bytes = { 37, 80, 68, 70, 0, 255 };

            int id = int.Parse(await (await UploadedFiles.AddFile(email, "300000131", "Фактура", 2, bytes, "фактура.pdf", 0, "Клиент ЕООД")).Content.ReadAsStringAsync());
            var file = await UploadedFiles.GetUploadedFileById(email, id).Read<UploadedFileDTO>();
            Assert.Equal(bytes, file.DataFiles);
            Assert.Equal((".pdf", "6", companyId, email), (file.Extension, file.FileSize, file.CompanyId, file.SenderEmail));
            Assert.Equal((1L, 2, "Фактура"), ((long)file.UploadedFileAdditionalData.DocumentTypeId, file.UploadedFileAdditionalData.PaymentTypeId, file.UploadedFileAdditionalData.Description));

            using (var reader = new StreamReader(await UploadedFiles.GetAllUploadedFilesAsync(email, "300000131")))
            {
                Assert.Equal(id, Assert.Single(JsonConvert.DeserializeObject<List<UploadedFileDTO>>(await reader.ReadToEndAsync())).Id);
            }
            Assert.Single(await UploadedFiles.GetAllUploadedFiles(email, "300000131").Read<List<UploadedFileDTO>>());
            Assert.Equal(new[] { "фактура.pdf" }, (await UploadedFiles.GetCompaniesFilesNames(email, new List<int> { companyId }).Read<Dictionary<int, List<string>>>())[companyId]);
            Assert.True((await UploadedFiles.UpdateFileStatus(email, "300000131", id, FilesStatusTypes.Done)).IsSuccessStatusCode);
            Assert.Equal((int)FilesStatusTypes.Done, (int)(await UploadedFiles.GetUploadedFileById(email, id).Read<JObject>())["status"]);
            var report = await UploadedFiles.GetUploadedFilesInfoReport(DateTime.Today, DateTime.Today).Read<JArray>();
            Assert.Equal(1, (int)report.Single(r => (int)r["companyId"] == companyId)["filesCount"]);
            Assert.Empty(await UploadedFiles.GetUploadedFilesInfoReport(DateTime.Today.AddDays(1), null).Read<JArray>());
            Assert.True(await UploadedFiles.GetFilesCount().Read<int>() >= id);
        }

        [Fact]
        public async Task FilesOfACompanyAreOnlyForItsUsers()
        {
            const string email = "t13.other@telbebex.bg";
            int companyId = await Client.Owner(email, "300000132");
            await Client.Owner("t13.stranger@telbebex.bg", "300000133");
            int id = int.Parse(await (await UploadedFiles.AddFile(email, "300000132", "", 1, new byte[] { 1 }, "a.txt")).Content.ReadAsStringAsync());

            Assert.Equal(HttpStatusCode.NotFound, (await UploadedFiles.AddFile("t13.stranger@telbebex.bg", "300000132", "", 1, new byte[] { 1 }, "b.txt")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await UploadedFiles.AddFile(email, "300000132", "", 1, new byte[0], "b.txt")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await UploadedFiles.GetUploadedFileById("t13.stranger@telbebex.bg", id)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await UploadedFiles.GetCompaniesFilesNames("t13.stranger@telbebex.bg", new List<int> { companyId })).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await UploadedFiles.UpdateFileStatus("t13.stranger@telbebex.bg", "300000133", id, FilesStatusTypes.Done)).StatusCode);
            await Assert.ThrowsAsync<HttpRequestException>(() => UploadedFiles.GetAllUploadedFilesAsync("t13.stranger@telbebex.bg", "300000132"));
        }

        [Fact]
        public async Task FilesAllocationStoresXmlJsonAndExcelBundlesUnderTheCompany()
        {
            const string email = "t14.user@telbebex.bg";
            await Client.Owner(email, "300000141");
            string xml = Documents.Serialize(new List<ServiceDocument> { new ServiceDocument { Number = "0000000001" } });
            string json = JsonConvert.SerializeObject(new TransferData { ServicePartners = new[] { new ServicePartner { Name = "Партньор", EIK = "300000142" } } });

            int first = await FilesAllocation.AddXML(email, xml, "300000141", "Фирма").Read<int>();
            Assert.Equal(first + 1, await FilesAllocation.AddJSON(email, json, "300000141").Read<int>());
            Assert.Equal(first + 2, await FilesAllocation.AddExcel(email, new StreamContent(new MemoryStream(new byte[] { 80, 75, 3, 4 })), "300000141").Read<int>());

            Assert.Equal(HttpStatusCode.BadRequest, (await FilesAllocation.AddXML(email, "<не е xml", "300000141")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await FilesAllocation.AddJSON(email, "{", "300000141")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await FilesAllocation.AddXML(email, xml, "300000404")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await FilesAllocation.AddJSON(email, json, null)).StatusCode);
            // the client's own answers to missing bundles
            Assert.Equal(HttpStatusCode.BadRequest, (await FilesAllocation.AddXML(email, null, "300000141")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await FilesAllocation.AddJSON(email, null, "300000141")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await FilesAllocation.AddExcel(email, null, "300000141")).StatusCode);
        }
    }
}
