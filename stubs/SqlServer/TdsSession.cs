// A stand-in for SQL Server used by the tests: speaks a subset of TDS and forwards stored-procedure calls to MariaDB.
// One client connection: packet framing, PRELOGIN, LOGIN7, then RPC / SQL batch / attention requests,
// each run on the session's own MySqlConnection.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using MySqlConnector;

namespace SqlServerStandIn;

public sealed class TdsSession(Stream stream, string mysqlConnectionString, int spid)
{
    // packet types
    private const byte PktSqlBatch = 0x01, PktRpc = 0x03, PktReply = 0x04, PktAttention = 0x06,
        PktTransaction = 0x0E, PktLogin7 = 0x10, PktPrelogin = 0x12;
    private const int UserErrorNumber = 50000;

    /// <summary>Declared parameter names per "database.procedure", in declaration order.</summary>
    private static readonly ConcurrentDictionary<string, string[]> ProcParams = new(StringComparer.OrdinalIgnoreCase);

    private MySqlConnection db;
    private bool tds72 = true;
    private int packetSize = 4096;

    public async Task RunAsync()
    {
        try
        {
            while (true)
            {
                var (type, payload) = await ReadMessageAsync();
                if (type == 0) return; // connection closed
                byte[] reply = type switch
                {
                    PktPrelogin => Prelogin(),
                    PktLogin7 => await LoginAsync(payload),
                    PktRpc => await RpcAsync(payload),
                    PktSqlBatch => await SqlBatchAsync(payload),
                    PktAttention => Tokens(w => w.Done(TdsWriter.DoneAttention, 0)),
                    PktTransaction => Tokens(w => w.Done(TdsWriter.DoneFinal, 0)), // not used by the code
                    _ => throw new InvalidDataException($"unsupported TDS packet type 0x{type:X2}"),
                };
                await WriteMessageAsync(reply);
            }
        }
        finally
        {
            if (db != null) await db.DisposeAsync();
        }
    }

    // ---- packet framing: 8-byte header (type, status, big-endian length, spid, packet id, window) ----

