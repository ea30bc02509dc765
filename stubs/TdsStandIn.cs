// Stand-in for SQL Server, for the tests and the example only: it is not SQL Server.
// It listens on 127.0.0.1 and speaks the part of TDS (MS-TDS) that System.Data.SqlClient uses
// against AccomodationData: PRELOGIN, LOGIN7, RPC requests and SQL batches that name one
// procedure. It hands each procedure call on to the MariaDB stored procedure of the same name
// (db/schema.sql) through MySqlConnector, which does the real work, and sends the result sets
// back as TDS tokens.
// Settings (environment): STANDIN_PORT (default 14330), STANDIN_MARIADB (MySqlConnector
// connection string).
using System.Buffers.Binary;
using System.Data;
using System.Data.SqlTypes;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

var port = int.Parse(Environment.GetEnvironmentVariable("STANDIN_PORT") ?? "14330");
var mariaDb = Environment.GetEnvironmentVariable("STANDIN_MARIADB")
    ?? "Server=localhost;User ID=accomodation;Password=accomodation;Database=accomodation";
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new TdsSession(client, mariaDb).Run()).Start();
}

sealed class TdsSession(TcpClient client, string mariaDb)
{
    const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
    readonly NetworkStream stream = client.GetStream();
    int packetSize = 4096;

    public void Run()
    {
        using (client)
        {
            try
            {
                while (ReadMessage() is var (type, message) && message != null)
                {
                    byte[] reply;
                    try
                    {
                        reply = type switch
                        {
                            0x12 => PreLoginResponse(),
                            0x10 => LoginResponse(message),
                            0x01 => Batch(message),
                            0x03 => Rpc(message),
                            _ => throw new NotSupportedException($"TDS packet type {type} is not served by this stand-in"),
                        };
                    }
                    catch (Exception e) // the caller gets it as a SqlException, as from SQL Server
                    {
                        reply = Failure(e.Message, (e as MySqlException)?.Number ?? 50000);
                    }
                    Send(reply);
                }
            }
            catch (IOException) { } // the client went away
        }
    }

    (byte, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        var header = new byte[8];
        byte type = 0;
        do
        {
            if (!ReadExactly(header)) return (0, null);
            type = header[0];
            var data = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            if (!ReadExactly(data)) return (0, null);
            body.Write(data);
        } while ((header[1] & 0x01) == 0); // end of message
        return (type, body.ToArray());
    }

