// Part of the online-services stand-in: the TransferFiles API's charts of accounts (api/accounts, api/v2/accounts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Models.Documents;
using AccountsService = Telbebex.TransferFiles.Tools.Services.Accounts.V2.Accounts;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:64190")]
    [Route("api/accounts")]
    public class AccountsController : MemberController
    {
        public AccountsController(Store store) : base(store)
        {
        }

        private AccountsState Charts => this.store.Of<AccountsState>();

        [HttpPost("accounts")]
        [HttpPost("~/api/v2/accounts/accounts")]
        public IActionResult AddAccounts([FromBody] List<AccountDTO> accounts) => this.Change(company => this.Charts.Add(company.Id, accounts));

        [HttpPost("account")]
        [HttpPost("~/api/v2/accounts/account")]
        public IActionResult AddAccount([FromBody] AccountDTO account) => this.Change(company => this.Charts.Add(company.Id, new[] { account }));

        [HttpPost("replace-chart-of-accounts")]
        [HttpPost("~/api/v2/accounts/replace-chart-of-accounts")]
        public IActionResult Replace([FromBody] List<AccountDTO> accounts) => this.Change(company => this.Charts.Replace(company.Id, accounts));

        [HttpGet("get-accounts-count")]
        [HttpGet("~/api/v2/accounts/get-accounts-count")]
        public IActionResult Count(bool isEuro) => this.Answer(company => Ok(this.Charts.Chart(company.Id, isEuro).Count));

        /// <summary>
        /// The chart as the client's TransferData XML.
        /// </summary>
        [HttpGet("")]
        [HttpGet("~/api/v2/accounts")]
        public IActionResult All(bool isEuro) => this.Answer(company => this.Xml(AccountsService.Serialize(this.Charts.Chart(company.Id, isEuro))));

        /// <summary>
        /// Deletes the account whose URL-encoded number ends the path (read from the raw path, where "/" stays encoded).
        /// </summary>
        [HttpDelete("{number}")]
        [HttpDelete("~/api/v2/accounts/{number}")]
        public IActionResult Delete(bool isEuro)
        {
            string path = this.HttpContext.Features.Get<IHttpRequestFeature>().RawTarget.Split('?')[0];
            return this.Delete(WebUtility.UrlDecode(path.Split('/').Last()), isEuro, this.Query);
        }

        private IActionResult Delete(string number, bool isEuro, Func<string, string> value)
        {
            return this.Answer(company => this.Charts.Delete(company.Id, number, isEuro) ? Ok() : NotFound(), value);
        }

        private IActionResult Change(Action<StoredCompany> change)
        {
            return this.Answer(company =>
            {
                change(company);
                return Ok();
            });
        }

        private IActionResult Answer(Func<StoredCompany, IActionResult> answer, Func<string, string> value = null)
        {
            lock (this.store)
            {
                var company = this.Caller(value);
                return company == null ? NoMember() : answer(company);
            }
        }
    }
}
