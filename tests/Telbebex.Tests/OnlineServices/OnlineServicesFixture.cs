using System;
using Microsoft.AspNetCore.Builder;
using Telbebex.OnlineServices;
using Xunit;

namespace Telbebex.Tests.OnlineServices
{
    /// <summary>
    /// Hosts the online-services stand-in in-process on its fixed ports, once for every test that needs it.
    /// </summary>
    public sealed class OnlineServicesFixture : IDisposable
    {
        private readonly WebApplication app;

        public OnlineServicesFixture()
        {
            this.app = ServicesHost.Build(new[] { "--environment", "Production" });
            this.app.StartAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            this.app.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("OnlineServices")]
    public class OnlineServicesCollection : ICollectionFixture<OnlineServicesFixture>
    {
    }
}
