// Part of the online-services stand-in: the DocumentsExchange API's file hub (filehub), storing files with the uploaded files.
using System;
using System.Linq;
using Microsoft.AspNetCore.SignalR;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Files;

namespace Telbebex.OnlineServices.Hubs
{
    public class FileHub : Hub
    {
        private readonly Store store;

        public FileHub(Store store)
        {
            this.store = store;
        }

        /// <summary>
        /// Announces the file: it is stored in process, without data, until UploadFile brings it.
        /// </summary>
        public void UploadFileData(string username, int companyId, string bulstat, string fileName, int fileId)
        {
            lock (this.store)
            {
                var company = this.store.Company(companyId);
                if (company == null || company.Bulstat != bulstat || !company.IsMember(username))
                {
                    throw new HubException("Company not found for this user");
                }
                this.store.Of<FilesState>().Add(new StoredFile
                {
                    CompanyId = companyId, FileName = fileName, SenderEmail = username, HubFileId = fileId, UploadDate = DateTime.Now, Status = FilesStatusTypes.InProcess
                });
            }
        }

        public void UploadFile(string username, string bulstat, int fileId, UploadedFileDTO uploadedFile)
        {
            lock (this.store)
            {
                var file = this.store.Of<FilesState>().Files.LastOrDefault(f => f.HubFileId == fileId && f.SenderEmail == username && f.Status == FilesStatusTypes.InProcess);
                if (file == null || this.store.Company(file.CompanyId)?.Bulstat != bulstat || uploadedFile?.DataFiles == null)
                {
                    throw new HubException("The file was not announced or has no data");
                }
                file.DataFiles = uploadedFile.DataFiles;
                file.FileSize = uploadedFile.FileSize;
                file.Extension = uploadedFile.Extension;
                file.PartnerName = uploadedFile.PartnerName;
                file.UploadedFileAdditionalData = uploadedFile.UploadedFileAdditionalData;
                file.Status = FilesStatusTypes.Current;
            }
        }
    }
}
