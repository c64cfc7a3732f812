/*
 * Request body for an account consent, naming the user, company bulstat, login, IBAN and bank by
 * hash. The consentrequiresiban key is all lower case, unlike the other keys.
 */
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class BankAccountConsentRequestDTO
    {
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("bulstat")]
        public string Bulstat { get; set; }
        [JsonProperty("bankHash")]
        public string BankHash { get; set; }
        [JsonProperty("username")]
        public string Username { get; set; }
        [JsonProperty("iban")]
        public string IBAN { get; set; }
        [JsonProperty("consentrequiresiban")]
        public bool ConsentRequiresIBAN { get; set; }
    }
}
