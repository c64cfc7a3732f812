// Part of the online-services stand-in: the TransferFiles API's files allocation (api/filesAllocation): XML, JSON and Excel bundles.
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Models;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:64190")]
    [Route("api/filesAllocation")]
    public class FilesAllocationController : ControllerBase
    {
        private readonly Store store;

        public FilesAllocationController(Store store)
        {
            this.store = store;
        }

        [HttpPost("xml")]
        public async Task<IActionResult> AddXml() =>
            this.Add("xml", ReadData(await this.ReadBody(), body => (TransferData)new XmlSerializer(typeof(TransferData)).Deserialize(new StringReader(body))));

        /// <summary>
        /// The client sends its JSON labelled text/xml: the body is read as it is.
        /// </summary>
        [HttpPost("json")]
        public async Task<IActionResult> AddJson() => this.Add("json", ReadData(await this.ReadBody(), JsonConvert.DeserializeObject<TransferData>));

        [HttpPost("excel")]
        public IActionResult AddExcel(IFormFile file)
        {
            if (file == null || file.Length == 0)
            {
                return BadRequest("No file received");
            }
            using (var bytes = new MemoryStream())
            {
                file.CopyTo(bytes);
                return this.Add("excel", null, file.FileName, bytes.ToArray());
            }
        }

        private static TransferData ReadData(string body, Func<string, TransferData> read)
        {
            try
            {
                return string.IsNullOrWhiteSpace(body) ? null : read(body);
            }
            catch (Exception e) when (e is InvalidOperationException || e is JsonException)
            {
                return null;
            }
        }

        private async Task<string> ReadBody()
        {
            using (var reader = new StreamReader(Request.Body))
            {
                return await reader.ReadToEndAsync();
            }
        }

        /// <summary>
        /// Stores the bundle under the company of the CompanyId / CompanyEIK headers for its Basic user and answers the bundle's id.
        /// </summary>
        private IActionResult Add(string format, TransferData data, string fileName = null, byte[] file = null)
        {
            if (data == null && file == null)
            {
                return BadRequest("The bundle cannot be read");
            }
            string email = Store.Credentials(Request).Email;
            lock (this.store)
            {
                var company = this.store.Company(Request);
                if (company == null || !company.IsMember(email))
                {
                    return NotFound("Company not found for this user");
                }
                var bundles = this.store.Of<FilesAllocationState>().Bundles;
                bundles.Add(new FilesAllocationBundle { Id = bundles.Count + 1, CompanyId = company.Id, SenderEmail = email, Format = format, Data = data, FileName = fileName, File = file });
                return Ok(bundles.Count);
            }
        }
    }
}
