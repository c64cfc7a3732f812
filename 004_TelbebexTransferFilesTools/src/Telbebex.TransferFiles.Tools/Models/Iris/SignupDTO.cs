/*
 * Sign-up request body in camelCase JSON. It holds agent and identity hashes, the company name and
 * UIC, the person's names and email, and a webhook URL. Every field is a string, and none is
 * validated here.
 */
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class SignupDTO
    {
        [JsonProperty("agentHash")]
        public string AgentHash { get; set; }
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }
        [JsonProperty("uic")]
        public string UIC { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("middleName")]
        public string MiddleName { get; set; }
        [JsonProperty("family")]
        public string Family { get; set; }
        [JsonProperty("identityHash")]
        public string IdentityHash { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("webhookUrl")]
        public string WebhookUrl { get; set; }
    }
}
