// A stand-in for SQL Server used by the tests: speaks a subset of TDS and forwards stored-procedure calls to MariaDB.
// TDS encoding: TdsReader decodes request payloads (RPC parameters), TdsWriter builds response token streams.
// All multi-byte integers in TDS payloads are little-endian; only packet headers are big-endian.
using System.Buffers.Binary;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>SQL Server data types (TYPE_INFO codes) the stand-in reads or writes.</summary>
public static class TdsType
{
    public const byte Null = 0x1F, Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, DateTim4 = 0x3A,
        Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A, Int8 = 0x7F;
    public const byte Guid = 0x24, IntN = 0x26, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, BitN = 0x68,
        DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E, DateTimN = 0x6F;
    public const byte BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF,
        NVarChar = 0xE7, NChar = 0xEF;

    /// <summary>SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case/accent/kana/width flags, sort id 52.</summary>
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public static readonly DateTime Epoch1900 = new(1900, 1, 1);
}

/// <summary>Sequential reader over one complete TDS message payload.</summary>
public sealed class TdsReader(byte[] data)
{
    private int pos;
    public bool AtEnd => pos >= data.Length;
    public byte Peek() => data[pos];

    public ReadOnlySpan<byte> Bytes(int n)
    {
        if (n < 0 || pos + n > data.Length) throw new InvalidDataException("truncated TDS message");
        var span = new ReadOnlySpan<byte>(data, pos, n);
        pos += n;
        return span;
    }

