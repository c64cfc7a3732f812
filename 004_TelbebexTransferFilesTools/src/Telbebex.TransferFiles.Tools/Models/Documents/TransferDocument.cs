/*
 * JSON-side version of ServiceDocument. It has the same partners, detail lines and document
 * fields, but no XML attributes, dates typed as nullable DateTime, and TransferAccounting entries
 * in place of AccountingDTO. It adds routing and upload fields at the end: direction, publisher,
 * recipient, upload date, prefix and response hook URL. The Required and CurrencyValue checks
 * match ServiceDocument and apply only when validation is run.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public class TransferDocument
    {
        [Required(ErrorMessage = "Получател е задължителен")]
        public ServicePartner CompanyRecipient { get; set; }

        [Required(ErrorMessage = "Изпращач е задължителен")]
        public ServicePartner CompanySender { get; set; }

        /// <summary>
        /// Required rejects only null, so an empty array passes.
        /// </summary>
        [JsonProperty("DocumentDetails")]
        [Required(ErrorMessage = "Трябва да има поне 1 стока")]
        public DocumentDetailDTO[] DocumentDetails { get; set; }

        [JsonProperty("Accountings")]
        public TransferAccounting[] Accountings { get; set; }

        public int Id { get; set; }

        public string Number { get; set; }

        /// <summary>
        /// Nullable, so a JSON document may omit its date. ServiceDocument instead keeps the date
        /// as a string checked by DateAndHours.
        /// </summary>
        public DateTime? Date { get; set; }

        public string Term { get; set; }

        public DateTime? DueDate { get; set; }

        [Required(AllowEmptyStrings = false, ErrorMessage = "Тип на документа е задължителен")]
        public string DocumentType { get; set; }

        public DateTime? AccountingDate { get; set; }

        public string SourceDocumentNumber { get; set; }

        public DateTime? SourceDocumentDate { get; set; }
        public string SourceProtocolNumber { get; set; }

        public DateTime? SourceProtocolDate { get; set; }
        public string DealDestination { get; set; }
        public string Description { get; set; }
        public string DealTerms { get; set; }

        /// <summary>
        /// As with DocumentType, empty or whitespace-only text fails Required here.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "Тип на плащане е задължително")]
        public string PaymentType { get; set; }

        /// <summary>
        /// Names "1" through the custom DefaultValue attribute. Nothing here assigns it, so the
        /// property starts null.
        /// </summary>
        [DefaultValue(DefaultValue = "1")]
        public string DocumentFormat { get; set; }

        public string ReasonForNonCharging { get; set; }

        /// <summary>
        /// Amounts stay strings checked by CurrencyValue, as in ServiceDocument, even though dates
        /// in this class are typed.
        /// </summary>
        [CurrencyValue]
        [Required(ErrorMessage = "Не е попълнена сума на документа")]
        public string TotalAmount { get; set; }

        [CurrencyValue]
        [Required(ErrorMessage = "Не е попълнена стойност на ДДС за документа")]
        public string TotalVatAmount { get; set; }
        public string IsPaid { get; set; }

        [CurrencyValue]
        public string PaidAmount { get; set; }

        public DateTime? PaymentDate { get; set; }

        public string UniqueSaleNumber { get; set; }

        public string ReceiptNumber { get; set; }

        public string FiscalMemoryNumber { get; set; }

        public string ProductIdentifier { get; set; }

        public string MainDocumentId { get; set; }

        public string ReversalReason { get; set; }

        public DateTime? ReversalAcompaningDocumentDate { get; set; }

        public string ReversalAcompaningDocumentNumber { get; set; }

        public string ReversalAcompaningDocumentUSN { get; set; }

        public string ReversalAcompaningDocumentFiscalMemoryNumber { get; set; }

        public string UploadedBy { get; set; }

        /// <summary>
        /// Json.NET writes this as a JSON array, so unlike the XML attribute form, entries may
        /// contain spaces.
        /// </summary>
        public string[] DownloadedBy { get; set; }

        public string Name { get; set; }

        public string ContactName { get; set; }

        public string PersonInCharge { get; set; }

        public string EIK { get; set; }

        public string VatNumber { get; set; }

        public string Identifier { get; set; }

        public string OperationDirection { get; set; }

        public string Publisher { get; set; }

        public string Recipient { get; set; }

        /// <summary>
        /// Not nullable, so a JSON payload without UploadDate leaves DateTime.MinValue.
        /// </summary>
        public DateTime UploadDate { get; set; }

        public string Prefix { get; set; }

        public string ResponseHookUrl { get; set; }
    }
}
