// Part of the online-services stand-in: the TransferFiles API's files-allocation bundles, kept per company.
using System.Collections.Generic;
using Telbebex.TransferFiles.Tools.Models;

namespace Telbebex.OnlineServices
{
    public class FilesAllocationBundle
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public string SenderEmail { get; set; }
        public string Format { get; set; }
        public TransferData Data { get; set; }
        public string FileName { get; set; }
        public byte[] File { get; set; }
    }

    public class FilesAllocationState
    {
        public List<FilesAllocationBundle> Bundles { get; } = new List<FilesAllocationBundle>();
    }
}
