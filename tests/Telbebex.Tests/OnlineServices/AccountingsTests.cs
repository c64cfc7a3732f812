using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Telbebex.TransferFiles.Tools.Services.Accountings;
using Xunit;
using Documents = Telbebex.TransferFiles.Tools.Services.Documents.Documents;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class AccountingsTests
    {
        [Fact]
        public async Task AccountingAddedAsXmlIsListedMarkedDownloadedAndDownloadedInFull()
        {
            const string email = "t8@telbebex.bg", eik = "411000011";
            await DocumentsTests.Join(email, eik);
            var accounting = new AccountingDTO
            {
                Number = "A1", AccountingDate = new DateTime(2026, 2, 3), Company = new ServicePartner { Name = "Доставчик АД" },
                Document = new DocumentDTO { DocumentType = "1", Number = "55", Date = new DateTime(2026, 2, 1) },
                AccountingDetails = new[] { new AccountingDetailDTO { AccountNumber = "411", Amount = "12.00", Direction = "D" } }
            };
            Assert.True((await Accountings.AddXML(email, Accountings.Serialize(new List<AccountingDTO> { accounting }), eik)).IsSuccessStatusCode);

            var filter = new GetDocumentsFilterDTO { Email = email, CompanyEIK = eik, ProgramId = 3, PartnerName = "доставчик" };
            var light = Assert.Single(await DocumentsTests.Read<List<AccountingDTO>>(Accountings.GetLightServiceAccountings(filter)));
            Assert.Equal(("A1", "55"), (light.Number, light.Document.Number));
            Assert.Null(light.AccountingDetails);
            Assert.True((await Accountings.UpdateDownloadedBy(email, light.Id, "3")).IsSuccessStatusCode);
            Assert.Empty(await DocumentsTests.Read<List<AccountingDTO>>(Documents.GetLightServiceAccountings(filter)));
            Assert.Single(await DocumentsTests.Read<List<AccountingDTO>>(Accountings.GetAllLightServiceAccountings(filter)));

            var download = await Documents.DownloadAccByIds(new DownloadDocumentsDTO { Email = email, CompanyEIK = eik, Format = "xml", Ids = { light.Id } });
            var full = Assert.Single(Accountings.Deserialize(await download.Content.ReadAsStringAsync()));
            Assert.Equal(("411", new DateTime(2026, 2, 3)), (Assert.Single(full.AccountingDetails).AccountNumber, full.AccountingDate));
            Assert.False((await Accountings.GetLightServiceAccountings(new GetDocumentsFilterDTO { Email = email, CompanyEIK = "411000099" })).IsSuccessStatusCode);
        }
    }
}
