using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Users;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Xunit;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class SmokeTests
    {
        [Fact]
        public async Task RegisteredUserAddsACompanyAndGetsItsId()
        {
            Assert.True((await Users.RegisterUser(new UserDTO { Email = "smoke@telbebex.bg", Password = "p" })).IsSuccessStatusCode);
            Assert.True((await Companies.AddCompany("smoke@telbebex.bg", new List<string> { "111111111" })).IsSuccessStatusCode);
            Assert.True(await Companies.GetCompanyIdAsIntAsync("smoke@telbebex.bg", "111111111") > 0);
            Assert.Equal(-1, await Companies.GetCompanyIdAsIntAsync("other@telbebex.bg", "111111111"));
            var https = await new HttpClient().GetAsync(ConnectionConsts.SubscriptionsIPAddress + "none");
            Assert.Equal(System.Net.HttpStatusCode.NotFound, https.StatusCode);
        }
    }
}
