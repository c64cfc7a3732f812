using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Users;
using Xunit;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class UsersTests
    {
        private static string Basic(string credentials) => "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));

        [Fact]
        public async Task RegisteredUserIsCheckedUpdatedAndChangesThePassword()
        {
            const string email = "t2.user@telbebex.bg";
            await Client.Owner(email, "300000021");

            Assert.True(await Users.CheckUserIdentity(email, "парола") && await Users.IsUsernameValid(email));
            Assert.True(await Users.IsUserValidByCredentials(email, "парола") && await Users.IsUserValidByAuthentication(Basic(email + ":парола")));
            Assert.Equal("false", await (await Users.IsUserAdmin(Basic(email))).Content.ReadAsStringAsync());
            Assert.True((await Users.UpdateUser(new UserDTO { Email = email, FirstName = "Мария", LastName = "Иванова" })).IsSuccessStatusCode);
            Assert.Equal("Мария", (await Users.GetUserDTOByCredentials(email, "парола").Read<UserDTO>()).FirstName);
            var user = await Users.GetUserByEmail(Basic(email)).Read<GlobalUser>();
            Assert.Equal(("Иванова", user.Id.ToString()), (user.LastName, await (await Users.GetUserId(Basic(email))).Content.ReadAsStringAsync()));

            Assert.True((await Users.ChangePassword(new UserDTO { Email = email, Password = "парола" }, "нова")).IsSuccessStatusCode);
            Assert.True(await Users.CheckUserIdentity(email, "нова"));
            Assert.False(await Users.CheckUserIdentity(email, "парола") || await Users.IsUserValidByCredentials(email, "парола"));
            Assert.Equal("1", await (await Users.SendPasswordResetEmail(email)).Content.ReadAsStringAsync());
            Assert.Equal("2", await (await Users.SendConfirmationEmail(email)).Content.ReadAsStringAsync());
            Assert.True((await Users.AddUserToTransferFiles(email)).IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.Conflict, (await Users.AddUserToTransferFiles(email)).StatusCode);
            Assert.False(await Users.IsIrisEnabled(email, "300000021"));
        }

        [Fact]
        public async Task WrongInputGetsErrorsAndNoAnswer()
        {
            const string email = "t2.errors@telbebex.bg";
            await Client.Owner(email, "300000022");

            Assert.Equal(HttpStatusCode.Conflict, (await Users.RegisterUser(new UserDTO { Email = email, Password = "друга" })).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await Users.ChangePassword(new UserDTO { Email = email, Password = "грешна" }, "нова")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Users.SendPasswordResetEmail("t2.nobody@telbebex.bg")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Users.UpdateUser(new UserDTO { Email = "t2.nobody@telbebex.bg" })).StatusCode);
            Assert.False(await Users.IsUsernameValid("t2.nobody@telbebex.bg") || await Users.IsUserValidByAuthentication(Basic(email)));

            // the client's own answers, given without a call
            foreach (var answer in new[] { Users.RegisterUser(null), Users.UpdateUser(null), Users.ChangePassword(null, "нова"), Users.IsUserAdmin(email),
                Users.GetUserId(null), Users.GetUserByEmail(email), Users.GetUserDTOByCredentials(email, "") })
            {
                Assert.Equal(HttpStatusCode.BadRequest, (await answer).StatusCode);
            }
            Assert.False(await Users.CheckUserIdentity(email, "") || await Users.IsUserValidByCredentials("", "парола") || await Users.IsUserValidByAuthentication(email));
        }
    }
}
