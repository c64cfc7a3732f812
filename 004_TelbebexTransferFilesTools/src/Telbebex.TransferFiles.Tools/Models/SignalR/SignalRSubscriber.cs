/*
 * Wraps a SignalR hub connection that a subclass must assign. Start retries until the connection
 * opens.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;

namespace Telbebex.TransferFiles.Tools.Models.SignalR
{
    public class SignalRSubscriber
    {
        public HubConnection Connection { get; protected set; }

        public virtual void CloseConnection()
        {
            Connection.DisposeAsync();
        }

        /// <summary>
        /// On any failure it waits delay milliseconds and calls itself again, with no retry limit.
        /// The returned task finishes only once StartAsync succeeds.
        /// </summary>
        public virtual async Task Start(int delay = 5000)
        {
            try
            {
                await Connection.StartAsync();
            }
            catch (Exception)
            {
                await Task.Delay(delay);
                await Start(delay);
            }
        }
    }
}
