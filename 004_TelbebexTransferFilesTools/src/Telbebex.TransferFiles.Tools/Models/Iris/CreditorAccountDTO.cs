/*
 * Wraps the creditor's IBAN as a JSON object with a single iban key.
 */
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class CreditorAccountDTO
    {
        [JsonProperty("iban")]
        public string IBAN { get; set; }
    }
}
