/*
 * JSON-only mirror of DocumentDTO, with the same keys and a text Id and DocumentType. Date is not
 * nullable, so an absent date reads as DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    public class TransferLightDocument
    {

        [JsonProperty("Id")]
        public string Id { get; set; }

        [JsonProperty("DocumentType")]
        public string DocumentType { get; set; }

        [JsonProperty("Number")]
        public string Number { get; set; }

        [JsonProperty("Date")]
        public DateTime Date { get; set; }
    }
}
