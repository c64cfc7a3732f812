/*
 * One response holding lists of transactions, balances and per-category sums. Any list missing
 * from the JSON stays null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class TransactionsDTO
    {
        [JsonProperty("transactions")]
        public List<TransactionDTO> Transactions { get; set; }
        [JsonProperty("balances")]
        public List<BalanceDTO> Balances { get; set; }
        [JsonProperty("categorySums")]
        public List<CategorySumDTO> CategorySums { get; set; }
    }
}
