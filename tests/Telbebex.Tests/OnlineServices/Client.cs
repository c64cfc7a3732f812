using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Models.Users;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Tests.OnlineServices
{
    /// <summary>
    /// The caller's part the tests share: a registered user with a company, and answers read as the client's DTOs.
    /// </summary>
    internal static class Client
    {
        public static async Task<int> Owner(string email, string eik, string password = "парола")
        {
            await Users.RegisterUser(new UserDTO { Email = email, Password = password, FirstName = "Иван", LastName = "Петров" });
            await Companies.AddCompany(email, new List<string> { eik });
            return await Companies.GetCompanyIdAsIntAsync(email, eik);
        }

        public static async Task<T> Read<T>(this Task<HttpResponseMessage> response) =>
            JsonConvert.DeserializeObject<T>(await (await response).Content.ReadAsStringAsync());
    }
}
