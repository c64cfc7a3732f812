/*
 * Carries a recipient email, the requesting user's email and a company id.
 */
namespace Telbebex.TransferFiles.Tools.Models.Users
{
    public class JoinCompanyRequestDTO
    {
        public string ToEmail { get; set; }

        public string UserEmail { get; set; }

        public int CompanyId { get; set; }
    }
}
