using System.Net;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Companies;
using Telbebex.TransferFiles.Tools.Models.Files;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Services.Connections
{
    /// <summary>
    /// Provides method to connect to Tee.Api using SignalR technology
    /// </summary>
    public static class Connection
    {
        /// <summary>
        /// Upload file to TEE.API
        /// </summary>
        /// <param name="username">The username of the client</param>
        /// <param name="bulstat">The bulstat on the register company</param>
        /// <param name="fileId">The generate unique identifier on file</param>
        /// <param name="uploadedFile">The file itself</param>
        public static async Task UploadFileAsync(string username, string bulstat, int fileId, UploadedFileDTO uploadedFile)
        {
            await using var connection = new HubConnectionBuilder()
                .WithUrl(ConnectionConsts.DocumentsExchangeIPAddress + "filehub?username=" + WebUtility.UrlEncode(username))
                .WithAutomaticReconnect()
                .Build();

            await connection.StartAsync();
            await connection.InvokeAsync("UploadFileData", username, uploadedFile.CompanyId, bulstat, uploadedFile.FileName, fileId);

            await connection.InvokeAsync("UploadFile", username, bulstat, fileId, uploadedFile);
        }

        /// <summary>
        /// Add company to FileTransfer.Api
        /// </summary>
        /// <param name="username">username на потребителя</param>
        /// <param name="company">информация за фирмата</param>
        public static async Task AddCompanyAsync(string username, CompanyDTO company)
        {
            await using var connection = new HubConnectionBuilder()
                .WithUrl(ConnectionConsts.BundleIPAddress + "companyhub?username=" + WebUtility.UrlEncode(username))
                .WithAutomaticReconnect()
                .Build();

            await connection.StartAsync();
            await connection.InvokeAsync("AddCompany", username, company);
        }

        /// <summary>
        /// Delete company
        /// </summary>
        /// <param name="username">username на потребителя</param>
        /// <param name="bulstat">bulstat на фирмата</param>
        /// <param name="name">наименование на фирмата</param>
        public static async Task DeleteCompanyAsync(string username, string bulstat, string name)
        {
            await using var connection = new HubConnectionBuilder()
                .WithUrl(ConnectionConsts.BundleIPAddress + "companyhub?username=" + WebUtility.UrlEncode(username))
                .WithAutomaticReconnect()
                .Build();

            await connection.StartAsync();
            await connection.InvokeAsync("DeleteCompany", username, bulstat, name);
        }
    }
}
