using System;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using Telbebex.Framework.RTDServer;
using Xunit;

namespace Telbebex.Tests.RTDServer
{
    /// <summary>
    /// The RTD server as Excel drives it, through a product's own Server subclass and parser.
    /// </summary>
    public class ServerTests
    {
        private class Parser : IParser
        {
            public bool DebugMode { get; set; }

            public object ExecuteQuery(Array parameters)
            {
                string query = (string)parameters.GetValue(0);
                if (query == "fail")
                {
                    throw new InvalidOperationException("Грешна заявка");
                }
                return (this.DebugMode ? "debug " : string.Empty) + query.ToUpperInvariant();
            }
        }

        private class ProductServer : Server
        {
            public ProductServer(IParser parser)
            {
                this.parser = parser;
            }
        }

        private class Excel : IRTDUpdateEvent
        {
            public readonly SemaphoreSlim Updates = new SemaphoreSlim(0);
            public int Disconnects;

            public void UpdateNotify()
            {
                this.Updates.Release();
            }

            public void Disconnect()
            {
                this.Disconnects++;
            }
        }

        private readonly Parser parser = new Parser();
        private readonly Excel excel = new Excel();
        private readonly IRtdServer server;

        public ServerTests()
        {
            this.server = new ProductServer(this.parser);
            Assert.Equal(1, this.server.ServerStart(this.excel));
        }

        private object Connect(int topicId, params object[] parameters)
        {
            Array strings = parameters;
            bool getNewValues = false;
            object value = this.server.ConnectData(topicId, ref strings, ref getNewValues);
            Assert.True(getNewValues);
            return value;
        }

        private object[] Refresh()
        {
            int count = -1;
            Array values = this.server.RefreshData(ref count);
            var pairs = new object[2 * count];
            for (int i = 0; i < count; i++)
            {
                pairs[2 * i] = values.GetValue(0, i);
                pairs[2 * i + 1] = values.GetValue(1, i);
            }
            return pairs;
        }

        [Fact]
        public void R1_TopicsConnectRefreshDisconnectAndTerminate()
        {
            Assert.Equal("A1", this.Connect(7, "a1"));
            Assert.Equal("B2", this.Connect(9, "b2"));
            Assert.Equal(new object[] { 7, "A1", 9, "B2" }, this.Refresh());

            this.server.DisconnectData(7);
            Assert.Equal(new object[] { 9, "B2" }, this.Refresh());
            Assert.Equal(1, this.server.Heartbeat());

            this.server.ServerTerminate();
            Assert.Equal(1, this.excel.Disconnects);
        }

        [Fact]
        public void R2_CommandsAndTheParser()
        {
            Assert.Equal("Telbebex RTD Server is active.", this.Connect(1, " Test "));
            Assert.Equal(4.0, this.Connect(2, "rtdversion"));
            Assert.Equal("Debug mode is on", this.Connect(3, "debugon"));
            Assert.True(this.parser.DebugMode);
            Assert.Equal("debug SELECT 1", this.Connect(4, "select 1"));
            Assert.Equal("Debug mode is off", this.Connect(5, "debugoff"));
            Assert.False(this.parser.DebugMode);
        }

        [Fact]
        public void TimerOnNotifiesExcelUntilTimerOff()
        {
            Assert.Equal("The timer is activated with refresh period 60s.", this.Connect(1, "timeron"));
            Assert.Equal("The timer is activated with refresh period 1s.", this.Connect(2, "timeron", "1"));
            Assert.True(this.excel.Updates.Wait(10000));

            Assert.Equal("Timer is not active.", this.Connect(3, "timeroff"));
            Thread.Sleep(200);
            while (this.excel.Updates.Wait(0))
            {
            }
            Assert.False(this.excel.Updates.Wait(1500));
            this.server.ServerTerminate();
        }

        [Fact]
        public void ErrorsAndCommandsKeepTheirCellValueOnRefresh()
        {
            Assert.Equal("Грешна заявка", this.Connect(1, "fail"));
            Assert.Equal("Telbebex RTD Server is active.", this.Connect(2, "test"));
            Assert.Equal(new object[] { 1, "Грешна заявка", 2, "Telbebex RTD Server is active." }, this.Refresh());
        }
    }
}
