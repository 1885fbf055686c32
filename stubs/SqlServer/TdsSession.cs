// Stand-in for SQL Server: one client connection speaking TDS 7.4 as Mono's SqlClient does it:
// pre-login without encryption, LOGIN7, SQL batches, RPC calls of sp_executesql, and the token
// stream back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    internal class TdsSession
    {
        private const byte PacketSqlBatch = 0x01;
        private const byte PacketRpc = 0x03;
        private const byte PacketReply = 0x04;
        private const byte PacketAttention = 0x06;
        private const byte PacketLogin7 = 0x10;
        private const byte PacketPreLogin = 0x12;

        private const ushort DoneMore = 0x01;
        private const ushort DoneError = 0x02;
        private const ushort DoneCount = 0x10;

        // Latin1_General_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly Server server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private int packetSize = 4096;
        private Login login;
        private string database = "master";
        private volatile bool killed;

        public int SessionId { get; private set; }

        public string LoginName
        {
            get { return login == null ? string.Empty : login.Name; }
        }

        public string DatabaseName
        {
            get { return database; }
        }

        public TdsSession(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
            SessionId = server.NewSessionId();
        }

        public void Kill()
        {
            killed = true;
            client.Close();
        }

        public void Run()
        {
            lock (server.Lock)
            {
                server.Sessions.Add(this);
            }
            try
            {
                while (!killed)
                {
                    byte type;
                    byte[] message = ReadMessage(out type);
                    if (message == null)
                        break;
                    switch (type)
                    {
                        case PacketPreLogin:
                            SendPreLogin();
                            break;
                        case PacketLogin7:
                            if (!Login7(message))
                                return;
                            break;
                        case PacketSqlBatch:
                            Batch(message);
                            break;
                        case PacketRpc:
                            Rpc(message);
                            break;
                        case PacketAttention:
                            Send(Done(0x20, 0, 0));
                            break;
                        default:
                            return;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (server.Lock)
                {
                    server.Sessions.Remove(this);
                }
                client.Close();
            }
        }

        #region Packets

        private byte[] ReadMessage(out byte type)
        {
            type = 0;
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header, 8))
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadExactly(body, body.Length))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        private void Send(byte[] data)
        {
            int max = packetSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(max, data.Length - offset);
                bool last = offset + length >= data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = PacketReply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[4] = (byte)(SessionId >> 8);
                packet[5] = (byte)SessionId;
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < data.Length);
        }

        #endregion

        #region Login

        private void SendPreLogin()
        {
            // version, encryption (not supported), instance, thread id, MARS; then their data
            MemoryStream data = new MemoryStream();
            byte[][] values =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[0],
                new byte[] { 0x00 }
            };
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                data.WriteByte((byte)i);
                data.WriteByte((byte)(offset >> 8));
                data.WriteByte((byte)offset);
                data.WriteByte((byte)(values[i].Length >> 8));
                data.WriteByte((byte)values[i].Length);
                offset += values[i].Length;
            }
            data.WriteByte(0xFF);
            foreach (byte[] value in values)
                data.Write(value, 0, value.Length);
            Send(data.ToArray());
        }

        private static string LoginString(byte[] message, int field, bool password = false)
        {
            int offset = BitConverter.ToUInt16(message, field);
            int chars = BitConverter.ToUInt16(message, field + 2);
            byte[] bytes = new byte[chars * 2];
            Buffer.BlockCopy(message, offset, bytes, 0, bytes.Length);
            if (password)
            {
                // the protocol's password encoding: each byte has its nibbles swapped, then XOR 0xA5
                for (int i = 0; i < bytes.Length; i++)
                {
                    int b = bytes[i] ^ 0xA5;
                    bytes[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
                }
            }
            return Encoding.Unicode.GetString(bytes);
        }

        private bool Login7(byte[] message)
        {
            int requested = BitConverter.ToInt32(message, 8);
            if (requested >= 512 && requested <= 32767)
                packetSize = requested;
            bool integrated = (message[25] & 0x80) != 0;
            string userName = LoginString(message, 40);
            string password = LoginString(message, 44, true);
            string initialDatabase = LoginString(message, 68);

            MemoryStream reply = new MemoryStream();
            lock (server.Lock)
            {
                Login found;
                if (integrated)
                {
                    // A Windows-integrated login is taken as the machine's current user.
                    userName = Environment.UserDomainName + "\\" + Environment.UserName;
                    server.Logins.TryGetValue(userName, out found);
                }
                else if (!server.Logins.TryGetValue(userName, out found) || found.IsWindows || found.Password != password)
                {
                    found = null;
                }
                if (found == null)
                {
                    Error(reply, new SqlError(18456, "Login failed for user '" + userName + "'.", 14));
                    reply.Write(Done(DoneError, 0, 0), 0, 13);
                    Send(reply.ToArray());
                    return false;
                }

                string target = string.IsNullOrEmpty(initialDatabase) ? found.DefaultDatabase : initialDatabase;
                Database targetDatabase;
                if (!server.Databases.TryGetValue(target, out targetDatabase) || !targetDatabase.CanUse(found))
                {
                    Error(reply, new SqlError(4060, "Cannot open database \"" + target + "\" requested by the login. The login failed.", 11));
                    Error(reply, new SqlError(18456, "Login failed for user '" + userName + "'.", 14));
                    reply.Write(Done(DoneError, 0, 0), 0, 13);
                    Send(reply.ToArray());
                    return false;
                }
                login = found;
                database = targetDatabase.Name;
            }

            EnvChange(reply, 1, database, "master");
            EnvChange(reply, 7, Collation);
            EnvChange(reply, 2, "us_english", "");
            EnvChange(reply, 4, packetSize.ToString(), "4096");

            MemoryStream ack = new MemoryStream();
            ack.WriteByte(1);
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4);
            BVarChar(ack, "Microsoft SQL Server");
            ack.Write(new byte[] { 15, 0, 0x07, 0xD0 }, 0, 4);
            Token(reply, 0xAD, ack.ToArray());
            reply.Write(Done(0, 0, 0), 0, 13);
            Send(reply.ToArray());
            return true;
        }

        #endregion

        #region Requests

        private static int SkipAllHeaders(byte[] message)
        {
            int total = BitConverter.ToInt32(message, 0);
            return total >= 4 && total <= message.Length ? total : 0;
        }

        private void Batch(byte[] message)
        {
            int start = SkipAllHeaders(message);
            string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
            ExecutionContext ctx = NewContext();
            SqlEngine.Execute(sql, ctx);
            database = ctx.Database;
            Send(Reply(ctx, false));
        }

        private void Rpc(byte[] message)
        {
            int p = SkipAllHeaders(message);
            int nameLength = BitConverter.ToUInt16(message, p);
            p += 2;
            string procedure;
            if (nameLength == 0xFFFF)
            {
                int id = BitConverter.ToUInt16(message, p);
                p += 2;
                procedure = id == 10 ? "sp_executesql" : "#" + id;
            }
            else
            {
                procedure = Encoding.Unicode.GetString(message, p, nameLength * 2);
                p += nameLength * 2;
            }
            p += 2; // option flags

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            ExecutionContext ctx = NewContext();
            try
            {
                while (p < message.Length)
                {
                    int nameChars = message[p++];
                    string name = Encoding.Unicode.GetString(message, p, nameChars * 2);
                    p += nameChars * 2;
                    p++; // status flags
                    parameters.Add(new KeyValuePair<string, object>(name, ReadValue(message, ref p)));
                }
            }
            catch (SqlError error)
            {
                ctx.Outcomes.Add(new Outcome { Error = error });
                Send(Reply(ctx, true));
                return;
            }

            if (procedure != "sp_executesql" || parameters.Count == 0)
            {
                ctx.Outcomes.Add(new Outcome { Error = new SqlError(2812, "Could not find stored procedure '" + procedure + "'.") });
            }
            else
            {
                for (int i = 2; i < parameters.Count; i++)
                    ctx.Parameters[parameters[i].Key] = parameters[i].Value;
                // a USE inside sp_executesql lasts until it returns
                SqlEngine.Execute(Convert.ToString(parameters[0].Value), ctx);
            }
            Send(Reply(ctx, true));
        }

        /// <summary>
        /// A parameter's TYPE_INFO and value, for the types that SqlClient sends for strings and numbers.
        /// </summary>
        private static object ReadValue(byte[] m, ref int p)
        {
            byte type = m[p++];
            switch (type)
            {
                case 0x26: // INTN
                {
                    p++; // max length
                    int length = m[p++];
                    object value = length == 0 ? null : length == 1 ? m[p] : length == 2 ? BitConverter.ToInt16(m, p) : length == 4 ? BitConverter.ToInt32(m, p) : (object)(int)BitConverter.ToInt64(m, p);
                    p += length;
                    return value == null ? null : (object)Convert.ToInt32(value);
                }
                case 0x68: // BITN
                {
                    p++;
                    int length = m[p++];
                    object value = length == 0 ? null : (object)(int)m[p];
                    p += length;
                    return value;
                }
                case 0xE7: // NVARCHAR
                case 0xA7: // VARCHAR
                case 0xEF: // NCHAR
                case 0xAF: // CHAR
                {
                    int max = BitConverter.ToUInt16(m, p);
                    p += 2 + 5; // max length, collation
                    bool unicode = type == 0xE7 || type == 0xEF;
                    if (max == 0xFFFF)
                        return ReadPlp(m, ref p, unicode);
                    int length = BitConverter.ToUInt16(m, p);
                    p += 2;
                    if (length == 0xFFFF)
                        return null;
                    string text = unicode ? Encoding.Unicode.GetString(m, p, length) : Encoding.Default.GetString(m, p, length);
                    p += length;
                    return text;
                }
                case 0x63: // NTEXT
                {
                    p += 4 + 5; // max length, collation
                    int textPointer = m[p++];
                    if (textPointer == 0)
                        return null;
                    p += textPointer + 8; // text pointer, timestamp
                    int length = BitConverter.ToInt32(m, p);
                    p += 4;
                    string text = Encoding.Unicode.GetString(m, p, length);
                    p += length;
                    return text;
                }
                default:
                    throw new SqlError(8016, string.Format("The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Data type 0x{0:X2} is unknown.", type));
            }
        }

        private static string ReadPlp(byte[] m, ref int p, bool unicode)
        {
            ulong total = BitConverter.ToUInt64(m, p);
            p += 8;
            if (total == ulong.MaxValue)
                return null;
            MemoryStream data = new MemoryStream();
            while (true)
            {
                int chunk = BitConverter.ToInt32(m, p);
                p += 4;
                if (chunk == 0)
                    break;
                data.Write(m, p, chunk);
                p += chunk;
            }
            return unicode ? Encoding.Unicode.GetString(data.ToArray()) : Encoding.Default.GetString(data.ToArray());
        }

        private ExecutionContext NewContext()
        {
            lock (server.Lock)
            {
                return new ExecutionContext
                {
                    Server = server,
                    Login = login,
                    Database = database,
                    Sessions = new List<TdsSession>(server.Sessions)
                };
            }
        }

        #endregion

        #region Tokens

        private byte[] Reply(ExecutionContext ctx, bool rpc)
        {
            MemoryStream reply = new MemoryStream();
            byte done = rpc ? (byte)0xFF : (byte)0xFD;
            for (int i = 0; i < ctx.Outcomes.Count; i++)
            {
                Outcome outcome = ctx.Outcomes[i];
                if (outcome.Error != null)
                {
                    Error(reply, outcome.Error);
                    reply.Write(Done(DoneError | DoneMore, 0, 0, done), 0, 13);
                }
                else if (outcome.Result != null)
                {
                    Rows(reply, outcome.Result);
                    reply.Write(Done(DoneCount | DoneMore, 0xC1, outcome.Result.Rows.Count, done), 0, 13);
                }
                else if (outcome.RowCount.HasValue)
                {
                    reply.Write(Done(DoneCount | DoneMore, 0, outcome.RowCount.Value, done), 0, 13);
                }
                else if (outcome.NewDatabase != null && !rpc)
                {
                    EnvChange(reply, 1, outcome.NewDatabase, database);
                    Info(reply, 5701, "Changed database context to '" + outcome.NewDatabase + "'.");
                }
            }
            if (rpc)
            {
                Token(reply, 0x79, BitConverter.GetBytes(0), false);
                reply.Write(Done(0, 0xE0, 0, 0xFE), 0, 13);
            }
            else
            {
                reply.Write(Done(0, 0, 0), 0, 13);
            }
            return reply.ToArray();
        }

        private static byte[] Done(ushort status, ushort command, long count, byte token = 0xFD)
        {
            byte[] done = new byte[13];
            done[0] = token;
            BitConverter.GetBytes(status).CopyTo(done, 1);
            BitConverter.GetBytes(command).CopyTo(done, 3);
            BitConverter.GetBytes(count).CopyTo(done, 5);
            return done;
        }

        private static void Token(Stream reply, byte token, byte[] data, bool withLength = true)
        {
            reply.WriteByte(token);
            if (withLength)
            {
                reply.WriteByte((byte)data.Length);
                reply.WriteByte((byte)(data.Length >> 8));
            }
            reply.Write(data, 0, data.Length);
        }

        private static void BVarChar(Stream s, string text)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text ?? string.Empty);
            s.WriteByte((byte)(bytes.Length / 2));
            s.Write(bytes, 0, bytes.Length);
        }

        private static void EnvChange(Stream reply, byte type, string newValue, string oldValue)
        {
            MemoryStream data = new MemoryStream();
            data.WriteByte(type);
            BVarChar(data, newValue);
            BVarChar(data, oldValue);
            Token(reply, 0xE3, data.ToArray());
        }

        private static void EnvChange(Stream reply, byte type, byte[] newValue)
        {
            MemoryStream data = new MemoryStream();
            data.WriteByte(type);
            data.WriteByte((byte)newValue.Length);
            data.Write(newValue, 0, newValue.Length);
            data.WriteByte(0);
            Token(reply, 0xE3, data.ToArray());
        }

        private static void Error(Stream reply, SqlError error)
        {
            Message(reply, 0xAA, error.Number, error.Class, error.Message);
        }

        private static void Info(Stream reply, int number, string text)
        {
            Message(reply, 0xAB, number, 0, text);
        }

        private static void Message(Stream reply, byte token, int number, byte severity, string text)
        {
            MemoryStream data = new MemoryStream();
            data.Write(BitConverter.GetBytes(number), 0, 4);
            data.WriteByte(1); // state
            data.WriteByte(severity);
            byte[] textBytes = Encoding.Unicode.GetBytes(text);
            data.Write(BitConverter.GetBytes((ushort)(textBytes.Length / 2)), 0, 2);
            data.Write(textBytes, 0, textBytes.Length);
            BVarChar(data, Environment.MachineName);
            BVarChar(data, string.Empty);
            data.Write(BitConverter.GetBytes(1), 0, 4);
            Token(reply, token, data.ToArray());
        }

        private static void Rows(Stream reply, ResultSet result)
        {
            MemoryStream data = new MemoryStream();
            data.Write(BitConverter.GetBytes((ushort)result.Names.Count), 0, 2);
            for (int i = 0; i < result.Names.Count; i++)
            {
                data.Write(new byte[] { 0, 0, 0, 0, 0x09, 0x00 }, 0, 6); // user type, flags: nullable, updatable unknown
                if (result.IsInt[i])
                {
                    data.WriteByte(0x26);
                    data.WriteByte(4);
                }
                else
                {
                    data.WriteByte(0xE7);
                    data.Write(BitConverter.GetBytes((ushort)8000), 0, 2);
                    data.Write(Collation, 0, Collation.Length);
                }
                BVarChar(data, result.Names[i]);
            }
            Token(reply, 0x81, data.ToArray(), false);

            foreach (object[] row in result.Rows)
            {
                reply.WriteByte(0xD1);
                for (int i = 0; i < result.Names.Count; i++)
                {
                    object value = row[i];
                    if (result.IsInt[i])
                    {
                        if (value == null)
                        {
                            reply.WriteByte(0);
                        }
                        else
                        {
                            reply.WriteByte(4);
                            reply.Write(BitConverter.GetBytes(Convert.ToInt32(value)), 0, 4);
                        }
                    }
                    else if (value == null)
                    {
                        reply.Write(new byte[] { 0xFF, 0xFF }, 0, 2);
                    }
                    else
                    {
                        string text = Convert.ToString(value);
                        if (text.Length > 4000)
                            text = text.Substring(0, 4000);
                        byte[] bytes = Encoding.Unicode.GetBytes(text);
                        reply.Write(BitConverter.GetBytes((ushort)bytes.Length), 0, 2);
                        reply.Write(bytes, 0, bytes.Length);
                    }
                }
            }
        }

        #endregion
    }
}
