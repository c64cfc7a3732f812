using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Models.Iris;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Telbebex.TransferFiles.Tools.Services.Iris;
using Xunit;
using IrisUsers = Telbebex.TransferFiles.Tools.Services.Iris.Users;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class IrisTests
    {
        private const string P = "p", Iban = "BG18STBK91551000000101";

        private static async Task<string> Join(string email, string eik)
        {
            await Client.Owner(email, eik, P);
            return email;
        }

        private static Task<HttpStatusCode> Consent(string email, string eik, string bank, string iban = null) =>
            Banks.Consent(new BankAccountConsentRequestDTO { Email = email, Bulstat = eik, BankHash = bank, IBAN = iban, ConsentRequiresIBAN = iban != null }, P).ContinueWith(t => t.Result.StatusCode);

        private static Task<List<BankAccountDTO>> Ibans(string email, string eik) => Client.Read<List<BankAccountDTO>>(Banks.GetIbans(email, P, eik));

        private static async Task<(string, decimal)[]> Ids(string email, string id, string eik, string from, string to) =>
            (await Client.Read<List<AccountTransactionDTO>>(Banks.GetAccountTransactions(email, P, id, eik, Day(from), Day(to)))).Select(t => (t.TransactionId, t.Amount)).ToArray();

        private static DateTime? Day(string day) => day == null ? null : DateTime.Parse(day);

        [Fact]
        public async Task ConsentedIbanGivesBalanceAndTransactions()
        {
            string email = await Join("iris.banks@telbebex.bg", "201000001"), eik = "201000001";
            Assert.Contains(await Client.Read<List<BankDTO>>(Banks.GetBanks(email, P, eik, "BG")), b => b.BankHash == "stbank");
            Assert.Equal(HttpStatusCode.OK, await Consent(email, eik, "stbank", Iban));
            var account = Assert.Single(await Ibans(email, eik));
            Assert.Equal((Iban, true), (account.IBAN, account.HasAuthorization));

            string id = account.Id.ToString();
            Assert.Equal(10250.40m, (await Client.Read<List<AccountBalanceDTO>>(Banks.GetAccountBalance(email, P, id, eik)))[0].Amount);
            Assert.Equal(4, (await Ids(email, id, eik, null, null)).Length);
            Assert.Equal(4, (await Client.Read<TransactionsDTO>(Banks.GetOBBAccountTransactions(email, P, id, eik))).Transactions.Count);
            Assert.True((await Banks.DeleteIban(email, P, account.Id, eik)).IsSuccessStatusCode);
            Assert.Empty(await Ibans(email, eik));
        }

        [Fact]
        public async Task TransactionsFollowTheDateRange()
        {
            string email = await Join("iris.dates@telbebex.bg", "201000002"), eik = "201000002";
            await Consent(email, eik, "stbank", Iban);
            string id = (await Ibans(email, eik))[0].Id.ToString();
            Assert.Equal(new[] { ("st-0003", 800m), ("st-0004", -120m) }, await Ids(email, id, eik, "2025-02-01", null));
            Assert.Equal(new[] { ("st-0001", 1200m), ("st-0002", -350.50m) }, await Ids(email, id, eik, null, "2025-01-20"));
            Assert.Equal(new[] { ("st-0002", -350.50m), ("st-0003", 800m) }, await Ids(email, id, eik, "2025-01-06", "2025-02-24"));

            var obb = await Client.Read<TransactionsDTO>(Banks.GetOBBAccountTransactions(email, P, id, eik, Day("2025-01-06"), Day("2025-02-24")));
            Assert.Equal(new[] { "st-0002", "st-0003" }, obb.Transactions.Select(t => t.TransactionId));
            Assert.Equal(new[] { ("UTIL", -350.50m), ("SALES", 800m) }, obb.CategorySums.Select(s => (s.Code, s.Sum)));
        }

        [Fact]
        public async Task ConsentReachesOnlyWhatTheBankGives()
        {
            string email = await Join("iris.consent@telbebex.bg", "201000003"), eik = "201000003";
            Assert.Equal(new[] { "dunarea" }, (await Client.Read<List<BankDTO>>(Banks.GetBanks(email, P, eik, "RO"))).Select(b => b.BankHash));
            Assert.Equal(HttpStatusCode.BadRequest, await Consent(email, eik, "stbank"));
            Assert.Equal(HttpStatusCode.NotFound, await Consent(email, eik, "stbank", "BG47VTSH91551000000307"));
            Assert.Equal(HttpStatusCode.OK, await Consent(email, eik, "dunarea"));
            Assert.Equal(HttpStatusCode.OK, await Consent(email, eik, "vitoshabank", "BG47VTSH91551000000307"));

            var ibans = await Ibans(email, eik);
            Assert.Equal(new[] { "RO49DUNA1B31007593840000 True", "BG47VTSH91551000000307 False" }, ibans.Select(a => a.IBAN + " " + a.HasAuthorization));
            Assert.Equal(HttpStatusCode.Forbidden, (await Banks.GetAccountBalance(email, P, ibans[1].Id.ToString(), eik)).StatusCode);
            Assert.True((await Banks.DeletePendingIban(email, P, "BG47VTSH91551000000307", eik)).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Banks.DeletePendingIban(email, P, "RO49DUNA1B31007593840000", eik)).StatusCode);
            Assert.Single(await Ibans(email, eik));
        }

        [Fact]
        public async Task OnlyTheConsentingUserAndCompanyReachAnIban()
        {
            string email = await Join("iris.owner@telbebex.bg", "201000004"), other = await Join("iris.other@telbebex.bg", "201000005");
            await Consent(email, "201000004", "stbank", Iban);
            int id = (await Ibans(email, "201000004"))[0].Id;

            Assert.Equal(HttpStatusCode.Unauthorized, (await Banks.GetIbans(email, "wrong", "201000004")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Banks.GetIbans(email, P, "201000005")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Banks.GetAccountBalance(other, P, id.ToString(), "201000005")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Banks.DeleteIban(other, P, id, "201000005")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Banks.GetAccountTransactions(email, P, (id + 100).ToString(), "201000004")).StatusCode);
            Assert.Single(await Ibans(email, "201000004"));
        }

        [Fact]
        public async Task SignedUpUserIsRegisteredAndGetsAnIdentificationUrl()
        {
            string email = await Join("iris+users@telbebex.bg", "201000006"), eik = "201000006";
            Assert.False(await IrisUsers.DoesUserHaveIrisRegistration(email, P, eik));
            Assert.True((await IrisUsers.SignUp(email, P, new SignupDTO { UIC = eik, CompanyName = "Ирис Тест", Email = email, Name = "Иван", Family = "Петров" })).IsSuccessStatusCode);
            Assert.True(await IrisUsers.DoesUserHaveIrisRegistration(email, P, eik));
            Assert.False(await IrisUsers.IsUserIdentified(email, P, eik));
            Assert.False(await IrisUsers.IsUserEnabled(email, P, eik));

            string url = await (await IrisUsers.GetIdentificationURL(email, eik)).Content.ReadAsStringAsync();
            Assert.Matches(@"^https://id\.infn\.dev/\?token=[0-9a-f]{32}&email=iris%2Busers%40telbebex\.bg$", url);
            Assert.True((await IrisUsers.SendEnableIrisEmail(email, eik)).IsSuccessStatusCode);
        }

        [Fact]
        public async Task IrisRegistrationIsPerUserAndCompany()
        {
            string email = await Join("iris.identified@telbebex.bg", "201000007"), eik = "201000007";
            var signup = new SignupDTO { UIC = eik, IdentityHash = "a1b2c3" };
            Assert.Equal(HttpStatusCode.Unauthorized, (await IrisUsers.SignUp(email, "wrong", signup)).StatusCode);
            Assert.True((await IrisUsers.SignUp(email, P, signup)).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.Conflict, (await IrisUsers.SignUp(email, P, signup)).StatusCode);
            Assert.True(await IrisUsers.IsUserIdentified(email, P, eik) && await IrisUsers.IsUserEnabled(email, P, eik));
            Assert.True(await Users.IsIrisEnabled(email, eik));
            Assert.False(await IrisUsers.DoesUserHaveIrisRegistration(email, "wrong", eik));

            Assert.False(await IrisUsers.DoesUserHaveIrisRegistration(email, P, "201000006"));
            Assert.Equal(HttpStatusCode.NotFound, (await IrisUsers.GetIdentificationURL(email, "201000006")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await IrisUsers.SendEnableIrisEmail(email, "201000006")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await IrisUsers.SendEnableIrisEmail("nobody.iris@telbebex.bg", eik)).StatusCode);
        }
    }
}
