// Stand-in for Microsoft SQL Server: a TDS listener on 127.0.0.1:1433 that hands each query on to SQLite.
// Each database the login names is made in memory from App_Data/Orders.sql and stubs/<name>.sql; any login is accepted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

class SqlServer
{
    static readonly Dictionary<string, SqliteConnection> Databases = new Dictionary<string, SqliteConnection>();

    static void Main()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        while (true)
        {
            NetworkStream stream = listener.AcceptTcpClient().GetStream();
            new Thread(() => Serve(stream)).Start();
        }
    }

    static void Serve(Stream stream)
    {
        SqliteConnection db = null;
        int packetSize = 4096, type;
        byte[] body;
        using (stream)
            while ((body = Read(stream, out type)) != null)
            {
                MemoryStream reply = new MemoryStream();
                BinaryWriter w = new BinaryWriter(reply);
                if (type == 0x12) // PRELOGIN: VERSION, and ENCRYPTION 2 (not supported)
                    w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 9, 0, 0, 0, 0, 0, 2 });
                else if (type == 0x10) // LOGIN7: ENVCHANGE SQL collation, LOGINACK, DONE
                {
                    packetSize = BitConverter.ToInt32(body, 8);
                    db = Open(Encoding.Unicode.GetString(body, BitConverter.ToUInt16(body, 68), BitConverter.ToUInt16(body, 70) * 2));
                    w.Write(new byte[] { 0xE3, 8, 0, 7, 5, 9, 4, 0xD0, 0, 0x34, 0 });
                    w.Write(new byte[] { 0xAD, 22, 0, 1, 0x74, 0, 0, 4 });
                    Name(w, "SQLite");
                    w.Write(new byte[] { 1, 0, 0, 0 });
                    Done(w, 0xFD, 0);
                }
                else if (type == 0x01) // SQL batch: ALL_HEADERS, then the text
                {
                    int start = BitConverter.ToInt32(body, 0);
                    Query(w, db, Encoding.Unicode.GetString(body, start, body.Length - start), new List<string>(), 0xFD);
                }
                else if (type == 0x03) // RPC sp_executesql: ALL_HEADERS, 0xFFFF, proc id, options, parameters
                {
                    List<string> parameters = new List<string>();
                    for (int p = BitConverter.ToInt32(body, 0) + 6; p < body.Length; )
                    {
                        parameters.Add(Encoding.Unicode.GetString(body, p + 1, body[p] * 2));
                        p += body[p] * 2 + 10; // name, status, NVARCHAR type info
                        int length = BitConverter.ToUInt16(body, p);
                        parameters.Add(length == 0xFFFF ? null : Encoding.Unicode.GetString(body, p + 2, length));
                        p += length == 0xFFFF ? 2 : length + 2;
                    }
                    Query(w, db, parameters[1], parameters.GetRange(4, parameters.Count - 4), 0xFF);
                    w.Write(new byte[] { 0x79, 0, 0, 0, 0 });
                    Done(w, 0xFE, 0);
                }
                Send(stream, reply.ToArray(), packetSize);
            }
    }

    static SqliteConnection Open(string name)
    {
        lock (Databases)
        {
            if (!Databases.ContainsKey(name))
            {
                SqliteConnection db = new SqliteConnection("Data Source=:memory:");
                db.Open();
                new SqliteCommand(File.ReadAllText("src/WebPo/App_Data/Orders.sql") + File.ReadAllText("stubs/" + name + ".sql"), db).ExecuteNonQuery();
                Databases[name] = db;
            }
            return Databases[name];
        }
    }

    // Runs the query with its (name, value) parameters and writes COLMETADATA, a ROW each, and the given DONE token.
    static void Query(BinaryWriter w, SqliteConnection db, string sql, List<string> parameters, byte done)
    {
        // Only the first "top n" followed by whitespace is rewritten, as a SQLite LIMIT added at
        // the end of the text; SQL Server takes TOP itself, and this stub passes no other T-SQL
        // through any translation.
        Match top = Regex.Match(sql, @"\btop\s+(\d+)\s", RegexOptions.IgnoreCase);
        if (top.Success)
            sql = sql.Remove(top.Index, top.Length) + " limit " + top.Groups[1].Value;
        lock (db)
        {
            SqliteCommand command = new SqliteCommand(sql, db);
            for (int i = 0; i < parameters.Count; i += 2)
                command.Parameters.AddWithValue(parameters[i], parameters[i + 1]);
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                w.Write((byte)0x81);
                w.Write((ushort)reader.FieldCount);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Every column is described as NVARCHAR(4000) with the same collation, and
                    // each value is sent as its text, whatever its type in SQLite, unlike SQL
                    // Server, which describes each column with its own type.
                    w.Write(new byte[] { 0, 0, 0, 0, 1, 0, 0xE7, 0x40, 0x1F, 9, 4, 0xD0, 0, 0x34 });
                    Name(w, reader.GetName(i));
                }
                long rows = 0;
                for (; reader.Read(); rows++)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (reader.IsDBNull(i))
                        {
                            w.Write((ushort)0xFFFF);
                            continue;
                        }
                        byte[] value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i)));
                        w.Write((ushort)value.Length);
                        w.Write(value);
                    }
                }
                Done(w, done, rows);
            }
        }
    }

    static void Name(BinaryWriter w, string name)
    {
        w.Write((byte)name.Length);
        w.Write(Encoding.Unicode.GetBytes(name));
    }

    static void Done(BinaryWriter w, byte token, long rows)
    {
        w.Write(token);
        w.Write((ushort)0x10);
        w.Write((ushort)0xC1);
        w.Write(rows);
    }

    // A message is one or more packets: an 8-byte header (type, status 1 on the last, big-endian length), then the data.
    static byte[] Read(Stream stream, out int type)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        do
        {
            if (!Fill(stream, header))
            {
                type = 0;
                return null;
            }
            byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
            Fill(stream, data);
            message.Write(data, 0, data.Length);
        } while ((header[1] & 1) == 0);
        type = header[0];
        return message.ToArray();
    }

    static bool Fill(Stream stream, byte[] buffer)
    {
        for (int n = 0, read; n < buffer.Length; n += read)
            if ((read = stream.Read(buffer, n, buffer.Length - n)) == 0)
                return false;
        return true;
    }

    static void Send(Stream stream, byte[] data, int packetSize)
    {
        int offset = 0;
        do
        {
            int n = Math.Min(packetSize - 8, data.Length - offset);
            stream.Write(new byte[] { 4, (byte)(offset + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 0, 0 }, 0, 8);
            stream.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
    }
}
