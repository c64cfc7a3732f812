/*
 * A consent granted on a bank account: its ids, IBAN, permissions, expiry, daily frequency,
 * status, country and bank. The ids and the frequency are nullable, so missing values do not break
 * deserialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class ConsentDTO
    {
        [JsonProperty("ibanId")]
        public int? IbanId { get; set; }
        [JsonProperty("consentId")]
        public int? ConsentId { get; set; }
        [JsonProperty("iban")]
        public string IBAN { get; set; }
        [JsonProperty("consentPermissions")]
        public List<string> ConsentPermissions { get; set; }
        [JsonProperty("validUntil")]
        public string ValidUntil { get; set; }
        /// <summary>
        /// Parses ValidUntil on each read. Null or empty text, or text that DateTime.TryParse
        /// rejects under the current culture, yields null rather than an exception. GivenAt has no
        /// parsed counterpart.
        /// </summary>
        public DateTime? ValidUntilDate
        {
            get
            {
                if (string.IsNullOrEmpty(ValidUntil) || !DateTime.TryParse(ValidUntil, out DateTime result))
                    return null;

                return result;
            }
        }
        [JsonProperty("frequencyPerDay")]
        public int? FrequencyPerDay { get; set; }
        [JsonProperty("givenAt")]
        public string GivenAt { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("bankHash")]
        public string BankHash { get; set; }
        [JsonProperty("bankName")]
        public string BankName { get; set; }
    }
}
