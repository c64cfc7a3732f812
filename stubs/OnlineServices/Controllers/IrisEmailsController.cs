// Part of the online-services stand-in: the Bundle API's e-mail asking to enable a user's Iris
// (api/emails/EnableIrisEmail), recorded as queued for the user.
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:52242")]
    [Route("api/emails/EnableIrisEmail")]
    public class IrisEmailsController : ControllerBase
    {
        private readonly Store store;

        public IrisEmailsController(Store store)
        {
            this.store = store;
        }

        [HttpPost]
        public IActionResult EnableIrisEmail(string email, string bulstat)
        {
            lock (this.store)
            {
                var user = this.store.User(email);
                if (user == null || this.store.Of<IrisState>().User(email, bulstat) == null)
                {
                    return NotFound("No Iris registration for this user");
                }
                user.QueuedEmails.Add("EnableIrisEmail " + bulstat);
                return Ok();
            }
        }
    }
}
