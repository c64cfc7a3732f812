// Part of the online-services stand-in: the Bundle API's companies (api/companies).
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:52242")]
    [Route("api/companies")]
    public class CompaniesController : ControllerBase
    {
        private readonly Store store;

        public CompaniesController(Store store)
        {
            this.store = store;
        }

        [HttpPost("AddCompaniesByEiks")]
        public IActionResult AddCompaniesByEiks(List<string> eiks)
        {
            string email = Store.Credentials(Request).Email;
            lock (this.store)
            {
                if (this.store.User(email) == null)
                {
                    return Unauthorized();
                }
                var added = eiks.Where(eik => this.store.Company(eik) == null).Select(eik => this.store.AddCompany(eik, "", email)).ToList();
                return Ok(added.Select(c => new { c.Id, c.Bulstat, c.Name }));
            }
        }

        [HttpPost("AddCompanyIfNotExist")]
        public IActionResult AddCompanyIfNotExist()
        {
            string email = Store.Credentials(Request).Email;
            string eik = Store.Decode(Request.Headers["CompanyEIK"]);
            lock (this.store)
            {
                if (this.store.User(email) == null || eik == null)
                {
                    return this.store.User(email) == null ? Unauthorized() : BadRequest();
                }
                var company = this.store.Company(eik) ?? this.store.AddCompany(eik, Store.Decode(Request.Headers["CompanyName"]) ?? "", email);
                return Ok(company.Id);
            }
        }

        [HttpGet("GetCompanyId")]
        public IActionResult GetCompanyId(string email, string companyEIK)
        {
            lock (this.store)
            {
                var company = this.store.Company(companyEIK);
                return company != null && company.IsMember(email) ? Content(company.Id.ToString()) : NotFound("Company not found for this user");
            }
        }
    }
}
