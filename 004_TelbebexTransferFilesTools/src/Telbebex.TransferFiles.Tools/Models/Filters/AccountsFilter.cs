/*
 * Query criteria for fetching accounts: user email, company EIK or id, an optional account number
 * and the euro flag.
 */
namespace Telbebex.TransferFiles.Tools.Models.Filters
{
    public class AccountsFilter
    {
        public string Email { get; set; }

        public string CompanyEIK { get; set; }

        public int CompanyId { get; set; }
        
        public string AccountNumber { get; set; }

        public bool IsEuro { get; set; }
    }
}