    /// <summary>Reads packets until one has the end-of-message bit; returns (0, null) at end of stream.
    /// The reset-connection bit (0x08) of pooled reuse needs nothing here: the session holds no state to reset.</summary>
    private async Task<(byte type, byte[] payload)> ReadMessageAsync()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        while (true)
        {
            if (!await ReadExactAsync(header)) return (0, null);
            int length = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            var body = new byte[length - 8];
            if (!await ReadExactAsync(body)) return (0, null);
            message.Write(body);
            if ((header[1] & 0x01) != 0) return (header[0], message.ToArray());
        }
    }

    private async Task<bool> ReadExactAsync(byte[] buffer)
    {
        try { await stream.ReadExactlyAsync(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    private async Task WriteMessageAsync(byte[] payload)
    {
        int chunk = packetSize - 8, packetId = 1;
        for (int offset = 0; offset < payload.Length || offset == 0; offset += chunk, packetId++)
        {
            int n = Math.Min(chunk, payload.Length - offset);
            bool last = offset + n >= payload.Length;
            var packet = new byte[8 + n];
            packet[0] = PktReply;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(4), (ushort)spid);
            packet[6] = (byte)packetId;
            payload.AsSpan(offset, n).CopyTo(packet.AsSpan(8));
            await stream.WriteAsync(packet);
            if (last) break;
        }
        await stream.FlushAsync();
    }

    private byte[] Tokens(Action<TdsWriter> build)
    {
        var w = new TdsWriter(tds72);
        build(w);
        return w.ToArray();
    }

    // ---- login ----

    /// <summary>PRELOGIN reply: option table (token, offset, length; 0xFF ends it) then the option data.
    /// VERSION 11.0.2100, ENCRYPTION 0x02 (not supported: the session stays plain TCP), INSTOPT 0, THREADID, MARS off.</summary>
    private static byte[] Prelogin()
    {
        var options = new (byte token, byte[] data)[]
        {
            (0x00, new byte[] { 11, 0, 0x08, 0x34, 0, 0 }),
            (0x01, new byte[] { 0x02 }),
            (0x02, new byte[] { 0x00 }),
            (0x03, Array.Empty<byte>()),
            (0x04, new byte[] { 0x00 }),
        };
        var table = new List<byte>();
        var data = new List<byte>();
        int offset = options.Length * 5 + 1;
        foreach (var (token, bytes) in options)
        {
            table.Add(token);
            table.Add((byte)((offset + data.Count) >> 8)); table.Add((byte)(offset + data.Count));
            table.Add((byte)(bytes.Length >> 8)); table.Add((byte)bytes.Length);
            data.AddRange(bytes);
        }
        table.Add(0xFF);
        return table.Concat(data).ToArray();
    }

    /// <summary>LOGIN7: takes the TDS version, packet size and database; any user/password is accepted.
    /// Opens the session's MariaDB connection (database: the login's, else the command line's).</summary>
    private async Task<byte[]> LoginAsync(byte[] login)
    {
        var version = login.AsSpan(4, 4).ToArray();
        tds72 = BinaryPrimitives.ReadUInt32LittleEndian(version) >= 0x72000000;
        packetSize = Math.Clamp((int)BinaryPrimitives.ReadUInt32LittleEndian(login.AsSpan(8)), 512, 4096);
        int dbOffset = BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(68));
        int dbChars = BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(70));
        string database = System.Text.Encoding.Unicode.GetString(login, dbOffset, dbChars * 2);

        var builder = new MySqlConnectionStringBuilder(mysqlConnectionString);
        if (database.Length > 0) builder.Database = database;
        try
        {
            db = new MySqlConnection(builder.ConnectionString);
            await db.OpenAsync();
        }
        catch (Exception e)
        {
            Console.WriteLine($"[{spid}] login failed: {e.Message}");
            return Tokens(w => { w.Error(18456, "Login failed: " + e.Message, ""); w.Done(TdsWriter.DoneError, 0); });
        }

        Array.Reverse(version); // LOGIN7 carries it little-endian, LOGINACK big-endian
        return Tokens(w =>
        {
            w.EnvChangeDatabase(builder.Database);
            w.EnvChangeCollation(); // SqlClient needs the collation before it can send nvarchar parameters
            w.LoginAck(version);
            w.Done(TdsWriter.DoneFinal, 0);
        });
    }

    // ---- requests ----

    private sealed record RpcCall(string Name, List<(string name, object value)> Parameters);

    /// <summary>RPC request: ALL_HEADERS, then one or more calls separated by a batch flag byte.
    /// Each call: name (US_VARCHAR, or 0xFFFF + a well-known proc id), option flags, parameters.</summary>
    private async Task<byte[]> RpcAsync(byte[] payload)
    {
        var w = new TdsWriter(tds72);
        List<RpcCall> calls;
        try
        {
            calls = ParseRpc(payload);
        }
        catch (Exception e)
        {
            Console.WriteLine($"[{spid}] bad RPC request: {e.Message}");
            w.Error(UserErrorNumber, "SqlServerStandIn: " + e.Message, "");
            w.DoneProc(TdsWriter.DoneError, 0);
            return w.ToArray();
        }
        for (int i = 0; i < calls.Count; i++)
        {
            ushort more = i < calls.Count - 1 ? TdsWriter.DoneMore : (ushort)0;
            await RunCallAsync(calls[i], w, more);
        }
        return w.ToArray();
    }

    private List<RpcCall> ParseRpc(byte[] payload)
    {
        var r = new TdsReader(payload);
        if (tds72) r.SkipAllHeaders();
        var calls = new List<RpcCall>();
        while (!r.AtEnd)
        {
            ushort nameLength = r.U16();
            string name = nameLength == 0xFFFF ? WellKnownProc(r.U16()) : r.Ucs2(nameLength);
            r.U16(); // option flags (recompile, no metadata): nothing to do
            var parameters = new List<(string, object)>();
            while (!r.AtEnd && r.Peek() is not (0x80 or 0xFE or 0xFF))
            {
                string paramName = r.BVarChar();
                r.U8(); // status flags (by-ref output, default value): output parameters are not supported
                parameters.Add((paramName, r.TypedValue()));
            }
            calls.Add(new RpcCall(name, parameters));
            if (!r.AtEnd) r.U8(); // batch separator
        }
        return calls;
    }

    private static string WellKnownProc(ushort id) => id switch
    {
        10 => "sp_executesql",
        _ => throw new NotSupportedException($"well-known procedure id {id} is not supported"),
    };

    /// <summary>Runs one call on MariaDB and writes its tokens: result sets (each closed by DONEINPROC),
    /// RETURNSTATUS 0 and DONEPROC; or ERROR and DONEPROC with the error bit.</summary>
    private async Task RunCallAsync(RpcCall call, TdsWriter w, ushort moreBit, bool retried = false)
    {
        string proc = call.Name;
        try
        {
            await using var cmd = proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)
                ? ExecuteSqlCommand(call)
                : await ProcedureCommandAsync(call);
            var (resultSets, affected) = await WriteResultsAsync(cmd, w, TdsWriter.DoneMore, w.DoneInProc);
            if (affected > 0) w.DoneInProc(TdsWriter.DoneMore | TdsWriter.DoneCount, affected);
            w.ReturnStatus(0);
            w.DoneProc(moreBit, 0);
            Console.WriteLine($"[{spid}] {proc}({call.Parameters.Count} params): {resultSets} result set(s)");
        }
        catch (MySqlException e) when (e.ErrorCode == MySqlErrorCode.StoredProcedureNumberOfArguments && !retried)
        {
            // the procedure was redefined since its parameters were cached (nothing was written yet): look again
            ProcParams.Clear();
            await RunCallAsync(call, w, moreBit, retried: true);
        }
        catch (Exception e)
        {
            Console.WriteLine($"[{spid}] {proc}: error: {e.Message}");
            ProcParams.Clear(); // a procedure may have been redefined since its parameters were cached
            await ReopenIfBrokenAsync();
            w.Error(UserErrorNumber, e.Message, proc);
            w.DoneProc((ushort)(TdsWriter.DoneError | moreBit), 0);
        }
    }

    /// <summary>CALL proc(@p0, ...) with the RPC parameters placed by name in the procedure's declared order;
    /// a declared parameter not sent is NULL, a sent parameter the procedure does not declare is dropped.</summary>
    private async Task<MySqlCommand> ProcedureCommandAsync(RpcCall call)
    {
        string proc = call.Name.Split('.')[^1].Trim('[', ']', '"', '`');
        var sent = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (var (name, value) in call.Parameters) sent[name.TrimStart('@')] = value;

        string[] declared = await DeclaredParametersAsync(proc);
        var cmd = new MySqlCommand { Connection = db };
        var placeholders = new List<string>();
        for (int i = 0; i < declared.Length; i++)
        {
            cmd.Parameters.AddWithValue("@p" + i, sent.GetValueOrDefault(declared[i]) ?? DBNull.Value);
            placeholders.Add("@p" + i);
        }
        cmd.CommandText = $"CALL `{proc.Replace("`", "``")}`({string.Join(", ", placeholders)})";
        return cmd;
    }

    private async Task<string[]> DeclaredParametersAsync(string proc)
    {
        string key = db.Database + "." + proc;
        if (ProcParams.TryGetValue(key, out var cached)) return cached;
        var names = new List<string>();
        await using (var cmd = new MySqlCommand(
            "SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() " +
            "AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db))
        {
            cmd.Parameters.AddWithValue("@name", proc);
            await using var reader = await cmd.ExecuteReaderAsync();
            while (await reader.ReadAsync()) names.Add(reader.GetString(0));
        }
        // An empty list is not cached: the procedure may not exist yet, or simply takes no parameters.
        if (names.Count > 0) ProcParams[key] = names.ToArray();
        return names.ToArray();
    }

    /// <summary>sp_executesql: @stmt is the SQL text, @params its declarations (unused), the rest are its
    /// named parameters, passed under their own names (MySqlConnector understands @name too).</summary>
    private MySqlCommand ExecuteSqlCommand(RpcCall call)
    {
        if (call.Parameters.Count == 0 || call.Parameters[0].value is not string text)
            throw new NotSupportedException("sp_executesql without a statement");
        var cmd = new MySqlCommand(text, db);
        foreach (var (name, value) in call.Parameters.Skip(2))
            cmd.Parameters.AddWithValue(name, value);
        return cmd;
    }

    /// <summary>SQL batch: ALL_HEADERS then UCS-2 text, run as is on MariaDB (the code sends none).</summary>
    private async Task<byte[]> SqlBatchAsync(byte[] payload)
    {
        var r = new TdsReader(payload);
        if (tds72) r.SkipAllHeaders();
        string text = r.RestAsUcs2();
        var w = new TdsWriter(tds72);
        try
        {
            await using var cmd = new MySqlCommand(text, db);
            var (resultSets, affected) = await WriteResultsAsync(cmd, w, TdsWriter.DoneMore, w.Done);
            w.Done(affected >= 0 ? TdsWriter.DoneCount : TdsWriter.DoneFinal, Math.Max(affected, 0));
            Console.WriteLine($"[{spid}] batch: {resultSets} result set(s)");
        }
        catch (Exception e)
        {
            Console.WriteLine($"[{spid}] batch: error: {e.Message}");
            await ReopenIfBrokenAsync();
            w.Error(UserErrorNumber, e.Message, "");
            w.Done(TdsWriter.DoneError, 0);
        }
        return w.ToArray();
    }

    private async Task ReopenIfBrokenAsync()
    {
        if (db.State == System.Data.ConnectionState.Open) return;
        try { await db.CloseAsync(); await db.OpenAsync(); }
        catch (Exception e) { Console.WriteLine($"[{spid}] reconnect failed: {e.Message}"); }
    }

    // ---- results ----

    /// <summary>Writes each result set as COLMETADATA, ROW per row, then a done token with the row count.
    /// Returns the number of result sets and MariaDB's affected-row count.</summary>
    private static async Task<(int resultSets, int affected)> WriteResultsAsync(
        MySqlCommand cmd, TdsWriter w, ushort doneStatus, Action<ushort, long> done)
    {
        int resultSets = 0;
        await using var reader = await cmd.ExecuteReaderAsync();
        do
        {
            if (reader.FieldCount == 0) continue;
            resultSets++;
            var columns = Describe(reader);
            w.ColMetadata(columns);
            long rows = 0;
            var values = new object[columns.Count];
            while (await reader.ReadAsync())
            {
                reader.GetValues(values);
                w.Row(columns, values);
                rows++;
            }
            done((ushort)(doneStatus | TdsWriter.DoneCount), rows);
        } while (await reader.NextResultAsync());
        await reader.CloseAsync();
        return (resultSets, reader.RecordsAffected);
    }

    private static bool IsBit1(System.Data.Common.DbColumn column) =>
        column is MySqlDbColumn { ProviderType: MySqlDbType.Bit, ColumnSize: 1 };

    /// <summary>MariaDB column → SQL Server type: integers INTN 4/8 (tinyint(1) too), BIT(1) BITN, dates DATETIMN 8,
    /// DECIMAL DECIMALN(38,s), FLOAT/DOUBLE FLTN 8, BLOBs varbinary(max), everything else (text, JSON, TIME, ...) nvarchar(max).</summary>
    private static List<ResultColumn> Describe(MySqlDataReader reader)
    {
        var schema = reader.GetColumnSchema();
        var columns = new List<ResultColumn>();
        for (int i = 0; i < reader.FieldCount; i++)
            columns.Add(Map(reader.GetName(i), reader.GetFieldType(i), (MySqlDbColumn)schema[i]));
        return columns;
    }

    private static ResultColumn Map(string name, Type t, MySqlDbColumn column)
    {
        if (t == typeof(bool) || column is { ProviderType: MySqlDbType.Bit, ColumnSize: 1 })
            return new(name, TdsType.BitN, 1, 0);
        if (t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int))
            return new(name, TdsType.IntN, 4, 0);
        if (t == typeof(uint) || t == typeof(long) || t == typeof(ulong))
            return new(name, TdsType.IntN, 8, 0);
        if (t == typeof(float) || t == typeof(double))
            return new(name, TdsType.FltN, 8, 0);
        if (t == typeof(DateTime))
            return new(name, TdsType.DateTimN, 8, 0);
        if (t == typeof(decimal))
            return new(name, TdsType.DecimalN, 17, (byte)Math.Clamp(column.NumericScale ?? 0, 0, 38));
        if (t == typeof(byte[]))
            return new(name, TdsType.BigVarBinary, 0, 0);
        return new(name, TdsType.NVarChar, 0, 0);
    }
}
