// Part of the online-services stand-in: the Iris API's state. The banks behind Iris cannot be had: their side (banks,
// the accounts a consent reaches, balances and transactions) is read from IrisBanks.json, shipped with the stand-in.
// Kept here: the IBANs consented for a user and company, and the users' Iris registrations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Models.Iris;

namespace Telbebex.OnlineServices
{
    public class IrisAccount
    {
        public string BankHash { get; set; }
        public string Iban { get; set; }
        public string Name { get; set; }
        public string Product { get; set; }
        public string OwnerName { get; set; }
        public string Currency { get; set; }
        public List<AccountBalanceDTO> Balances { get; set; }
        public List<TransactionDTO> Transactions { get; set; }
    }

    public class IrisData
    {
        public string IdentificationAddress { get; set; }
        public List<BankDTO> Banks { get; set; }
        public List<IrisAccount> Accounts { get; set; }
    }

    /// <summary>
    /// An IBAN consented for a user and company; pending while its bank still wants the consent authorized there.
    /// </summary>
    public class IrisConsent
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public string Bulstat { get; set; }
        public BankDTO Bank { get; set; }
        public IrisAccount Account { get; set; }
        public bool Pending { get; set; }
        public DateTime GivenAt { get; set; }
    }

    public class IrisUser : UserDTO
    {
        public string IdentityHash { get; set; }
        public string IdentificationToken { get; set; }
    }

    public class IrisState
    {
        private int lastId;

        public IrisData Data { get; } = JsonConvert.DeserializeObject<IrisData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "IrisBanks.json")));
        public List<IrisConsent> Consents { get; } = new List<IrisConsent>();
        public List<IrisUser> Users { get; } = new List<IrisUser>();

        public IrisUser User(string email, string bulstat) => this.Users.FirstOrDefault(u => Same(u.Email, email) && u.Bulstat == bulstat);

        public IEnumerable<IrisConsent> Of(string email, string bulstat) => this.Consents.Where(c => Same(c.Email, email) && c.Bulstat == bulstat);

        public IrisConsent Consent(string email, string bulstat, BankDTO bank, IrisAccount account)
        {
            var consent = this.Of(email, bulstat).FirstOrDefault(c => c.Account == account);
            if (consent == null)
            {
                this.Consents.Add(consent = new IrisConsent { Id = ++this.lastId, Email = email, Bulstat = bulstat, Bank = bank, Account = account, Pending = bank.ConsentRequiresAuthorization, GivenAt = DateTime.Now });
            }
            return consent;
        }

        /// <summary>
        /// The registered user whose e-mail and password the request's Basic header carries (null for anyone else).
        /// </summary>
        public static StoredUser Caller(Store store, HttpRequest request) => Store.Credentials(request).Password != null ? store.Caller(request) : null;

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
