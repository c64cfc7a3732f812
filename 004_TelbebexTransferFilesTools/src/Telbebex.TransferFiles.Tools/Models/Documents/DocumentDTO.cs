/*
 * Identifies the source document of an accounting entry by id, type, number and date, all written
 * as XML attributes with matching JSON keys. Id and DocumentType are text, unlike the integer Id
 * of AccountingDTO.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType=true)]
    public class DocumentDTO
    {
        [XmlAttribute]
        [JsonProperty("Id")]
        public string Id { get; set; }

        [XmlAttribute]
        [JsonProperty("DocumentType")]
        public string DocumentType { get; set; }

        [XmlAttribute]
        [JsonProperty("Number")]
        public string Number { get; set; }

        [XmlAttribute]
        [JsonProperty("Date")]
        public DateTime Date { get; set; }
    }
}
