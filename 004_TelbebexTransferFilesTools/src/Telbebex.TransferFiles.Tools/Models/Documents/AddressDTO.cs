/*
 * Address record serialized to XML and JSON under its property names. Every property is written as
 * an XML attribute, and XmlSerializer leaves out an attribute whose string value is null.
 * AnonymousType marks the type as anonymous in generated XML schema.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class AddressDTO
    {
        [XmlAttribute()]
        [JsonProperty("Location")]
        public string Location { get; set; }

        [XmlAttribute()]
        [JsonProperty("Country")]
        public string Country { get; set; }

        [XmlAttribute()]
        [JsonProperty("ContactName")]
        public string ContactName { get; set; }

        [XmlAttribute()]
        [JsonProperty("City")]
        public string City { get; set; }

        [XmlAttribute()]
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }

        [XmlAttribute()]
        [JsonProperty("PostalCode")]
        public string PostalCode { get; set; }
    }
}
