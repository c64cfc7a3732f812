// Part of the online-services stand-in: the TransferFiles API's service documents and accountings, kept per company
// with their uploader and downloaded-by marks, and the filters and conversions the documents services answer with.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;

namespace Telbebex.OnlineServices
{
    /// <summary>
    /// A service document or an accounting of one company.
    /// </summary>
    public class StoredDocument
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public ServiceDocument Document { get; set; }
        public AccountingDTO Accounting { get; set; }
        public string UploadedBy { get; set; }
        public int SenderProgram { get; set; }
        public DateTime UploadDate { get; } = DateTime.Now;
        public HashSet<string> DownloadedBy { get; } = new HashSet<string>();

        public string Number => this.Document != null ? this.Document.Number : this.Accounting.Number;

        public string Type => this.Document != null ? this.Document.DocumentType : this.Accounting.Document?.DocumentType;

        public DateTime Date => this.Document != null ? DocumentsState.ParseDate(this.Document.Date) ?? DateTime.MinValue : this.Accounting.AccountingDate;

        /// <summary>
        /// The other side of the document for the company with this EIK (the accounting's company).
        /// </summary>
        public string Partner(string eik)
        {
            if (this.Document == null)
            {
                return this.Accounting.Company?.Name;
            }
            var recipient = this.Document.CompanyRecipient;
            return (recipient != null && (recipient.EIK == eik || recipient.Bulstat == eik) ? this.Document.CompanySender : recipient)?.Name ?? this.Document.Name;
        }

        public ServiceDocumentsLightDTO Light(string eik) => new ServiceDocumentsLightDTO
        {
            Id = this.Id,
            Number = this.Number,
            PartnerName = this.Partner(eik),
            DocumentType = long.TryParse(this.Type, out long type) ? type : 0,
            Date = this.Date,
            TotalAmount = decimal.TryParse(this.Document?.TotalAmount?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) ? amount : 0,
            ProductIdentifier = this.Document?.ProductIdentifier,
            UploadDate = this.UploadDate,
            DownloadedBy = string.Join(",", this.DownloadedBy)
        };

