using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Companies;
using Telbebex.TransferFiles.Tools.Models.Files;
using Telbebex.TransferFiles.Tools.Models.SignalR;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Telbebex.TransferFiles.Tools.Services.Connections;
using Telbebex.TransferFiles.Tools.Services.Files;
using Xunit;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class HubsTests
    {
        /// <summary>
        /// The caller's part: a subscriber names the hub it connects to.
        /// </summary>
        private class FileHubSubscriber : SignalRSubscriber
        {
            public FileHubSubscriber(string username)
            {
                this.Connection = new HubConnectionBuilder().WithUrl(ConnectionConsts.DocumentsExchangeIPAddress + "filehub?username=" + username).Build();
            }
        }

        [Fact]
        public async Task HubsAddACompanyTakeItsFileAndDeleteIt()
        {
            const string email = "t15+user@telbebex.bg";
            await Client.Owner(email, "300000151");

            await Connection.AddCompanyAsync(email, new CompanyDTO { Bulstat = "300000152", Name = "Хъб ООД", Country = "България" });
            int companyId = await Companies.GetCompanyIdAsIntAsync(email, "300000152");
            var company = await Companies.GetCompanyById(companyId).Read<CompanyDTO>();
            Assert.Equal(("Хъб ООД", "България"), (company.Name, company.Country));
            await Connection.UploadFileAsync(email, "300000152", 7, new UploadedFileDTO { CompanyId = companyId, FileName = "опис.txt", Extension = ".txt", DataFiles = new byte[] { 1, 2, 3 } });
            var file = Assert.Single(await UploadedFiles.GetAllUploadedFiles(email, "300000152").Read<List<UploadedFileDTO>>());
            Assert.Equal(("опис.txt", "1-2-3", email), (file.FileName, string.Join("-", file.DataFiles), file.SenderEmail));

            await Assert.ThrowsAsync<HubException>(() => Connection.AddCompanyAsync(email, new CompanyDTO { Bulstat = "300000152" }));
            await Assert.ThrowsAsync<HubException>(() => Connection.AddCompanyAsync("t15.nobody@telbebex.bg", new CompanyDTO { Bulstat = "300000153" }));
            await Assert.ThrowsAsync<HubException>(() => Connection.UploadFileAsync(email, "300000151", 8, new UploadedFileDTO { CompanyId = companyId, DataFiles = new byte[1] }));
            await Assert.ThrowsAsync<HubException>(() => Connection.DeleteCompanyAsync("t15.nobody@telbebex.bg", "300000152", "Хъб ООД"));
            await Connection.DeleteCompanyAsync(email, "300000152", "Хъб ООД");
            Assert.False(await Companies.CheckifCompanyExistsForUser(email, "300000152"));
        }

        [Fact]
        public async Task SubscriberConnectsAndCloses()
        {
            var subscriber = new FileHubSubscriber("t15.subscriber@telbebex.bg");
            await subscriber.Start();
            Assert.Equal(HubConnectionState.Connected, subscriber.Connection.State);
            subscriber.CloseConnection();
            for (int wait = 0; wait < 50 && subscriber.Connection.State != HubConnectionState.Disconnected; wait++)
            {
                await Task.Delay(100);
            }
            Assert.Equal(HubConnectionState.Disconnected, subscriber.Connection.State);
        }
    }
}
