// Part of the online-services stand-in: the in-memory state that every stand-in service shares
// (registered users, companies and their members), with the request decoding the services use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Http;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Companies;

namespace Telbebex.OnlineServices
{
    public class StoredUser
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsAdmin { get; set; }
        public List<string> QueuedEmails { get; } = new List<string>();
    }

    public class StoredMember
    {
        public UserStatus Status { get; set; }
        public List<string> Roles { get; set; } = new List<string>();
    }

    public class StoredCompany : CompanyDTO
    {
        public string Owner { get; set; }
        public Dictionary<string, StoredMember> Members { get; } = new Dictionary<string, StoredMember>(StringComparer.OrdinalIgnoreCase);

        public bool IsMember(string email) => email != null && this.Members.TryGetValue(email, out var member) && member.Status == UserStatus.Approved;
    }

    /// <summary>
    /// The stand-in's whole state. Callers lock the store while they read or change it.
    /// </summary>
    public class Store
    {
        private readonly Dictionary<Type, object> states = new Dictionary<Type, object>();

        public Dictionary<string, StoredUser> Users { get; } = new Dictionary<string, StoredUser>(StringComparer.OrdinalIgnoreCase);
        public List<StoredCompany> Companies { get; } = new List<StoredCompany>();

        /// <summary>
        /// The state of one service (documents, partners, subscriptions...), made on first use.
        /// </summary>
        public T Of<T>() where T : new()
        {
            if (!this.states.TryGetValue(typeof(T), out object state))
            {
                this.states[typeof(T)] = state = new T();
            }
            return (T)state;
        }

        public StoredUser User(string email) => email != null && this.Users.TryGetValue(email, out var user) ? user : null;

        /// <summary>
        /// The registered user of the request's Basic header, whose password matches when one is sent.
        /// </summary>
        public StoredUser Caller(HttpRequest request)
        {
            var (email, password) = Credentials(request);
            var user = this.User(email);
            return user != null && (password == null || password == user.Password) ? user : null;
        }

        public StoredCompany Company(int id) => this.Companies.FirstOrDefault(c => c.Id == id);

        public StoredCompany Company(string eik) => this.Companies.FirstOrDefault(c => string.Equals(c.Bulstat, eik, StringComparison.OrdinalIgnoreCase));

        public StoredCompany AddCompany(string eik, string name, string owner)
        {
            var company = new StoredCompany { Id = this.Companies.Count == 0 ? 1 : this.Companies.Max(c => c.Id) + 1, Bulstat = eik, Name = name, Owner = owner };
            company.Members[owner] = new StoredMember { Status = UserStatus.Approved, Roles = { "Owner", "Admin" } };
            this.Companies.Add(company);
            return company;
        }

        /// <summary>
        /// The company a request names: the CompanyId or CompanyEIK header (base64) or the companyId, companyEIK or bulstat query value.
        /// </summary>
        public StoredCompany Company(HttpRequest request)
        {
            string id = Decode(request.Headers["CompanyId"]) ?? request.Query["companyId"];
            if (int.TryParse(id, out int companyId))
            {
                return this.Company(companyId);
            }
            string eik = Decode(request.Headers["CompanyEIK"]) ?? request.Query["companyEIK"].FirstOrDefault() ?? request.Query["bulstat"].FirstOrDefault();
            return eik == null ? null : this.Company(eik);
        }

        /// <summary>
        /// The e-mail and (when sent) password of the request's "Authorization: Basic" header.
        /// </summary>
        public static (string Email, string Password) Credentials(HttpRequest request)
        {
            string header = request.Headers.Authorization;
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return (null, null);
            }
            string decoded = Decode(header.Substring("Basic ".Length).Trim()) ?? "";
            int colon = decoded.IndexOf(':');
            return colon < 0 ? (decoded, null) : (decoded.Substring(0, colon), decoded.Substring(colon + 1));
        }

        public static string Decode(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return null;
            }
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
