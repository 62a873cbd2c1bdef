// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
// Value conversions, and the T-SQL functions that SQLite lacks, registered on each SQLite connection.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public class SqlError : Exception
{
    public readonly int Number;
    public SqlError(string message, int number = 50000) : base(message) { Number = number; }
}

/// <summary>Engine values are null, long, double, string (dates as 'yyyy-MM-dd HH:mm:ss.fff') or byte[].</summary>
public static class Values
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
    public static long ToLong(object v) => v switch
    {
        long l => l,
        double d => (long)d,
        string s when long.TryParse(s.Trim(), out var l) => l,
        string s when s.Trim() == "" => 0,
        string s when s.Equals("true", StringComparison.OrdinalIgnoreCase) => 1,
        string s when s.Equals("false", StringComparison.OrdinalIgnoreCase) => 0,
        _ => (long)System.Convert.ToDouble(v, Inv),
    };
    public static double ToDouble(object v) => v is string s ? double.Parse(s.Trim(), Inv) : System.Convert.ToDouble(v, Inv);
    public static string ToText(object v) => v switch
    {
        null => null,
        double d => d.ToString(Inv),
        byte[] b => System.Text.Encoding.UTF8.GetString(b),
        _ => System.Convert.ToString(v, Inv),
    };
    public static DateTime ToDate(object v)
    {
        string s = ToText(v).Trim();
        if (DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyyyMMdd HH:mm:ss" }, Inv, DateTimeStyles.None, out var d)) return d;
        return DateTime.Parse(s, Inv);
    }

    public static string Literal(object v) => v switch
    {
        null => "NULL",
        string s => "'" + s.Replace("'", "''") + "'",
        byte[] b => "X'" + System.Convert.ToHexString(b) + "'",
        _ => ToText(v),
    };

    /// <summary>Converts a value to the T-SQL type named (as CONVERT, CAST and typed variables do).</summary>
    public static object Convert(object v, string sqlType, int style = -1)
    {
        var type = ColType.FromSqlType(sqlType);
        if (v == null || type == null) return v;
        switch (type.Kind)
        {
            case 'i':
            case 'b':
                // A string with a decimal point, such as '1.5', is truncated to 1 here, while SQL
                // Server's CONVERT to int fails with a conversion error for it.
                long l = v is string s && s.Contains('.') ? (long)ToDouble(s) : ToLong(v);
                return type.Kind == 'b' ? (l != 0 ? 1L : 0L) : l;
            case 'f':
            case 'm': return ToDouble(v);
            case 'd': return v is string || v is byte[] ? DateText(ToDate(v)) : DateText(new DateTime(1900, 1, 1).AddDays(ToDouble(v)));
            case 'g': return ToText(v).ToUpperInvariant();
            case 'x': return v is byte[] ? v : System.Text.Encoding.UTF8.GetBytes(ToText(v));
        }
        string text = ToText(v);
        if (style >= 0 && v is string && DateTime.TryParseExact(text, "yyyy-MM-dd HH:mm:ss.fff", Inv, DateTimeStyles.None, out var date))
        {
            string format = style switch
            {
                1 => "MM/dd/yy", 101 => "MM/dd/yyyy", 2 => "yy.MM.dd", 102 => "yyyy.MM.dd", 111 => "yyyy/MM/dd", 11 => "yy/MM/dd",
                112 => "yyyyMMdd", 12 => "yyMMdd", 108 or 8 => "HH:mm:ss", 23 => "yyyy-MM-dd", 20 or 120 => "yyyy-MM-dd HH:mm:ss",
                _ => "yyyy-MM-dd HH:mm:ss.fff",
            };
            text = date.ToString(format, Inv);
        }
        int open = sqlType.IndexOf('(');
        if (open > 0 && int.TryParse(sqlType.Substring(open + 1).TrimEnd(')'), out int size) && text.Length > size) text = text.Substring(0, size);
        return text;
    }

    static string Part(string part) => part switch
    {
        "year" or "yy" or "yyyy" => "year",
        "quarter" or "qq" or "q" => "quarter",
        "month" or "mm" or "m" => "month",
        "dayofyear" or "dy" or "y" => "dayofyear",
        "day" or "dd" or "d" => "day",
        "week" or "wk" or "ww" => "week",
        "weekday" or "dw" => "weekday",
        "hour" or "hh" => "hour",
        "minute" or "mi" or "n" => "minute",
        "second" or "ss" or "s" => "second",
        "millisecond" or "ms" => "millisecond",
        _ => throw new SqlError("Unknown date part " + part),
    };

    static object DateAdd(string part, object n, object d)
    {
        if (n == null || d == null) return null;
        var date = ToDate(d);
        int k = (int)ToLong(n);
        date = Part(part) switch
        {
            "year" => date.AddYears(k), "quarter" => date.AddMonths(3 * k), "month" => date.AddMonths(k),
            "week" => date.AddDays(7 * k), "hour" => date.AddHours(k), "minute" => date.AddMinutes(k),
            "second" => date.AddSeconds(k), "millisecond" => date.AddMilliseconds(k), _ => date.AddDays(k),
        };
        return DateText(date);
    }

    static object DateDiff(string part, object a, object b)
    {
        if (a == null || b == null) return null;
        DateTime x = ToDate(a), y = ToDate(b);
        long Units(long ticks) => (y.Ticks - y.Ticks % ticks - (x.Ticks - x.Ticks % ticks)) / ticks;
        return Part(part) switch
        {
            "year" => y.Year - x.Year,
            "quarter" => (y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3,
            "month" => (y.Year - x.Year) * 12 + y.Month - x.Month,
            "week" => (long)(y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7,
            "hour" => Units(TimeSpan.TicksPerHour),
            "minute" => Units(TimeSpan.TicksPerMinute),
            "second" => Units(TimeSpan.TicksPerSecond),
            "millisecond" => Units(TimeSpan.TicksPerMillisecond),
            _ => (long)(y.Date - x.Date).TotalDays,
        };
    }

    static object DatePart(string part, object d)
    {
        if (d == null) return null;
        var x = ToDate(d);
        return Part(part) switch
        {
            "year" => x.Year, "quarter" => (x.Month - 1) / 3 + 1, "month" => x.Month, "dayofyear" => x.DayOfYear,
            "week" => CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(x, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
            "weekday" => (int)x.DayOfWeek + 1, "hour" => x.Hour, "minute" => x.Minute, "second" => x.Second,
            "millisecond" => x.Millisecond, _ => (long)x.Day,
        };
    }

    public static object Plus(object a, object b)
    {
        if (a == null || b == null) return null;
        // Any string operand makes this a concatenation, so '1' + 1 gives '11' here, unlike SQL
        // Server, which converts the string to the number's type and gives 2.
        if (a is string || b is string) return ToText(a) + ToText(b);
        if (a is long x && b is long y) return x + y;
        return ToDouble(a) + ToDouble(b);
    }

    static object CharIndex(object[] a)
    {
        if (a[0] == null || a[1] == null) return null;
        int start = a.Length > 2 && a[2] != null ? Math.Max(1, (int)ToLong(a[2])) : 1;
        string text = ToText(a[1]);
        if (start > text.Length) return 0L;
        return (long)text.IndexOf(ToText(a[0]), start - 1, StringComparison.OrdinalIgnoreCase) + 1;
    }

    /// <summary>Registers the T-SQL functions on a connection; udf runs a user-defined scalar function.</summary>
    public static void Register(SqliteConnection db, Func<string, object[], object> udf)
    {
        void F(string name, Func<object[], object> f) =>
            db.CreateFunction<object>(name, a => f(a.Select(x => x is DBNull ? null : x).ToArray()) ?? DBNull.Value);
        string S(object v) => ToText(v);

        F("getdate", _ => DateText(DateTime.Now));
        F("getutcdate", _ => DateText(DateTime.UtcNow));
        F("newid", _ => Guid.NewGuid().ToString().ToUpperInvariant());
        F("len", a => a[0] == null ? null : (long)S(a[0]).TrimEnd().Length);
        F("datalength", a => a[0] == null ? null : a[0] is byte[] b ? b.Length : a[0] is string s ? 2L * s.Length : 8L);
        F("charindex", CharIndex);
        F("tsql_left", a => a[0] == null ? null : S(a[0]).Substring(0, Math.Min(S(a[0]).Length, (int)ToLong(a[1]))));
        F("tsql_right", a => a[0] == null ? null : S(a[0]).Substring(Math.Max(0, S(a[0]).Length - (int)ToLong(a[1]))));
        // For a negative count, REPLICATE here and SPACE on the next line give an empty string,
        // while SQL Server returns NULL for both.
        F("replicate", a => a[0] == null ? null : string.Concat(Enumerable.Repeat(S(a[0]), Math.Max(0, (int)ToLong(a[1])))));
        F("space", a => new string(' ', Math.Max(0, (int)ToLong(a[0]))));
        F("reverse", a => a[0] == null ? null : new string(S(a[0]).Reverse().ToArray()));
        F("stuff", a => a[0] == null ? null : S(a[0]).Remove((int)ToLong(a[1]) - 1, Math.Min((int)ToLong(a[2]), S(a[0]).Length - (int)ToLong(a[1]) + 1)).Insert((int)ToLong(a[1]) - 1, S(a[3]) ?? ""));
        F("isnumeric", a => double.TryParse(S(a[0]), NumberStyles.Any, Inv, out _) ? 1L : 0L);
        F("floor", a => a[0] == null ? null : a[0] is long ? a[0] : Math.Floor(ToDouble(a[0])));
        F("ceiling", a => a[0] == null ? null : a[0] is long ? a[0] : Math.Ceiling(ToDouble(a[0])));
        // This always gives a double, so POWER(2, 3) yields 8.0, unlike SQL Server, where POWER of
        // an int returns an int.
        F("power", a => a[0] == null ? null : Math.Pow(ToDouble(a[0]), ToDouble(a[1])));
        F("ascii", a => a[0] == null || S(a[0]).Length == 0 ? null : (long)S(a[0])[0]);
        F("nchar", a => a[0] == null ? null : ((char)ToLong(a[0])).ToString());
        F("tsql_add", a => Plus(a[0], a[1]));
        F("tsql_convert", a => Convert(a[1], S(a[0]), a[2] == null ? -1 : (int)ToLong(a[2])));
        F("tsql_dateadd", a => DateAdd(S(a[0]), a[1], a[2]));
        F("tsql_datediff", a => DateDiff(S(a[0]), a[1], a[2]));
        F("tsql_datepart", a => DatePart(S(a[0]), a[1]));
        F("tsql_datename", a => Part(S(a[0])) == "month" ? ToDate(a[1]).ToString("MMMM", Inv) : Part(S(a[0])) == "weekday" ? ToDate(a[1]).DayOfWeek.ToString() : ToText(DatePart(S(a[0]), a[1])));
        F("tsql_objname", a => a[0] == null ? null : S(a[0]).Split('.').Last().Trim('[', ']', '"'));
        F("tsql_udf", a => udf(S(a[0]), a.Skip(1).ToArray()));
    }
}
