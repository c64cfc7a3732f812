/*
 * Carries extra data for an uploaded file as XML attributes. Id is the only property without the
 * MapData marker.
 */
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Telbebex.TransferFiles.Tools.Models.Files
{
    [Serializable]
    [DesignerCategory("code")]    
    [XmlType(AnonymousType = true)]
    public class UploadedFileAdditionalDataDTO
    {
        [XmlAttribute]
        public int Id { get; set; }

        [MapData]
        [XmlAttribute]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a missing document type stays distinct from zero, unlike the plain int
        /// PaymentTypeId.
        /// </summary>
        [MapData]
        [XmlAttribute]
        public long? DocumentTypeId { get; set; }

        [MapData]
        [XmlAttribute]
        public int PaymentTypeId { get; set; }
    }
}
