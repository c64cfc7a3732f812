using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Models.Filters;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Services.Documents
{
    /// <summary>
    /// Класът чрез който се добавят и изтеглят xml документи към FileTransfer.Api
    /// </summary>
    [Obsolete("Този клас е препоръчително да не се използва, защото използва стария начин за Login. " +
        "Препоръчително е да се мине към V2")]
    public class TransferDocuments
    {
        /// <summary>
        /// Конфиг към рест методите 
        /// </summary>
        private static HttpClientHandler clientHandler;
        private const int pageSize = 20;


        static TransferDocuments()
        {
            clientHandler = new HttpClientHandler();
        }
        /// <summary>
        /// Добавя XML документи към FileTransfer.Api
        /// </summary>
        /// <param name="email">username на потребителя за authorization</param>
        /// <param name="password">password на потребителя за authorization</param>
        /// <param name="documents">XML файлове</param>
        /// <param name="companyEIK">bulstat на фирмата за която се отнасят XML документите</param>
        /// <param name="companyName">Наименованието на фирмата за която се отнасят XML документите</param>
        /// <returns>200 OK при успешно добавен файл, 500 при неуспешно</returns>
        public static async Task<HttpResponseMessage> AddDocumentsJson(string email, string password, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);
            if (documents != null)
            {
                StringContent content = new StringContent(documents, Encoding.UTF8, "application/json");

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

                var response = await Companies.Companies.GetCompanyId(email, companyEIK);

                var companyId = await response.Content.ReadAsStringAsync();

                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyName)));

                return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/transferdocuments/documents", content);
            }

            return new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
        }

        public static async Task<HttpResponseMessage> AddDocumentJson(string email, string password, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);
            if (documents != null)
            {
                StringContent content = new StringContent(documents, Encoding.UTF8, "application/json");

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));

                var response = await Companies.Companies.GetCompanyId(email, companyEIK);

                var companyId = await response.Content.ReadAsStringAsync();

                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyName)));

                return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/transferdocuments/document", content);
            }

            return new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Изтегля леки XML документи от FileTransfer.BAPI
        /// </summary>
        /// <param name="filter">TransferDocumentsFilter</param>
        /// <returns>Леките XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetAllLightTransferDocuments(TransferDocumentsFilter filter)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.Companies.GetCompanyId(filter.Email, filter.CompanyEIK);

            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/transferdocuments/alllightdocuments", content);
        }

        /// <summary>
        /// Изтегля леки XML документи от FileTransfer.BAPI при филтър
        /// </summary>
        /// <param name="filter">TransferDocumentsFilter</param>
        /// <returns>Леките XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetLightTransferDocuments(TransferDocumentsFilter filter)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.Companies.GetCompanyId(filter.Email, filter.CompanyEIK);

            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/transferdocuments/lightdocuments", content);
        }

        /// <summary>
        /// Изтегля пълни XML документи от FileTransfer.BAPI
        /// </summary>
        /// <param name="filter">TransferDocumentsFilter</param>
        /// <returns>Пълните XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetAllTransferDocuments(TransferDocumentsFilter filter)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.Companies.GetCompanyId(filter.Email, filter.CompanyEIK);

            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/transferdocuments/alldocuments", content);
        }


        /// <summary>
        /// Изтегля документи по подадени ids от FileTransfer.BAPI
        /// </summary>
        /// <param name="filter">DownloadDocumentsDTO</param>
        /// <returns>Пълните XML документи като string в http body</returns>
        public static async Task<HttpResponseMessage> GetTransferDocumentsByIds(DownloadDocumentsDTO filter)
        {
            var client = new HttpClient(clientHandler);

            var response = await Companies.Companies.GetCompanyId(filter.Email, filter.CompanyEIK);

            if (!response.IsSuccessStatusCode) return response;
            filter.CompanyId = int.Parse(await response.Content.ReadAsStringAsync());

            var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");

            return await client.PostAsync($"{ConnectionConsts.TransferFilesIPAddress}api/v1/transferdocuments/documentsbyids", content);
        }

        /// <summary>
        /// Добавя XML документи към FileTransfer.Api
        /// </summary>
        /// <param name="email">username на потребителя за authorization</param>
        /// <param name="documents">XML файлове</param>
        /// <param name="companyEIK">bulstat на фирмата за която се отнасят XML документите</param>
        /// <param name="companyName">Наименованието на фирмата за която се отнасят XML документите</param>
        /// <returns>200 OK при успешно добавен файл, 500 при неуспешно</returns>
        public static async Task<HttpResponseMessage> AddDocumentsJsonUR(string email, string documents, string companyEIK, string companyName = "")
        {
            var client = new HttpClient(clientHandler);
            if (documents != null)
            {
                StringContent content = new StringContent(documents, Encoding.UTF8, "application/json");

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(email)));

                var response = await Companies.Companies.GetCompanyId(email, companyEIK);

                var companyId = await response.Content.ReadAsStringAsync();

                client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyEIK)));
                client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyId)));
                client.DefaultRequestHeaders.Add("Origin", "UR");
                client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(Encoding.UTF8.GetBytes(companyName)));

                return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/transferdocuments/documents", content);
            }

            return new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Изтегля списък, съдържащ ид-тата на не-изтеглените документи
        /// </summary>
        /// <returns>Списък с int - Ид-та на документите</returns>
        public static async Task<HttpResponseMessage> GetAllDownloadedDocumentsIds(
            string email,
            string companyEIK,
            int senderProgramType = -1,
            int downloadedProgramType = -1
            )
        {
            var client = new HttpClient(clientHandler);

            return await client.GetAsync(
                ConnectionConsts.TransferFilesIPAddress + $"api/transferdocuments/getNotDownloadedDocIds?email={WebUtility.UrlEncode(email)}&companyEIK={companyEIK}&senderProgramType={senderProgramType}&downloadedProgramType={downloadedProgramType}"
                );
        }
    }
}
