// Part of the online-services stand-in: the DocumentsExchange API's uploaded files, kept per company with their bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Files;

namespace Telbebex.OnlineServices
{
    public class StoredFile : UploadedFileDTO
    {
        public FilesStatusTypes Status { get; set; }

        /// <summary>
        /// The id the uploader gave the file on the file hub.
        /// </summary>
        [JsonIgnore]
        public int HubFileId { get; set; }
    }

    public record FileStatusUpdate(int CompanyId, int FileId, FilesStatusTypes FileStatus);

    public class FilesState
    {
        public List<StoredFile> Files { get; } = new List<StoredFile>();

        public StoredFile Add(StoredFile file)
        {
            file.Id = this.Files.Count + 1;
            this.Files.Add(file);
            return file;
        }

        public StoredFile File(int id) => this.Files.FirstOrDefault(f => f.Id == id);

        public List<StoredFile> OfCompany(int companyId) => this.Files.Where(f => f.CompanyId == companyId).ToList();
    }
}
