// Part of the online-services stand-in: the TransferFiles API's service documents (api/documents).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:64190")]
    [Route("api/documents")]
    public class DocumentsController : DocumentsControllerBase
    {
        public DocumentsController(Store store) : base(store)
        {
        }

        private List<StoredDocument> Stored => this.State.Documents;

        [HttpPost("xml")]
        public Task<IActionResult> AddXml() => this.AddXml(this.Stored, data => data.ServiceDocuments?.Select(d => new StoredDocument { Document = d }));

        [HttpPost("json")]
        public IActionResult AddJson(ServiceDocumentsDTO documents) =>
            this.ForCompany(documents.Email, documents.CompanyId, documents.CompanyEIK, company =>
                this.Added(this.Stored, company, documents.ServiceDocuments.Select(d => new StoredDocument { Document = d }), documents.ProgramId));

        [HttpPost("")]
        public IActionResult UpdateDownloadedBy([FromForm] int id, [FromForm] string programId) => this.MarkDownloaded(this.Stored, id, programId);

        [HttpPost("DTObyProgramIdFilter")]
        public IActionResult NotDownloadedLight(GetDocumentsFilterDTO filter) => this.Light(filter, true);

        [HttpPost("allLightServiceDocumentsByFilter")]
        public IActionResult AllLight(GetDocumentsFilterDTO filter) => this.Light(filter, false);

        private IActionResult Light(GetDocumentsFilterDTO filter, bool notDownloaded) =>
            this.ForCompany(filter.Email, filter.CompanyId, filter.CompanyEIK, company =>
                Json(this.Of(this.Stored, company, DocumentFilter.Of(filter, notDownloaded)).Select(d => d.Light(company.Bulstat))));

        /// <summary>
        /// Full documents by filter in XML (byProgramIdFilter leaves out those the program downloaded).
        /// </summary>
        [HttpGet("byProgramIdFilter")]
        [HttpGet("withExetendedFilter")]
        public IActionResult ByFilter(string email, string format, string programId, string productIdentifier, string partnerName,
            string fromDate, string toDate, string fromNumber, string toNumber, long documentTypes) =>
            this.ForCompany(email, company =>
            {
                var filter = new DocumentFilter
                {
                    PartnerName = partnerName, From = DocumentsState.ParseQueryDate(fromDate), To = DocumentsState.ParseQueryDate(toDate),
                    FromNumber = fromNumber, ToNumber = toNumber, Types = documentTypes, ProductIdentifier = productIdentifier, NotDownloadedBy = programId
                };
                return this.Answer(this.Of(this.Stored, company, filter), format ?? "xml", false);
            });

        /// <summary>
        /// A page of light documents by filter, ordered by the named field.
        /// </summary>
        [HttpGet("fromService")]
        public IActionResult FromService(string email, int pageIndex, int pageSize, string fromDate, string toDate, string fromNumber, string toNumber,
            string partnerName, string employees, string documentTypes, string orderBy, string filterDate)
        {
            var order = typeof(ServiceDocumentsLightDTO).GetProperty(orderBy ?? "Number", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (order == null)
            {
                return BadRequest("Unknown field " + orderBy);
            }
            return this.ForCompany(email, company =>
            {
                var filter = new DocumentFilter
                {
                    PartnerName = partnerName, From = DocumentsState.ParseQueryDate(fromDate), To = DocumentsState.ParseQueryDate(toDate),
                    FromNumber = fromNumber, ToNumber = toNumber, ByUploadDate = filterDate == "UploadDate",
                    TypeNames = string.IsNullOrEmpty(documentTypes) ? null : documentTypes.Split(',', StringSplitOptions.TrimEntries),
                    Employees = string.IsNullOrEmpty(employees) ? null : employees.Split(',', StringSplitOptions.TrimEntries)
                };
                var comparer = Comparer<object>.Create((x, y) => x is string left && y is string right
                    ? DocumentFilter.CompareNumbers(left, right) : Comparer<object>.Default.Compare(x, y));
                return Json(this.Of(this.Stored, company, filter).Select(d => d.Light(company.Bulstat)).OrderBy(order.GetValue, comparer)
                    .Skip(pageIndex * pageSize).Take(pageSize));
            });
        }

        [HttpGet("delete")]
        public IActionResult DeleteById(string email, int id) =>
            this.ForCompany(email, company =>
                this.Of(this.Stored, company).Any(d => d.Id == id) ? this.Deleted(d => d.Id == id) : NotFound("Document not found"));

        [HttpDelete("DeleteDocuments")]
        public IActionResult DeleteByIds(List<int> ids) =>
            this.ForCompany(null, company => this.ByIds(this.Stored, company, ids, 0, found => this.Deleted(found.Contains)));

        [HttpDelete("DeleteExceptChecked")]
        public IActionResult DeleteExcept(ExceptChecked data) =>
            this.ForCompany(data.Email, data.CompanyId, data.CompanyEIK, company => this.Deleted(this.Except(company, data).Contains));

        private IActionResult Deleted(Predicate<StoredDocument> which) => Json(this.Stored.RemoveAll(which));

        /// <summary>
        /// The company's documents that match the filter, except the checked ones.
        /// </summary>
        private List<StoredDocument> Except(StoredCompany company, ExceptChecked data) =>
            this.Of(this.Stored, company, DocumentFilter.Of(data, false)).Where(d => !data.Ids.Contains(d.Id)).ToList();

        [HttpPost("DownloadDocumentsJson")]
        [HttpPost("DownloadDocumentsJsonFromSendera")]
        public IActionResult DownloadByIds(DownloadDocumentsDTO download) =>
            this.ForCompany(download.Email, download.CompanyId, download.CompanyEIK, company =>
                this.ByIds(this.Stored, company, download.Ids, download.ProgramId, found => this.Answer(found, download.Format, download.IsNewDateFormat)));

        [HttpPost("DownloadDocumentsExceptChecked")]
        public IActionResult DownloadExcept(ExceptChecked data) =>
            this.ForCompany(data.Email, data.CompanyId, data.CompanyEIK, company =>
                this.Downloaded(this.Except(company, data), data.ProgramId, found => this.Answer(found, data.Format, data.IsNewDateFormat)));

        /// <summary>
        /// Full documents in XML (TransferData) or JSON; their dates in the service format when newDates, else as stored.
        /// </summary>
        private IActionResult Answer(IEnumerable<StoredDocument> found, string format, bool newDates)
        {
            var documents = found.ToList();
            foreach (var document in documents.Select(d => d.Document).Where(d => newDates && DocumentsState.ParseDate(d.Date) != null))
            {
                document.Date = DateTimeParser.ParseDateTimeToFormatedString(DocumentsState.ParseDate(document.Date).Value);
            }
            return IsXml(format) ? this.Xml(documents) : Json(documents.Select(d => d.Full()));
        }

        [HttpGet("getDocumentInfo")]
        public IActionResult Info(string email, int documentId) =>
            this.ForCompany(email, company =>
            {
                var document = this.Of(this.Stored, company).FirstOrDefault(d => d.Id == documentId);
                return document == null ? NotFound("Document not found") : Json(document.Light(company.Bulstat));
            });

        [HttpGet("DocumentsMaxNumber")]
        public IActionResult MaxNumber(string email) => this.Number(email, true);

        [HttpGet("DocumentsMinNumber")]
        public IActionResult MinNumber(string email) => this.Number(email, false);

        private IActionResult Number(string email, bool max) =>
            this.ForCompany(email, company =>
            {
                var numbers = this.Of(this.Stored, company).Select(d => long.TryParse(d.Number, out long n) ? n : (long?)null).Where(n => n != null).ToList();
                return Content(((max ? numbers.Max() : numbers.Min()) ?? 0).ToString());
            });

        [HttpGet("getDocumentTypes")]
        public IActionResult DocumentTypes()
        {
            lock (this.store)
            {
                return Json(this.Stored.Select(d => d.Type).Where(t => t != null).Distinct().OrderBy(t => t, Comparer<string>.Create(DocumentFilter.CompareNumbers)));
            }
        }

        /// <summary>
        /// The document type of the documents stored with this identifier.
        /// </summary>
        [HttpGet("getDocumentTypeIdentifier")]
        public IActionResult DocumentTypeIdentifier(string identifier)
        {
            lock (this.store)
            {
                var document = this.Stored.FirstOrDefault(d => identifier != null && d.Document.Identifier == identifier);
                return document == null ? NotFound("Identifier not found") : Content(document.Type);
            }
        }

        /// <summary>
        /// How many documents each company uploaded in the period.
        /// </summary>
        [HttpGet("getDocumentInfoReport")]
        public IActionResult Report(string fromDate, string toDate)
        {
            var filter = new DocumentFilter { From = DocumentsState.ParseQueryDate(fromDate), To = DocumentsState.ParseQueryDate(toDate), ByUploadDate = true };
            lock (this.store)
            {
                return Json(this.Stored.Where(d => filter.Matches(d, null)).GroupBy(d => this.store.Company(d.CompanyId))
                    .Where(g => g.Key != null).Select(g => new { CompanyId = g.Key.Id, CompanyEIK = g.Key.Bulstat, CompanyName = g.Key.Name, DocumentsCount = g.Count() }));
            }
        }

        [HttpGet("getDocumentsCount")]
        public IActionResult Count()
        {
            lock (this.store)
            {
                return Content(this.Stored.Count.ToString());
            }
        }

        [HttpPost("updateMainDocId")]
        public IActionResult UpdateMainDocumentId(int serviceDocumentId, int mainDocumentId)
        {
            lock (this.store)
            {
                var document = this.Stored.FirstOrDefault(d => d.Id == serviceDocumentId);
                if (document == null)
                {
                    return NotFound("Document not found");
                }
                document.Document.MainDocumentId = mainDocumentId.ToString();
                return Ok();
            }
        }
    }
}
