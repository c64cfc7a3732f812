/*
 * Minimal company identification record: registration id, name, Bulstat and contact name, with no
 * behavior.
 */
namespace Telbebex.TransferFiles.Tools.Models.Companies
{
    public class WorkTimeCompanyDTO
    {
        public int UserRegistrationCompanyId { get; set; }
        public string Name { get; set; }
        public string Bulstat { get; set; }
        public string ContactName { get; set; }
    }
}