    bool ReadExactly(byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    void Send(byte[] tokens)
    {
        int offset = 0, packetId = 1, chunk = packetSize - 8;
        do
        {
            int length = Math.Min(chunk, tokens.Length - offset);
            var packet = new byte[length + 8];
            packet[0] = 0x04; // tabular result
            packet[1] = (byte)(offset + length == tokens.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = (byte)packetId++;
            Array.Copy(tokens, offset, packet, 8, length);
            stream.Write(packet);
            offset += length;
        } while (offset < tokens.Length);
    }

    static byte[] PreLoginResponse()
    {
        // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS; then their data.
        byte[] options = { 0, 1, 2, 3, 4 }, lengths = { 6, 1, 1, 0, 1 };
        byte[] data = { 11, 0, 0, 0, 0, 0, /* ENCRYPT_NOT_SUP */ 2, /* INSTOPT */ 0, /* MARS off */ 0 };
        var w = new Tokens();
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; offset += lengths[i++])
        {
            w.Byte(options[i]);
            w.Bytes((byte)(offset >> 8), (byte)offset, 0, lengths[i]);
        }
        w.Byte(0xFF);
        w.Bytes(data);
        return w.ToArray();
    }

    /// <summary>
    /// Answers every LOGIN7 with a login acknowledgement without reading the user name or password,
    /// unlike SQL Server, which refuses a login whose credentials it does not accept.
    /// </summary>
    byte[] LoginResponse(byte[] login)
    {
        packetSize = (int)BinaryPrimitives.ReadUInt32LittleEndian(login.AsSpan(8));
        var w = new Tokens();
        w.EnvChange(1, Tokens.BVarChar(new MySqlConnectionStringBuilder(mariaDb).Database), Tokens.BVarChar(""));
        w.EnvChange(7, [(byte)Tokens.Collation.Length, .. Tokens.Collation], [0]);
        w.EnvChange(4, Tokens.BVarChar(packetSize.ToString()), Tokens.BVarChar(""));
        var ack = new Tokens();
        ack.Bytes(1, 0x74, 0x00, 0x00, 0x04); // SQL interface, TDS 7.4
        ack.Bytes(Tokens.BVarChar("Stand-in"));
        ack.Bytes(11, 0, 0, 0);
        w.Byte(0xAD);
        w.UShort((ushort)ack.Length);
        w.Bytes(ack.ToArray());
        w.Done(Done, 0, 0, 0);
        return w.ToArray();
    }

    byte[] Batch(byte[] message)
    {
        int start = AllHeadersLength(message);
        var text = Encoding.Unicode.GetString(message, start, message.Length - start).Trim();
        // Only a batch whose whole text is a single procedure name is run, as a call with no
        // parameters, whereas SQL Server runs any T-SQL batch.
        return Regex.IsMatch(text, @"^\w+$")
            ? Call(text, [], Done)
            : throw new NotSupportedException("This stand-in runs only a batch that names one stored procedure");
    }

    static int AllHeadersLength(byte[] message) => (int)BinaryPrimitives.ReadUInt32LittleEndian(message);

    byte[] Rpc(byte[] m)
    {
        int pos = AllHeadersLength(m);
        int nameLength = U16(m, ref pos);
        // A procedure given by number instead of by name is refused here, while SQL Server accepts
        // such numbers for its built-in procedures, for example sp_executesql.
        if (nameLength == 0xFFFF) throw new NotSupportedException("Procedures by id are not served by this stand-in");
        var procedure = Encoding.Unicode.GetString(m, pos, nameLength * 2);
        pos += nameLength * 2 + 2; // name, option flags
        var parameters = new List<MySqlParameter>();
        // Only the first RPC of a request is run: reading stops at a batch separator and the rest
        // of the message is dropped, whereas SQL Server executes every RPC the request carries.
        while (pos < m.Length && m[pos] != 0x80 && m[pos] != 0xFF) // batch separators end this call
        {
            var name = Encoding.Unicode.GetString(m, pos + 1, m[pos] * 2);
            pos += 1 + m[pos] * 2 + 1; // name, status flags
            parameters.Add(new MySqlParameter(name, ReadValue(m, ref pos) ?? DBNull.Value));
        }
        return Call(procedure, parameters, DoneProc);
    }

    static int U16(byte[] m, ref int pos) { pos += 2; return BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(pos - 2)); }

