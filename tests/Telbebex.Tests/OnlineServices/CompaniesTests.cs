using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Companies;
using Telbebex.TransferFiles.Tools.Models.Users;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Xunit;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class CompaniesTests
    {
        [Fact]
        public async Task OwnerAddsCompaniesAndTakesAnEmployeeWhoLaterLeaves()
        {
            const string owner = "t1+owner@telbebex.bg", employee = "t1+employee@telbebex.bg";
            int id = await Client.Owner(owner, "300000001");
            await Client.Owner(employee, "300000099");
            await Companies.AddCompanyIfNotExist(owner, "300000002", "Втора ООД");

            Assert.Equal("300000001", (await Companies.GetCompanyById(id).Read<CompanyDTO>()).Bulstat);
            Assert.Equal(new[] { "300000001", "300000002" }, (await Companies.GetCompaniesByEmail(owner).Read<List<CompanyDTO>>()).Select(c => c.Bulstat));
            Assert.True((await Companies.SendJoinCompanyRequest(owner, "300000001", employee)).IsSuccessStatusCode);
            Assert.False(await Companies.CheckifCompanyExistsForUser(employee, "300000001"));
            await Companies.ApproveEmployeeForCompany(owner, "300000001", employee);

            Assert.True(await Companies.CheckifCompanyExistsForUser(employee, "300000001"));
            Assert.Equal(id.ToString(), await (await Companies.GetCompanyId(employee, "300000001")).Content.ReadAsStringAsync());
            var users = await Companies.GetCompanyUsers(employee, "300000001").Read<List<CompanyUserDTO>>();
            Assert.Equal(new[] { (owner, UserStatus.Approved, "Иван"), (employee, UserStatus.Approved, "Иван") }, users.Select(u => (u.Email, u.UserStatus, u.FirstName)));
            Assert.Equal(new[] { owner, employee }, await Companies.GetUsersForCompany(owner, "300000001").Read<List<string>>());
            Assert.Equal("300000001", Assert.Single(await Companies.GetCompaniesByEmailAndRole(employee, "User", owner).Read<List<CompanyDTO>>()).Bulstat);
            Assert.True(await Companies.IsUserCompanyOwner(owner, "300000001") && await Companies.IsUserCompanyAdmin(owner, "300000001"));
            Assert.True(await Companies.CheckifCompanyExistsForOtherUser(employee, "300000001"));
            Assert.False(await Companies.IsUserCompanyOwner(employee, "300000001") || await Companies.IsUserCompanyAdmin(employee, "300000001"));
            Assert.False(await Companies.CheckifCompanyExistsForOtherUser(owner, "300000001"));

            await Companies.LeaveCompany(employee, "300000001");
            Assert.False(await Companies.CheckifCompanyExistsForUser(employee, "300000001"));
            Assert.Equal(-1, await Companies.GetCompanyIdAsIntAsync(employee, "300000001"));
        }

        [Fact]
        public async Task JoinRequestsWaitForAnAdminAndOnlyAnAdminManagesMembers()
        {
            const string owner = "t1.admin@telbebex.bg", user = "t1.user@telbebex.bg";
            await Client.Owner(owner, "300000011");
            await Client.Owner(user, "300000012");

            await Companies.JoinCompanyRequest(user, "300000011", owner);
            Assert.Equal(UserStatus.Pending, (await Companies.GetCompanyUsers(owner, "300000011").Read<List<CompanyUserDTO>>()).Single(u => u.Email == user).UserStatus);
            Assert.Equal(HttpStatusCode.Forbidden, (await Companies.GetCompanyUsers(user, "300000011")).StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, (await Companies.SendJoinCompanyRequest(owner, "300000011", user)).StatusCode);
            await Companies.CancelJoinCompanyRequest(owner, "300000011", user);
            Assert.True((await Companies.SendJoinCompanyRequest(owner, "300000011", user)).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await Companies.DeleteEmployeeFromCompany(user, "300000011", owner)).StatusCode);

            await Companies.ApproveEmployeeForCompany(owner, "300000011", user);
            Assert.Equal(HttpStatusCode.Forbidden, (await Companies.SendJoinCompanyRequest(user, "300000011", "t1.nobody@telbebex.bg")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await Companies.DeleteEmployeeFromCompany(owner, "300000011", owner)).StatusCode);
            Assert.True((await Companies.DeleteEmployeeFromCompany(owner, "300000011", user)).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Companies.DeleteEmployeeFromCompany(owner, "300000011", user)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await Companies.AddCompany("t1.nobody@telbebex.bg", new List<string> { "300000013" })).StatusCode);
        }
    }
}
