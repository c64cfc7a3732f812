/*
 * Describes an uploaded file: its raw bytes, name, extension, size, upload date, owning company,
 * partner, sender and additional data. Every property except SenderEmail and
 * UploadedFileAdditionalData carries MapData. PartnerName and UploadedFileAdditionalData are not
 * marked as XML attributes.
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
    public class UploadedFileDTO
    {
        [XmlAttribute]
        [MapData]
        public int Id { get; set; }

        [XmlAttribute]
        [MapData]
        public string FileName { get; set; }

        [MapData]
        public string PartnerName { get; set; }

        [XmlAttribute]
        [MapData]
        public string Extension { get; set; }

        /// <summary>
        /// FileSize is a string held apart from the length of DataFiles, and nothing in this class
        /// keeps the two consistent.
        /// </summary>
        [XmlAttribute]
        [MapData]
        public string FileSize { get; set; }

        [XmlAttribute]
        [MapData]
        public byte[] DataFiles { get; set; }

        [XmlAttribute]
        [MapData]
        public DateTime UploadDate { get; set; }

        [XmlAttribute]
        [MapData]
        public int CompanyId { get; set; }

        [XmlAttribute]
        public string SenderEmail { get; set; }

        public UploadedFileAdditionalDataDTO UploadedFileAdditionalData { get; set; }
    }
}
