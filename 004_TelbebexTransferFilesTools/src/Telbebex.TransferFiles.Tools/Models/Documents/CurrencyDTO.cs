/*
 * Carries a currency as its ISO code and display name. Each is an XML attribute and a JSON key
 * with the same explicit name.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class CurrencyDTO
    {
        [XmlAttribute(AttributeName = "ISOCode")]
        [JsonProperty("ISOCode")]
        public string ISOCode { get; set; }

        [XmlAttribute(AttributeName = "Name")]
        [JsonProperty("Name")]
        public string Name { get; set; }
    }
}
