// Part of the online-services stand-in: what the TransferFiles API's partners, goods and accounts share,
// the company of a request whose caller must be one of its members.
using System;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Telbebex.OnlineServices.Controllers
{
    public abstract class MemberController : ControllerBase
    {
        protected readonly Store store;

        protected MemberController(Store store)
        {
            this.store = store;
        }

        /// <summary>
        /// The caller's company, or null when the caller is no member of it (or sent a wrong password). The caller is
        /// the "email" value or the Authorization header; the company is the companyId / companyEIK value, the
        /// Company headers, or on api/v2 the EIK that companyEIK or companyId names. Call it with the store locked.
        /// </summary>
        protected StoredCompany Caller(Func<string, string> value = null)
        {
            value ??= this.Query;
            var credentials = Store.Credentials(this.Request);
            string email = value("email") ?? credentials.Email;
            var company = this.Request.Path.StartsWithSegments("/api/v2") ? this.store.Company(value("companyEIK") ?? value("companyId") ?? "")
                : int.TryParse(value("companyId"), out int id) ? this.store.Company(id) : this.store.Company(this.Request);
            bool passwordFits = credentials.Password == null || this.store.User(email)?.Password == credentials.Password;
            return company != null && passwordFits && company.IsMember(email) ? company : null;
        }

        protected string Query(string name) => this.Request.Query[name].FirstOrDefault();

        protected IActionResult NoMember() => Unauthorized("The caller is no member of this company");

        protected ContentResult Xml(string xml) => Content(xml, "text/xml; charset=utf-8");
    }
}
