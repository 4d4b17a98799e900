/*
 * Stand-in for Microsoft SQL Server, which these machines lack (outside software, not part of the
 * program). It listens on 127.0.0.1 and speaks as much TDS 7.2 as System.Data.SqlClient uses:
 * pre-login without encryption, LOGIN7 with SQL Server sign-in, SQL batches, RPC sp_executesql
 * with parameters, result sets and errors. It also answers the SQL Server Browser request on
 * UDP 127.0.0.1:1434. Every statement is handed to SQLite (Backend.cs). Settings: App.config,
 * each overridable on the command line as Name=Value.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

        public static void Main(string[] args)
        {
            foreach (string key in ConfigurationManager.AppSettings)
            {
                Settings[key] = ConfigurationManager.AppSettings[key];
            }
            foreach (string arg in args)
            {
                Settings[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);
            }
            Directory.CreateDirectory(Settings["DataFolder"]);
            Backend.Register();
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(Settings["Port"]));
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            UdpClient browser = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1434));
            new Thread(() => Browse(browser)) { IsBackground = true }.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + Settings["Port"]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// SQL Server Browser (SSRP): a request for all instances (CLNT_BCAST_EX, CLNT_UCAST_EX) or
        /// for one (CLNT_UCAST_INST) gets an SVR_RESP that names this instance and its TCP port.
        /// </summary>
        private static void Browse(UdpClient udp)
        {
            byte[] text = Encoding.ASCII.GetBytes("ServerName;127.0.0.1;InstanceName;" + Settings["Instance"] +
                ";IsClustered;No;Version;9.00.1399.06;tcp;" + Settings["Port"] + ";;");
            byte[] response = new byte[text.Length + 3];
            response[0] = 0x05;
            response[1] = (byte)text.Length;
            response[2] = (byte)(text.Length >> 8);
            text.CopyTo(response, 3);
            while (true)
            {
                IPEndPoint from = null;
                byte[] request = udp.Receive(ref from);
                // Any request whose first byte is 2, 3 or 4 gets the same fixed answer, and the
                // instance name in a single-instance request is not checked; SQL Server Browser
                // answers such a request only for an instance it hosts.
                if (request.Length > 0 && request[0] >= 2 && request[0] <= 4)
                {
                    udp.Send(response, response.Length, from);
                }
            }
        }
    }

    /// <summary>
    /// One client connection: reads TDS messages and writes the tokens of each answer.
    /// </summary>
    internal class Session
    {
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime BaseDate = new DateTime(1900, 1, 1);
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private MemoryStream _out;
        private BinaryWriter _w;
        private Backend _db;

        public Session(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
        }

        public void Run()
        {
            using (_client)
            {
                try
                {
                    Serve();
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private void Serve()
        {
            int type;
            byte[] message;
            while ((message = Read(out type)) != null)
            {
                _out = new MemoryStream();
                _w = new BinaryWriter(_out);
                bool open = true;
                switch (type)
                {
                    case 0x12:
                        // PRELOGIN: VERSION 9.0.1399, ENCRYPTION = not supported.
                        _w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 9, 0, 0x05, 0x77, 0, 0, 2 });
                        break;
                    case 0x10:
                        open = Login(message);
                        break;
                    case 0x01:
                        int headers = BitConverter.ToInt32(message, 0);
                        Execute(Encoding.Unicode.GetString(message, headers, message.Length - headers), new List<SqliteParameter>(), false);
                        break;
                    case 0x03:
                        Rpc(message);
                        break;
                    case 0x06:
                        Done(0xFD, 0x20, 0);
                        break;
                }
                Send();
                if (!open)
                {
                    return;
                }
            }
        }

        private byte[] Read(out int type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!Fill(header))
                {
                    return null;
                }
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(body))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        private bool Fill(byte[] buffer)
        {
            for (int at = 0, n; at < buffer.Length; at += n)
            {
                if ((n = _stream.Read(buffer, at, buffer.Length - at)) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the answer as tabular-result packets of at most 4096 bytes.
        /// </summary>
        private void Send()
        {
            byte[] data = _out.ToArray();
            byte id = 1;
            int at = 0;
            do
            {
                int n = Math.Min(4088, data.Length - at);
                // The two SPID bytes are always 0, whereas SQL Server puts the session's process
                // id there.
                byte[] header = { 0x04, (byte)(at + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 };
                _stream.Write(header, 0, 8);
                _stream.Write(data, at, n);
                at += n;
            } while (at < data.Length);
        }

        /// <summary>
        /// LOGIN7: only SQL Server sign-in with the user and password of the settings is accepted,
        /// and the database is the one named by the login or by its AttachDbFilename.
        /// </summary>
        private bool Login(byte[] m)
        {
            Func<int, string> field = at => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), 2 * BitConverter.ToUInt16(m, at + 2));
            byte[] password = new byte[2 * BitConverter.ToUInt16(m, 46)];
            for (int i = 0; i < password.Length; i++)
            {
                int b = m[BitConverter.ToUInt16(m, 44) + i] ^ 0xA5;
                password[i] = (byte)(b >> 4 | b << 4);
            }
            string user = field(40);
            if ((m[25] & 0x80) != 0)
            {
                return Error(18452, 1, 14, "Login failed. The login is from an untrusted domain and cannot be used with Windows authentication.", 0xFD);
            }
            if (user != Program.Settings["User"] || Encoding.Unicode.GetString(password) != Program.Settings["Password"])
            {
                return Error(18456, 1, 14, "Login failed for user '" + user + "'.", 0xFD);
            }
            string database = field(68), file = field(82);
            try
            {
                _db = new Backend(database, file);
            }
            catch (Exception)
            {
                return Error(4060, 1, 11, "Cannot open database \"" + (file.Length > 0 ? file : database) + "\" requested by the login. The login failed.", 0xFD);
            }
            Token(0xE3, () => { _w.Write((byte)1); BVarChar(_db.Name); BVarChar("master"); });
            Token(0xE3, () => { _w.Write((byte)7); _w.Write((byte)5); _w.Write(Collation); _w.Write((byte)0); });
            // Packet size 4096 is reported whatever size LOGIN7 asked for, while SQL Server takes
            // the client's requested size within its limits.
            Token(0xE3, () => { _w.Write((byte)4); BVarChar("4096"); BVarChar("4096"); });
            Token(0xAD, () => { _w.Write(new byte[] { 1, 0x72, 0x09, 0x00, 0x02 }); BVarChar("Microsoft SQL Server"); _w.Write(new byte[] { 9, 0, 0x05, 0x77 }); });
            Done(0xFD, 0, 0);
            return true;
        }

        /// <summary>
        /// RPC: only sp_executesql (by name or by id 10): its statement, then the values of the
        /// parameters that follow its declaration string.
        /// </summary>
        private void Rpc(byte[] m)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(m));
            r.BaseStream.Position = r.ReadInt32();
            int length = r.ReadUInt16();
            string procedure = length == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(r.ReadBytes(2 * length));
            r.ReadUInt16();
            List<SqliteParameter> parameters = new List<SqliteParameter>();
            while (r.BaseStream.Position < m.Length)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(2 * r.ReadByte()));
                // The parameter's status flags are skipped, so a parameter sent as output gets no
                // RETURNVALUE token back, unlike SQL Server.
                r.ReadByte();
                parameters.Add(new SqliteParameter(name, Value(r)));
            }
            if (procedure.ToLowerInvariant() != "sp_executesql" || parameters.Count == 0)
            {
                Error(2812, 62, 16, "Could not find stored procedure '" + procedure + "'.", 0xFE);
                return;
            }
            Execute((string)parameters[0].Value, parameters.GetRange(Math.Min(2, parameters.Count), Math.Max(0, parameters.Count - 2)), true);
        }

        /// <summary>
        /// Reads a parameter's TYPE_INFO and value, for the types SqlClient sends.
        /// </summary>
        private static object Value(BinaryReader r)
        {
            byte type = r.ReadByte();
            int n;
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6E: // MONEYN
                case 0x6F: // DATETIMN
                case 0x24: // GUID
                    r.ReadByte();
                    if ((n = r.ReadByte()) == 0)
                    {
                        return DBNull.Value;
                    }
                    byte[] b = r.ReadBytes(n);
                    switch (type)
                    {
                        case 0x26:
                            return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b, 0) : n == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                        case 0x68:
                            return b[0] != 0;
                        case 0x6D:
                            return n == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                        case 0x6E:
                            return (n == 4 ? BitConverter.ToInt32(b, 0) : (long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000.0;
                        case 0x6F:
                            return n == 4 ? BaseDate.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2))
                                : BaseDate.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(BitConverter.ToUInt32(b, 4) / 0.3);
                        default:
                            return new Guid(b).ToString();
                    }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    r.ReadBytes(2);
                    byte scale = r.ReadByte();
                    if ((n = r.ReadByte()) == 0)
                    {
                        return DBNull.Value;
                    }
                    bool negative = r.ReadByte() == 0;
                    byte[] magnitude = r.ReadBytes(n - 1);
                    Array.Resize(ref magnitude, 12);
                    return (double)new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8), negative, scale);
                default: // NVARCHAR 0xE7, NCHAR 0xEF, VARCHAR 0xA7, CHAR 0xAF, VARBINARY 0xA5, BINARY 0xAD
                    bool binary = type == 0xA5 || type == 0xAD;
                    int max = r.ReadUInt16();
                    if (!binary)
                    {
                        r.ReadBytes(5);
                    }
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        if (r.ReadUInt64() == ulong.MaxValue)
                        {
                            return DBNull.Value;
                        }
                        MemoryStream chunks = new MemoryStream();
                        while ((n = r.ReadInt32()) > 0)
                        {
                            chunks.Write(r.ReadBytes(n), 0, n);
                        }
                        data = chunks.ToArray();
                    }
                    else if ((n = r.ReadUInt16()) == 0xFFFF)
                    {
                        return DBNull.Value;
                    }
                    else
                    {
                        data = r.ReadBytes(n);
                    }
                    return binary ? data : (object)(type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(28591)).GetString(data);
            }
        }

        /// <summary>
        /// Runs a batch in the database and writes every result set it returns. In an RPC the
        /// result sets end with DONEINPROC and the call with RETURNSTATUS and DONEPROC.
        /// </summary>
        private void Execute(string sql, List<SqliteParameter> parameters, bool rpc)
        {
            byte final = rpc ? (byte)0xFE : (byte)0xFD;
            try
            {
                int affected = 0;
                using (SqliteDataReader reader = _db.Execute(sql, parameters))
                {
                    do
                    {
                        if (reader.FieldCount > 0)
                        {
                            Result(reader, rpc ? (byte)0xFF : (byte)0xFD);
                        }
                    } while (reader.NextResult());
                    affected = reader.RecordsAffected;
                }
                if (rpc)
                {
                    // The return status is always 0 here, whatever the batch did.
                    _w.Write((byte)0x79);
                    _w.Write(0);
                }
                Done(final, affected > 0 ? 0x10 : 0, Math.Max(affected, 0));
            }
            catch (Exception e)
            {
                // Any SQLite failure is reported as error 50000 and any other exception as 50001,
                // with the exception's own text, not with SQL Server's error number and message.
                Error(e is SqliteException ? 50000 : 50001, 1, 16, e.Message, final);
            }
        }

        /// <summary>
        /// COLMETADATA, ROW tokens and DONE for one result set. Each column's type is taken from its
        /// values (mixed whole numbers become bigint, mixed numbers float, anything else nvarchar).
        /// </summary>
        private void Result(SqliteDataReader reader, byte done)
        {
            List<object[]> rows = new List<object[]>();
            Type[] types = new Type[reader.FieldCount];
            while (reader.Read())
            {
                object[] row = new object[types.Length];
                reader.GetValues(row);
                rows.Add(row);
                for (int i = 0; i < types.Length; i++)
                {
                    if (!(row[i] is DBNull))
                    {
                        types[i] = Merge(types[i], Kind(row[i].GetType()));
                    }
                }
            }
            _w.Write((byte)0x81);
            _w.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = types[i] ?? Kind(reader.GetFieldType(i));
                // Every column goes out with user type 0 and flags 1 (nullable), whatever its
                // table declares, whereas SQL Server reports each column's real nullability.
                _w.Write(0);
                _w.Write((ushort)1);
                if (types[i] == typeof(string) || types[i] == typeof(byte[]))
                {
                    _w.Write(types[i] == typeof(string) ? (byte)0xE7 : (byte)0xA5);
                    _w.Write((ushort)0xFFFF);
                    if (types[i] == typeof(string))
                    {
                        _w.Write(Collation);
                    }
                }
                else
                {
                    _w.Write(types[i] == typeof(bool) ? (byte)0x68 : types[i] == typeof(double) ? (byte)0x6D : types[i] == typeof(DateTime) ? (byte)0x6F : (byte)0x26);
                    _w.Write((byte)Size(types[i]));
                }
                BVarChar(reader.GetName(i));
            }
            foreach (object[] row in rows)
            {
                _w.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++)
                {
                    object v = row[i];
                    if (types[i] == typeof(string) || types[i] == typeof(byte[]))
                    {
                        if (v is DBNull)
                        {
                            _w.Write(ulong.MaxValue);
                            continue;
                        }
                        byte[] b = v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                        _w.Write((long)b.Length);
                        if (b.Length > 0)
                        {
                            _w.Write(b.Length);
                            _w.Write(b);
                        }
                        _w.Write(0);
                    }
                    else if (v is DBNull)
                    {
                        _w.Write((byte)0);
                    }
                    else
                    {
                        _w.Write((byte)Size(types[i]));
                        if (types[i] == typeof(DateTime))
                        {
                            DateTime d = (DateTime)v;
                            _w.Write((d.Date - BaseDate).Days);
                            _w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                        }
                        else if (types[i] == typeof(double))
                        {
                            _w.Write(Convert.ToDouble(v));
                        }
                        else
                        {
                            _w.Write(BitConverter.GetBytes(Convert.ToInt64(v)), 0, Size(types[i]));
                        }
                    }
                }
            }
            Done(done, 0x11, rows.Count);
        }

        private static Type Kind(Type t)
        {
            // Float and decimal values go out as 8-byte float, so a decimal value reaches the
            // client as float instead of SQL Server's decimal with its precision and scale.
            if (t == typeof(float) || t == typeof(decimal))
            {
                return typeof(double);
            }
            return Size(t) > 0 || t == typeof(byte[]) ? t : typeof(string);
        }

        private static Type Merge(Type a, Type b)
        {
            if (a == null || a == b)
            {
                return b;
            }
            if (a == typeof(string) || b == typeof(string) || a == typeof(byte[]) || b == typeof(byte[]) || a == typeof(DateTime) || b == typeof(DateTime))
            {
                return typeof(string);
            }
            return a == typeof(double) || b == typeof(double) ? typeof(double) : typeof(long);
        }

        private static int Size(Type t)
        {
            return t == typeof(byte) || t == typeof(bool) ? 1 : t == typeof(short) ? 2 : t == typeof(int) ? 4 : t == typeof(long) || t == typeof(double) || t == typeof(DateTime) ? 8 : 0;
        }

        private bool Error(int number, byte state, byte severity, string message, byte done)
        {
            Token(0xAA, () =>
            {
                _w.Write(number);
                _w.Write(state);
                _w.Write(severity);
                _w.Write((ushort)message.Length);
                _w.Write(Encoding.Unicode.GetBytes(message));
                BVarChar(Program.Settings["Instance"]);
                BVarChar("");
                // The line number is always 1 and the procedure name is empty, whereas SQL Server
                // reports the batch line where the error arose.
                _w.Write(1);
            });
            Done(done, 2, 0);
            return false;
        }

        private void Done(byte token, int status, long count)
        {
            _w.Write(token);
            _w.Write((ushort)status);
            _w.Write((ushort)0);
            _w.Write(count);
        }

        private void Token(byte token, Action body)
        {
            _w.Write(token);
            long at = _out.Position;
            _w.Write((ushort)0);
            body();
            long end = _out.Position;
            _out.Position = at;
            _w.Write((ushort)(end - at - 2));
            _out.Position = end;
        }

        private void BVarChar(string s)
        {
            _w.Write((byte)s.Length);
            _w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
