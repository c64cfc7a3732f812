/*
 * Pairs a user id with a code for email confirmation.
 */
namespace Telbebex.TransferFiles.Tools.Models.Users
{
    public class ConfirmEmailDTO
    {
        public string UserId { get; set; }

        public string Code { get; set; }
    }

}
