// Part of the online-services stand-in: the Bundle API's e-mails (api/Emails), queued in memory (there is no mail server).
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:52242")]
    [Route("api/Emails")]
    public class EmailsController : ControllerBase
    {
        private readonly Store store;

        public EmailsController(Store store)
        {
            this.store = store;
        }

        /// <summary>
        /// Alert e-mails: each list holds "TO" e-mails or recipient objects (kept as sent).
        /// </summary>
        [HttpPost]
        public IActionResult SendEmails(Dictionary<string, List<JToken>> emails) => this.Queue("Alert", emails.ToDictionary(e => e.Key,
            e => e.Value?.Select(r => r.Type == JTokenType.String ? (string)r : r.ToString(Formatting.None)).ToList()));

        [HttpPost("EditedPartnersEmails")]
        public IActionResult EditedPartnersEmails(Dictionary<string, List<string>> emails) => this.Queue("Edited partners", emails);

        [HttpPost("EditedAccountsEmail")]
        public IActionResult EditedAccountsEmail(Dictionary<string, List<string>> emails) => this.Queue("Edited accounts", emails);

        /// <summary>
        /// Queues one e-mail per recipient under its key and answers how many were queued.
        /// </summary>
        private IActionResult Queue(string kind, Dictionary<string, List<string>> emails)
        {
            var queued = emails.SelectMany(e => e.Value ?? new List<string>(), (e, to) => new QueuedEmail(kind, e.Key, to))
                .Where(e => !string.IsNullOrWhiteSpace(e.To)).ToList();
            lock (this.store)
            {
                this.store.Of<EmailsState>().Queued.AddRange(queued);
            }
            return Ok(queued.Count);
        }
    }
}
