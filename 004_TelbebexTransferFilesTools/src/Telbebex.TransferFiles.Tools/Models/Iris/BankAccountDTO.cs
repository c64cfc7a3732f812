/*
 * A bank account as received in JSON, with its owner, balance, authorization flag, bank branding
 * and list of consents. Amount is nullable, so a missing balance stays distinct from zero.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class BankAccountDTO
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("iban")]
        public string IBAN { get; set; }
        [JsonProperty("product")]
        public string Product { get; set; }
        [JsonProperty("ownerName")]
        public string OwnerName { get; set; }
        [JsonProperty("amount")]
        public decimal? Amount { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("hasAuthorization")]
        public bool HasAuthorization { get; set; }
        [JsonProperty("bankHash")]
        public string BankHash { get; set; }
        [JsonProperty("bankName")]
        public string BankName { get; set; }
        [JsonProperty("liteLogoUrl")]
        public string LiteLogoUrl { get; set; }
        [JsonProperty("darkLogoUrl")]
        public string DarkLogoUrl { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        /// <summary>
        /// JsonIgnore overrides the JsonProperty above it. DateCreate is therefore neither read
        /// from nor written to JSON, and it stays null after deserialization.
        /// </summary>
        [JsonProperty("dateCreate")]
        [JsonIgnore]
        public string DateCreate { get; set; }
        [JsonProperty("consents")]
        public List<ConsentDTO> Consents { get; set; }
    }
}
