/*
 * Summary row for listing documents. DocumentType is a long and TotalAmount a decimal rather than
 * text. DownloadedBy is one string that defaults to empty instead of null.
 */
using System;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    public class ServiceDocumentsLightDTO
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string PartnerName { get; set; }
        public long DocumentType { get; set; }
        public DateTime Date { get; set; }
        public decimal TotalAmount { get; set; }
        public string ProductIdentifier { get; set; }
        public DateTime UploadDate { get; set; }
        public string DownloadedBy { get; set; } = string.Empty;
    }
}
