/*
 * JSON-only counterpart of AccountingDTO. It uses the same keys through JsonProperty, but has no
 * XML attributes, uses nullable dates and holds a TransferLightDocument in place of DocumentDTO.
 * TransferDocument uses it for its Accountings entries.
 */
using System;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Newtonsoft.Json;
namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    public class TransferAccounting
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("Number")]
        public string Number { get; set; }

        /// <summary>
        /// Nullable, so a missing JSON date stays null instead of becoming DateTime.MinValue, and
        /// an explicit null is accepted.
        /// </summary>
        [JsonProperty("AccountingDate")]
        public DateTime? AccountingDate { get; set; }

        [JsonProperty("ViesMonth")]
        public DateTime? ViesMonth { get; set; }

        [JsonProperty("DueDate")]
        public DateTime? DueDate { get; set; }

        [JsonProperty("Term")]
        public string Term { get; set; }

        [JsonProperty("Reference")]
        public string Reference { get; set; }

        [JsonProperty("OptionalReference")]
        public string OptionalReference { get; set; }

        [JsonProperty("Vies")]
        public string Vies { get; set; }

        [JsonProperty("AccountingDetails")]
        public AccountingDetailDTO[] AccountingDetails { get; set; }

        [JsonProperty("Company")]
        public ServicePartner Company { get; set; }

        /// <summary>
        /// The key stays "Document" while the type switches to the JSON-only TransferLightDocument.
        /// </summary>
        [JsonProperty("Document")]
        public TransferLightDocument Document { get; set; }

        [JsonProperty("ICA")]
        public ICAProtocolDTO ICAProtocol { get; set; }
    }
}
