/*
 * Item record for XML and JSON whose money fields are kept as strings, so validation can rewrite
 * their decimal separator in place. These effects happen only when validation runs over the
 * object; Required on VatRate then rejects null, empty or whitespace-only text.
 */
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class ServiceGood
    {
        [XmlAttribute()]
        [JsonProperty("Name")]
        public string Name { get; set; }

        [XmlAttribute()]
        [JsonProperty("Code")]
        public string Code { get; set; }

        /// <summary>
        /// CurrencyValue leaves null as it is and otherwise rewrites the separator. With a ","
        /// culture, "9.99" is stored as "9,99", so the stored text depends on the thread culture.
        /// </summary>
        [XmlAttribute()]
        [CurrencyValue]
        [JsonProperty("Price")]
        public string Price { get; set; }

        [XmlAttribute()]
        [JsonProperty("FixPrice")]
        [CurrencyValue]
        public string FixPrice { get; set; }

        [XmlAttribute()]
        [JsonProperty("EcoTax")]
        [CurrencyValue]
        public string EcoTax { get; set; }

        [XmlAttribute()]
        [JsonProperty("Measure")]
        public string Measure { get; set; }

        [XmlAttribute()]
        [JsonProperty("Barcode")]
        public string Barcode { get; set; }

        [XmlAttribute()]
        [JsonProperty("Reference")]
        public string Reference { get; set; }

        [XmlAttribute()]
        [JsonProperty("VatRate")]
        [Required]
        public string VatRate { get; set; }

        [XmlAttribute()]
        [JsonProperty("UploadedBy")]
        public string UploadedBy { get; set; }

        /// <summary>
        /// A string array marked as an XML attribute is written as one space-separated list, so
        /// each entry must contain no whitespace to read back as a single item.
        /// </summary>
        [XmlAttribute()]
        [JsonProperty("DownloadedBy")]
        public string[] DownloadedBy { get; set; }

        [XmlAttribute()]
        [JsonProperty("VatTermId")]
        public string VatTermId { get; set; }
    }
}
