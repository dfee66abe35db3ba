// Stand-in for SQL Server, which can't be had here: a small TDS 7.4 server (no encryption) on
// 127.0.0.1:14330 that hands every call on to MariaDB through MySqlConnector. A login opens a
// MariaDB connection with the login's user, password and database, in sql_mode 'MSSQL'; a stored
// procedure call (RPC, or a text batch "EXEC Proc @a = 'x', ...") becomes CALL Db.Proc(...) with
// the procedure's parameters in their declared order, bound by name; any other text batch runs as
// it is once Convert(type, expr) is turned into CAST(expr AS type). Every result set goes back as
// NVARCHAR columns, and a MariaDB error goes back as a TDS error.
using System.Buffers.Binary;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
string socket = args.Length > 1 ? args[1] : "/run/mysqld/mysqld.sock";
TcpListener listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
while (true)
{
    TcpClient client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, socket).Run());
}

/// <summary>
/// One client connection: reads TDS messages and answers each in turn.
/// </summary>
sealed class TdsSession
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly Regex Exec = new Regex(@"^\s*EXEC(?:UTE)?\s+(\S+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex ExecParameter = new Regex(@"@(\w+)\s*=\s*(N?'(?:[^']|'')*'|[^,\s]+)", RegexOptions.Singleline);
    static readonly Regex Convert = new Regex(@"\bConvert\s*\(\s*(\w+(?:\s*\(\s*\d+\s*\))?)\s*,\s*([^()]+?)\s*\)", RegexOptions.IgnoreCase);

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string socket;
    MySqlConnection db;
    int packetSize = 4096;

    public TdsSession(TcpClient client, string socket)
    {
        this.client = client;
        this.socket = socket;
        stream = client.GetStream();
    }

    public async Task Run()
    {
        try
        {
            while (true)
            {
                (int type, byte[] data) = await ReadMessage();
                if (type < 0)
                {
                    break;
                }
                // Other message types, such as transaction manager requests, get no reply here,
                // where SQL Server answers them.
                switch (type)
                {
                    case 0x12:
                        await Send(PreLogin());
                        break;
                    case 0x10:
                        await Send(await Login(data));
                        break;
                    case 0x01:
                        await Send(await Batch(data));
                        break;
                    case 0x03:
                        await Send(await Rpc(data));
                        break;
                    case 0x06:
                        await Send(Done(0xFD, 0x20, 0));
                        break;
                }
            }
        }
        catch (IOException)
        {
        }
        finally
        {
            db?.Dispose();
            client.Dispose();
        }
    }

    /// <summary>
    /// Reads one message, joining its packets; type -1 when the client has gone.
    /// </summary>
    async Task<(int, byte[])> ReadMessage()
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        while (true)
        {
            if (!await ReadExactly(header))
            {
                return (-1, null);
            }
            byte[] body = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            if (!await ReadExactly(body))
            {
                return (-1, null);
            }
            message.Write(body);
            if ((header[1] & 0x01) != 0)
            {
                return (header[0], message.ToArray());
            }
        }
    }

    async Task<bool> ReadExactly(byte[] buffer)
    {
        try
        {
            await stream.ReadExactlyAsync(buffer);
            return true;
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }

    /// <summary>
    /// Sends a reply (type 0x04), cut into packets of the agreed size.
    /// </summary>
    async Task Send(byte[] payload)
    {
        int chunk = packetSize - 8;
        byte packetId = 1;
        for (int offset = 0; offset == 0 || offset < payload.Length; offset += chunk)
        {
            int length = Math.Min(chunk, payload.Length - offset);
            byte[] packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(offset + length >= payload.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = packetId++;
            Array.Copy(payload, offset, packet, 8, length);
            await stream.WriteAsync(packet);
        }
    }

    static byte[] PreLogin()
    {
        // Options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS; then their data.
        byte[][] values = { new byte[] { 12, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        MemoryStream reply = new MemoryStream();
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            reply.WriteByte((byte)i);
            reply.WriteByte((byte)(offset >> 8));
            reply.WriteByte((byte)offset);
            reply.WriteByte(0);
            reply.WriteByte((byte)values[i].Length);
            offset += values[i].Length;
        }
        reply.WriteByte(0xFF);
        foreach (byte[] value in values)
        {
            reply.Write(value);
        }
        return reply.ToArray();
    }

    async Task<byte[]> Login(byte[] data)
    {
        packetSize = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(4 + 4));
        string user = LoginString(data, 40);
        byte[] password = data.AsSpan(BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(44)), BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(46)) * 2).ToArray();
        for (int i = 0; i < password.Length; i++)
        {
            int b = password[i] ^ 0xA5;
            password[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
        }
        string database = LoginString(data, 68);

        try
        {
            MySqlConnectionStringBuilder cs = new MySqlConnectionStringBuilder
            {
                Server = socket,
                ConnectionProtocol = MySqlConnectionProtocol.UnixSocket,
                UserID = user,
                Password = Encoding.Unicode.GetString(password),
                Database = database,
            };
            db = new MySqlConnection(cs.ConnectionString);
            await db.OpenAsync();
            await new MySqlCommand("SET sql_mode = 'MSSQL'", db).ExecuteNonQueryAsync();
        }
        catch (MySqlException ex)
        {
            return Failure(ex.Number, ex.Message, 0xFD);
        }

        TokenWriter reply = new TokenWriter();
        reply.EnvChange(1, Encoding.Unicode.GetBytes(database), database.Length, Array.Empty<byte>(), 0);
        reply.EnvChange(7, Collation, Collation.Length, Array.Empty<byte>(), 0);
        string size = packetSize.ToString(CultureInfo.InvariantCulture);
        reply.EnvChange(4, Encoding.Unicode.GetBytes(size), size.Length, Encoding.Unicode.GetBytes(size), size.Length);

        TokenWriter ack = new TokenWriter();
        ack.Byte(1);
        ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        ack.BVarChar("Microsoft SQL Server");
        ack.Write(new byte[] { 12, 0, 0, 0 });
        byte[] ackBody = ack.ToArray();
        reply.Byte(0xAD);
        reply.UShort(ackBody.Length);
        reply.Write(ackBody);
        reply.Write(Done(0xFD, 0x00, 0));
        return reply.ToArray();
    }

    static string LoginString(byte[] data, int at)
    {
        int offset = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(at));
        int length = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(at + 2));
        return Encoding.Unicode.GetString(data, offset, length * 2);
    }

    async Task<byte[]> Batch(byte[] data)
    {
        int headers = BinaryPrimitives.ReadInt32LittleEndian(data);
        string text = Encoding.Unicode.GetString(data, headers, data.Length - headers);
        Match exec = Exec.Match(text);
        if (exec.Success)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Only named arguments (@a = value) are matched; positional ones are not, so their
            // parameters are bound as NULL, where SQL Server binds them in order.
            foreach (Match p in ExecParameter.Matches(exec.Groups[2].Value))
            {
                string raw = p.Groups[2].Value;
                values[p.Groups[1].Value] = raw.EndsWith('\'') ? raw.Substring(raw.IndexOf('\'') + 1, raw.Length - raw.IndexOf('\'') - 2).Replace("''", "'")
                    : raw.Equals("NULL", StringComparison.OrdinalIgnoreCase) ? null : raw;
            }
            return await Call(exec.Groups[1].Value, values, 0xFD);
        }
        // Convert(varchar(10), col) becomes CAST(col AS varchar(10)), but a Convert whose
        // expression holds parentheses, such as Convert(varchar(10), GETDATE()), is passed on
        // unchanged.
        MySqlCommand command = new MySqlCommand(Convert.Replace(text, "CAST($2 AS $1)"), db);
        return await Results(command, 0xFD);
    }

    async Task<byte[]> Rpc(byte[] data)
    {
        int at = BinaryPrimitives.ReadInt32LittleEndian(data);
        int nameLength = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(at));
        // SqlClient sends a parameterized text command as a call to sp_executesql by id, so such a
        // command fails here, where SQL Server runs it.
        if (nameLength == 0xFFFF)
        {
            return Failure(50000, "Calls by procedure id are not supported.", 0xFE);
        }
        string name = Encoding.Unicode.GetString(data, at + 2, nameLength * 2);
        at += 2 + nameLength * 2 + 2;
        Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        while (at < data.Length)
        {
            string parameter = Encoding.Unicode.GetString(data, at + 1, data[at] * 2).TrimStart('@');
            // The status byte is skipped, so an output parameter is passed in like an input and no
            // value comes back for it.
            at += 1 + data[at] * 2 + 1;
            byte type = data[at];
            // Any type but NVARCHAR is refused, where SQL Server takes every type; SqlClient sends
            // an int parameter as an integer type, so it fails here.
            if (type != 0xE7)
            {
                return Failure(50000, "Parameter @" + parameter + " has a type (0x" + type.ToString("X2") + ") other than NVARCHAR.", 0xFE);
            }
            at += 1 + 2 + 5;
            int length = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(at));
            values[parameter] = length == 0xFFFF ? null : Encoding.Unicode.GetString(data, at + 2, length);
            at += 2 + (length == 0xFFFF ? 0 : length);
        }
        return await Call(name, values, 0xFE);
    }

    /// <summary>
    /// CALL Db.Proc(...) with the procedure's declared parameters in order, each bound by name.
    /// </summary>
    async Task<byte[]> Call(string name, Dictionary<string, string> values, byte doneToken)
    {
        string[] parts = name.Replace("[", "").Replace("]", "").Split('.');
        string schema = parts.Length > 1 && parts[0].Length > 0 ? parts[0] : null;
        string procedure = parts[parts.Length - 1];

        MySqlCommand lookup = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = COALESCE(@schema, DATABASE()) AND SPECIFIC_NAME = @procedure AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db);
        lookup.Parameters.AddWithValue("@schema", schema);
        lookup.Parameters.AddWithValue("@procedure", procedure);
        List<string> declared = new List<string>();
        using (MySqlDataReader reader = await lookup.ExecuteReaderAsync())
        {
            while (await reader.ReadAsync())
            {
                declared.Add(reader.GetString(0));
            }
        }

        MySqlCommand call = new MySqlCommand { Connection = db };
        for (int i = 0; i < declared.Count; i++)
        {
            // A declared parameter not given is bound as NULL, where SQL Server would use its
            // default or report it missing; a given name the procedure lacks is ignored.
            values.TryGetValue(declared[i], out string value);
            call.Parameters.AddWithValue("@p" + i, (object)value ?? DBNull.Value);
        }
        call.CommandText = "CALL " + (schema == null ? "" : Quote(schema) + ".") + Quote(procedure) + "(" + string.Join(", ", declared.Select((_, i) => "@p" + i)) + ")";
        return await Results(call, doneToken);
    }

    static string Quote(string identifier)
    {
        return "`" + identifier.Replace("`", "``") + "`";
    }

    /// <summary>
    /// Runs the command and writes each result set as NVARCHAR columns, or the error it raised.
    /// </summary>
    async Task<byte[]> Results(MySqlCommand command, byte doneToken)
    {
        TokenWriter reply = new TokenWriter();
        try
        {
            using MySqlDataReader reader = await command.ExecuteReaderAsync();
            do
            {
                if (reader.FieldCount == 0)
                {
                    continue;
                }
                reply.Byte(0x81);
                reply.UShort(reader.FieldCount);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    reply.Write(new byte[] { 0, 0, 0, 0, 0x01, 0x00, 0xE7, 0x40, 0x1F });
                    reply.Write(Collation);
                    reply.BVarChar(reader.GetName(i));
                }
                long rows = 0;
                while (await reader.ReadAsync())
                {
                    reply.Byte(0xD1);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (reader.IsDBNull(i))
                        {
                            reply.UShort(0xFFFF);
                        }
                        else
                        {
                            byte[] text = Encoding.Unicode.GetBytes(Text(reader.GetValue(i)));
                            reply.UShort(text.Length);
                            reply.Write(text);
                        }
                    }
                    rows++;
                }
                reply.Write(Done(doneToken == 0xFE ? (byte)0xFF : (byte)0xFD, 0x11, rows));
            }
            while (await reader.NextResultAsync());
        }
        catch (MySqlException ex)
        {
            // Result sets read before the error are dropped and only the error goes back, where
            // SQL Server would send them first.
            return Failure(ex.Number, ex.Message, doneToken);
        }
        if (doneToken == 0xFE)
        {
            // The return status is always zero, where SQL Server sends the procedure's own return
            // value.
            reply.Byte(0x79);
            reply.Write(new byte[4]);
        }
        reply.Write(Done(doneToken, 0x00, 0));
        return reply.ToArray();
    }

    static string Text(object value)
    {
        if (value is DateTime date)
        {
            // Values go back as text, so a DataTable filled from a reply holds strings, and a date
            // at midnight is sent without its time.
            return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        return value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An ERROR token and the DONE (or DONEPROC) that ends the reply with its error bit.
    /// </summary>
    static byte[] Failure(int number, string message, byte doneToken)
    {
        // Error numbers are MariaDB's own, not SQL Server's, so code that tests a SqlException's
        // Number for a SQL Server error sees other values.
        TokenWriter reply = new TokenWriter();
        reply.Error(number, message);
        reply.Write(Done(doneToken, 0x02, 0));
        return reply.ToArray();
    }

    static byte[] Done(byte token, ushort status, long rows)
    {
        byte[] done = new byte[13];
        done[0] = token;
        BinaryPrimitives.WriteUInt16LittleEndian(done.AsSpan(1), status);
        BinaryPrimitives.WriteInt64LittleEndian(done.AsSpan(5), rows);
        return done;
    }
}

/// <summary>
/// Builds a reply's tokens in little-endian order.
/// </summary>
sealed class TokenWriter
{
    readonly MemoryStream buffer = new MemoryStream();

    public void Byte(int value) => buffer.WriteByte((byte)value);

    public void UShort(int value)
    {
        buffer.WriteByte((byte)value);
        buffer.WriteByte((byte)(value >> 8));
    }

    public void Write(byte[] bytes) => buffer.Write(bytes);

    public void BVarChar(string text)
    {
        Byte(text.Length);
        Write(Encoding.Unicode.GetBytes(text));
    }

    public void EnvChange(int type, byte[] newValue, int newLength, byte[] oldValue, int oldLength)
    {
        Byte(0xE3);
        UShort(1 + 1 + newValue.Length + 1 + oldValue.Length);
        Byte(type);
        Byte(newLength);
        Write(newValue);
        Byte(oldLength);
        Write(oldValue);
    }

    public void Error(int number, string message)
    {
        TokenWriter body = new TokenWriter();
        body.Write(BitConverter.GetBytes(number));
        body.Byte(1);
        body.Byte(16);
        body.UShort(message.Length);
        body.Write(Encoding.Unicode.GetBytes(message));
        body.BVarChar("");
        body.BVarChar("");
        body.Write(BitConverter.GetBytes(1));
        byte[] bytes = body.ToArray();
        Byte(0xAA);
        UShort(bytes.Length);
        Write(bytes);
    }

    public byte[] ToArray() => buffer.ToArray();
}
