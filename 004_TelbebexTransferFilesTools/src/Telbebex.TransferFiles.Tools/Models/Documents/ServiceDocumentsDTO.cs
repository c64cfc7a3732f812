/*
 * Upload request that groups ServiceDocument entries with the sender's email, company and product
 * details. Email is Required. ServiceDocuments starts as an empty list, so an omitted list is not
 * null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    public class ServiceDocumentsDTO
    {
        [Required]
        public string Email { get; set; }
        public string CompanyEIK { get; set; }
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public int ProgramId { get; set; }
        public string ProductIdentifier { get; set; }
        public string ProductVersion { get; set; }
        public List<ServiceDocument> ServiceDocuments { get; set; } = new List<ServiceDocument>();
    }
}
