/*
 * Describes one goods or service line of a document, as used by ServiceDocument and
 * TransferDocument. Quantity and amounts stay strings marked CurrencyValue. The Required
 * attributes take effect only when data-annotation validation is run.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType=true)]
    public class DocumentDetailDTO
    {

        /// <summary>
        /// ServiceGood has no XML attribute, so XmlSerializer writes it as a child element named
        /// ServiceGood. Required reports that the good is mandatory when the value is null.
        /// </summary>
        [Required(ErrorMessage = "Стоката е задължителна")]
        [JsonProperty("ServiceGood")]
        public ServiceGood ServiceGood { get; set; }

        [XmlAttribute]
        [JsonProperty("Qtty")]
        [CurrencyValue]
        public string Qtty { get; set; }

        [XmlAttribute]
        [JsonProperty("Amount")]
        [CurrencyValue]
        public string Amount { get; set; }

        [XmlAttribute]
        [JsonProperty("Reference")]
        public string Reference { get; set; }

        [XmlAttribute]
        [JsonProperty("Measure")]
        public string Measure { get; set; }

        [XmlAttribute]
        [JsonProperty("VatAmount")]
        [Required]
        [CurrencyValue]
        public string VatAmount { get; set; }

        [XmlAttribute]
        [JsonProperty("TotalVatAmount")]
        [Required]
        [CurrencyValue]
        public string TotalVatAmount { get; set; }
    }
}
