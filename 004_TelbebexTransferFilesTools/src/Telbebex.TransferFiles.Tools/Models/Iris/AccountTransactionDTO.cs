/*
 * A bank transaction read from camelCase JSON. Date is kept as raw text, and DatteTime parses it
 * only when read.
 */
using Newtonsoft.Json;
using System;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class AccountTransactionDTO
    {
        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
        [JsonProperty("iban")]
        public string IBAN { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("amount")]
        public decimal Amount { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("otherSide")]
        public string OtherSide { get; set; }
        [JsonProperty("date")]
        public string Date { get; set; }
        /// <summary>
        /// Returns null for a null, empty or unparsable Date instead of throwing. DateTime.TryParse
        /// uses the current culture, so the day and month order of the text depends on the machine.
        /// </summary>
        public DateTime? DatteTime
        {
            get
            {
                if(string.IsNullOrEmpty(Date) || !DateTime.TryParse(Date, out DateTime result))
                    return null;

                return result;
            }
        }
    }
}
