/*
 * Holds one material line of an accounting entry as three XML attributes with matching JSON keys.
 * Quantity and Price are kept as strings, so serialization does no number parsing or culture
 * formatting.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType=true)]
    public class AccountingMaterialDetailDTO
    {
        [XmlAttribute(AttributeName = "ProductName")]
        [JsonProperty("ProductName")]
        public string ProductName { get; set; }

        [XmlAttribute(AttributeName = "Quantity")]
        [JsonProperty("Quantity")]
        public string Quantity { get; set; }

        [XmlAttribute(AttributeName = "Price")]
        [JsonProperty("Price")]
        public string Price { get; set; }
    }
}
