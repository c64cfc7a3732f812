// Stand-in for the Telbebex online services: one process serving the Bundle, TransferFiles, DocumentsExchange,
// Subscriptions and Iris APIs and their hubs, in memory, on the five OnlineServices=Development addresses.
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Telbebex.OnlineServices
{
    public static class ServicesHost
    {
        public const int Bundle = 52242;
        public const int TransferFiles = 64190;
        public const int DocumentsExchange = 44321;
        public const int Subscriptions = 44341;
        public const int Iris = 44397;

        /// <summary>
        /// Builds the stand-in; controllers are limited to their service with [Host("*:port")].
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var certificate = LocalhostCertificate.GetTrusted();
            builder.WebHost.ConfigureKestrel(kestrel =>
            {
                foreach (int port in new[] { Bundle, TransferFiles, DocumentsExchange })
                {
                    kestrel.Listen(IPAddress.Loopback, port);
                }
                foreach (int port in new[] { Subscriptions, Iris })
                {
                    kestrel.Listen(IPAddress.Loopback, port, listen => listen.UseHttps(certificate));
                }
            });
            builder.Services.AddSingleton<Store>();
            builder.Services.AddControllers().AddNewtonsoftJson().AddXmlSerializerFormatters()
                .AddApplicationPart(typeof(ServicesHost).Assembly);
            builder.Services.AddSignalR();

            var app = builder.Build();
            app.MapControllers();
            app.MapHub<AccountsHub>("/hubs/accounts");
            app.MapHub<Hubs.CompanyHub>("/companyhub").RequireHost("*:" + Bundle);
            app.MapHub<Hubs.FileHub>("/filehub").RequireHost("*:" + DocumentsExchange);
            return app;
        }
    }
}
