/*
 * An amount with its currency code, read from camelCase JSON.
 */
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class BalanceDTO
    {
        [JsonProperty("amount")]
        public decimal Amount { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
