// Part of the online-services stand-in: the Iris API's users (api/users on the Iris address), over https. Iris's
// identity site cannot be had: a sign-up that carries an identity hash counts as identified, and Iris enables
// identified users.
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Models.Iris;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:44397")]
    [Route("api/users")]
    public class IrisUsersController : ControllerBase
    {
        private readonly Store store;

        public IrisUsersController(Store store)
        {
            this.store = store;
        }

        [HttpPost("signup")]
        public IActionResult SignUp(SignupDTO signup)
        {
            lock (this.store)
            {
                var user = IrisState.Caller(this.store, Request);
                var iris = this.store.Of<IrisState>();
                if (user == null || iris.User(user.Email, signup.UIC) != null)
                {
                    return user == null ? Unauthorized() : Conflict("Iris registration exists");
                }
                iris.Users.Add(new IrisUser
                {
                    Id = iris.Users.Count + 1,
                    Email = user.Email,
                    Bulstat = signup.UIC,
                    CompanyName = signup.CompanyName,
                    RegistrationDate = DateTime.Now,
                    IdentityHash = signup.IdentityHash,
                    IsEnabled = !string.IsNullOrEmpty(signup.IdentityHash)
                });
                return Ok();
            }
        }

        [HttpGet("isIrisUser")]
        public IActionResult IsIrisUser(string bulstat) => this.Answer(bulstat, registration => true);

        [HttpGet("isUserEnabled")]
        public IActionResult IsUserEnabled(string bulstat) => this.Answer(bulstat, registration => registration.IsEnabled);

        [HttpGet("isUserIdentified")]
        public IActionResult IsUserIdentified(string bulstat) => this.Answer(bulstat, registration => !string.IsNullOrEmpty(registration.IdentityHash));

        /// <summary>
        /// The address of Iris's identity site where this registration's user identifies.
        /// </summary>
        [HttpPost("getIdentificationURL")]
        public IActionResult GetIdentificationURL(string email, string bulstat)
        {
            lock (this.store)
            {
                var iris = this.store.Of<IrisState>();
                var registration = iris.User(email, bulstat);
                if (registration == null)
                {
                    return NotFound("No Iris registration");
                }
                registration.IdentificationToken ??= Guid.NewGuid().ToString("N");
                return Ok($"{iris.Data.IdentificationAddress}?token={registration.IdentificationToken}&email={Uri.EscapeDataString(registration.Email)}");
            }
        }

        private IActionResult Answer(string bulstat, Func<IrisUser, bool> rule)
        {
            lock (this.store)
            {
                var user = IrisState.Caller(this.store, Request);
                if (user == null)
                {
                    return Unauthorized();
                }
                var registration = this.store.Of<IrisState>().User(user.Email, bulstat);
                return registration == null ? NotFound("No Iris registration") : rule(registration) ? Ok() : StatusCode(403);
            }
        }
    }
}
