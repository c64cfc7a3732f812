/*
 * Holds a user's id, e-mail, name parts and refresh token; Id starts as Guid.Empty, the names as
 * empty strings, and Email and RefreshToken as null.
 */
using System;

namespace Telbebex.TransferFiles.Tools.Helpers
{
    public class GlobalUser
    {
        public Guid Id { get; set; } = Guid.Empty;
        public string Email { get; set; }
        public string FirstName { get; set; } = string.Empty;
        public string SecondName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string RefreshToken { get; set; }
    }
}
