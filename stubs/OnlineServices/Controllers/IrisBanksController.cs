// Part of the online-services stand-in: the Iris API's bank accounts (api/v1/bankAccounts), over https. Banks,
// balances and transactions come from IrisBanks.json; consents register the IBANs of a user and company.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Models.Iris;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:44397")]
    [Route("api/v1/bankAccounts")]
    public class IrisBanksController : ControllerBase
    {
        private readonly Store store;

        public IrisBanksController(Store store)
        {
            this.store = store;
        }

        private IrisState Iris => this.store.Of<IrisState>();

        [HttpGet("banks")]
        public IActionResult Banks(string bulstat, string country)
        {
            return this.ForCompany(bulstat, email => Ok(this.Iris.Data.Banks.Where(b => string.IsNullOrEmpty(country) || b.Country == country).ToList()));
        }

        /// <summary>
        /// Registers the IBAN sent (or, for a bank that wants none, every account the consent reaches at the bank).
        /// </summary>
        [HttpPost("consent")]
        public IActionResult Consent(BankAccountConsentRequestDTO request)
        {
            return this.ForCompany(request.Bulstat, email =>
            {
                var bank = this.Iris.Data.Banks.FirstOrDefault(b => b.BankHash == request.BankHash);
                if (bank == null || (bank.ConsentRequiresIban && string.IsNullOrEmpty(request.IBAN)))
                {
                    return bank == null ? NotFound("Bank not found") : BadRequest("The bank requires an IBAN");
                }
                var accounts = this.Iris.Data.Accounts.Where(a => a.BankHash == bank.BankHash && (string.IsNullOrEmpty(request.IBAN) || a.Iban == request.IBAN)).ToList();
                return accounts.Count == 0 ? NotFound("IBAN not found at the bank")
                    : Ok(accounts.Select(a => Account(this.Iris.Consent(email, request.Bulstat, bank, a))).ToList());
            });
        }

        [HttpGet("ibans")]
        public IActionResult Ibans(string bulstat)
        {
            return this.ForCompany(bulstat, email => Ok(this.Iris.Of(email, bulstat).Select(Account).ToList()));
        }

        [HttpDelete("iban")]
        public IActionResult DeleteIban(int ibanId, string bulstat)
        {
            return this.ForCompany(bulstat, email => this.Iris.Consents.Remove(this.Iris.Of(email, bulstat).FirstOrDefault(c => c.Id == ibanId)) ? Ok() : NotFound("IBAN not consented"));
        }

        [HttpDelete("pendingIban")]
        public IActionResult DeletePendingIban(string iban, string bulstat)
        {
            return this.ForCompany(bulstat, email => this.Iris.Consents.Remove(this.Iris.Of(email, bulstat).FirstOrDefault(c => c.Pending && c.Account.Iban == iban)) ? Ok() : NotFound("No pending IBAN"));
        }

        [HttpGet("balance")]
        public IActionResult Balance(string ibanId, string bulstat)
        {
            return this.ForConsent(ibanId, bulstat, consent => Ok(consent.Account.Balances));
        }

        [HttpGet("transactions")]
        public IActionResult Transactions(string ibanId, string bulstat, DateTime? dateFrom, DateTime? dateTo)
        {
            return this.ForConsent(ibanId, bulstat, consent => Ok(Booked(consent, dateFrom, dateTo).Select(t => new AccountTransactionDTO
            {
                TransactionId = t.TransactionId,
                IBAN = consent.Account.Iban,
                Currency = t.TransactionAmount.Currency,
                Amount = Signed(t),
                Description = t.RemittanceInformationUnstructured,
                OtherSide = t.CreditDebitIndicator == "DBIT" ? t.CreditorName : t.DebtorName,
                Date = t.BookingDate
            }).ToList()));
        }

        [HttpGet("obb-transactions")]
        public IActionResult ObbTransactions(string ibanId, string bulstat, DateTime? dateFrom, DateTime? dateTo)
        {
            return this.ForConsent(ibanId, bulstat, consent =>
            {
                var transactions = Booked(consent, dateFrom, dateTo).ToList();
                return Ok(new TransactionsDTO
                {
                    Transactions = transactions,
                    Balances = consent.Account.Balances.Select(b => new BalanceDTO { Amount = b.Amount, Currency = b.Currency }).ToList(),
                    CategorySums = transactions.GroupBy(t => t.Category?.Code).Select(g => new CategorySumDTO
                    {
                        Code = g.Key,
                        CategoryName = g.First().Category?.Name,
                        Currency = g.First().TransactionAmount.Currency,
                        Sum = g.Sum(Signed)
                    }).ToList()
                });
            });
        }

        /// <summary>
        /// The answer for the caller (Basic e-mail:password of a registered user) in a company of theirs, under the store's lock.
        /// </summary>
        private IActionResult ForCompany(string bulstat, Func<string, IActionResult> answer)
        {
            lock (this.store)
            {
                var user = IrisState.Caller(this.store, Request);
                var company = bulstat == null ? null : this.store.Company(bulstat);
                if (user == null)
                {
                    return Unauthorized();
                }
                return company != null && company.IsMember(user.Email) ? answer(user.Email) : NotFound("Company not found for this user");
            }
        }

        private IActionResult ForConsent(string ibanId, string bulstat, Func<IrisConsent, IActionResult> answer)
        {
            return this.ForCompany(bulstat, email =>
            {
                var consent = this.Iris.Of(email, bulstat).FirstOrDefault(c => c.Id.ToString() == ibanId);
                return consent == null ? NotFound("IBAN not consented") : consent.Pending ? StatusCode(403, "Consent not authorized at the bank") : answer(consent);
            });
        }

        private static IEnumerable<TransactionDTO> Booked(IrisConsent consent, DateTime? from, DateTime? to)
        {
            return consent.Account.Transactions.Where(t => !(t.BookingDateNullable < from) && !(t.BookingDateNullable > to));
        }

        private static decimal Signed(TransactionDTO transaction) => transaction.CreditDebitIndicator == "DBIT" ? -transaction.TransactionAmount.Amount : transaction.TransactionAmount.Amount;

        private static BankAccountDTO Account(IrisConsent consent) => new BankAccountDTO
        {
            Id = consent.Id,
            Name = consent.Account.Name,
            IBAN = consent.Account.Iban,
            Product = consent.Account.Product,
            OwnerName = consent.Account.OwnerName,
            Currency = consent.Account.Currency,
            HasAuthorization = !consent.Pending,
            BankHash = consent.Bank.BankHash,
            BankName = consent.Bank.Name,
            Country = consent.Bank.Country,
            Consents = new List<ConsentDTO>
            {
                new ConsentDTO { IbanId = consent.Id, IBAN = consent.Account.Iban, Status = consent.Pending ? "pending" : "valid", GivenAt = consent.GivenAt.ToString("s"), BankHash = consent.Bank.BankHash, BankName = consent.Bank.Name }
            }
        };
    }
}
