// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
// It speaks the TDS protocol as far as Mono's managed SqlClient uses it and keeps the data in SQLite
// (one database file per catalog).
//
// Start:  dotnet run --project stubs/SqlServer -- --port 14330 --data /path/to/folder --login sa --password secret
//   (or after `dotnet build stubs/SqlServer`: dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll --port ...)
// Defaults: --port 14330 --data ./data --login sa --password sa. It listens on 127.0.0.1 only; each catalog
// (Initial Catalog) is the SQLite file <data>/<catalog in lower case>.db, created when first used.
// Errors are written to stdout; SQLSTANDIN_TRACE=1 also writes every SQLite statement it runs.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public static class Program
{
    /// <summary>
    /// One login and password serve the whole server and are set only by the options; SQL Server
    /// keeps any number of logins, each with its own rights.
    /// </summary>
    public static string Login = "sa", Password = "sa", DataFolder = "data";

    public static void Main(string[] args)
    {
        int port = 14330;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--data": DataFolder = args[i + 1]; break;
                case "--login": Login = args[i + 1]; break;
                case "--password": Password = args[i + 1]; break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        Directory.CreateDirectory(DataFolder);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data in {Path.GetFullPath(DataFolder)}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new TdsConnection(client).Run()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>One client connection: reads TDS messages and answers them.</summary>
public class TdsConnection
{
    readonly TcpClient client;
    readonly NetworkStream stream;
    int packetSize = 4096;
    Engine engine;

    public TdsConnection(TcpClient client) { this.client = client; stream = client.GetStream(); }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, data) = ReadMessage();
                if (data == null) break;
                var w = new TdsWriter();
                switch (type)
                {
                    case 0x12: PreLogin(w); break;
                    case 0x10: if (!Login7(data, w)) { Send(w); return; } break;
                    case 0x01: engine.RunBatch(Encoding.Unicode.GetString(data, SkipHeaders(data), data.Length - SkipHeaders(data)), w); break;
                    case 0x03: engine.RunRpc(new TdsReader(data, SkipHeaders(data)), w); break;
                    case 0x06: w.Done(0xFD, 0x20, 0); break; // attention
                    default: w.Done(0xFD, 0, 0); break;
                }
                Send(w);
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.WriteLine(e); }
        finally { engine?.Dispose(); client.Close(); }
    }

    static int SkipHeaders(byte[] data) => BitConverter.ToInt32(data, 0); // ALL_HEADERS: total length first

    (int, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        var header = new byte[8];
        int type;
        while (true)
        {
            if (!ReadFull(header)) return (0, null);
            type = header[0];
            int len = (header[2] << 8) | header[3];
            var chunk = new byte[len - 8];
            if (!ReadFull(chunk)) return (0, null);
            body.Write(chunk);
            if ((header[1] & 1) != 0) break;
        }
        return (type, body.ToArray());
    }

    bool ReadFull(byte[] buf)
    {
        int n = 0;
        while (n < buf.Length)
        {
            int r = stream.Read(buf, n, buf.Length - n);
            if (r <= 0) return false;
            n += r;
        }
        return true;
    }

    void Send(TdsWriter w)
    {
        var data = w.ToArray();
        int max = packetSize - 8, offset = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n >= data.Length;
            var packet = new byte[n + 8];
            packet[0] = 0x04; packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
            packet[6] = id++;
            Array.Copy(data, offset, packet, 8, n);
            stream.Write(packet);
            offset += n;
        } while (offset < data.Length);
    }

    static void PreLogin(TdsWriter w)
    {
        // Options: VERSION, ENCRYPTION (2 = not supported, so the stream stays plain), INSTOPT, THREADID, MARS.
        byte[] values = { 16, 0, 0x07, 0xD0, 0, 0, /*enc*/ 2, /*instopt*/ 0, /*threadid*/ 0, 0, 0, 0, /*mars*/ 0 };
        (byte token, int off, int len)[] opts = { (0, 0, 6), (1, 6, 1), (2, 7, 1), (3, 8, 4), (4, 12, 1) };
        int start = opts.Length * 5 + 1;
        foreach (var o in opts) { w.Byte(o.token); w.UShortBE(start + o.off); w.UShortBE(o.len); }
        w.Byte(0xFF);
        w.Bytes(values);
    }

    bool Login7(byte[] d, TdsWriter w)
    {
        packetSize = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
        string Str(int pos) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, pos), BitConverter.ToUInt16(d, pos + 2) * 2);
        string user = Str(40);
        var pw = new byte[BitConverter.ToUInt16(d, 46) * 2];
        Array.Copy(d, BitConverter.ToUInt16(d, 44), pw, 0, pw.Length);
        for (int i = 0; i < pw.Length; i++) { int b = pw[i] ^ 0xA5; pw[i] = (byte)(((b << 4) & 0xF0) | (b >> 4)); }
        string database = Str(68);
        // An empty catalog always opens master here, while SQL Server opens the login's default
        // database.
        if (database == "") database = "master";
        if (user != Program.Login || Encoding.Unicode.GetString(pw) != Program.Password)
        {
            w.Error(18456, 14, $"Login failed for user '{user}'.");
            w.Done(0xFD, 2, 0);
            return false;
        }
        engine = new Engine(database, user);
        w.EnvChange(1, database, "master");
        w.Byte(0xE3); w.UShort(1 + 1 + 5 + 1); w.Byte(7); w.Byte(5); w.Bytes(TdsWriter.Collation); w.Byte(0);
        w.EnvChange(4, packetSize.ToString(), "4096");
        // LOGINACK: interface, TDS version 7.4, program name, program version.
        var name = "Microsoft SQL Server";
        w.Byte(0xAD); w.UShort(1 + 4 + 1 + name.Length * 2 + 4);
        // TDS 7.4 is always reported, whatever version the client asked for, while SQL Server
        // answers with the version both sides agreed on.
        w.Byte(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 }); w.BVarChar(name); w.Bytes(new byte[] { 11, 0, 0, 0 });
        w.Done(0xFD, 0, 0);
        return true;
    }
}

