using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Xunit;
using Documents = Telbebex.TransferFiles.Tools.Services.Documents.Documents;

namespace Telbebex.Tests.TransferFiles
{
    public class ModelTests
    {
        [Fact]
        public async Task ServiceDocumentsSurviveTheTransferDataXmlRoundTrip()
        {
            var document = new ServiceDocument
            {
                Number = "0000000042",
                DocumentType = "1",
                Date = "12/10/2026 10:15:00 AM",
                TotalAmount = "120.50",
                CompanySender = new ServicePartner { Name = "Телбебекс ООД", EIK = "123456789", DownloadedBy = new[] { "1", "7" } },
                CompanyRecipient = new ServicePartner { Name = "Клиент ЕООД", EIK = "987654321" },
                DocumentDetails = new[] { new DocumentDetailDTO { Qtty = "2", Amount = "60.25", ServiceGood = new ServiceGood { Name = "Услуга" } } }
            };

            string xml = Documents.Serialize(new List<ServiceDocument> { document });
            // the XML travels as an HTTP body, whose reader drops the byte order mark that Serialize writes
            string received = await new StringContent(xml, Encoding.UTF8, "application/xml").ReadAsStringAsync();
            ServiceDocument back = Assert.Single(Documents.Deserialize(received));

            Assert.Contains("<ServiceDocuments>", xml);
            Assert.Equal("0000000042", back.Number);
            Assert.Equal("12/10/2026 10:15:00 AM", back.Date);
            Assert.Equal("Телбебекс ООД", back.CompanySender.Name);
            Assert.Equal(new[] { "1", "7" }, back.CompanySender.DownloadedBy);
            Assert.Equal("987654321", back.CompanyRecipient.EIK);
            Assert.Equal("Услуга", Assert.Single(back.DocumentDetails).ServiceGood.Name);
        }

        [Fact]
        public void DateTimeParserReadsAndWritesTheServiceFormats()
        {
            var moment = new DateTime(2026, 12, 10, 15, 4, 5);

            Assert.Equal("12/10/2026 03:04:05 PM", DateTimeParser.ParseDateTimeToFormatedString(moment));
            Assert.Equal(moment, DateTimeParser.ParseServiceFormatStringToDateTime("12/10/2026 03:04:05 PM"));
            Assert.Equal("12/10/2026", DateTimeParser.ParseDateToFormatedString(moment));
            Assert.Equal(moment.Date, DateTimeParser.ParseServiceFormatStringToDate("12/10/2026"));
            Assert.Equal("10.12.2026 15:04:05", DateTimeParser.ParseDateTimeToOldFormatedString(moment));
            Assert.Null(DateTimeParser.ParseServiceFormatStringToDate(""));
            Assert.Null(DateTimeParser.ParseServiceFormatStringToDate("2026-12-10"));
            Assert.Null(DateTimeParser.ParseServiceFormatStringToDateTime("10.12.2026 15:04:05"));
        }

        [Fact]
        public void DevelopmentPointsEveryServiceAtThisMachine()
        {
            Assert.Equal("http://localhost:52242/", ConnectionConsts.BundleIPAddress);
            Assert.Equal("http://localhost:64190/", ConnectionConsts.TransferFilesIPAddress);
            Assert.Equal("http://localhost:44321/", ConnectionConsts.DocumentsExchangeIPAddress);
            Assert.Equal("https://localhost:44341/", ConnectionConsts.SubscriptionsIPAddress);
            Assert.Equal("https://localhost:44397/", ConnectionConsts.IrisIPAddress);
        }
    }
}
