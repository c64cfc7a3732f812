// Part of the online-services stand-in: the TransferFiles API's accountings (api/accountings and the accounting
// calls under api/documents).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;
using Telbebex.TransferFiles.Tools.Services.Accountings;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:64190")]
    [Route("api/accountings")]
    public class AccountingsController : DocumentsControllerBase
    {
        public AccountingsController(Store store) : base(store)
        {
        }

        private List<StoredDocument> Stored => this.State.Accountings;

        [HttpPost("xml")]
        [HttpPost("~/api/documents/accountingXml")]
        public Task<IActionResult> AddXml() => this.AddXml(this.Stored, data => data.Accountings?.Select(a => new StoredDocument { Accounting = a }));

        [HttpPost("")]
        public IActionResult UpdateDownloadedBy([FromForm] int id, [FromForm] string programId) => this.MarkDownloaded(this.Stored, id, programId);

        [HttpPost("DTObyProgramIdFilter")]
        [HttpPost("~/api/documents/DTOAccbyProgramIdFilter")]
        public IActionResult NotDownloadedLight(GetDocumentsFilterDTO filter) => this.Light(filter, true);

        [HttpPost("allLightServiceAccountingsByFilter")]
        [HttpPost("~/api/documents/allLightServiceAccountingsByFilter")]
        public IActionResult AllLight(GetDocumentsFilterDTO filter) => this.Light(filter, false);

        /// <summary>
        /// The accountings by filter without their details.
        /// </summary>
        private IActionResult Light(GetDocumentsFilterDTO filter, bool notDownloaded) =>
            this.ForCompany(filter.Email, filter.CompanyId, filter.CompanyEIK, company =>
                Json(this.Of(this.Stored, company, DocumentFilter.Of(filter, notDownloaded)).Select(d => d.Accounting).Select(a => new AccountingDTO
                {
                    Id = a.Id, Number = a.Number, AccountingDate = a.AccountingDate, DueDate = a.DueDate, ViesMonth = a.ViesMonth, Term = a.Term,
                    Reference = a.Reference, OptionalReference = a.OptionalReference, Vies = a.Vies, Company = a.Company, Document = a.Document
                })));

        [HttpPost("~/api/documents/DownloadAccountingsJson")]
        public IActionResult DownloadByIds(DownloadDocumentsDTO download) =>
            this.ForCompany(download.Email, download.CompanyId, download.CompanyEIK, company => this.ByIds(this.Stored, company, download.Ids, download.ProgramId,
                found => IsXml(download.Format) ? Content(Accountings.Serialize(found.Select(d => d.Accounting).ToList()), "text/xml") : Json(found.Select(d => d.Accounting))));
    }
}
