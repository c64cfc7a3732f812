/*
 * Carries a company's identity together with its partner list, so both can be sent or received as
 * one unit.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Partners
{
    public class ServicePartnersDTO
    {
        public string Email { get; set; }

        public string CompanyEIK { get; set; }

        public int CompanyId { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// Starts as an empty list, so adding partners needs no null check unless a caller assigns
        /// null.
        /// </summary>
        public List<ServicePartner> ServicePartners { get; set; } = new List<ServicePartner>();
    }
}
