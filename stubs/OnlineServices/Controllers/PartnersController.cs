// Part of the online-services stand-in: the TransferFiles API's partners (api/partners, api/v2/partners).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;
using Telbebex.TransferFiles.Tools.Models.Partners;
using PartnersService = Telbebex.TransferFiles.Tools.Services.Partners.V2.Partners;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:64190")]
    [Route("api/partners")]
    public class PartnersController : RecordsController<ServicePartner>
    {
        public PartnersController(Store store)
            : base(store, "partnerName", partner => partner.Name, PartnersService.Deserialize, PartnersService.Serialize, Stamp)
        {
        }

        private static void Stamp(Record<ServicePartner> record)
        {
            record.Item.Id = record.Id.ToString();
            record.Item.UploadedBy = record.UploadedBy;
        }

        protected override bool Matches(Record<ServicePartner> record, Func<string, string> value)
        {
            return base.Matches(record, value) && Contains(record.Item.PersonInCharge, value("personInChargeName"));
        }

        /// <summary>
        /// Adds the partners of a ServicePartnersDTO; its Email, CompanyId (CompanyEIK on api/v2) name the caller.
        /// </summary>
        [HttpPost("json")]
        [HttpPost("~/api/v2/partners/json")]
        public IActionResult AddJson([FromBody] JObject data)
        {
            var partners = data.ToObject<ServicePartnersDTO>();
            lock (this.store)
            {
                var company = this.Caller(Values(data));
                return company == null ? NoMember() : Ok(this.Add(company, partners.Email, partners.ServicePartners));
            }
        }

        [HttpGet("~/api/v2/partners/partnersWithFilter")]
        public IActionResult LightV2(int pageIndex = 0, int pageSize = 20, string orderBy = null) => this.Light(pageIndex, pageSize, orderBy);

        [HttpGet("~/api/v2/partners/importedPartnersForFilter")]
        public IActionResult ImportedV2() => this.Imported();

        [HttpDelete("~/api/v2/partners")]
        public IActionResult DeleteV2(int? id) => this.DeleteById(id);

        /// <summary>
        /// Marks the partner as downloaded by the program.
        /// </summary>
        [HttpPost("")]
        [HttpPost("~/api/v2/partners/downloaded")]
        public IActionResult Downloaded([FromForm] int id, [FromForm] string programId)
        {
            lock (this.store)
            {
                var record = this.Records.All.FirstOrDefault(r => r.Id == id);
                if (record == null || !this.store.Company(record.CompanyId).IsMember(Store.Credentials(this.Request).Email))
                {
                    return NotFound();
                }
                record.Item.DownloadedBy = (record.Item.DownloadedBy ?? new string[0]).Append(programId).Distinct().ToArray();
                return Ok();
            }
        }

        /// <summary>
        /// The partners that the caller uploaded.
        /// </summary>
        [HttpGet("partnersFromFilter")]
        [HttpGet("~/api/v2/partners/partnersFromFilter")]
        public IActionResult ByEmail()
        {
            string email = this.Query("email") ?? Store.Credentials(this.Request).Email;
            return this.List(r => string.Equals(r.UploadedBy, email, StringComparison.OrdinalIgnoreCase));
        }

        [HttpGet("getPartnerInfo")]
        [HttpGet("~/api/v2/partners/getPartnerInfo")]
        public IActionResult Info(int partnerId)
        {
            lock (this.store)
            {
                var company = this.Caller();
                var record = company == null ? null : this.Find(company, r => r.Id == partnerId).FirstOrDefault();
                return company == null ? NoMember() : record == null ? NotFound() : Ok(record.Item);
            }
        }

        /// <summary>
        /// The partners whose name, English or contact name, code, EIK, Bulstat, VAT number or e-mail holds partnerName.
        /// </summary>
        [HttpGet("withExetendedFilter")]
        public IActionResult Extended(string partnerName)
        {
            return this.List(r => new[] { r.Item.Name, r.Item.NameEnglish, r.Item.ContactName, r.Item.ContactNameEnglish, r.Item.Code,
                r.Item.EIK, r.Item.Bulstat, r.Item.VatNumber, r.Item.Email }.Any(text => Contains(text, partnerName)));
        }

        /// <summary>
        /// The partners that the program has not downloaded yet (of the product, when one is named), as XML or JSON.
        /// </summary>
        [HttpGet("byProgramIdFilter")]
        public IActionResult ByProgram(string format, string programId, string productIdentifitier, string partnerName)
        {
            Func<Record<ServicePartner>, bool> match = r => !(r.Item.DownloadedBy ?? new string[0]).Contains(programId)
                && (string.IsNullOrEmpty(productIdentifitier) || r.Item.ProductIdentifier == productIdentifitier) && Contains(r.Item.Name, partnerName);
            return string.Equals(format, "xml", StringComparison.OrdinalIgnoreCase) ? this.Download(this.Query, match) : this.List(match);
        }
    }
}
