/*
 * Models one exchanged document in XML form. Sender and recipient partners, detail lines and
 * accounting entries are child elements, and every scalar value is an XML attribute of the
 * document element. Dates and amounts are kept as strings and checked by the custom Date,
 * DateAndHours and CurrencyValue attributes instead of being parsed to DateTime or decimal.
 * ServiceDocumentsDTO carries lists of these, and TransferDocument holds the same fields with
 * typed dates for JSON.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using Telbebex.TransferFiles.Tools.Models.Partners;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType=true)]
    public class ServiceDocument
    {

        /// <summary>
        /// Neither partner has an XML attribute, so XmlSerializer writes each one as a child
        /// element named after the property.
        /// </summary>
        [Required(ErrorMessage = "Получател е задължителен")]
        public ServicePartner CompanyRecipient { get; set; }

        [Required(ErrorMessage = "Изпращач е задължителен")]
        public ServicePartner CompanySender { get; set; }

        /// <summary>
        /// Required rejects a null array. An empty array is not null, so it passes this attribute.
        /// </summary>
        [XmlArrayItem("DocumentDetail", IsNullable=false)]
        [XmlArray("DocumentDetails")]
        [Required(ErrorMessage = "Трябва да има поне 1 стока")]
        public DocumentDetailDTO[] DocumentDetails { get; set; }

        /// <summary>
        /// Not required, so a document may carry no accountings. Null entries are skipped instead
        /// of being written as nil elements.
        /// </summary>
        [XmlArrayItem("Accounting", IsNullable=false)]
        [XmlArray("Accountings")]
        public AccountingDTO[] Accountings { get; set; }

        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string Number { get; set; }

        [XmlAttribute]
        [DateAndHours]
        public string Date { get; set; }

        [XmlAttribute]
        public string Term { get; set; }

        [XmlAttribute]
        [Date]
        public string DueDate { get; set; }

        /// <summary>
        /// AllowEmptyStrings=false makes Required reject empty and whitespace-only text as well as
        /// null.
        /// </summary>
        [XmlAttribute]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Тип на документа е задължителен")]
        public string DocumentType { get; set; }

        [XmlAttribute]
        [Date]
        public string AccountingDate { get; set; }

        [XmlAttribute]
        public string SourceDocumentNumber { get; set; }

        [XmlAttribute]
        [Date]
        public string SourceDocumentDate { get; set; }

        [XmlAttribute]
        public string SourceProtocolNumber { get; set; }

        [XmlAttribute]
        [Date]
        public string SourceProtocolDate { get; set; }

        [XmlAttribute]
        public string DealDestination { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string DealTerms { get; set; }

        /// <summary>
        /// Same rule as DocumentType: empty or whitespace-only text fails validation.
        /// </summary>
        [XmlAttribute]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Тип на плащане е задължително")]
        public string PaymentType { get; set; }

        /// <summary>
        /// The custom DefaultValue attribute names "1" as the default format. The property itself
        /// has no initializer and starts null.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(DefaultValue = "1")]
        public string DocumentFormat { get; set; }

        [XmlAttribute]
        public string ReasonForNonCharging { get; set; }

        [XmlAttribute]
        [CurrencyValue]
        [Required(ErrorMessage = "Не е попълнена сума на документа")]
        public string TotalAmount { get; set; }

        [XmlAttribute]
        [CurrencyValue]
        [Required(ErrorMessage = "Не е попълнена стойност на ДДС за документа")]
        public string TotalVatAmount { get; set; }

        [XmlAttribute]
        public string IsPaid { get; set; }

        [XmlAttribute]
        [CurrencyValue]
        public string PaidAmount { get; set; }

        [XmlAttribute]
        [Date]
        public string PaymentDate { get; set; }

        [XmlAttribute]
        public string UniqueSaleNumber { get; set; }

        [XmlAttribute]
        public string ReceiptNumber { get; set; }

        [XmlAttribute]
        public string FiscalMemoryNumber { get; set; }

        [XmlAttribute]
        public string ProductIdentifier { get; set; }

        [XmlAttribute]
        public string MainDocumentId { get; set; }

        [XmlAttribute]
        public string ReversalReason { get; set; }

        /// <summary>
        /// Carries a time part, like Date, so it is checked by DateAndHours rather than Date.
        /// </summary>
        [XmlAttribute]
        [DateAndHours]
        public string ReversalAcompaningDocumentDate { get; set; }

        [XmlAttribute]
        public string ReversalAcompaningDocumentNumber { get; set; }

        [XmlAttribute]
        public string ReversalAcompaningDocumentUSN { get; set; }

        [XmlAttribute]
        public string ReversalAcompaningDocumentFiscalMemoryNumber { get; set; }

        [XmlAttribute]
        public string UploadedBy { get; set; }

        /// <summary>
        /// An array written as a single XML attribute. XmlSerializer joins the entries with spaces,
        /// so an entry that contains a space splits apart when read back.
        /// </summary>
        [XmlAttribute]
        public string[] DownloadedBy { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ContactName { get; set; }

        [XmlAttribute]
        public string PersonInCharge { get; set; }

        [XmlAttribute]
        public string EIK { get; set; }

        [XmlAttribute]
        public string VatNumber { get; set; }

        [XmlAttribute]
        public string Identifier { get; set; }
    }
}
