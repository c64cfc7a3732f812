// Part of the online-services stand-in: the Bundle API's users (api/users).
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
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
    }
}