        /// <summary>
        /// The stored document or accounting with its downloaded-by marks.
        /// </summary>
        public object Full()
        {
            if (this.Document != null)
            {
                this.Document.DownloadedBy = this.DownloadedBy.ToArray();
            }
            return (object)this.Document ?? this.Accounting;
        }
    }

    /// <summary>
    /// What a documents filter asks for; empty values ask for nothing.
    /// </summary>
    public class DocumentFilter
    {
        public string PartnerName { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public string FromNumber { get; set; }
        public string ToNumber { get; set; }
        public long Types { get; set; }
        public string[] TypeNames { get; set; }
        public string[] Employees { get; set; }
        public string ProductIdentifier { get; set; }
        public string NotDownloadedBy { get; set; }
        public bool WithoutNumber { get; set; }
        public bool ByUploadDate { get; set; }

        public static DocumentFilter Of(GetDocumentsFilterDTO filter, bool notDownloaded) => new DocumentFilter
        {
            PartnerName = filter.PartnerName, From = filter.FromDate, To = filter.ToDate, FromNumber = filter.FromNumber, ToNumber = filter.ToNumber,
            Types = filter.DocumentTypes, ProductIdentifier = filter.ProductIdentifier, NotDownloadedBy = notDownloaded ? filter.ProgramId.ToString() : null
        };

        public static DocumentFilter Of(TransferDocumentsFilter filter, bool notDownloaded) => new DocumentFilter
        {
            PartnerName = filter.PartnerName, From = filter.FromDate, To = filter.ToDate == default ? null : filter.ToDate, FromNumber = filter.FromNumber,
            ToNumber = filter.ToNumber, Types = filter.DocumentTypes, ProductIdentifier = filter.ProductIdentifier,
            NotDownloadedBy = notDownloaded ? filter.ProgramId.ToString() : null, WithoutNumber = filter.OnlyDocumentsWithoutNumber
        };

        public bool Matches(StoredDocument document, string eik)
        {
            DateTime date = (this.ByUploadDate ? document.UploadDate : document.Date).Date;
            return (this.From == null || date >= this.From.Value.Date) && (this.To == null || date <= this.To.Value.Date)
                && (string.IsNullOrEmpty(this.FromNumber) && string.IsNullOrEmpty(this.ToNumber) || document.Number != null
                    && (string.IsNullOrEmpty(this.FromNumber) || CompareNumbers(document.Number, this.FromNumber) >= 0)
                    && (string.IsNullOrEmpty(this.ToNumber) || CompareNumbers(document.Number, this.ToNumber) <= 0))
                && (string.IsNullOrEmpty(this.PartnerName) || (document.Partner(eik) ?? "").Contains(this.PartnerName, StringComparison.OrdinalIgnoreCase))
                && (this.Types == 0 || int.TryParse(document.Type, out int type) && type > 0 && type < 64 && (this.Types & (1L << (type - 1))) != 0)
                && (this.TypeNames == null || this.TypeNames.Contains(document.Type))
                && (this.Employees == null || this.Employees.Contains(document.UploadedBy, StringComparer.OrdinalIgnoreCase))
                && (string.IsNullOrEmpty(this.ProductIdentifier) || document.Document?.ProductIdentifier == this.ProductIdentifier)
                && (this.NotDownloadedBy == null || !document.DownloadedBy.Contains(this.NotDownloadedBy))
                && (!this.WithoutNumber || string.IsNullOrEmpty(document.Number));
        }

        /// <summary>
        /// Document numbers compare as numbers when both are numbers.
        /// </summary>
        public static int CompareNumbers(string left, string right) =>
            long.TryParse(left, out long x) && long.TryParse(right, out long y) ? x.CompareTo(y) : string.CompareOrdinal(left, right);
    }

    /// <summary>
    /// The documents and accountings of every company; ids are unique over both.
    /// </summary>
    public class DocumentsState
    {
        private static readonly string[] DocumentDates = { DateTimeParser.DateTimeFormat, DateTimeParser.DateFormat, "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy", "o" };
        private static readonly string[] QueryDates = { "dd/MM/yyyy", "dd.MM.yyyy", "dd-MM-yyyy" };
        private static readonly string[] DateFields = { "Date", "DueDate", "AccountingDate", "SourceDocumentDate", "SourceProtocolDate", "PaymentDate", "ReversalAcompaningDocumentDate" };
        private static readonly JsonSerializer Plain = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        private int lastId;

        public List<StoredDocument> Documents { get; } = new List<StoredDocument>();
        public List<StoredDocument> Accountings { get; } = new List<StoredDocument>();

        public StoredDocument Add(List<StoredDocument> list, StoredDocument document)
        {
            document.Id = ++this.lastId;
            if (document.Document != null)
            {
                document.Document.Id = document.Id;
            }
            else
            {
                document.Accounting.Id = document.Id;
            }
            list.Add(document);
            return document;
        }

        /// <summary>
        /// A document's date as the client writes it (the service format or the old one).
        /// </summary>
        public static DateTime? ParseDate(string date) =>
            DateTime.TryParseExact(date, DocumentDates, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed) ? parsed : null;

        /// <summary>
        /// A query string's date, which the client writes as dd/MM/yyyy with its culture's separator.
        /// </summary>
        public static DateTime? ParseQueryDate(string date) =>
            DateTime.TryParseExact(date, QueryDates, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed) ? parsed : null;

        public static TransferDocument ToTransfer(StoredDocument stored)
        {
            var json = JObject.FromObject(stored.Full(), Plain);
            foreach (string field in DateFields.Where(f => json[f] != null))
            {
                json[field] = ParseDate((string)json[field]);
            }
            var document = json.ToObject<TransferDocument>(Plain);
            document.UploadDate = stored.UploadDate;
            return document;
        }

        public static ServiceDocument ToService(TransferDocument document)
        {
            var json = JObject.FromObject(document, Plain);
            foreach (string field in DateFields.Where(f => json[f] != null))
            {
                json[field] = DateTimeParser.ParseDateTimeToFormatedString(json[field].Value<DateTime>());
            }
            return json.ToObject<ServiceDocument>(Plain);
        }
    }
}