/// <summary>Reads values of an RPC request.</summary>
public class TdsReader
{
    readonly byte[] d;
    public int Pos;
    public TdsReader(byte[] data, int pos) { d = data; Pos = pos; }
    public bool AtEnd => Pos >= d.Length;
    public byte Byte() => d[Pos++];
    public ushort UShort() { Pos += 2; return BitConverter.ToUInt16(d, Pos - 2); }
    public int Int() { Pos += 4; return BitConverter.ToInt32(d, Pos - 4); }
    public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(d, Pos, b, 0, n); Pos += n; return b; }
    public string Chars(int n) { Pos += n * 2; return Encoding.Unicode.GetString(d, Pos - n * 2, n * 2); }

    /// <summary>Reads TYPE_INFO and the value of one parameter; returns the value as an engine value and its column type.</summary>
    public object Value(out ColType type)
    {
        byte t = Byte();
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
            {
                int max = Byte();
                type = t switch { 0x26 => new ColType('i', max), 0x68 => new ColType('b'), 0x6D => new ColType('f'), 0x6E => new ColType('m'), 0x6F => new ColType('d'), _ => new ColType('g') };
                int len = Byte();
                if (len == 0) return null;
                var b = Bytes(len);
                return t switch
                {
                    0x26 => len switch { 1 => (long)b[0], 2 => (long)BitConverter.ToInt16(b), 4 => (long)BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) },
                    0x68 => (long)b[0],
                    0x6D => len == 4 ? (double)BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
                    0x6E => len == 4 ? BitConverter.ToInt32(b) / 10000.0 : (double)(((long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m),
                    0x6F => Values.DateText(len == 4
                        ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3))),
                    _ => new Guid(b).ToString().ToUpperInvariant(),
                };
            }
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
            {
                Byte(); Byte(); int scale = Byte();
                type = new ColType('m');
                int len = Byte();
                if (len == 0) return null;
                bool positive = Byte() == 1;
                var b = Bytes(len - 1);
                var mag = new System.Numerics.BigInteger(b.Concat(new byte[] { 0 }).ToArray());
                // Decimal and numeric parameters become double here, so digits beyond a double's
                // precision are lost; SQL Server keeps them exact.
                double v = (double)mag / Math.Pow(10, scale);
                return positive ? v : -v;
            }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD: // (N)VARCHAR (N)CHAR VARBINARY BINARY
            {
                int max = UShort();
                bool text = t != 0xA5 && t != 0xAD;
                if (text) Bytes(5);
                type = new ColType(text ? 's' : 'x', max);
                byte[] b;
                if (max == 0xFFFF)
                {
                    long total = BitConverter.ToInt64(Bytes(8));
                    if (total == -1) return null;
                    var ms = new MemoryStream();
                    for (int n; (n = Int()) != 0;) ms.Write(Bytes(n));
                    b = ms.ToArray();
                }
                else
                {
                    int len = UShort();
                    if (len == 0xFFFF) return null;
                    b = Bytes(len);
                }
                return !text ? b : (t == 0xE7 || t == 0xEF) ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
            }
            case 0x63: case 0x23: case 0x22: // NTEXT TEXT IMAGE
            {
                Int();
                if (t != 0x22) Bytes(5);
                type = new ColType(t == 0x22 ? 'x' : 's');
                int len = Int();
                if (len == -1) return null;
                var b = Bytes(len);
                return t == 0x22 ? b : t == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
            }
            case 0x38: type = new ColType('i', 4); return (long)Int();
            case 0x32: type = new ColType('b'); return (long)Byte();
            // SQL Server also accepts parameter types missing from this switch, such as DATE, TIME
            // and DATETIME2, which this stub rejects.
            default: throw new SqlError($"The stand-in does not read parameters of TDS type 0x{t:X2}.");
        }
    }
}

