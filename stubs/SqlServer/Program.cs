// Stand-in for SQL Server: `dotnet run --project stubs/SqlServer -- <port> <folder>` serves System.Data.SqlClient
// over TDS on localhost:<port>, one SQLite file <catalog>.db in <folder> per Initial Catalog.
using System;
using System.Threading;

var server = Telbebex.SqlServer.TdsServer.Start(int.Parse(args[0]), args[1]);
Console.WriteLine("SQL Server stand-in on localhost," + server.Port + ", databases in " + args[1] + " (Ctrl+C stops it)");
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
stop.Wait();
server.Stop();
