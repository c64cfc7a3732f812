// Example: the caller's part of the online-services client (part 004). With OnlineServices=Development and the
// stand-in (stubs/OnlineServices) running, it registers a user, adds a company, uploads a file and reads it back.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Files;
using Telbebex.TransferFiles.Tools.Models.Users;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Telbebex.TransferFiles.Tools.Services.Files;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Examples.TransferFilesClient
{
    public static class Program
    {
        /// <summary>
        /// Arguments: [e-mail] [company EIK].
        /// </summary>
        public static async Task Main(string[] args)
        {
            string email = args.Length > 0 ? args[0] : "demo@telbebex.bg";
            string eik = args.Length > 1 ? args[1] : "123456789";
            Console.WriteLine("Bundle API: " + ConnectionConsts.BundleIPAddress);

            var registered = await Users.RegisterUser(new UserDTO { Email = email, Password = "demo", FirstName = "Иван", LastName = "Петров" });
            Console.WriteLine($"register {email}: {(int)registered.StatusCode} {registered.StatusCode}");
            Console.WriteLine("user: " + await (await Users.GetUserDTOByCredentials(email, "demo")).Content.ReadAsStringAsync());

            var added = await Companies.AddCompany(email, new List<string> { eik });
            Console.WriteLine($"add company {eik}: {(int)added.StatusCode} {await added.Content.ReadAsStringAsync()}");
            Console.WriteLine("company id: " + await Companies.GetCompanyIdAsIntAsync(email, eik));

            var uploaded = await UploadedFiles.AddFile(email, eik, "Пример", 1, Encoding.UTF8.GetBytes("Здравей от Телбебекс!"), "hello.txt");
            string fileId = await uploaded.Content.ReadAsStringAsync();
            Console.WriteLine($"upload hello.txt: {(int)uploaded.StatusCode} {fileId}");
            if (!uploaded.IsSuccessStatusCode)
            {
                return;
            }

            var file = JsonConvert.DeserializeObject<UploadedFileDTO>(await (await UploadedFiles.GetUploadedFileById(email, int.Parse(fileId))).Content.ReadAsStringAsync());
            Console.WriteLine($"file {file.Id}: {file.FileName}, {file.FileSize} bytes, company {file.CompanyId}, from {file.SenderEmail}: {Encoding.UTF8.GetString(file.DataFiles)}");
        }
    }
}