    // Reads TYPE_INFO and the value of one RPC parameter; null stands for NULL.
    static object ReadValue(byte[] m, ref int pos)
    {
        byte type = m[pos++];
        if (type == 0xE7) // NVARCHAR: max length, collation, then the value
        {
            bool plp = U16(m, ref pos) == 0xFFFF;
            pos += 5;
            if (!plp)
            {
                int length = U16(m, ref pos);
                if (length == 0xFFFF) return null;
                pos += length;
                return Encoding.Unicode.GetString(m, pos - length, length);
            }
            if (BinaryPrimitives.ReadUInt64LittleEndian(m.AsSpan(pos)) == ulong.MaxValue) { pos += 8; return null; }
            var text = new StringBuilder();
            pos += 8;
            for (int chunk; (chunk = (int)BinaryPrimitives.ReadUInt32LittleEndian(m.AsSpan(pos))) > 0; pos += chunk)
                text.Append(Encoding.Unicode.GetString(m, pos += 4, chunk));
            pos += 4;
            return text.ToString();
        }
        pos++; // max length
        byte precision = 0, scale = 0;
        if (type == 0x6A || type == 0x6C) { precision = m[pos++]; scale = m[pos++]; }
        int size = m[pos++];
        var v = m.AsSpan(pos, size);
        pos += size;
        if (size == 0) return null;
        return type switch
        {
            0x26 when size == 1 => v[0],
            0x26 when size == 2 => BinaryPrimitives.ReadInt16LittleEndian(v),
            0x26 when size == 4 => BinaryPrimitives.ReadInt32LittleEndian(v),
            0x26 => BinaryPrimitives.ReadInt64LittleEndian(v),
            0x68 => v[0] != 0,
            0x6D when size == 4 => BinaryPrimitives.ReadSingleLittleEndian(v),
            0x6D => BinaryPrimitives.ReadDoubleLittleEndian(v),
            0x6A or 0x6C => new SqlDecimal(precision, scale, v[0] == 1, BinaryPrimitives.ReadInt32LittleEndian(v[1..]),
                BinaryPrimitives.ReadInt32LittleEndian(v[5..]), BinaryPrimitives.ReadInt32LittleEndian(v[9..]),
                size > 13 ? BinaryPrimitives.ReadInt32LittleEndian(v[13..]) : 0).Value,
            0x6F when size == 8 => Tokens.Epoch.AddDays(BinaryPrimitives.ReadInt32LittleEndian(v))
                .AddTicks(BinaryPrimitives.ReadUInt32LittleEndian(v[4..]) * TimeSpan.TicksPerSecond / 300),
            _ => throw new NotSupportedException($"TDS type 0x{type:X2} is not served by this stand-in"),
        };
    }

    byte[] Call(string procedure, List<MySqlParameter> parameters, byte doneToken)
    {
        var w = new Tokens();
        using var db = new MySqlConnection(mariaDb);
        db.Open();
        using var cmd = new MySqlCommand(procedure, db) { CommandType = CommandType.StoredProcedure };
        cmd.Parameters.AddRange(parameters.ToArray());
        using var reader = cmd.ExecuteReader();
        do
        {
            if (reader.FieldCount == 0) continue;
            var columns = reader.GetColumnSchema();
            w.Byte(0x81); // COLMETADATA
            w.UShort((ushort)columns.Count);
            foreach (var column in columns)
            {
                w.Bytes(0, 0, 0, 0, 1, 0); // user type, flags: nullable
                w.TypeInfo(column.DataType, (byte)(column.NumericScale ?? 0));
                w.Bytes(Tokens.BVarChar(column.ColumnName));
            }
            long rows = 0;
            for (; reader.Read(); rows++)
            {
                w.Byte(0xD1); // ROW
                for (int i = 0; i < columns.Count; i++)
                    w.Value(columns[i].DataType, (byte)(columns[i].NumericScale ?? 0), reader.GetValue(i));
            }
            w.Done(DoneInProc, DoneMore | DoneCount, 0, rows);
        } while (reader.NextResult());
        reader.Close();
        // The return status sent is always 0, unlike SQL Server, which sends the value the
        // procedure actually returned.
        if (doneToken == DoneProc) w.Bytes(0x79, 0, 0, 0, 0); // RETURNSTATUS 0
        w.Done(doneToken, reader.RecordsAffected >= 0 ? DoneCount : (ushort)0, 0, Math.Max(reader.RecordsAffected, 0));
        return w.ToArray();
    }

    static byte[] Failure(string message, int number)
    {
        var w = new Tokens();
        var body = new Tokens();
        body.Int(number);
        // Every error goes out with state 1 and class 16, and with number 50000 unless MariaDB
        // supplied one, whereas SQL Server sends each error's own number, state and severity.
        body.Bytes(1, 16); // state, class 16: an error the caller's SqlException reports
        body.UShort((ushort)message.Length);
        body.Bytes(Encoding.Unicode.GetBytes(message));
        body.Bytes(Tokens.BVarChar("stand-in"));
        body.Bytes(Tokens.BVarChar(""));
        body.Int(1);
        w.Byte(0xAA); // ERROR
        w.UShort((ushort)body.Length);
        w.Bytes(body.ToArray());
        w.Done(Done, DoneError, 0, 0);
        return w.ToArray();
    }
}

