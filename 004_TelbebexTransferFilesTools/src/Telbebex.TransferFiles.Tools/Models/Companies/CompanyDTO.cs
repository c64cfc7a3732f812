/*
 * Plain company data carrier; Id defaults to 0, HasToBeAddedInSendera to false, and every string
 * field starts null.
 */
namespace Telbebex.TransferFiles.Tools.Models.Companies
{
    public class CompanyDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ContactName { get; set; }
        public string Address { get; set; }
        public string Country { get; set; }
        public string Bulstat { get; set; }
        public string VatNumber { get; set; }
        public bool HasToBeAddedInSendera { get; set; } = false;
    }
}