    public void Skip(int n) => Bytes(n);
    public byte U8() => Bytes(1)[0];
    public ushort U16() => BinaryPrimitives.ReadUInt16LittleEndian(Bytes(2));
    public uint U32() => BinaryPrimitives.ReadUInt32LittleEndian(Bytes(4));
    public ulong U64() => BinaryPrimitives.ReadUInt64LittleEndian(Bytes(8));
    public string Ucs2(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarChar() => Ucs2(U8());
    public string UsVarChar() => Ucs2(U16());
    public string RestAsUcs2() => Ucs2((data.Length - pos) / 2);

    /// <summary>ALL_HEADERS (TDS 7.2+): a 4-byte total length that includes itself, then the headers.</summary>
    public void SkipAllHeaders()
    {
        uint total = U32();
        if (total < 4) throw new InvalidDataException("bad ALL_HEADERS length");
        Skip((int)total - 4);
    }

    /// <summary>Reads TYPE_INFO followed by the value; returns DBNull.Value for NULL.</summary>
    public object TypedValue()
    {
        byte type = U8();
        switch (type)
        {
            case TdsType.Null: return DBNull.Value;
            // fixed-length types: no length byte, decoded like their nullable twins
            case TdsType.Int1: return Scalar(TdsType.IntN, Bytes(1), 0);
            case TdsType.Int2: return Scalar(TdsType.IntN, Bytes(2), 0);
            case TdsType.Int4: return Scalar(TdsType.IntN, Bytes(4), 0);
            case TdsType.Int8: return Scalar(TdsType.IntN, Bytes(8), 0);
            case TdsType.Bit: return Scalar(TdsType.BitN, Bytes(1), 0);
            case TdsType.Flt4: return Scalar(TdsType.FltN, Bytes(4), 0);
            case TdsType.Flt8: return Scalar(TdsType.FltN, Bytes(8), 0);
            case TdsType.Money4: return Scalar(TdsType.MoneyN, Bytes(4), 0);
            case TdsType.Money: return Scalar(TdsType.MoneyN, Bytes(8), 0);
            case TdsType.DateTim4: return Scalar(TdsType.DateTimN, Bytes(4), 0);
            case TdsType.DateTime: return Scalar(TdsType.DateTimN, Bytes(8), 0);

            // BYTELEN types: TYPE_INFO has a max length (and maybe precision/scale), value has a length byte
            case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.MoneyN:
            case TdsType.DateTimN: case TdsType.Guid:
            {
                U8(); // max length
                int len = U8();
                return len == 0 ? DBNull.Value : Scalar(type, Bytes(len), 0);
            }
            case TdsType.DecimalN: case TdsType.NumericN:
            {
                U8(); U8(); // max length, precision
                byte scale = U8();
                int len = U8();
                return len == 0 ? DBNull.Value : Scalar(TdsType.DecimalN, Bytes(len), scale);
            }
            case TdsType.DateN:
            {
                int len = U8();
                return len == 0 ? DBNull.Value : Scalar(type, Bytes(len), 0);
            }
            case TdsType.TimeN: case TdsType.DateTime2N:
            {
                byte scale = U8();
                int len = U8();
                return len == 0 ? DBNull.Value : Scalar(type, Bytes(len), scale);
            }

            // USHORTLEN types: 2-byte max length (+ collation for text), 0xFFFF max length = PLP (varchar(max) etc.)
            case TdsType.NVarChar: case TdsType.NChar: case TdsType.BigVarChar: case TdsType.BigChar:
            case TdsType.BigVarBinary: case TdsType.BigBinary:
            {
                ushort maxLen = U16();
                bool isText = type is not (TdsType.BigVarBinary or TdsType.BigBinary);
                if (isText) Skip(5); // collation
                byte[] raw;
                if (maxLen == 0xFFFF)
                    raw = Plp();
                else
                {
                    ushort len = U16();
                    raw = len == 0xFFFF ? null : Bytes(len).ToArray();
                }
                if (raw == null) return DBNull.Value;
                if (!isText) return raw;
                return type is TdsType.NVarChar or TdsType.NChar
                    ? Encoding.Unicode.GetString(raw)
                    : Encoding.Latin1.GetString(raw); // single-byte text: the collation's code page, close enough
            }
            default:
                // Any other type, such as xml, text, image, sql_variant or a table-valued
                // parameter, throws here, whereas SQL Server accepts those parameter types.
                throw new NotSupportedException($"parameter type 0x{type:X2} is not supported by the stand-in");
        }
    }

    /// <summary>PLP body: 8-byte total length (all ones = NULL, ...FE = unknown), 4-byte-length chunks, 0 terminator.</summary>
    private byte[] Plp()
    {
        ulong total = U64();
        if (total == ulong.MaxValue) return null;
        var buffer = new MemoryStream();
        for (uint chunk = U32(); chunk != 0; chunk = U32())
            buffer.Write(Bytes((int)chunk));
        return buffer.ToArray();
    }

    /// <summary>Decodes the bytes of a non-NULL value of a nullable fixed-size type.</summary>
    private static object Scalar(byte type, ReadOnlySpan<byte> b, int scale)
    {
        switch (type)
        {
            case TdsType.IntN:
                return b.Length switch
                {
                    1 => (object)b[0],
                    2 => BinaryPrimitives.ReadInt16LittleEndian(b),
                    4 => BinaryPrimitives.ReadInt32LittleEndian(b),
                    _ => BinaryPrimitives.ReadInt64LittleEndian(b),
                };
            case TdsType.BitN: return b[0] != 0;
            case TdsType.FltN:
                return b.Length == 4 ? BinaryPrimitives.ReadSingleLittleEndian(b) : BinaryPrimitives.ReadDoubleLittleEndian(b);
            case TdsType.MoneyN:
                long money = b.Length == 4
                    ? BinaryPrimitives.ReadInt32LittleEndian(b)
                    : ((long)BinaryPrimitives.ReadInt32LittleEndian(b) << 32) | BinaryPrimitives.ReadUInt32LittleEndian(b[4..]);
                return money / 10000m;
            case TdsType.DateTimN:
                if (b.Length == 4) // smalldatetime: days, minutes
                    return TdsType.Epoch1900.AddDays(BinaryPrimitives.ReadUInt16LittleEndian(b))
                        .AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(b[2..]));
                // datetime: days since 1900-01-01, then 1/300-second ticks since midnight
                int days = BinaryPrimitives.ReadInt32LittleEndian(b);
                uint ticks300 = BinaryPrimitives.ReadUInt32LittleEndian(b[4..]);
                return TdsType.Epoch1900.AddDays(days).AddMilliseconds(Math.Round(ticks300 * 10 / 3.0));
            case TdsType.DecimalN:
            {
                var magnitude = new BigInteger(b[1..], isUnsigned: true);
                if (b[0] == 0) magnitude = -magnitude;
                if (magnitude >= -(BigInteger)decimal.MaxValue && magnitude <= (BigInteger)decimal.MaxValue && scale <= 28)
                    return (decimal)magnitude / (decimal)BigInteger.Pow(10, scale);
                return (double)magnitude / Math.Pow(10, scale);
            }
            case TdsType.Guid: return new Guid(b);
            case TdsType.DateN: return DateTime.MinValue.AddDays(ReadUInt24(b));
            case TdsType.TimeN: return TimeSpan.FromTicks(TimeTicks(b, scale));
            case TdsType.DateTime2N:
                int timeLen = b.Length - 3;
                return DateTime.MinValue.AddDays(ReadUInt24(b[timeLen..])).AddTicks(TimeTicks(b[..timeLen], scale));
            default: throw new NotSupportedException($"type 0x{type:X2}");
        }
    }

