/*
 * Describes one accounting entry attached to a document. XmlSerializer and Json.NET can both read
 * and write the same object. Scalar fields become XML attributes. The detail lines form an
 * AccountingDetails element with one AccountingDetail element per item. The company, the source
 * document and the ICA protocol become child elements. ServiceDocument holds these objects in its
 * Accountings array.
 */
using System;
using System.Xml.Serialization;
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Newtonsoft.Json;
namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType=true)]
    public class AccountingDTO
    {
        [XmlAttribute]
        [JsonProperty("Id")]
        public int Id { get; set; }

        [XmlAttribute]
        [JsonProperty("Number")]
        public string Number { get; set; }

        [XmlAttribute]
        [JsonProperty("AccountingDate")]
        public DateTime AccountingDate { get; set; }

        [XmlAttribute]
        [JsonProperty("ViesMonth")]
        public DateTime ViesMonth { get; set; }

        [XmlAttribute]
        [JsonProperty("DueDate")]
        public DateTime DueDate { get; set; }

        [XmlAttribute]
        [JsonProperty("Term")]
        public string Term { get; set; }

        [XmlAttribute]
        [JsonProperty("Reference")]
        public string Reference { get; set; }

        [XmlAttribute]
        [JsonProperty("OptionalReference")]
        public string OptionalReference { get; set; }

        [XmlAttribute]
        [JsonProperty("Vies")]
        public string Vies { get; set; }

        /// <summary>
        /// IsNullable=false makes XmlSerializer skip a null entry instead of writing an element
        /// marked as nil.
        /// </summary>
        [XmlArrayItem("AccountingDetail", IsNullable=false)]
        [XmlArray("AccountingDetails")]
        [JsonProperty("AccountingDetails")]
        public AccountingDetailDTO[] AccountingDetails { get; set; }

        [XmlElement(ElementName = "Company")]
        [JsonProperty("Company")]
        public ServicePartner Company { get; set; }

        [XmlElement(ElementName = "Document")]
        [JsonProperty("Document")]
        public DocumentDTO Document { get; set; }

        /// <summary>
        /// Both the XML element and the JSON key are named "ICA", so renaming the C# property does
        /// not change the wire format.
        /// </summary>
        [XmlElement(ElementName = "ICA")]
        [JsonProperty("ICA")]
        public ICAProtocolDTO ICAProtocol { get; set; }
    }
}
