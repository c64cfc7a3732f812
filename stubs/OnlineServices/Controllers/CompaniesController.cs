// Part of the online-services stand-in: the Bundle API's companies (api/companies).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Users;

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

        [HttpGet("{email}")]
        public IActionResult GetCompaniesByEmail(string email) => this.CompaniesOf(email, c => true);

        [HttpGet("GetCompaniesByEmailAndRole")]
        public IActionResult GetCompaniesByEmailAndRole(string email, string role, string ownerEmail) =>
            this.CompaniesOf(email, c => c.Members[email].Roles.Contains(role, StringComparer.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(ownerEmail) || string.Equals(c.Owner, ownerEmail, StringComparison.OrdinalIgnoreCase)));

        [HttpGet("getCompanyEmails")]
        public IActionResult GetCompanyEmails(string email, string companyEIK)
        {
            lock (this.store)
            {
                var company = this.store.Company(companyEIK);
                return company != null && company.IsMember(email)
                    ? Ok(company.Members.Where(m => m.Value.Status == UserStatus.Approved).Select(m => m.Key).ToList())
                    : NotFound("Company not found for this user");
            }
        }

        [HttpGet("getCompanyById")]
        public IActionResult GetCompanyById(int companyId)
        {
            lock (this.store)
            {
                var company = this.store.Company(companyId);
                return company == null ? NotFound("Company not found") : Ok(company);
            }
        }

        [HttpGet("getCompanyUsers")]
        public IActionResult GetCompanyUsers() => this.Manage(false, (company, email) => Ok(company.Members.Select(m => new CompanyUserDTO(
            m.Key, this.store.User(m.Key)?.FirstName, this.store.User(m.Key)?.LastName, company.Bulstat, m.Value.Status, m.Value.Roles)).ToList()));

        /// <summary>
        /// The Basic user asks to join the company; the company's user named by CompanyUserEmail gets the request.
        /// </summary>
        [HttpPost("JoinCompanyRequest")]
        public IActionResult JoinCompanyRequest()
        {
            string email = Store.Credentials(Request).Email;
            string to = Store.Decode(Request.Headers["CompanyUserEmail"]);
            lock (this.store)
            {
                var company = this.store.Company(Request);
                if (company == null || this.store.User(email) == null || !company.IsMember(to))
                {
                    return NotFound("Company or user not found");
                }
                return this.AskToJoin(company, email, to);
            }
        }

        [HttpPost("SendJoinCompanyRequest")]
        public IActionResult SendJoinCompanyRequest()
        {
            string user = Store.Decode(Request.Headers["UserToJoin"]);
            return this.Manage(true, (company, email) => this.store.User(user) == null ? NotFound("User not found") : this.AskToJoin(company, user, user));
        }

        [HttpPost("CancelJoinCompanyRequest")]
        public IActionResult CancelJoinCompanyRequest() => this.Manage(true, (company, email) =>
            this.Member(company, Store.Decode(Request.Headers["UserToCancel"]), UserStatus.Pending, (user, member) => company.Members.Remove(user)));

        [HttpPost("ApproveEmployeeForCompany")]
        public IActionResult ApproveEmployeeForCompany(string employeeEmail) => this.Manage(true, (company, email) =>
            this.Member(company, employeeEmail, UserStatus.Pending, (user, member) =>
            {
                member.Status = UserStatus.Approved;
                member.Roles.Add("User");
            }));

        [HttpPost("DeleteEmployeeFromCompany")]
        public IActionResult DeleteEmployeeFromCompany(string employeeEmail) => this.Manage(true, (company, email) =>
            this.Member(company, employeeEmail, null, (user, member) => company.Members.Remove(user)));

        [HttpGet("leaveCompany")]
        public IActionResult LeaveCompany(string email, string companyEIK)
        {
            lock (this.store)
            {
                var company = this.store.Company(companyEIK);
                return company == null ? NotFound("Company not found") : this.Member(company, email, UserStatus.Approved, (user, member) => company.Members.Remove(user));
            }
        }

        [HttpGet("checkifCompanyExistsForUser")]
        public IActionResult CheckifCompanyExistsForUser(string email, string companyEIK) => this.Check(companyEIK, c => c.IsMember(email));

        [HttpGet("checkifCompanyExistsForOtherUser")]
        public IActionResult CheckifCompanyExistsForOtherUser(string email, string companyEIK) =>
            this.Check(companyEIK, c => !string.Equals(c.Owner, email, StringComparison.OrdinalIgnoreCase));

        [HttpGet("isUserCompanyAdmin")]
        public IActionResult IsUserCompanyAdmin(string email, string companyEIK) => this.Check(companyEIK, c => IsAdmin(c, email));

        [HttpGet("isUserCompanyOwner")]
        public IActionResult IsUserCompanyOwner(string email, string companyEIK) =>
            this.Check(companyEIK, c => string.Equals(c.Owner, email, StringComparison.OrdinalIgnoreCase));

        private static bool IsAdmin(StoredCompany company, string email) => company.IsMember(email) && company.Members[email].Roles.Contains("Admin");

        private IActionResult CompaniesOf(string email, Func<StoredCompany, bool> filter)
        {
            lock (this.store)
            {
                return this.store.User(email) == null ? NotFound("User not found") : Ok(this.store.Companies.Where(c => c.IsMember(email) && filter(c)).ToList());
            }
        }

        private IActionResult Check(string companyEIK, Func<StoredCompany, bool> test)
        {
            lock (this.store)
            {
                var company = this.store.Company(companyEIK);
                return company != null && test(company) ? Ok() : NotFound();
            }
        }

        /// <summary>
        /// Runs the action on the company of the CompanyEIK header for the Basic user, who must be its member (its admin when asked).
        /// </summary>
        private IActionResult Manage(bool admin, Func<StoredCompany, string, IActionResult> action)
        {
            string email = Store.Credentials(Request).Email;
            lock (this.store)
            {
                var company = this.store.Company(Request);
                if (company == null || this.store.User(email) == null)
                {
                    return NotFound("Company or user not found");
                }
                return (admin ? IsAdmin(company, email) : company.IsMember(email)) ? action(company, email) : StatusCode(403);
            }
        }

        /// <summary>
        /// A pending membership of the user, with an e-mail about it queued to the notified user.
        /// </summary>
        private IActionResult AskToJoin(StoredCompany company, string user, string notified)
        {
            if (company.Members.ContainsKey(user))
            {
                return Conflict("The user is already a member or asked to join");
            }
            company.Members[user] = new StoredMember { Status = UserStatus.Pending };
            this.store.User(notified).QueuedEmails.Add("Join request: " + user + " / " + company.Bulstat);
            return Ok();
        }

        /// <summary>
        /// Acts on the company's member (not its owner) with the given status (any when null).
        /// </summary>
        private IActionResult Member(StoredCompany company, string user, UserStatus? status, Action<string, StoredMember> action)
        {
            if (user == null || !company.Members.TryGetValue(user, out var member) || (status != null && member.Status != status))
            {
                return NotFound("User not found in this company");
            }
            if (string.Equals(company.Owner, user, StringComparison.OrdinalIgnoreCase))
            {
                return BadRequest("The owner cannot leave or be removed");
            }
            action(user, member);
            return Ok();
        }
    }
}
