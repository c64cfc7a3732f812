// Part of the online-services stand-in: the Bundle API's users (api/users) and TransferFiles' api/users.
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models.Users;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:52242")]
    [Route("api/users")]
    public class UsersController : ControllerBase
    {
        private readonly Store store;

        public UsersController(Store store)
        {
            this.store = store;
        }

        [HttpPost("register")]
        public IActionResult Register(UserDTO user)
        {
            if (string.IsNullOrEmpty(user?.Email) || string.IsNullOrEmpty(user.Password))
            {
                return BadRequest("E-mail and password are required");
            }
            lock (this.store)
            {
                if (this.store.User(user.Email) != null)
                {
                    return Conflict("User already registered");
                }
                this.store.Users[user.Email] = new StoredUser { Email = user.Email, Password = user.Password, FirstName = user.FirstName, LastName = user.LastName };
                return Ok();
            }
        }

        /// <summary>
        /// "email" (user name check) or "email&amp;password" (identity check).
        /// </summary>
        [HttpGet("{emailAndPassword}")]
        public IActionResult CheckIdentity(string emailAndPassword)
        {
            int ampersand = emailAndPassword.IndexOf('&');
            lock (this.store)
            {
                var user = this.store.User(ampersand < 0 ? emailAndPassword : emailAndPassword.Substring(0, ampersand));
                if (user == null)
                {
                    return NotFound("User not found");
                }
                return ampersand < 0 || user.Password == emailAndPassword.Substring(ampersand + 1) ? Ok() : Unauthorized();
            }
        }

        [HttpGet("isuservalid")]
        public IActionResult IsUserValid()
        {
            lock (this.store)
            {
                return Store.Credentials(Request).Password != null && this.store.Caller(Request) != null ? Ok() : Unauthorized();
            }
        }

        [HttpGet("isAdmin")]
        public IActionResult IsAdmin()
        {
            lock (this.store)
            {
                var user = this.store.Caller(Request);
                return user == null ? Unauthorized() : Ok(user.IsAdmin);
            }
        }

        [HttpGet("userId")]
        public IActionResult UserId()
        {
            lock (this.store)
            {
                var user = this.store.Caller(Request);
                return user == null ? Unauthorized() : Content(this.store.Of<UsersState>().Id(user.Email).ToString());
            }
        }

        [HttpGet("userByEmail")]
        public IActionResult UserByEmail()
        {
            lock (this.store)
            {
                var user = this.store.Caller(Request);
                return user == null ? NotFound("User not found")
                    : Ok(new GlobalUser { Id = this.store.Of<UsersState>().Id(user.Email), Email = user.Email, FirstName = user.FirstName ?? "", LastName = user.LastName ?? "" });
            }
        }

        [HttpGet("userDTO")]
        public IActionResult UserDTO()
        {
            lock (this.store)
            {
                var user = this.store.Caller(Request);
                return user == null ? Unauthorized() : Ok(new UserDTO { Email = user.Email, FirstName = user.FirstName, LastName = user.LastName });
            }
        }

        [HttpPost("update")]
        public IActionResult Update(UserDTO user)
        {
            lock (this.store)
            {
                var stored = this.store.User(user.Email);
                if (stored == null)
                {
                    return NotFound("User not found");
                }
                stored.FirstName = user.FirstName;
                stored.LastName = user.LastName;
                return Ok();
            }
        }

        [HttpPost("changePassword")]
        public IActionResult ChangePassword(UserDTO user)
        {
            string newPassword = Store.Decode(Request.Headers["newPassword"]);
            lock (this.store)
            {
                var stored = this.store.User(user.Email);
                if (stored == null || stored.Password != user.Password)
                {
                    return stored == null ? NotFound("User not found") : Unauthorized();
                }
                if (string.IsNullOrEmpty(newPassword))
                {
                    return BadRequest("The new password is required");
                }
                stored.Password = newPassword;
                return Ok();
            }
        }

        [HttpPost("resetPassword")]
        public IActionResult ResetPassword([FromBody] string email) => this.QueueEmail(email, "Password reset");

        [HttpPost("confirmEmail")]
        public IActionResult ConfirmEmail([FromBody] string email) => this.QueueEmail(email, "E-mail confirmation");

        [HttpGet("isIrisEnabled")]
        public IActionResult IsIrisEnabled()
        {
            lock (this.store)
            {
                var user = this.store.Caller(Request);
                var company = this.store.Company(Request);
                return user != null && company != null && this.store.Of<IrisState>().User(user.Email, company.Bulstat)?.IsEnabled == true ? Ok() : NotFound();
            }
        }

        /// <summary>
        /// TransferFiles' api/users: adds a registered user to TransferFiles.
        /// </summary>
        [HttpPost]
        [Host("*:64190")]
        public IActionResult AddUserToTransferFiles([FromForm] string email)
        {
            lock (this.store)
            {
                if (this.store.User(email) == null || Store.Credentials(Request).Email != email)
                {
                    return this.store.User(email) == null ? NotFound("User not found") : Unauthorized();
                }
                return this.store.Of<UsersState>().TransferFilesUsers.Add(email) ? Ok() : Conflict("User already added");
            }
        }

        private IActionResult QueueEmail(string email, string subject)
        {
            lock (this.store)
            {
                var user = this.store.User(email);
                if (user == null)
                {
                    return NotFound("User not found");
                }
                user.QueuedEmails.Add(subject);
                return Ok(user.QueuedEmails.Count);
            }
        }
    }
}
