// Part of the online-services stand-in: what the TransferFiles API's documents, transfer documents and accountings
// controllers share (the caller and company of a request, XML bodies, answers in the format the client asks for).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;
using Telbebex.TransferFiles.Tools.Services.Documents;

namespace Telbebex.OnlineServices.Controllers
{
    /// <summary>
    /// The body of the "except checked" calls (the client's ExpandoObject): a filter and the checked ids.
    /// </summary>
    public class ExceptChecked : GetDocumentsFilterDTO
    {
        public List<int> Ids { get; set; } = new List<int>();
        public bool IsNewDateFormat { get; set; }
    }

    public abstract class DocumentsControllerBase : ControllerBase
    {
        protected readonly Store store;

        protected DocumentsControllerBase(Store store)
        {
            this.store = store;
        }

        protected DocumentsState State => this.store.Of<DocumentsState>();

        /// <summary>
        /// The e-mail of the user that ForCompany accepted.
        /// </summary>
        protected string Caller { get; private set; }

        /// <summary>
        /// Runs the action, under the store's lock, on the company the request names (headers or query, else the body's id
        /// or EIK) for its user (the Basic header's, else the e-mail the call names); the error status when either is unknown.
        /// </summary>
        protected IActionResult ForCompany(string email, int companyId, string eik, Func<StoredCompany, IActionResult> action)
        {
            var (basic, password) = Store.Credentials(Request);
            lock (this.store)
            {
                var user = this.store.User(basic ?? email);
                var company = this.store.Company(Request) ?? (companyId > 0 ? this.store.Company(companyId) : eik == null ? null : this.store.Company(eik));
                if (user == null || password != null && password != user.Password)
                {
                    return Unauthorized();
                }
                this.Caller = user.Email;
                return company != null && company.IsMember(user.Email) ? action(company) : NotFound("Company not found for this user");
            }
        }

        protected IActionResult ForCompany(string email, Func<StoredCompany, IActionResult> action) => this.ForCompany(email, 0, null, action);

        protected IEnumerable<StoredDocument> Of(List<StoredDocument> list, StoredCompany company, DocumentFilter filter = null) =>
            list.Where(d => d.CompanyId == company.Id && (filter == null || filter.Matches(d, company.Bulstat)));

        /// <summary>
        /// Stores what the XML body (the client's TransferData) holds for the company the request names.
        /// </summary>
        protected async Task<IActionResult> AddXml(List<StoredDocument> list, Func<TransferData, IEnumerable<StoredDocument>> read)
        {
            string body = await new StreamReader(Request.Body).ReadToEndAsync();
            IEnumerable<StoredDocument> documents;
            try
            {
                documents = read((TransferData)new XmlSerializer(typeof(TransferData)).Deserialize(new StringReader(body)));
            }
            catch (InvalidOperationException)
            {
                documents = null;
            }
            return this.ForCompany(null, company => documents == null ? BadRequest("No documents in the body") : this.Added(list, company, documents));
        }

        /// <summary>
        /// Stores the documents for the company as uploaded by the caller and answers their ids.
        /// </summary>
        protected IActionResult Added(List<StoredDocument> list, StoredCompany company, IEnumerable<StoredDocument> documents, int program = 0)
        {
            var ids = documents.Select(d =>
            {
                d.CompanyId = company.Id;
                d.UploadedBy = this.Caller;
                d.SenderProgram = program;
                if (d.Document != null)
                {
                    d.Document.UploadedBy = this.Caller;
                }
                return this.State.Add(list, d).Id;
            }).ToList();
            return Json(ids);
        }

        /// <summary>
        /// The company's documents with these ids, all of them or NotFound; a download by a program marks them downloaded by it.
        /// </summary>
        protected IActionResult ByIds(List<StoredDocument> list, StoredCompany company, List<int> ids, int programId, Func<List<StoredDocument>, IActionResult> answer)
        {
            var found = Of(list, company).Where(d => ids.Contains(d.Id)).ToList();
            return found.Count < ids.Distinct().Count() ? NotFound("Document not found") : this.Downloaded(found, programId, answer);
        }

        protected IActionResult Downloaded(List<StoredDocument> found, int programId, Func<List<StoredDocument>, IActionResult> answer)
        {
            if (programId > 0)
            {
                found.ForEach(d => d.DownloadedBy.Add(programId.ToString()));
            }
            return answer(found);
        }

        /// <summary>
        /// Marks the document (of a company of the caller) as downloaded by the program.
        /// </summary>
        protected IActionResult MarkDownloaded(List<StoredDocument> list, int id, string programId)
        {
            string email = Store.Credentials(Request).Email;
            lock (this.store)
            {
                if (this.store.User(email) == null)
                {
                    return Unauthorized();
                }
                var document = list.FirstOrDefault(d => d.Id == id && this.store.Company(d.CompanyId)?.IsMember(email) == true);
                if (document == null)
                {
                    return NotFound("Document not found");
                }
                document.DownloadedBy.Add(programId);
                return Ok();
            }
        }

        protected static bool IsXml(string format) => string.Equals(format, "xml", StringComparison.OrdinalIgnoreCase);

        protected IActionResult Xml(IEnumerable<StoredDocument> found) =>
            Content(Documents.Serialize(found.Select(d => (ServiceDocument)d.Full()).ToList()), "text/xml");

        protected IActionResult Json(object value) => Content(JsonConvert.SerializeObject(value), "application/json");
    }
}
