// Stand-in for SQL Server: a TDS listener on this machine that System.Data.SqlClient connects to (pre-login without
// encryption or MARS, LOGIN7, SQL batches). Each batch runs in SQLite, in the file <catalog>.db of the folder it is
// given (catalog = Initial Catalog); it answers with the result sets, the rows affected and SQLite's errors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace Telbebex.SqlServer
{
    /// <summary>
    /// The SQL Server stand-in: Start(port, folder) listens on localhost (port 0: a free one, see Port), Stop() ends it.
    /// </summary>
    public class TdsServer
    {
        private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Attention = 0x06;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        private readonly TcpListener listener;
        private readonly string folder;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        public int Port
        {
            get { return ((IPEndPoint)this.listener.LocalEndpoint).Port; }
        }

        private TdsServer(int port, string folder)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.folder = folder;
        }

        public static TdsServer Start(int port, string folder)
        {
            Directory.CreateDirectory(folder);
            var server = new TdsServer(port, folder);
            server.listener.Start();
            new Thread(server.Accept) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            this.listener.Stop();
            lock (this.clients)
            {
                this.clients.ForEach(c => c.Close());
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = this.listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (this.clients)
                {
                    this.clients.Add(client);
                }
                new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Answers one client connection, message by message, until the client goes.
        /// </summary>
        private void Serve(TcpClient client)
        {
            SqliteConnection database = null;
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    byte[] message = ReadMessage(stream, out byte type);
                    var reply = new BinaryWriter(new MemoryStream());
                    if (type == PreLogin)
                    {
                        // VERSION 16.0, ENCRYPTION = not supported, INSTOPT = default instance, MARS off
                        reply.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
                            16, 0, 0, 0, 0, 0, 2, 0, 0 });
                    }
                    else if (type == Login7)
                    {
                        string catalog = Encoding.Unicode.GetString(message, BitConverter.ToUInt16(message, 68), 2 * BitConverter.ToUInt16(message, 70));
                        database = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.Combine(this.folder, catalog + ".db"), Pooling = false }.ToString());
                        database.Open();
                        Token(reply, 0xE3, w => { w.Write((byte)1); Text(w, catalog, false); Text(w, "master", false); });
                        Token(reply, 0xAD, w =>
                        {
                            w.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                            Text(w, "Telbebex SQL Server stand-in", false);
                            w.Write(new byte[] { 16, 0, 0, 0 });
                        });
                        Done(reply, 0, 0);
                    }
                    else if (type == SqlBatch)
                    {
                        int headers = BitConverter.ToInt32(message, 0);
                        Run(database, Encoding.Unicode.GetString(message, headers, message.Length - headers), reply);
                    }
                    else
                    {
                        // RPC and other requests have nothing to run here; an attention (cancel) is acknowledged
                        Done(reply, type == Attention ? DoneAttention : (ushort)0, 0);
                    }
                    WriteMessage(stream, ((MemoryStream)reply.BaseStream).ToArray());
                }
            }
            catch (Exception)
            {
                // the client closed the connection, or Stop did
            }
            finally
            {
                database?.Dispose();
                client.Close();
                lock (this.clients)
                {
                    this.clients.Remove(client);
                }
            }
        }

        /// <summary>
        /// Runs a batch in SQLite: each result set as COLMETADATA, ROWs and DONE, then a DONE with the rows affected,
        /// or an ERROR token (class 16, so that SqlClient raises SqlException) when SQLite fails.
        /// </summary>
        private static void Run(SqliteConnection database, string sql, BinaryWriter reply)
        {
            try
            {
                using (SqliteCommand command = database.CreateCommand())
                {
                    command.CommandText = sql;
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                            {
                                WriteResultSet(reader, reply);
                            }
                        }
                        while (reader.NextResult());
                        Done(reply, reader.RecordsAffected >= 0 ? DoneCount : (ushort)0, Math.Max(reader.RecordsAffected, 0));
                    }
                }
            }
            catch (SqliteException ex)
            {
                Token(reply, 0xAA, w =>
                {
                    w.Write(50000 + ex.SqliteErrorCode);
                    w.Write(new byte[] { 1, 16 });
                    Text(w, ex.Message, true);
                    Text(w, "Telbebex SQL Server stand-in", false);
                    Text(w, string.Empty, false);
                    w.Write(1);
                });
                Done(reply, DoneError, 0);
            }
        }

        /// <summary>
        /// Integer columns go as INTN(8), float columns (integers mixed in) as FLTN(8), the rest as NVARCHAR(MAX).
        /// A column with no value takes the type its declaration names.
        /// </summary>
        private static void WriteResultSet(SqliteDataReader reader, BinaryWriter reply)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }

            var types = new Type[reader.FieldCount];
            reply.Write((byte)0x81);
            reply.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                var values = rows.Select(r => r[i]).Where(v => v != DBNull.Value).ToList();
                string declared = reader.GetDataTypeName(i).ToUpperInvariant();
                types[i] = values.Count == 0
                    ? (declared.Contains("INT") ? typeof(long) : declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB") ? typeof(double) : typeof(string))
                    : values.All(v => v is long) ? typeof(long) : values.All(v => v is long || v is double) ? typeof(double) : typeof(string);
                reply.Write(0);
                reply.Write((ushort)1);
                reply.Write(types[i] == typeof(long) ? new byte[] { 0x26, 8 } : types[i] == typeof(double) ? new byte[] { 0x6D, 8 } : new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                Text(reply, reader.GetName(i), false);
            }

            foreach (object[] row in rows)
            {
                reply.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++)
                {
                    if (types[i] == typeof(string))
                    {
                        byte[] text = row[i] == DBNull.Value ? null : Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture));
                        reply.Write(text == null ? ulong.MaxValue : (ulong)text.Length);
                        if (text != null && text.Length > 0)
                        {
                            reply.Write(text.Length);
                            reply.Write(text);
                        }
                        if (text != null)
                        {
                            reply.Write(0);
                        }
                    }
                    else if (row[i] == DBNull.Value)
                    {
                        reply.Write((byte)0);
                    }
                    else
                    {
                        reply.Write((byte)8);
                        if (types[i] == typeof(long))
                        {
                            reply.Write((long)row[i]);
                        }
                        else
                        {
                            reply.Write(Convert.ToDouble(row[i], CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            Done(reply, DoneMore | DoneCount, rows.Count, 0xC1);
        }

        /// <summary>
        /// DONE: SqlClient counts the rows of a DONE as affected only when its command is not a SELECT (0xC1).
        /// </summary>
        private static void Done(BinaryWriter w, ushort status, long count, ushort command = 0)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        /// <summary>
        /// A token with a 16-bit length before its body.
        /// </summary>
        private static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            var inner = new MemoryStream();
            body(new BinaryWriter(inner));
            w.Write(token);
            w.Write((ushort)inner.Length);
            w.Write(inner.ToArray());
        }

        /// <summary>
        /// UTF-16 text after its length in characters (B_VARCHAR: one byte, US_VARCHAR: two).
        /// </summary>
        private static void Text(BinaryWriter w, string text, bool wide)
        {
            if (wide)
            {
                w.Write((ushort)text.Length);
            }
            else
            {
                w.Write((byte)text.Length);
            }
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                type = header[0];
                var payload = new byte[((header[2] << 8) | header[3]) - 8];
                stream.ReadExactly(payload);
                message.Write(payload);
            }
            while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        /// <summary>
        /// Sends a reply as tabular-result packets of at most 4096 bytes.
        /// </summary>
        private static void WriteMessage(Stream stream, byte[] data)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                int size = Math.Min(4088, data.Length - offset);
                byte status = (byte)(offset + size == data.Length ? 1 : 0);
                stream.Write(new byte[] { 4, status, (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, id++, 0 });
                stream.Write(data, offset, size);
                offset += size;
            }
            while (offset < data.Length);
        }
    }
}