/// <summary>A result column or parameter type: kind i(int, Len bytes) b(bit) f(float) m(money) d(datetime) g(guid) s(nvarchar) x(varbinary).</summary>
public record ColType(char Kind, int Len = 0)
{
    public static ColType FromSqlType(string type)
    {
        if (string.IsNullOrEmpty(type)) return null;
        string t = type.ToLowerInvariant();
        int p = t.IndexOf('(');
        if (p >= 0) t = t.Substring(0, p);
        return t.Trim() switch
        {
            "int" or "integer" => new ColType('i', 4),
            "bigint" => new ColType('i', 8),
            "smallint" => new ColType('i', 2),
            "tinyint" => new ColType('i', 1),
            "bit" => new ColType('b'),
            "float" or "real" => new ColType('f'),
            "money" or "smallmoney" or "decimal" or "numeric" => new ColType('m'),
            "datetime" or "smalldatetime" or "date" or "datetime2" => new ColType('d'),
            "uniqueidentifier" => new ColType('g'),
            "image" or "varbinary" or "binary" or "timestamp" => new ColType('x'),
            "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext" or "sysname" or "xml" => new ColType('s'),
            _ => null,
        };
    }
}

/// <summary>Builds the token stream of one response.</summary>
public class TdsWriter
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    readonly MemoryStream ms = new();
    public bool HadError;

    public byte[] ToArray() => ms.ToArray();
    public void Byte(int b) => ms.WriteByte((byte)b);
    public void Bytes(byte[] b) => ms.Write(b);
    public void UShort(int v) => ms.Write(BitConverter.GetBytes((ushort)v));
    public void UShortBE(int v) { Byte(v >> 8); Byte(v); }
    public void Int(int v) => ms.Write(BitConverter.GetBytes(v));
    public void Long(long v) => ms.Write(BitConverter.GetBytes(v));
    public void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void USVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(int type, string newValue, string oldValue)
    {
        Byte(0xE3); UShort(3 + 2 * (newValue.Length + oldValue.Length));
        Byte(type); BVarChar(newValue); BVarChar(oldValue);
    }

    /// <summary>DONE, DONEPROC or DONEINPROC; command 0xC1 marks a SELECT, whose count the client does not add to rows affected.</summary>
    public void Done(int token, int status, long count, int command = 0xC1)
    {
        Byte(token); UShort(status | (HadError && (status & 1) == 0 ? 2 : 0)); UShort(command); Long(count);
    }

    public void Error(int number, int severity, string message)
    {
        HadError = true;
        string server = "StandIn";
        Byte(0xAA); UShort(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4);
        Int(number); Byte(1); Byte(severity); USVarChar(message); BVarChar(server); BVarChar(""); Int(1);
    }

    public void ResultSet(List<(string Name, ColType Type)> cols, List<object[]> rows, bool inProc)
    {
        Byte(0x81); UShort(cols.Count);
        foreach (var c in cols) { Int(0); UShort(1); TypeInfo(c.Type); BVarChar(c.Name); }
        foreach (var row in rows)
        {
            Byte(0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i].Type, row[i]);
        }
        Done(inProc ? 0xFF : 0xFD, 0x11, rows.Count);
    }

    public void ReturnValue(int ordinal, string name, ColType type, object value)
    {
        Byte(0xAC); UShort(ordinal); BVarChar(name); Byte(1); Int(0); UShort(1); TypeInfo(type); Value(type, value);
    }

    void TypeInfo(ColType t)
    {
        switch (t.Kind)
        {
            case 'i': Byte(0x26); Byte(t.Len); break;
            case 'b': Byte(0x68); Byte(1); break;
            case 'f': Byte(0x6D); Byte(8); break;
            // Money, smallmoney, decimal and numeric all go out as 8-byte money, so scale beyond
            // four decimal places is lost, unlike SQL Server, which sends decimal and numeric as
            // decimal.
            case 'm': Byte(0x6E); Byte(8); break;
            case 'd': Byte(0x6F); Byte(8); break;
            case 'g': Byte(0x24); Byte(16); break;
            // Every text value is described as nvarchar(max), and below every binary one as
            // varbinary(max), whatever its declared type and length; SQL Server sends the declared
            // type.
            case 's': Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
            default: Byte(0xA5); UShort(0xFFFF); break;
        }
    }

    void Value(ColType t, object v)
    {
        if (v == null)
        {
            if (t.Kind == 's' || t.Kind == 'x') Long(-1); else Byte(0);
            return;
        }
        switch (t.Kind)
        {
            case 'i':
                long l = Values.ToLong(v);
                Byte(t.Len);
                if (t.Len == 1) Byte((byte)l); else if (t.Len == 2) UShort((ushort)l); else if (t.Len == 4) Int((int)l); else Long(l);
                break;
            case 'b': Byte(1); Byte(Values.ToLong(v) != 0 ? 1 : 0); break;
            case 'f': Byte(8); ms.Write(BitConverter.GetBytes(Values.ToDouble(v))); break;
            case 'm':
                long money = (long)Math.Round((decimal)Values.ToDouble(v) * 10000m);
                Byte(8); Int((int)(money >> 32)); Int((int)money);
                break;
            case 'd':
                var dt = Values.ToDate(v);
                Byte(8); Int((dt.Date - new DateTime(1900, 1, 1)).Days); Int((int)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            case 'g': Byte(16); Bytes(v is byte[] gb ? gb : Guid.Parse(v.ToString()).ToByteArray()); break;
            default:
                byte[] b = t.Kind == 'x' ? v as byte[] ?? Encoding.UTF8.GetBytes(Values.ToText(v)) : Encoding.Unicode.GetBytes(Values.ToText(v));
                Long(b.Length);
                if (b.Length > 0) { Int(b.Length); Bytes(b); }
                Int(0);
                break;
        }
    }
}
