using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Xunit;

namespace Telbebex.Tests.TransferFiles
{
    public class ValidationTests
    {
        /// <summary>
        /// Validates as a caller validates an incoming document, under a culture (invariant by default) with the given decimal separator.
        /// </summary>
        private static string[] Validate(object instance, string decimalSeparator = ".", string cultureName = "")
        {
            CultureInfo before = CultureInfo.CurrentCulture;
            var culture = (CultureInfo)CultureInfo.GetCultureInfo(cultureName).Clone();
            culture.NumberFormat.NumberDecimalSeparator = decimalSeparator;
            CultureInfo.CurrentCulture = culture;
            try
            {
                var results = new List<ValidationResult>();
                bool valid = Validator.TryValidateObject(instance, new ValidationContext(instance), results, validateAllProperties: true);
                Assert.Equal(valid, results.Count == 0);
                return results.Select(r => r.ErrorMessage).OrderBy(m => m).ToArray();
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }

        private static ServiceDocument Document(string date, string dueDate, string totalAmount) => new ServiceDocument
        {
            CompanyRecipient = new ServicePartner(),
            CompanySender = new ServicePartner(),
            DocumentDetails = new[] { new DocumentDetailDTO() },
            DocumentType = "1",
            PaymentType = "1",
            Date = date,
            DueDate = dueDate,
            TotalAmount = totalAmount,
            TotalVatAmount = "20.08"
        };

        [Fact]
        public void AnIncomingDocumentIsNormalisedToTheServiceFormats()
        {
            ServiceDocument document = Document("10.12.2026 15:04:05", "24.12.2026г.", "120,50");

            Assert.Empty(Validate(document));
            Assert.Equal("12/10/2026 03:04:05 PM", document.Date);
            Assert.Equal("12/24/2026", document.DueDate);
            Assert.Equal("120.50", document.TotalAmount);
            Assert.Equal("1", document.DocumentFormat);
        }

        [Fact]
        public void DatesAndHoursTakeTheServiceFormatUnderABulgarianCulture()
        {
            ServiceDocument document = Document("24.12.2026 15:04:05", null, "120,50");

            Assert.Empty(Validate(document, ",", "bg-BG"));
            Assert.Equal("12/24/2026 03:04:05 PM", document.Date);
        }

        [Fact]
        public void ValuesAlreadyInTheServiceFormatsStay()
        {
            ServiceDocument document = Document("12/10/2026 03:04:05 PM", "12/24/2026", "120.50");
            document.DocumentFormat = "2";

            Assert.Empty(Validate(document));
            Assert.Equal("12/10/2026 03:04:05 PM", document.Date);
            Assert.Equal("12/24/2026", document.DueDate);
            Assert.Equal("2", document.DocumentFormat);
        }

        [Fact]
        public void AmountsTakeTheSeparatorOfTheCurrentCulture()
        {
            var detail = new DocumentDetailDTO { ServiceGood = new ServiceGood(), Amount = "60.25", VatAmount = "12,05", TotalVatAmount = "24" };

            Assert.Empty(Validate(detail, ","));
            Assert.Equal(new[] { "60,25", "12,05", "24" }, new[] { detail.Amount, detail.VatAmount, detail.TotalVatAmount });

            detail.Qtty = "2";
            Assert.Equal(Enumerable.Repeat("Разделителният символ ' не е валиден", 4), Validate(detail, "'"));
            Assert.Equal("2", detail.Qtty);
        }

        [Fact]
        public void BadInputGivesTheMessageOfEachProperty()
        {
            ServiceDocument document = Document("2026-12-10 10:00", "31.02.2026", "12a");
            document.CompanyRecipient = null;
            document.DocumentType = "";

            Assert.Equal(new[]
            {
                "Date: Въведените дата и час не отговарят на зададения формат! (MM/dd/yyyy hh:mm:ss tt)",
                "DueDate: Въведената дата не отговаря на зададения формат! (MM/dd/yyyy)",
                "Получател е задължителен",
                "Тип на документа е задължителен",
                "TotalAmount: Формата на стойността не е отговаря на изискванията!"
            }.OrderBy(m => m), Validate(document));
        }
    }
}
