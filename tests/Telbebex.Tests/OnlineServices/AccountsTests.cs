using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Telbebex.TransferFiles.Tools.Services.Accounts.V2;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Xunit;
using OldAccounts = Telbebex.TransferFiles.Tools.Services.Accounts.Accounts;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class AccountsTests
    {
        private static string Json(params AccountDTO[] accounts) => JsonConvert.SerializeObject(accounts);

        [Fact]
        public async Task AccountAddedIsCountedListedAndDeletedAlsoThroughTheHub()
        {
            const string email = "accounts@telbebex.bg", eik = "700000001";
            await Member.Join(email, eik);
            Assert.True((await OldAccounts.AddAccountsJson(email, "p", Json(new AccountDTO { Number = "401" }, new AccountDTO { Number = "411/2" }), eik)).IsSuccessStatusCode);
            Assert.True((await OldAccounts.AddAccountJson(email, "p", JsonConvert.SerializeObject(new AccountDTO { Number = "501" }), eik)).IsSuccessStatusCode);
            Assert.Equal("3", await OldAccounts.GetAccountsCount(email, "p", eik).Text());
            var all = OldAccounts.Deserialize(await OldAccounts.GetAllAccounts(email, "p", eik).Text());
            Assert.Equal(new[] { "401", "411/2", "501" }, all.Select(a => a.Number));

            Assert.True((await OldAccounts.DeleteAccount(email, "p", "411/2", eik)).IsSuccessStatusCode);
            int companyId = await Companies.GetCompanyIdAsIntAsync(email, eik);
            await OldAccounts.SendAddAccountsAsync(companyId, new List<AccountDTO> { new AccountDTO { Number = "602" } });
            Assert.Equal("3", await OldAccounts.GetAccountsCount(email, "p", eik).Text());
            await OldAccounts.SendDeleteAccountAsync(companyId, "401");
            Assert.Equal(new[] { "501", "602" }, OldAccounts.Deserialize(await OldAccounts.GetAllAccounts(email, "p", eik).Text()).Select(a => a.Number));
        }

        [Fact]
        public async Task V2KeepsTheChartsInLevaAndEuroApartAndReplacesOrDeletesByNumber()
        {
            const string eik = "700000002";
            var client = await Member.Join("accounts.v2@telbebex.bg", eik);
            await client.AddAccountsJson(Json(new AccountDTO { Number = "401" }, new AccountDTO { Number = "411 a+b/1" }, new AccountDTO { Number = "401", IsEuro = true }), eik);
            await client.AddAccountJson(JsonConvert.SerializeObject(new AccountDTO { Number = "401", Description = "Доставчици" }), eik);
            Assert.Equal("2", await client.GetAccountsCount(eik).Text());
            Assert.Equal("Доставчици", Accounts.Deserialize(await client.GetAllAccounts(eik, false).Text()).Single(a => a.Number == "401").Description);
            Assert.True(Accounts.Deserialize(await client.GetAllAccounts(eik, true).Text()).Single().IsEuro);

            await client.ReplaceChartOfAccounts(Json(new AccountDTO { Number = "100", IsEuro = true }, new AccountDTO { Number = "200", IsEuro = true }), eik);
            Assert.Equal(new[] { "100", "200" }, Accounts.Deserialize(await client.GetAllAccounts(eik, true).Text()).Select(a => a.Number));
            Assert.Equal("2", await client.GetAccountsCount(eik).Text());

            Assert.True((await client.DeleteAccount("411 a+b/1", eik, false)).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAccount("411 a+b/1", eik, false)).StatusCode);
            Assert.True((await client.DeleteAccount("401", eik)).IsSuccessStatusCode);
            Assert.Equal("0", await client.GetAccountsCount(eik).Text());
        }

        [Fact]
        public async Task CallersWithAWrongPasswordOrOfAnotherCompanyAreRefused()
        {
            const string email = "accounts.refused@telbebex.bg", eik = "700000003";
            await Member.Join(email, eik);
            await Member.Join("accounts.other@telbebex.bg", "700000004");
            Assert.Equal(HttpStatusCode.Unauthorized, (await OldAccounts.AddAccountJson(email, "wrong", JsonConvert.SerializeObject(new AccountDTO { Number = "401" }), eik)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await OldAccounts.GetAccountsCount("accounts.other@telbebex.bg", "p", eik)).StatusCode);
            Assert.Equal("0", await OldAccounts.GetAccountsCount(email, "p", eik).Text());
        }
    }
}
