using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Services.Documents.V2
{
    /// <summary>
    /// Клас, чрез който се изтеглят xml документи от FileTransfer.BAPI
    /// </summary>
    public static class TransferDocuments
    {
        /// <summary>
        /// Добавя XML документи към FileTransfer.Api
        /// </summary>
        /// <param name="documents">XML файлове</param>
        /// <returns>200 OK при успешно добавен файл, 500 при неуспешно</returns>
        public static async Task<HttpResponseMessage> AddDocumentsJson(this HttpClient client, string documents, string companyEIK)
        {
            if (documents != null)
            {
                StringContent content = new StringContent(documents, Encoding.UTF8, "application/json");

                return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + 
                    "api/v2/transferdocuments/documents?companyEIK=" + companyEIK, content);
            }

            return new HttpResponseMessage(HttpStatusCode.BadRequest) { Content = new StringContent("Документите са null") };
        }
        /// <summary>
        /// Добавяне на документ към FileTransfer.API
        /// </summary>
        /// <returns>Отговорът от FileTransfer.API</returns>
        public static async Task<HttpResponseMessage> AddDocumentJson(this HttpClient client, string document, string companyEIK)
        {
            if (document != null)
            {
                StringContent content = new StringContent(document, Encoding.UTF8, "application/json");

                return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/v2/transferdocuments/document?companyEIK=" + companyEIK, content);
            }

            return new HttpResponseMessage(HttpStatusCode.BadRequest) { Content = new StringContent("Документът е null") };
        }

        /// <summary>
        /// Изтегля леки XML документи от FileTransfer.BAPI при филтър
        /// </summary>
        /// <returns>Леките XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetLightTransferDocuments(this HttpClient client, TransferDocumentsFilter filter)
        {
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + 
                "api/v2/transferdocuments/lightdocuments", content);
        }

        /// <summary>
        /// Изтегля леки XML документи от FileTransfer.BAPI
        /// </summary>
        /// <param name="filter">TransferDocumentsFilter</param>
        /// <returns>Леките XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetAllLightTransferDocuments(this HttpClient client, TransferDocumentsFilter filter)
        {
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + 
                "api/v2/transferdocuments/allLightServiceDocumentsByFilter", content);
        }

        /// <summary>
        /// Изтегля пълни XML документи от FileTransfer.BAPI
        /// </summary>
        /// <param name="filter">TransferDocumentsFilter</param>
        /// <returns>Пълните XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetAllTransferDocuments(this HttpClient client, TransferDocumentsFilter filter)
        {
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + 
                "api/v2/transferdocuments/alldocuments", content);
        }


        /// <summary>
        /// Изтегля документи по подадени ids от FileTransfer.BAPI
        /// </summary>
        /// <param name="filter">DownloadDocumentsDTO</param>
        /// <returns>Пълните XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetTransferDocumentsByIds(this HttpClient client, DownloadDocumentsDTO filter)
        {
            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + 
                "api/v2/transferdocuments/documentsbyids", content);
        }

        /// <summary>
        /// Изтегля списък, съдържащ ид-тата на не-изтеглените документи
        /// </summary>
        /// <returns>Списък с int - Ид-та на документите</returns>
        public static async Task<HttpResponseMessage> GetAllDownloadedDocumentsIds(
            this HttpClient client,
            string companyEIK,
            int senderProgramType = -1,
            int downloadedProgramType = -1
            )
        {
            return await client.GetAsync(
                ConnectionConsts.TransferFilesIPAddress + $"api/v2/transferdocuments/getNotDownloadedDocIds" +
                $"?companyEIK={companyEIK}&senderProgramType={senderProgramType}&downloadedProgramType={downloadedProgramType}"
                );
        }
    }
}
