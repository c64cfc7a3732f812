/*
 * Links a company id to its connection ids; the HashSet stores each id once.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Hubs
{
    public class HubAccount
    {
        public int CompanyId { get; set; }

        public HashSet<string> ConnectionIds { get; set; }
    }
}
