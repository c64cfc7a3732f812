/*
 * Describes a bank in camelCase JSON: its names, logos, BIC, country and help videos. It also
 * carries flags that say whether payments and consents need an IBAN, a PSU or an authorization
 * step. Services and SCA are plain strings that are not parsed here.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class BankDTO
    {
        [JsonProperty("bankHash")]
        public string BankHash { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("urlLogo")]
        public string UrlLogo { get; set; }
        [JsonProperty("urlDarkLogo")]
        public string UrlDarkLogo { get; set; }
        [JsonProperty("sca")]
        public string SCA { get; set; }
        [JsonProperty("firstStepInstruction")]
        public string FirstStepInstruction { get; set; }
        [JsonProperty("directPayment")]
        public bool DirectPayment { get; set; }
        [JsonProperty("paymentRequiresIban")]
        public bool PaymentRequiresIban { get; set; }
        [JsonProperty("fullname")]
        public string FullName { get; set; }
        [JsonProperty("bic")]
        public string BIC { get; set; }
        [JsonProperty("services")]
        public string Services { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        /// <summary>
        /// Declared as IEnumerable, so callers can enumerate the videos but cannot index into or
        /// add to them without converting first.
        /// </summary>
        [JsonProperty("videos")]
        public IEnumerable<VideoDTO> Videos { get; set; }
        /// <summary>
        /// The requirement flags are plain bools, so a key that is absent from the JSON reads as
        /// false.
        /// </summary>
        [JsonProperty("consentRequiresIban")]
        public bool ConsentRequiresIban { get; set; }
        [JsonProperty("consentRequiresPsu")]
        public bool ConsentRequiresPsu { get; set; }
        [JsonProperty("paymentRequiresAuthorization")]
        public bool PaymentRequiresAuthorization { get; set; }
        [JsonProperty("consentRequiresAuthorization")]
        public bool ConsentRequiresAuthorization { get; set; }
        [JsonProperty("paymentRequiresPsu")]
        public bool PaymentRequiresPsu { get; set; }
        [JsonProperty("psuType")]
        public string PsuType { get; set; }
    }
}
