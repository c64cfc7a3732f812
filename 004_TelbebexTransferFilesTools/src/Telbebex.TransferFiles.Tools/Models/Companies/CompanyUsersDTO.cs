/*
 * Extends the company data with user roles. The constructor sets every inherited field except Id
 * and HasToBeAddedInSendera, which keep 0 and false. It stores the caller's list reference, so
 * later changes to that list show through UserRoles.
 */
using Telbebex.TransferFiles.Tools.Models.Roles;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Companies
{
    public class CompanyUsersDTO : CompanyDTO
    {
        public CompanyUsersDTO(string name, string contactName, string address, string country, string bulstat, string vatNumber, List<UserRolesDTO> userRoles) : base()
        {
            this.Name = name;
            this.ContactName = contactName;
            this.Address = address;
            this.Country = country;
            this.Bulstat = bulstat;
            this.VatNumber = vatNumber;
            this.UserRoles = userRoles;
        }
        public List<UserRolesDTO> UserRoles { get; set; }
    }
}
