using System;
using System.IO;
using Telbebex.Framework.RTDServer;

namespace Telbebex.Examples.RtdExcelHost
{
    /// <summary>
    /// A product's RTD server as Excel would load it: the local configuration file it is pointed at, and a parser.
    /// </summary>
    public class SampleServer : Server
    {
        public SampleServer(string configFile)
        {
            this.config = new Configuration(Path.GetDirectoryName(Path.GetFullPath(configFile)) + Path.DirectorySeparatorChar, Path.GetFileName(configFile));
            this.parser = new QueryParser(new Database(this.config.ApplicationConnectionString));
        }
    }

    /// <summary>
    /// Runs the cell's first parameter as a query and gives its first value.
    /// </summary>
    public class QueryParser : IParser
    {
        private readonly Database database;

        public QueryParser(Database database)
        {
            this.database = database;
        }

        public bool DebugMode { get; set; }

        public object ExecuteQuery(Array parameters)
        {
            string query = parameters.GetValue(0).ToString();
            if (this.DebugMode)
            {
                Console.WriteLine("  [debug] running: " + query);
            }
            return this.database.ExecuteSingle(query);
        }
    }
}
