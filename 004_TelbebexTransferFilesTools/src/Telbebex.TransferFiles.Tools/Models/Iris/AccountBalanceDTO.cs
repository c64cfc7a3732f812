/*
 * An account balance read from camelCase JSON. ReferenceDate is nullable, so a missing or null
 * date deserializes without error.
 */
using Newtonsoft.Json;
using System;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class AccountBalanceDTO
    {
        [JsonProperty("amount")]
        public decimal Amount { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("balanceType")]
        public string BalanceType { get; set; }
        [JsonProperty("referenceDate")]
        public DateTime? ReferenceDate { get; set; }
    }
}