    private static int ReadUInt24(ReadOnlySpan<byte> b) => b[0] | b[1] << 8 | b[2] << 16;

    /// <summary>time(n): an unsigned integer of 10^-scale second units, 3 to 5 bytes.</summary>
    private static long TimeTicks(ReadOnlySpan<byte> b, int scale)
    {
        long units = 0;
        for (int i = b.Length - 1; i >= 0; i--) units = units << 8 | b[i];
        for (int s = scale; s < 7; s++) units *= 10;   // to 100 ns ticks
        for (int s = scale; s > 7; s--) units /= 10;
        return units;
    }
}

/// <summary>Builds a token stream (the payload of a tabular-result message).</summary>
public sealed class TdsWriter
{
    public const ushort DoneFinal = 0x00, DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    private const byte TokColMetadata = 0x81, TokRow = 0xD1, TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF,
        TokReturnStatus = 0x79, TokError = 0xAA, TokEnvChange = 0xE3, TokLoginAck = 0xAD;

    private readonly MemoryStream buffer = new();
    private readonly bool tds72; // TDS 7.2+: 4-byte user type, 8-byte row counts, 4-byte line numbers

    public TdsWriter(bool tds72) => this.tds72 = tds72;
    public byte[] ToArray() => buffer.ToArray();

    public void U8(byte v) => buffer.WriteByte(v);
    public void Raw(ReadOnlySpan<byte> b) => buffer.Write(b);
    public void U16(ushort v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, v); Raw(b); }
    public void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); Raw(b); }
    public void U32(uint v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(b, v); Raw(b); }
    public void I64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); Raw(b); }
    public void F64(double v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteDoubleLittleEndian(b, v); Raw(b); }
    public void Ucs2(string s) => Raw(Encoding.Unicode.GetBytes(s));
    public void BVarChar(string s) { s = Clip(s, 255); U8((byte)s.Length); Ucs2(s); }
    public void UsVarChar(string s) { s = Clip(s, 4000); U16((ushort)s.Length); Ucs2(s); }
    private static string Clip(string s, int max) => s.Length > max ? s[..max] : s;

    /// <summary>Writes a token whose body starts with a 2-byte length of the rest.</summary>
    private void LengthPrefixed(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter(tds72);
        body(inner);
        byte[] bytes = inner.ToArray();
        U8(token); U16((ushort)bytes.Length); Raw(bytes);
    }

    public void EnvChangeDatabase(string database) => LengthPrefixed(TokEnvChange, w =>
    {
        w.U8(1); w.BVarChar(database); w.BVarChar("");
    });

    public void EnvChangeCollation() => LengthPrefixed(TokEnvChange, w =>
    {
        w.U8(7); w.U8(5); w.Raw(TdsType.Collation); w.U8(0);
    });

    /// <summary>LOGINACK: interface 1 (T-SQL), TDS version (big-endian here), server name, server version.</summary>
    public void LoginAck(ReadOnlySpan<byte> tdsVersionBigEndian)
    {
        byte[] version = tdsVersionBigEndian.ToArray();
        LengthPrefixed(TokLoginAck, w =>
        {
            w.U8(1); w.Raw(version); w.BVarChar("Microsoft SQL Server");
            // Always reports this one product name and version, whatever TDS version the client
            // asked for; SQL Server reports its own build.
            w.Raw(new byte[] { 11, 0, 0x08, 0x34 }); // 11.0.2100
        });
    }

    public void Error(int number, string message, string procName) => LengthPrefixed(TokError, w =>
    {
        // State and class are fixed at 1 and 16 for every error, where SQL Server sends the real
        // state and severity of each error.
        w.I32(number); w.U8(1); w.U8(16); // state 1, class 16 (user error)
        // Every error names SqlServerStandIn as its server, where SQL Server sends its own
        // instance name.
        w.UsVarChar(message); w.BVarChar("SqlServerStandIn"); w.BVarChar(procName ?? "");
        // The line number is always 1, while SQL Server reports the line that raised the error.
        if (tds72) w.I32(1); else w.U16(1);
    });

    public void Done(ushort status, long rowCount) => DoneToken(TokDone, status, rowCount);
    public void DoneProc(ushort status, long rowCount) => DoneToken(TokDoneProc, status, rowCount);
    public void DoneInProc(ushort status, long rowCount) => DoneToken(TokDoneInProc, status, rowCount);

    private void DoneToken(byte token, ushort status, long rowCount)
    {
        // Every DONE, DONEPROC and DONEINPROC token carries the EXECUTE command code, even for a
        // result set; SQL Server sets this field from the statement that ran, for example SELECT.
        U8(token); U16(status); U16(0xE0 /* cur cmd: EXECUTE */);
        if (tds72) I64(rowCount); else I32((int)rowCount);
    }

    public void ReturnStatus(int value) { U8(TokReturnStatus); I32(value); }

    public void ColMetadata(IReadOnlyList<ResultColumn> columns)
    {
        U8(TokColMetadata); U16((ushort)columns.Count);
        foreach (var c in columns)
        {
            if (tds72) U32(0); else U16(0); // user type
            // Every column is flagged nullable, while SQL Server sets this flag from each column's
            // definition.
            U16(0x0001);                     // flags: nullable
            U8(c.Type);
            switch (c.Type)
            {
                case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.DateTimN:
                    U8(c.Size); break;
                case TdsType.DecimalN:
                    // Decimals always go out with precision 38 and 17-byte values, whatever the
                    // source precision; SQL Server sends the column's own precision and the
                    // matching 5-, 9-, 13- or 17-byte length.
                    U8(17); U8(38); U8(c.Scale); break;
                case TdsType.NVarChar:
                    // All text goes out as nvarchar(max) with PLP values, while SQL Server sends
                    // the declared type and length, such as nvarchar(50) with a 2-byte value
                    // length.
                    U16(0xFFFF); Raw(TdsType.Collation); break;
                case TdsType.BigVarBinary:
                    U16(0xFFFF); break;
            }
            BVarChar(c.Name);
        }
    }

    public void Row(IReadOnlyList<ResultColumn> columns, object[] values)
    {
        U8(TokRow);
        for (int i = 0; i < columns.Count; i++) Value(columns[i], values[i]);
    }

    private void Value(ResultColumn c, object v)
    {
        bool isNull = v is null or DBNull;
        switch (c.Type)
        {
            case TdsType.IntN:
                if (isNull) U8(0);
                else if (c.Size == 4) { U8(4); I32(Convert.ToInt32(v)); }
                else { U8(8); I64(v is ulong u ? unchecked((long)u) : Convert.ToInt64(v)); }
                break;
            case TdsType.BitN:
                if (isNull) U8(0); else { U8(1); U8(Convert.ToBoolean(v) ? (byte)1 : (byte)0); }
                break;
            case TdsType.FltN:
                if (isNull) U8(0); else { U8(8); F64(Convert.ToDouble(v)); }
                break;
            case TdsType.DateTimN:
                // datetime cannot hold dates before 1753 (zero dates included): those go out as NULL
                if (isNull || (DateTime)v < new DateTime(1753, 1, 1)) { U8(0); break; }
                var dt = (DateTime)v;
                int days = (dt.Date - TdsType.Epoch1900).Days;
                long ticks300 = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                if (ticks300 >= 300L * 86400) { days++; ticks300 = 0; }
                U8(8); I32(days); U32((uint)ticks300);
                break;
            case TdsType.DecimalN:
                if (isNull) { U8(0); break; }
                var unscaled = Unscale((decimal)v, c.Scale);
                U8(17); U8(unscaled.Sign < 0 ? (byte)0 : (byte)1);
                var magnitude = new byte[16];
                BigInteger.Abs(unscaled).TryWriteBytes(magnitude, out _, isUnsigned: true);
                Raw(magnitude);
                break;
            case TdsType.NVarChar:
                Plp(isNull ? null : Encoding.Unicode.GetBytes(Text(v)));
                break;
            case TdsType.BigVarBinary:
                Plp(isNull ? null : (byte[])v);
                break;
        }
    }

    /// <summary>The decimal as an integer of 10^-scale units (rounded).</summary>
    private static BigInteger Unscale(decimal d, int scale)
    {
        d = Math.Round(d, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
        int[] bits = decimal.GetBits(d);
        var mantissa = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
        int valueScale = (bits[3] >> 16) & 0xFF;
        mantissa *= BigInteger.Pow(10, scale - valueScale);
        return bits[3] < 0 ? -mantissa : mantissa;
    }

    private static string Text(object v) => v switch
    {
        TimeSpan t => t.ToString(@"hh\:mm\:ss"),
        IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        _ => v.ToString(),
    };

    /// <summary>PLP value: total length, one chunk, terminator; NULL is a total length of all ones.</summary>
    private void Plp(byte[] data)
    {
        if (data == null) { I64(-1); return; }
        I64(data.Length);
        if (data.Length > 0) { U32((uint)data.Length); Raw(data); }
        U32(0);
    }
}

/// <summary>One result column as sent to the client: SQL Server type, size (INTN/FLTN/...), decimal scale.</summary>
public sealed record ResultColumn(string Name, byte Type, byte Size, byte Scale);
