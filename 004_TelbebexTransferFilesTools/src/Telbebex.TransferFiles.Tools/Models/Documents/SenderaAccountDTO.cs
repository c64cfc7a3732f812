/*
 * Describes one account as a tree node. Parent points up the tree, ParentNumber holds the parent's
 * number as text, and SubAccounts lists the children. IsActive is nullable, so it can stay
 * unknown.
 */
using System.Collections.Generic;
using System.Linq;
using Telbebex.TransferFiles.Tools.Helpers;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    public class SenderaAccountDTO
    {
        public SenderaAccountDTO Parent { get; set; }
        public string ParentNumber { get; set; }
        public bool IsHidden { get; set; }
        public bool? IsActive { get; set; }
        public bool IsEuro { get; set; }
        public string EnglishDescription { get; set; }
        public string Description { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Starts as an empty sequence, so enumerating it needs no null check unless null is
        /// assigned.
        /// </summary>
        public IEnumerable<SenderaAccountDTO> SubAccounts { get; set; } = Enumerable.Empty<SenderaAccountDTO>();
        public string ConcludeAccountNumber { get; set; }
        public string AccountCategoryDescription { get; set; }
        public string Currency { get; set; }
        public AccountTypeEnum AccountType { get; set; }
    }
}
