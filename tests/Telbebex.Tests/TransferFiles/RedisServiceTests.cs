using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using StackExchange.Redis;
using Telbebex.TransferFiles.Tools.Models.Redis;
using Telbebex.TransferFiles.Tools.Services.Redis;
using Xunit;

namespace Telbebex.Tests.TransferFiles
{
    /// <summary>
    /// A redis-server of the tests' own on a free port, with no persistence, stopped by its process id.
    /// </summary>
    public sealed class RedisServerFixture : IDisposable
    {
        private readonly Process server;

        public RedisServerFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var start = new ProcessStartInfo("redis-server");
            foreach (string arg in new[] { "--port", port.ToString(), "--bind", "127.0.0.1", "--save", "", "--appendonly", "no", "--logfile", "/dev/null" })
            {
                start.ArgumentList.Add(arg);
            }
            this.server = Process.Start(start);
            this.ConnectionString = "127.0.0.1:" + port;

            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    this.Connection = ConnectionMultiplexer.Connect(this.ConnectionString);
                    break;
                }
                catch (RedisConnectionException) when (attempt < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public string ConnectionString { get; }

        public ConnectionMultiplexer Connection { get; }

        public void Dispose()
        {
            this.Connection.Dispose();
            this.server.Kill();
            this.server.WaitForExit();
            this.server.Dispose();
        }
    }

    public class RedisServiceTests : IClassFixture<RedisServerFixture>
    {
        private readonly RedisServerFixture redis;
        private readonly string prefix = "Companies" + Guid.NewGuid().ToString("N");
        private readonly RedisService<RedisCompanyDTO> service;
        private readonly ConcurrentQueue<RedisCompanyDTO> added = new ConcurrentQueue<RedisCompanyDTO>();
        private readonly ConcurrentQueue<RedisCompanyDTO> removed = new ConcurrentQueue<RedisCompanyDTO>();

        public RedisServiceTests(RedisServerFixture redis)
        {
            this.redis = redis;
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:Redis"] = redis.ConnectionString })
                .Build();
            this.service = new RedisService<RedisCompanyDTO>(configuration, this.prefix, this.prefix + ":All");
            this.service.OnAdded = this.added.Enqueue;
            this.service.OnRemoved = this.removed.Enqueue;
        }

        private static RedisCompanyDTO Company(int id, params string[] emails) => new RedisCompanyDTO
        {
            Id = id,
            Name = "Фирма " + id,
            Bulstat = id.ToString("000000000"),
            Users = emails.Select(e => new RedisCompanyUserDTO { Email = e, UserStatus = "Active" }).ToList()
        };

        private Task AddCompanies() => this.service.AddAsync(new List<RedisCompanyDTO> { Company(1, "Ana@Mail.bg", "ivan@mail.bg"), Company(2, "ana@mail.bg"), Company(3) });

        private static int[] Ids(IEnumerable<RedisCompanyDTO> companies) => companies.Select(c => c.Id).Distinct().OrderBy(id => id).ToArray();

        private static void Until(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)));

        [Fact]
        public async Task CompaniesAreStoredListedFoundAndAnnounced()
        {
            Assert.False(this.service.Any());
            await this.AddCompanies();

            Assert.True(this.service.Any());
            Assert.Equal(new[] { 1, 2, 3 }, Ids(this.service.GetAll()));
            Assert.Equal("Фирма 2", this.service.GetByKey("2").Name);
            Assert.Equal("ivan@mail.bg", this.service.GetByKey("ANA@mail.bg:000000001").Users[1].Email);
            Assert.Null(this.service.GetByKey("9"));
            Until(() => Ids(this.added).SequenceEqual(new[] { 1, 2, 3 }));
        }

        [Fact]
        public async Task GroupedKeysAreFoundByTheirFirstPartAcrossAdds()
        {
            await this.AddCompanies();
            await this.service.AddAsync(new List<RedisCompanyDTO> { Company(4, "ana@mail.bg") });

            Assert.Equal(new[] { 1, 2, 4 }, Ids(this.service.GetManyByKey("ANA@mail.bg")));
            Assert.Equal(new[] { 1 }, Ids(this.service.GetManyByKey("ivan@mail.bg")));
            Assert.Empty(this.service.GetManyByKey("ana"));
            Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(this.service.GetAll()));
        }

        [Fact]
        public async Task RemovalLeavesTheIndexAndTheAllListAndIsAnnounced()
        {
            await this.AddCompanies();

            Assert.True(await this.service.RemoveByKeysAsync(new List<string> { "2", "Ana@Mail.bg:000000001" }));
            Assert.Equal(new[] { 1, 3 }, Ids(this.service.GetAll()));
            Assert.Null(this.service.GetByKey("2"));
            Assert.Equal(new[] { 2 }, Ids(this.service.GetManyByKey("ana@mail.bg")));
            Until(() => Ids(this.removed).SequenceEqual(new[] { 1, 2 }));
            Assert.False(await this.service.RemoveByKeysAsync(new List<string> { "404" }));
        }

        [Fact]
        public async Task RebuildIndexRestoresGroupsFromTheStoredKeys()
        {
            await this.AddCompanies();
            IDatabase db = this.redis.Connection.GetDatabase();
            db.KeyDelete(this.prefix.ToLowerInvariant() + ":index:ana@mail.bg");
            db.KeyDelete(this.prefix.ToLowerInvariant() + ":index:ivan@mail.bg");
            Assert.Empty(this.service.GetManyByKey("ana@mail.bg"));

            await this.service.RebuildIndexAsync();

            Assert.Equal(new[] { 1, 2 }, Ids(this.service.GetManyByKey("ana@mail.bg")));
            Assert.Equal(new[] { 1 }, Ids(this.service.GetManyByKey("ivan@mail.bg")));
        }
    }
}
