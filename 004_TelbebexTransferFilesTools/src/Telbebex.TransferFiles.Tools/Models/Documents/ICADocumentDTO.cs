/*
 * Identifies the document behind an ICA protocol. XmlSerializer writes Type under the attribute
 * name DocumentType. There is no JsonProperty here, so Json.NET keeps the plain property names,
 * including Type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    public class ICADocumentDTO
    {

        [XmlAttribute(AttributeName = "DocumentType")]
        [Required(ErrorMessage = "Тип на документа е задължителен")]
        public int Type { get; set; }

        [XmlAttribute]
        public string Number { get; set; }

        [XmlAttribute]
        [Required(ErrorMessage = "Дата на документа е задължителен")]
        public DateTime Date { get; set; }
    }
}
