using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Roles
{
    public class UserRolesDTO
    {
        public string Email { get; set; }

        public List<string> Roles { get; set; }
    }
}
