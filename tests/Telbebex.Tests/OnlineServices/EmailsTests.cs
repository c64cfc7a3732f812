using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Services.Emails;
using Xunit;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class EmailsTests
    {
        [Fact]
        public async Task EachRecipientIsQueuedAndCounted()
        {
            var alerts = new Dictionary<string, List<string>> { ["Изтичащ абонамент"] = new List<string> { "t3.a@telbebex.bg", "t3.b@telbebex.bg" }, ["Нов документ"] = new List<string> { "t3.c@telbebex.bg" } };
            var edited = new Dictionary<string, List<string>> { ["t3.partner@telbebex.bg"] = new List<string> { "t3.client@telbebex.bg" } };

            Assert.Equal("3", await (await Emails.SendEmails(alerts)).Content.ReadAsStringAsync());
            Assert.Equal("1", await (await Emails.SendEditedPartnersEmails(edited)).Content.ReadAsStringAsync());
            Assert.Equal("1", await (await Emails.SendEditedAccountsEmail(edited)).Content.ReadAsStringAsync());
            Assert.Equal(HttpStatusCode.BadRequest, (await Emails.SendEmails<string>(null)).StatusCode);
        }
    }
}
