/*
 * Bank account record serialized to XML and JSON under its property names; the text fields are XML
 * attributes, and AddressDTO nests as a child element.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class BankAccountDTO
    {
        [XmlAttribute()]
        [JsonProperty("Name")]
        public string Name { get; set; }

        [XmlAttribute()]
        [JsonProperty("BIC")]
        public string BIC { get; set; }

        [XmlAttribute()]
        [JsonProperty("IBAN")]
        public string IBAN { get; set; }

        [XmlAttribute()]
        [JsonProperty("AccountNumber")]
        public string AccountNumber { get; set; }

        [XmlAttribute()]
        [JsonProperty("BankCode")]
        public string BankCode { get; set; }

        [XmlAttribute()]
        [JsonProperty("BankName")]
        public string BankName { get; set; }

        /// <summary>
        /// A complex type cannot be an XML attribute, so Address is written as an element named
        /// Address, and a null Address is left out.
        /// </summary>
        [XmlElement(ElementName = "Address")]
        [JsonProperty("Address")]
        public AddressDTO Address { get; set; }
    }
}