// A growing buffer of TDS tokens, little-endian as TDS sends them.
sealed class Tokens
{
    public static readonly DateTime Epoch = new(1900, 1, 1); // of TDS's DATETIME
    // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, flags 0xD0, sort id 52.
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly MemoryStream buffer = new();
    public int Length => (int)buffer.Length;
    public byte[] ToArray() => buffer.ToArray();
    public void Byte(byte b) => buffer.WriteByte(b);
    public void Bytes(params byte[] bytes) => buffer.Write(bytes);
    public void UShort(ushort v) => Bytes(BitConverter.GetBytes(v));
    public void Int(int v) => Bytes(BitConverter.GetBytes(v));
    public void Long(long v) => Bytes(BitConverter.GetBytes(v));
    public static byte[] BVarChar(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        Byte(0xE3);
        UShort((ushort)(1 + newValue.Length + oldValue.Length));
        Byte(type);
        Bytes(newValue);
        Bytes(oldValue);
    }

    public void Done(byte token, ushort status, ushort command, long rows)
    {
        Byte(token);
        UShort(status);
        UShort(command);
        Long(rows);
    }

    static Type Kind(Type type) => Type.GetTypeCode(type) switch
    {
        TypeCode.SByte or TypeCode.Byte or TypeCode.Int16 or TypeCode.UInt16 or TypeCode.Int32 => typeof(int),
        TypeCode.UInt32 or TypeCode.Int64 or TypeCode.UInt64 => typeof(long),
        TypeCode.Single or TypeCode.Double => typeof(double),
        TypeCode.Boolean or TypeCode.Decimal or TypeCode.DateTime => type,
        _ => typeof(string),
    };

    // TYPE_INFO of a result column: INTN, BITN, FLTN, DECIMALN, DATETIMN, or NVARCHAR(MAX).
    public void TypeInfo(Type type, byte scale)
    {
        var kind = Kind(type);
        if (kind == typeof(int)) Bytes(0x26, 4);
        else if (kind == typeof(long)) Bytes(0x26, 8);
        else if (kind == typeof(bool)) Bytes(0x68, 1);
        else if (kind == typeof(double)) Bytes(0x6D, 8);
        else if (kind == typeof(decimal)) Bytes(0x6A, 17, 38, scale);
        else if (kind == typeof(DateTime)) Bytes(0x6F, 8);
        else { Bytes(0xE7, 0xFF, 0xFF); Bytes(Collation); }
    }

    public void Value(Type type, byte scale, object value)
    {
        var kind = Kind(type);
        bool isNull = value is DBNull;
        if (kind == typeof(string))
        {
            if (isNull) { Long(-1); return; } // PLP NULL
            var text = Encoding.Unicode.GetBytes(Convert.ToString(value));
            Long(text.Length);
            if (text.Length > 0) { Int(text.Length); Bytes(text); }
            Int(0); // PLP terminator
        }
        else if (isNull) Byte(0);
        else if (kind == typeof(int)) { Byte(4); Int(Convert.ToInt32(value)); }
        else if (kind == typeof(long)) { Byte(8); Long(Convert.ToInt64(value)); }
        else if (kind == typeof(bool)) Bytes(1, (bool)value ? (byte)1 : (byte)0);
        else if (kind == typeof(double)) { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); }
        else if (kind == typeof(decimal))
        {
            var d = SqlDecimal.ConvertToPrecScale(new SqlDecimal((decimal)value), 38, scale);
            Bytes(17, d.IsPositive ? (byte)1 : (byte)0);
            foreach (var part in d.Data) Int(part);
        }
        else
        {
            long units = (long)Math.Round(((DateTime)value - Epoch).Ticks * 300.0 / TimeSpan.TicksPerSecond);
            Byte(8);
            Int((int)(units / (300L * 86400)));
            Int((int)(units % (300L * 86400)));
        }
    }
}
