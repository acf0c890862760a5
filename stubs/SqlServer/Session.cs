// Stand-in for SQL Server, for machines that have none: listens for TDS 7.4 without TLS and runs
// each batch and procedure call on MariaDB. Settings: TDS_PORT (1433), MARIADB (connection string).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

namespace AlvoFen.Stubs.SqlServer
{
    /// <summary>
    /// One client connection, with its own MariaDB connection to the login's database.
    /// </summary>
    public class Session
    {
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly string mariaDb;
        private MySqlConnection connection;

        public Session(TcpClient client, string mariaDb)
        {
            this.client = client;
            this.mariaDb = mariaDb;
            stream = client.GetStream();
        }

        public static void Main()
        {
            int port = int.Parse(Environment.GetEnvironmentVariable("TDS_PORT") ?? "1433");
            string mariaDb = Environment.GetEnvironmentVariable("MARIADB") ?? "Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root";
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, mariaDb).Run()) { IsBackground = true }.Start();
            }
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var (type, data) = Receive();
                    var reply = new TdsWriter();
                    switch (type)
                    {
                        case 0x12:
                            // PRELOGIN: VERSION and ENCRYPTION (2, not supported), then their data.
                            reply.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 0x02 });
                            break;
                        case 0x10:
                            Login(data, reply);
                            break;
                        case 0x01:
                            int headers = BitConverter.ToInt32(data, 0);
                            Execute(() => new MySqlCommand(Encoding.Unicode.GetString(data, headers, data.Length - headers), connection), reply, false);
                            break;
                        case 0x03:
                            Execute(() => Call(data), reply, true);
                            break;
                        case 0x06:
                            reply.Done(0xFD, 0x20, 0);
                            break;
                        default:
                            return;
                    }
                    Send(((MemoryStream)reply.BaseStream).ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                connection?.Dispose();
                client.Dispose();
            }
        }

        private (byte, byte[]) Receive()
        {
            var message = new MemoryStream();
            var header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                message.Write(body);
            }
            while ((header[1] & 0x01) == 0);
            return (header[0], message.ToArray());
        }

        private void Send(byte[] data)
        {
            byte packet = 1;
            for (int offset = 0; ; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + length == data.Length;
                // The header's SPID bytes are always zero here, whereas SQL Server puts the
                // session's process id in them.
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packet++, 0 });
                stream.Write(data, offset, length);
                if (last)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// LOGIN7: credentials are not checked; the database named there is opened on MariaDB.
        /// </summary>
        private void Login(byte[] data, TdsWriter reply)
        {
            string database = Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, 68), BitConverter.ToUInt16(data, 70) * 2);
            try
            {
                connection = new MySqlConnection(new MySqlConnectionStringBuilder(mariaDb) { Database = database }.ConnectionString);
                connection.Open();
            }
            catch (MySqlException e)
            {
                reply.Error(e.Number, e.Message);
                reply.Done(0xFD, 0x02, 0);
                return;
            }
            reply.Token(0xAD, () =>
            {
                reply.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                reply.BVarChar("stand-in");
                reply.Write(new byte[] { 16, 0, 0, 0 });
            });
            reply.Token(0xE3, () =>
            {
                reply.Write((byte)1);
                reply.BVarChar(database);
                reply.BVarChar("");
            });
            reply.Token(0xE3, () =>
            {
                reply.Write(new byte[] { 7, 5 });
                reply.Write(Collation);
                reply.Write((byte)0);
            });
            reply.Token(0xE3, () =>
            {
                // The packet size is fixed at PacketSize whatever the login asked for, whereas SQL
                // Server adopts the size the client requests.
                reply.Write((byte)4);
                reply.BVarChar(PacketSize.ToString());
                reply.BVarChar(PacketSize.ToString());
            });
            reply.Done(0xFD, 0, 0);
        }

        /// <summary>
        /// RPC: the procedure runs without its schema, with the caller's parameters in the order
        /// MariaDB declares them, and NULL for those not sent.
        /// </summary>
        private MySqlCommand Call(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data, BitConverter.ToInt32(data, 0), data.Length - BitConverter.ToInt32(data, 0)));
            string name = Unicode(reader, reader.ReadUInt16());
            reader.ReadUInt16();
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                string parameter = Unicode(reader, reader.ReadByte()).TrimStart('@');
                // Each parameter's status flags are read and dropped, so a parameter marked for
                // output gets no value back, unlike SQL Server, which returns output parameters
                // after the call.
                reader.ReadByte();
                values[parameter] = ReadValue(reader);
            }
            var command = new MySqlCommand(name.Substring(name.LastIndexOf('.') + 1), connection) { CommandType = CommandType.StoredProcedure };
            MySqlCommandBuilder.DeriveParameters(command);
            foreach (MySqlParameter parameter in command.Parameters)
            {
                parameter.Value = values.TryGetValue(parameter.ParameterName.TrimStart('@'), out object value) ? value : DBNull.Value;
            }
            return command;
        }

        private static string Unicode(BinaryReader reader, int characters)
        {
            return Encoding.Unicode.GetString(reader.ReadBytes(characters * 2));
        }

        /// <summary>
        /// A parameter's TYPE_INFO and value: INTN or NVARCHAR up to 4000 characters, or their NULL.
        /// </summary>
        private static object ReadValue(BinaryReader reader)
        {
            byte type = reader.ReadByte();
            if (type == 0x26)
            {
                reader.ReadByte();
                switch (reader.ReadByte())
                {
                    case 0: return DBNull.Value;
                    case 1: return reader.ReadByte();
                    case 2: return reader.ReadInt16();
                    case 4: return reader.ReadInt32();
                    default: return reader.ReadInt64();
                }
            }
            if (type != 0xE7 || reader.ReadUInt16() == 0xFFFF)
            {
                throw new NotSupportedException("parameter type " + type);
            }
            reader.ReadBytes(5);
            int length = reader.ReadUInt16();
            return length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(reader.ReadBytes(length));
        }

        /// <summary>
        /// Each result set goes back as COLMETADATA, ROW tokens and DONEINPROC (RPC) or DONE
        /// (batch); a MariaDB error as an ERROR token.
        /// </summary>
        private void Execute(Func<MySqlCommand> prepare, TdsWriter reply, bool rpc)
        {
            ushort status = 0;
            try
            {
                using (var command = prepare())
                using (var reader = command.ExecuteReader())
                {
                    do
                    {
                        // A statement without a result set sends no DONE token here, so its
                        // affected-row count never reaches the client; SQL Server reports such
                        // counts unless NOCOUNT is on.
                        if (reader.FieldCount == 0)
                        {
                            continue;
                        }
                        var columns = reader.GetColumnSchema();
                        var types = new byte[columns.Count][];
                        reply.Write((byte)0x81);
                        reply.Write((ushort)types.Length);
                        for (int i = 0; i < types.Length; i++)
                        {
                            types[i] = TypeInfo(Type.GetTypeCode(columns[i].DataType), columns[i].NumericScale ?? 0);
                            reply.Write(0);
                            // Every column is flagged nullable here, whether or not MariaDB allows
                            // NULL in it, whereas SQL Server reports each column's own
                            // nullability.
                            reply.Write((ushort)1);
                            reply.Write(types[i]);
                            reply.BVarChar(columns[i].ColumnName);
                        }
                        long rows = 0;
                        for (; reader.Read(); rows++)
                        {
                            reply.Write((byte)0xD1);
                            for (int i = 0; i < types.Length; i++)
                            {
                                WriteValue(reply, types[i], reader.GetValue(i));
                            }
                        }
                        reply.Done(rpc ? (byte)0xFF : (byte)0xFD, 0x11, rows);
                    }
                    while (reader.NextResult());
                }
            }
            catch (Exception e)
            {
                reply.Error((e as MySqlException)?.Number ?? 50000, e.Message);
                status = 0x02;
            }
            if (rpc)
            {
                // The return status sent is always zero, whereas SQL Server sends the procedure's
                // own RETURN value.
                reply.Write((byte)0x79);
                reply.Write(0);
            }
            reply.Done(rpc ? (byte)0xFE : (byte)0xFD, status, 0);
        }

        /// <summary>
        /// TYPE_INFO: BITN, INTN, DECIMALN, DATETIME2N (dates too), else NVARCHAR(MAX).
        /// </summary>
        private static byte[] TypeInfo(TypeCode type, int scale)
        {
            if (type == TypeCode.Boolean)
            {
                return new byte[] { 0x68, 1 };
            }
            if (type >= TypeCode.SByte && type <= TypeCode.UInt64)
            {
                return new byte[] { 0x26, (byte)(type >= TypeCode.UInt32 ? 8 : 4) };
            }
            if (type == TypeCode.Decimal)
            {
                // Decimal columns always report precision 38 here, with MariaDB's scale, whereas
                // SQL Server reports each column's declared precision.
                return new byte[] { 0x6A, 17, 38, (byte)scale };
            }
            return type == TypeCode.DateTime ? new byte[] { 0x2A, 7 } : [0xE7, 0xFF, 0xFF, .. Collation];
        }

        private static void WriteValue(TdsWriter reply, byte[] type, object value)
        {
            if (value is DBNull)
            {
                reply.Write(type[0] == 0xE7 ? BitConverter.GetBytes(-1L) : new byte[1]);
                return;
            }
            switch (type[0])
            {
                case 0x68:
                    reply.Write((byte)1);
                    reply.Write((bool)value);
                    break;
                case 0x26:
                    reply.Write(type[1]);
                    reply.Write(BitConverter.GetBytes(Convert.ToInt64(value)), 0, type[1]);
                    break;
                case 0x6A:
                    var number = SqlDecimal.ConvertToPrecScale((decimal)value, 38, type[3]);
                    reply.Write((byte)17);
                    reply.Write(number.IsPositive);
                    foreach (int part in number.Data)
                    {
                        reply.Write(part);
                    }
                    break;
                case 0x2A:
                    var date = (DateTime)value;
                    reply.Write((byte)8);
                    reply.Write(date.TimeOfDay.Ticks | (date.Ticks / TimeSpan.TicksPerDay) << 40);
                    break;
                default:
                    byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                    reply.Write((long)text.Length);
                    if (text.Length > 0)
                    {
                        reply.Write(text.Length);
                        reply.Write(text);
                    }
                    reply.Write(0);
                    break;
            }
        }
    }
}
