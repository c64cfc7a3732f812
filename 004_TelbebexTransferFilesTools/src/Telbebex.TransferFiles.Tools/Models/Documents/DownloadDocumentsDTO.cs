/*
 * Request to download stored documents by id. When a caller or a JSON payload leaves them out,
 * Format defaults to "json", Ids to an empty list and IsNewDateFormat to false.
 */
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    public class DownloadDocumentsDTO
    {
        public string Email { get; set; }
        public string CompanyEIK { get; set; }
        public int CompanyId { get; set; }
        public int ProgramId { get; set; }
        public string Format { get; set; } = "json";
        public List<int> Ids { get; set; } = new List<int>();
        public bool IsNewDateFormat { get; set; } = false;
    }
}
