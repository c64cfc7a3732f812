/*
 * Holds an ICA protocol attached to an accounting entry. Scalar values are XML attributes and the
 * referenced document is a Document child element. Only ICA163aType carries a JsonProperty, so
 * Json.NET reads and writes every other member under its own property name. The Required
 * attributes carry Bulgarian messages and take effect only under data-annotation validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    public class ICAProtocolDTO
    {
        [XmlAttribute]
        public int ICAProtocolId { get; set; }

        [XmlAttribute]
        [Required(ErrorMessage = "Тип на протокола е задължителен")]
        public int ICAType { get; set; }

        /// <summary>
        /// Named ICAType163a in both XML and JSON, so the C# name differs from the wire name.
        /// </summary>
        [XmlAttribute(AttributeName = "ICAType163a")]
        [JsonProperty("ICAType163a")]
        public int ICA163aType { get; set; }

        [XmlAttribute]
        public int OperationByVAT { get; set; }

        [XmlAttribute]
        [Required(ErrorMessage = "Месец за експорт е задължителен")]
        public DateTime ViesMonth { get; set; }

        [XmlAttribute]
        [Required(ErrorMessage = "Сумата е задължителна")]
        public decimal VATAmount { get; set; }

        [XmlAttribute]
        public string Term { get; set; }

        [XmlAttribute]
        public string Reference { get; set; }

        [XmlAttribute]
        public string DeliveryDescription { get; set; }

        [XmlAttribute]
        public string TerminateAssetCreditAccount { get; set; }

        [XmlElement(ElementName = "Document")]
        [Required(ErrorMessage = "Данните за документа са задължителни")]
        public ICADocumentDTO Document { get; set; }
    }
}
