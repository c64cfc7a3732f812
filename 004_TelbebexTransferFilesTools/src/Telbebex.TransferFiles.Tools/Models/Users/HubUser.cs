/*
 * Maps a user name to the set of that user's connection ids.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Users
{
    public class HubUser
    {
        public string UserName { get; set; }

        public HashSet<string> ConnectionIds { get; set; }
    }
}
