// Part of the online-services stand-in: the e-mails the Bundle API queued (there is no mail server).
using System.Collections.Generic;

namespace Telbebex.OnlineServices
{
    public record QueuedEmail(string Kind, string Key, string To);

    public class EmailsState
    {
        public List<QueuedEmail> Queued { get; } = new List<QueuedEmail>();
    }
}
