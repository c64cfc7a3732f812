/*
 * Describes a product as XML attributes with matching JSON keys. Unlike the string amounts
 * elsewhere, Price is a decimal and IsNew a bool. XmlSerializer therefore writes them in invariant
 * XML form, for example 12.5 and true, and fails to read non-numeric text.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class ProductDTO
    {
        [XmlAttribute(AttributeName = "Name")]
        [JsonProperty("Name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "Code")]
        [JsonProperty("Code")]
        public string Code { get; set; }
        [XmlAttribute(AttributeName = "Measure")]
        [JsonProperty("Measure")]
        public string Measure { get; set; }
        [XmlAttribute(AttributeName = "Price")]
        [JsonProperty("Price")]
        public decimal Price { get; set; }
        [XmlAttribute(AttributeName = "IsNew")]
        [JsonProperty("IsNew")]
        public bool IsNew { get; set; }
    }
}
