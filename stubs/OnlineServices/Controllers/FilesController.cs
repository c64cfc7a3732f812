// Part of the online-services stand-in: the DocumentsExchange API's uploaded files (api/files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Helpers;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:44321")]
    [Route("api/files")]
    public class FilesController : ControllerBase
    {
        private readonly Store store;

        public FilesController(Store store)
        {
            this.store = store;
        }

        private FilesState Files => this.store.Of<FilesState>();

        [HttpGet("getAllFilesAsync")]
        [HttpGet("getAllFiles")]
        public IActionResult GetAllFiles(string email, int companyId)
        {
            lock (this.store)
            {
                return this.store.Company(companyId)?.IsMember(email) == true ? Ok(this.Files.OfCompany(companyId)) : NotFound("Company not found for this user");
            }
        }

        [HttpGet("getFileById")]
        public IActionResult GetFileById(string email, int id)
        {
            lock (this.store)
            {
                var file = this.Files.File(id);
                return file != null && this.store.Company(file.CompanyId)?.IsMember(email) == true ? Ok(file) : NotFound("File not found");
            }
        }

        /// <summary>
        /// Stores the file under its company for the Basic user and answers the file's id.
        /// </summary>
        [HttpPost("file")]
        public IActionResult AddFile(StoredFile file)
        {
            string email = Store.Credentials(Request).Email;
            lock (this.store)
            {
                if (this.store.Company(file.CompanyId)?.IsMember(email) != true)
                {
                    return NotFound("Company not found for this user");
                }
                if (file.DataFiles == null || file.DataFiles.Length == 0 || string.IsNullOrEmpty(file.FileName))
                {
                    return BadRequest("The file has no name or no data");
                }
                file.SenderEmail = email;
                file.Status = FilesStatusTypes.Current;
                return Ok(this.Files.Add(file).Id);
            }
        }

        [HttpGet("getCompaniesFilesNames")]
        public IActionResult GetCompaniesFilesNames(string email, [FromQuery] List<int> companyIds)
        {
            lock (this.store)
            {
                if (companyIds.Count == 0 || companyIds.Any(id => this.store.Company(id)?.IsMember(email) != true))
                {
                    return NotFound("Company not found for this user");
                }
                return Ok(companyIds.Distinct().ToDictionary(id => id, id => this.Files.OfCompany(id).Select(f => f.FileName).ToList()));
            }
        }

        [HttpPost("updateFileStatus")]
        public IActionResult UpdateFileStatus(FileStatusUpdate update)
        {
            string email = Store.Credentials(Request).Email;
            lock (this.store)
            {
                var file = this.Files.File(update.FileId);
                if (file == null || file.CompanyId != update.CompanyId || this.store.Company(file.CompanyId)?.IsMember(email) != true)
                {
                    return NotFound("File not found");
                }
                file.Status = update.FileStatus;
                return Ok();
            }
        }

        /// <summary>
        /// Files uploaded per company in the period (dates as dd/MM/yyyy, inclusive).
        /// </summary>
        [HttpGet("getUploadedFilesInfoReport")]
        public IActionResult GetUploadedFilesInfoReport(string fromDate, string toDate)
        {
            if (!TryParseDate(fromDate, out DateTime from) || !TryParseDate(toDate, out DateTime to))
            {
                return BadRequest("Dates are expected as dd/MM/yyyy");
            }
            lock (this.store)
            {
                return Ok(this.Files.Files.Where(f => f.UploadDate.Date >= from && f.UploadDate.Date <= to).GroupBy(f => f.CompanyId)
                    .Select(g => new { CompanyId = g.Key, this.store.Company(g.Key)?.Bulstat, this.store.Company(g.Key)?.Name, FilesCount = g.Count(), Size = g.Sum(f => (long)(f.DataFiles?.Length ?? 0)) })
                    .ToList());
            }
        }

        [HttpGet("getFilesCount")]
        public IActionResult GetFilesCount()
        {
            lock (this.store)
            {
                return Ok(this.Files.Files.Count);
            }
        }

        /// <summary>
        /// Reads dd/MM/yyyy whichever date separator the client's culture wrote.
        /// </summary>
        private static bool TryParseDate(string value, out DateTime date) =>
            DateTime.TryParseExact(value?.Replace('.', '/').Replace('-', '/'), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }
}
