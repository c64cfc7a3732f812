/*
 * Holds one accounting line of a document. VAT term, direction, amount and account number are XML
 * attributes with matching JSON names, and the optional material and currency details are child
 * elements. Amount is kept as text rather than as a number.
 */
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class AccountingDetailDTO
    {
        [XmlAttribute]
        [JsonProperty("VatTermId")]
        public string VatTermId { get; set; }
        
        [XmlAttribute]
        [JsonProperty("Direction")]
        public string Direction { get; set; }
        
        /// <summary>
        /// Marked with CurrencyValue. The string is not parsed here, so its format is whatever the
        /// source supplied.
        /// </summary>
        [XmlAttribute]
        [JsonProperty("Amount")]
        [CurrencyValue]
        public string Amount { get; set; }
        
        [XmlAttribute]
        [JsonProperty("AccountNumber")]
        public string AccountNumber { get; set; }

        [XmlAttribute]
        [JsonProperty("VatTerm")]
        public string VatTerm { get; set; }
        
        [XmlElement(ElementName = "AccountingMaterialDetail")]
        [JsonProperty("AccountingMaterialDetail")]
        public AccountingMaterialDetailDTO AccountingMaterialDetail { get; set; }

        [XmlElement(ElementName = "AccountingCurrencyDetail")]
        [JsonProperty("AccountingCurrencyDetail")]
        public AccountingCurrencyDetailDTO AccountingCurrencyDetail { get; set; }
    }
}
