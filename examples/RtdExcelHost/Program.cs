// Does Excel's part for an RTD server (Excel itself cannot run here): loads the sample server, connects its topics,
// waits for the timer's UpdateNotify, refreshes and prints the values, then disconnects and terminates it.
// dotnet run --project examples/RtdExcelHost -- [local configuration file] [query]
using System;
using System.IO;
using System.Threading;
using Microsoft.Office.Interop.Excel;

namespace Telbebex.Examples.RtdExcelHost
{
    public class Program : IRTDUpdateEvent
    {
        private readonly ManualResetEventSlim updated = new ManualResetEventSlim();

        public void UpdateNotify()
        {
            Console.WriteLine("UpdateNotify: the server has fresh values");
            this.updated.Set();
        }

        public void Disconnect()
        {
            Console.WriteLine("Disconnect: the server has terminated");
        }

        public static void Main(string[] args)
        {
            string configFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "LocalConfiguration.xml");
            string query = args.Length > 1 ? args[1] : "select strftime('%H:%M:%f', 'now')";
            var excel = new Program();
            IRtdServer server = new SampleServer(configFile);
            server.ServerStart(excel);

            object[][] topics = { new object[] { "debugon" }, new object[] { "test" }, new object[] { "rtdversion" }, new object[] { "timeron", "1" }, new object[] { query } };
            for (int id = 0; id < topics.Length; id++)
            {
                Array strings = topics[id];
                bool getNewValues = false;
                object value = server.ConnectData(id, ref strings, ref getNewValues);
                Console.WriteLine("ConnectData " + id + " (" + string.Join(" ", topics[id]) + "): " + value);
            }

            if (excel.updated.Wait(TimeSpan.FromSeconds(10)))
            {
                int count = 0;
                Array values = server.RefreshData(ref count);
                for (int i = 0; i < count; i++)
                {
                    Console.WriteLine("RefreshData topic " + values.GetValue(0, i) + ": " + values.GetValue(1, i));
                }
            }
            else
            {
                Console.WriteLine("No UpdateNotify within 10 s");
            }

            for (int id = 0; id < topics.Length; id++)
            {
                server.DisconnectData(id);
            }
            server.ServerTerminate();
        }
    }
}
