// Stand-in for SQL Server: the TDS side. It answers PRELOGIN (no encryption), LOGIN7, SQL
// batches and RPC calls of sp_executesql, and sends results, row counts and errors back in the
// token forms that SqlClient reads. Each connection is a session of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class TdsServer : IDisposable
    {
        /// <summary>
        /// The packet size is fixed and reported in the login reply whatever size the client asks
        /// for, where SQL Server takes the size requested in LOGIN7.
        /// </summary>
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpListener listener;
        private readonly Store store;

        public TdsServer(int port, string databaseFile)
        {
            store = new Store(databaseFile);
            // Only loopback connections are accepted, unlike a SQL Server instance listening on
            // the network.
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (Session session = store.OpenSession())
                {
                    NetworkStream stream = client.GetStream();
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        switch (type)
                        {
                            case 0x12: Send(stream, Prelogin()); break;
                            // Any login is accepted without checking the user or password, which
                            // SQL Server would refuse when they are wrong.
                            case 0x10: Send(stream, Login(message)); break;
                            case 0x01: Send(stream, Batch(session, message)); break;
                            case 0x03: Send(stream, Rpc(session, message)); break;
                            case 0x06: Send(stream, Done(0xFD, 0x0020, 0, 0)); break;
                            // Any other message type, such as a transaction manager request, ends
                            // the session, where SQL Server would answer it.
                            default: return;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            var message = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(stream, 8);
                if (header == null)
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(stream, length - 8);
                if (body == null)
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                    return null;
                done += n;
            }
            return buffer;
        }

        /// <summary>Sends a tabular-result message, split into packets of the agreed size.</summary>
        private static void Send(Stream stream, byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + chunk == payload.Length;
                var packet = new byte[chunk + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((chunk + 8) >> 8);
                packet[3] = (byte)((chunk + 8) & 0xFF);
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, chunk);
                stream.Write(packet, 0, packet.Length);
                offset += chunk;
            } while (offset < payload.Length);
            stream.Flush();
        }

        private static byte[] Prelogin()
        {
            byte[][] options =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, // VERSION
                new byte[] { 0x02 },                    // ENCRYPTION: not supported
                new byte[] { 0x00 },                    // INSTOPT
                new byte[] { 0, 0, 0, 0 },              // THREADID
                new byte[] { 0x00 }                     // MARS off
            };
            var w = new TdsWriter();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Byte((byte)i);
                w.Byte((byte)(offset >> 8));
                w.Byte((byte)offset);
                w.Byte(0);
                w.Byte((byte)options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] option in options)
                w.Bytes(option);
            return w.ToArray();
        }

        private static byte[] Login(byte[] login)
        {
            uint tdsVersion = BitConverter.ToUInt32(login, 4);
            var w = new TdsWriter();
            // The database is always reported as "store"; the one named in the login is neither
            // checked nor switched to, where SQL Server fails the login for a database that does
            // not exist.
            EnvChange(w, 1, "store", "master");
            w.Byte(0xE3);
            w.UShort(1 + 1 + Collation.Length + 1);
            w.Byte(7);
            w.Byte((byte)Collation.Length);
            w.Bytes(Collation);
            w.Byte(0);
            EnvChange(w, 4, PacketSize.ToString(), PacketSize.ToString());

            const string program = "Microsoft SQL Server";
            w.Byte(0xAD);
            w.UShort(1 + 4 + 1 + program.Length * 2 + 4);
            w.Byte(1);
            w.Byte((byte)(tdsVersion >> 24));
            w.Byte((byte)(tdsVersion >> 16));
            w.Byte((byte)(tdsVersion >> 8));
            w.Byte((byte)tdsVersion);
            w.BVarChar(program);
            w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Bytes(Done(0xFD, 0, 0, 0));
            return w.ToArray();
        }

        private static void EnvChange(TdsWriter w, byte type, string newValue, string oldValue)
        {
            w.Byte(0xE3);
            w.UShort(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
            w.Byte(type);
            w.BVarChar(newValue);
            w.BVarChar(oldValue);
        }

        private static byte[] Done(byte token, ushort status, ushort command, long rowCount)
        {
            var w = new TdsWriter();
            w.Byte(token);
            w.UShort(status);
            w.UShort(command);
            w.Long(rowCount);
            return w.ToArray();
        }

        private static byte[] Batch(Session session, byte[] message)
        {
            int headers = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
            return Respond(session, sql, new Dictionary<string, object>(), false);
        }

        /// <summary>
        /// Reads an RPC call of sp_executesql: the statement, the declarations (not needed, as the
        /// values carry their types) and the named values.
        /// </summary>
        private static byte[] Rpc(Session session, byte[] message)
        {
            // Every RPC is treated as sp_executesql whatever procedure it names: the name or
            // number is read past, the first value is the statement and the second, the
            // declarations, is skipped.
            var r = new TdsReader(message, BitConverter.ToInt32(message, 0));
            ushort nameLength = r.UShort();
            if (nameLength == 0xFFFF)
                r.UShort();
            else
                r.Chars(nameLength);
            r.UShort();

            string sql = null;
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int index = 0; !r.AtEnd; index++)
            {
                string name = r.Chars(r.Byte());
                r.Byte();
                object value = r.TypedValue();
                if (index == 0)
                    sql = Convert.ToString(value);
                else if (index > 1)
                    parameters[name] = value;
            }
            return Respond(session, sql, parameters, true);
        }

        private static byte[] Respond(Session session, string sql, Dictionary<string, object> parameters, bool rpc)
        {
            var w = new TdsWriter();
            byte doneToken = rpc ? (byte)0xFF : (byte)0xFD;
            List<StatementResult> results = new List<StatementResult>();
            string error = null;
            try
            {
                session.Execute(sql, parameters, results);
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            for (int i = 0; i < results.Count; i++)
            {
                StatementResult result = results[i];
                bool more = error != null || rpc || i < results.Count - 1;
                if (result.Columns != null)
                    WriteResultSet(w, result);
                w.Bytes(Done(doneToken, (ushort)((more ? 0x0001 : 0) | (result.Counted ? 0x0010 : 0)),
                    (ushort)(result.Columns != null ? 0xC1 : 0), result.RowCount));
            }

            if (error != null)
            {
                WriteError(w, error);
                w.Bytes(Done(rpc ? (byte)0xFE : (byte)0xFD, 0x0002, 0, 0));
            }
            else if (rpc)
            {
                w.Byte(0x79);
                w.Int(0);
                w.Bytes(Done(0xFE, 0, 0, 0));
            }
            else if (results.Count == 0)
            {
                w.Bytes(Done(0xFD, 0, 0, 0));
            }
            return w.ToArray();
        }

        private static void WriteError(TdsWriter w, string message)
        {
            const string server = "STANDIN";
            var e = new TdsWriter();
            e.Int(50000);
            e.Byte(1);
            e.Byte(16);
            e.UShort(message.Length);
            e.Bytes(Encoding.Unicode.GetBytes(message));
            e.BVarChar(server);
            e.BVarChar(string.Empty);
            e.Int(1);
            byte[] body = e.ToArray();
            w.Byte(0xAA);
            w.UShort(body.Length);
            w.Bytes(body);
        }

        /// <summary>
        /// Column metadata and rows: int as int (4 or 8 bytes), float, bit, datetime, and every
        /// other value as nvarchar(max).
        /// </summary>
        private static void WriteResultSet(TdsWriter w, StatementResult result)
        {
            int count = result.Columns.Length;
            w.Byte(0x81);
            w.UShort(count);
            for (int c = 0; c < count; c++)
            {
                w.Int(0);
                w.UShort(0x0001);
                switch (result.Kinds[c])
                {
                    case ValueKind.Int: w.Byte(0x26); w.Byte(4); break;
                    case ValueKind.BigInt: w.Byte(0x26); w.Byte(8); break;
                    case ValueKind.Float: w.Byte(0x6D); w.Byte(8); break;
                    case ValueKind.Bit: w.Byte(0x68); w.Byte(1); break;
                    case ValueKind.DateTime: w.Byte(0x6F); w.Byte(8); break;
                    // Text values go out as nvarchar(max) with one fixed collation, whatever type
                    // the column was declared with.
                    default: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
                }
                w.BVarChar(result.Columns[c]);
            }

            foreach (object[] row in result.Rows)
            {
                w.Byte(0xD1);
                for (int c = 0; c < count; c++)
                    WriteValue(w, result.Kinds[c], row[c]);
            }
        }

        private static void WriteValue(TdsWriter w, ValueKind kind, object value)
        {
            if (value == null)
            {
                if (kind == ValueKind.Text)
                    w.Long(-1);
                else
                    w.Byte(0);
                return;
            }
            switch (kind)
            {
                case ValueKind.Int: w.Byte(4); w.Int(Convert.ToInt32(value)); break;
                case ValueKind.BigInt: w.Byte(8); w.Long(Convert.ToInt64(value)); break;
                case ValueKind.Float: w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); break;
                case ValueKind.Bit: w.Byte(1); w.Byte((byte)(Convert.ToBoolean(value) ? 1 : 0)); break;
                case ValueKind.DateTime:
                    DateTime d = (DateTime)value;
                    w.Byte(8);
                    w.Int((d.Date - new DateTime(1900, 1, 1)).Days);
                    w.Int((int)Math.Round(d.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0)));
                    break;
                default:
                    byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                    w.Long(text.Length);
                    if (text.Length > 0)
                    {
                        w.Int(text.Length);
                        w.Bytes(text);
                    }
                    w.Int(0);
                    break;
            }
        }
    }

    internal class TdsWriter
    {
        private readonly MemoryStream stream = new MemoryStream();

        public void Byte(byte b) { stream.WriteByte(b); }
        public void Bytes(byte[] b) { stream.Write(b, 0, b.Length); }
        public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void Long(long v) { Bytes(BitConverter.GetBytes(v)); }

        public void BVarChar(string s)
        {
            Byte((byte)s.Length);
            Bytes(Encoding.Unicode.GetBytes(s));
        }

        public byte[] ToArray() { return stream.ToArray(); }
    }

    /// <summary>Reads the values of an RPC call in the type forms that SqlClient sends.</summary>
    internal class TdsReader
    {
        private readonly byte[] data;
        private int pos;

        public TdsReader(byte[] data, int start)
        {
            this.data = data;
            pos = start;
        }

        public bool AtEnd
        {
            get { return pos >= data.Length || data[pos] == 0x80 || data[pos] == 0xFF; }
        }

        public byte Byte() { return data[pos++]; }
        public ushort UShort() { pos += 2; return BitConverter.ToUInt16(data, pos - 2); }
        public int Int() { pos += 4; return BitConverter.ToInt32(data, pos - 4); }

        public byte[] Bytes(int count)
        {
            var b = new byte[count];
            Buffer.BlockCopy(data, pos, b, 0, count);
            pos += count;
            return b;
        }

        public string Chars(int count)
        {
            return Encoding.Unicode.GetString(Bytes(count * 2));
        }

        /// <summary>The parameter types that the add-in and the stand-ins send: int, float and nvarchar (ntext for a long statement).</summary>
        public object TypedValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26:
                case 0x6D:
                    Byte();
                    int length = Byte();
                    if (length == 0)
                        return null;
                    if (type == 0x6D)
                        return length == 4 ? BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0);
                    if (length == 1) return (long)Byte();
                    if (length == 2) return (long)BitConverter.ToInt16(Bytes(2), 0);
                    if (length == 4) return (long)Int();
                    return BitConverter.ToInt64(Bytes(8), 0);
                case 0xE7:
                    return NVarChar();
                case 0x63:
                    Int();
                    Bytes(5);
                    int textLength = Int();
                    return textLength == -1 ? null : Encoding.Unicode.GetString(Bytes(textLength));
                default:
                    // Parameter types other than these four are refused, where SQL Server accepts
                    // many more.
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported by the stand-in.");
            }
        }

        /// <summary>An nvarchar value, or with a maximum length of 0xFFFF an nvarchar(max) one in chunks.</summary>
        private string NVarChar()
        {
            ushort maxLength = UShort();
            Bytes(5);
            if (maxLength != 0xFFFF)
            {
                ushort length = UShort();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(Bytes(length));
            }
            long total = BitConverter.ToInt64(Bytes(8), 0);
            if (total == -1)
                return null;
            var all = new MemoryStream();
            for (int chunk = Int(); chunk != 0; chunk = Int())
                all.Write(Bytes(chunk), 0, chunk);
            return Encoding.Unicode.GetString(all.ToArray());
        }
    }
}
