/*
 * Holds a named role and its list of permission strings.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Roles
{
    public class RoleDTO
    {
        /// <summary>
        /// Keeps the caller's list itself, so later changes to that list show up here.
        /// </summary>
        public RoleDTO(string name, List<string> permissions)
        {
            this.Name = name;
            this.Permissions = permissions;
        }

        public string Name { get; set; }

        public List<string> Permissions { get; set; }
    }
}
