/*
 * Holds a company user's identity, company link, status and roles, all set at once through the
 * constructor.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Users
{
    public class CompanyUserDTO
    {
        /// <summary>
        /// Copies the six arguments as given, with no checks. The roles list is kept by reference,
        /// so the caller's later edits to it show here. Every property keeps a public setter, so
        /// values can still change after construction.
        /// </summary>
        public CompanyUserDTO(string email, string firstName, string lastName, string companyEIK, UserStatus userStatus, List<string> roles)
        {
            this.Email = email;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.CompanyEIK = companyEIK;
            this.UserStatus = userStatus;
            this.Roles = roles;
        }

        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyEIK { get; set; }
        public UserStatus UserStatus { get; set; }
        public List<string> Roles { get; set; }
    }
}
