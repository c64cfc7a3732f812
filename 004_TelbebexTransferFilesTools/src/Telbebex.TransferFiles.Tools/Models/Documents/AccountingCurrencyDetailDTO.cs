/*
 * Holds one currency line of an accounting document, with its currency code, amount, fixed rate
 * and exchange rate. Each value uses the same name as both an XML attribute and a JSON property,
 * so XmlSerializer and Newtonsoft.Json read and write matching names.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class AccountingCurrencyDetailDTO
    {
        [XmlAttribute(AttributeName = "Currency")]
        [JsonProperty("Currency")]
        public string Currency { get; set; }

        [XmlAttribute(AttributeName = "CurrencyAmount")]
        [JsonProperty("CurrencyAmount")]
        public decimal CurrencyAmount { get; set; }

        [XmlAttribute(AttributeName = "FixedRate")]
        [JsonProperty("FixedRate")]
        public decimal FixedRate { get; set; }

        [JsonProperty("ExchangeRate")]
        [XmlAttribute(AttributeName = "ExchangeRate")]
        public decimal ExchangeRate { get; set; }
    }
}
