// Part of the online-services stand-in: what the Bundle and TransferFiles users APIs keep beside the shared users.
using System;
using System.Collections.Generic;

namespace Telbebex.OnlineServices
{
    public class UsersState
    {
        private readonly Dictionary<string, Guid> ids = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Users added to TransferFiles (api/users on its address).
        /// </summary>
        public HashSet<string> TransferFilesUsers { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The user's id, given on first use.
        /// </summary>
        public Guid Id(string email)
        {
            if (!this.ids.TryGetValue(email, out Guid id))
            {
                this.ids[email] = id = Guid.NewGuid();
            }
            return id;
        }
    }
}
