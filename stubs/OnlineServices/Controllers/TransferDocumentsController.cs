// Part of the online-services stand-in: the TransferFiles API's transfer documents, old (api/transferdocuments,
// api/v1/transferdocuments) and V2 (api/v2/transferdocuments): the service documents seen as TransferDocument JSON.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:64190")]
    public class TransferDocumentsController : DocumentsControllerBase
    {
        public TransferDocumentsController(Store store) : base(store)
        {
        }

        private List<StoredDocument> Stored => this.State.Documents;

        [HttpPost("~/api/transferdocuments/documents")]
        [HttpPost("~/api/v2/transferdocuments/documents")]
        public IActionResult AddDocuments(List<TransferDocument> documents) =>
            this.ForCompany(null, company =>
                this.Added(this.Stored, company, documents.Select(d => new StoredDocument { Document = DocumentsState.ToService(d) })));

        [HttpPost("~/api/transferdocuments/document")]
        [HttpPost("~/api/v2/transferdocuments/document")]
        public IActionResult AddDocument(TransferDocument document) => this.AddDocuments(new List<TransferDocument> { document });

        [HttpPost("~/api/transferdocuments/lightdocuments")]
        [HttpPost("~/api/v2/transferdocuments/lightdocuments")]
        public IActionResult NotDownloadedLight(TransferDocumentsFilter filter) => this.Filtered(filter, true, true);

        [HttpPost("~/api/transferdocuments/alllightdocuments")]
        [HttpPost("~/api/v2/transferdocuments/allLightServiceDocumentsByFilter")]
        public IActionResult AllLight(TransferDocumentsFilter filter) => this.Filtered(filter, false, true);

        [HttpPost("~/api/transferdocuments/alldocuments")]
        [HttpPost("~/api/v2/transferdocuments/alldocuments")]
        public IActionResult All(TransferDocumentsFilter filter) => this.Filtered(filter, false, false);

        private IActionResult Filtered(TransferDocumentsFilter filter, bool notDownloaded, bool light) =>
            this.ForCompany(filter.Email, filter.CompanyId, filter.CompanyEIK, company =>
            {
                var found = this.Of(this.Stored, company, DocumentFilter.Of(filter, notDownloaded)).ToList();
                return light ? Json(found.Select(d => new TransferLightDocument { Id = d.Id.ToString(), DocumentType = d.Type, Number = d.Number, Date = d.Date }))
                    : this.Answer(found, filter.Format);
            });

        [HttpPost("~/api/v1/transferdocuments/documentsbyids")]
        [HttpPost("~/api/v2/transferdocuments/documentsbyids")]
        public IActionResult DocumentsByIds(DownloadDocumentsDTO download) =>
            this.ForCompany(download.Email, download.CompanyId, download.CompanyEIK, company =>
                this.ByIds(this.Stored, company, download.Ids, download.ProgramId, found => this.Answer(found, download.Format)));

        /// <summary>
        /// Ids of the documents sent by the sender program (-1: any) that the downloading program (-1: any program) has not downloaded.
        /// </summary>
        [HttpGet("~/api/transferdocuments/getNotDownloadedDocIds")]
        [HttpGet("~/api/v2/transferdocuments/getNotDownloadedDocIds")]
        public IActionResult NotDownloadedIds(string email, int senderProgramType, int downloadedProgramType) =>
            this.ForCompany(email, company => Json(this.Of(this.Stored, company)
                .Where(d => (senderProgramType == -1 || d.SenderProgram == senderProgramType)
                    && (downloadedProgramType == -1 ? d.DownloadedBy.Count == 0 : !d.DownloadedBy.Contains(downloadedProgramType.ToString())))
                .Select(d => d.Id)));

        private IActionResult Answer(List<StoredDocument> found, string format) =>
            IsXml(format) ? this.Xml(found) : Json(found.Select(DocumentsState.ToTransfer));
    }
}
