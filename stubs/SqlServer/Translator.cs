// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
// Turns one parsed T-SQL fragment into SQLite SQL: the fragment's tokens are copied, and the nodes
// that differ between the two dialects (functions, +, TOP, SELECT @v =, table names, ...) are rewritten.
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

public class Translator : TSqlFragmentVisitor
{
    readonly Engine engine;
    readonly Frame frame;
    readonly Dictionary<int, List<TSqlFragment>> special = new();
    public readonly HashSet<string> Variables = new();
    public SchemaObjectName SkipInto; // the INTO target of SELECT ... INTO, left out of the SQL

    public Translator(Engine engine, Frame frame, TSqlFragment root)
    {
        this.engine = engine;
        this.frame = frame;
        root.Accept(this);
    }

    static bool IsSpecial(TSqlFragment node) => node is BinaryExpression { BinaryExpressionType: BinaryExpressionType.Add }
            or FunctionCall or LeftFunctionCall or RightFunctionCall or CastCall or ConvertCall
            or GlobalVariableExpression or TopRowFilter or SelectSetVariable or SchemaObjectName or NamedTableReference
            or SelectScalarExpression { ColumnName: not null } or InsertSpecification or DeleteSpecification or UpdateSpecification { FromClause: not null }
            or QuerySpecification { TopRowFilter: not null } or BinaryLiteral or ExistsPredicate or UpdateCall;

    public override void Visit(TSqlFragment node)
    {
        if (!IsSpecial(node) || node.FirstTokenIndex < 0) return;
        if (!special.TryGetValue(node.FirstTokenIndex, out var list)) special[node.FirstTokenIndex] = list = new();
        list.Add(node);
    }

    public static string Q(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    public static string Text(TSqlFragment f)
    {
        var sb = new System.Text.StringBuilder();
        for (int i = f.FirstTokenIndex; i <= f.LastTokenIndex; i++) sb.Append(f.ScriptTokenStream[i].Text);
        return sb.ToString();
    }

    readonly HashSet<TSqlFragment> active = new(); // fragments being rewritten, which Raw must not rewrite again

    public string Sql(TSqlFragment f)
    {
        if (f == null) return "";
        if (!IsSpecial(f)) return Raw(f);
        active.Add(f);
        try { return Rewrite(f) ?? Raw(f); }
        finally { active.Remove(f); }
    }

    /// <summary>The fragment's tokens, with special descendants rewritten.</summary>
    public string Raw(TSqlFragment f)
    {
        var tokens = f.ScriptTokenStream;
        var sb = new System.Text.StringBuilder();
        TSqlTokenType previous = TSqlTokenType.None;
        for (int i = f.FirstTokenIndex; i <= f.LastTokenIndex; i++)
        {
            if (special.TryGetValue(i, out var list))
            {
                TSqlFragment inner = null;
                foreach (var n in list)
                    if (!active.Contains(n) && n.LastTokenIndex <= f.LastTokenIndex && (inner == null || n.LastTokenIndex > inner.LastTokenIndex)) inner = n;
                if (inner != null)
                {
                    sb.Append(' ').Append(Sql(inner)).Append(' ');
                    i = inner.LastTokenIndex;
                    previous = TSqlTokenType.Identifier;
                    continue;
                }
            }
            var t = tokens[i];
            switch (t.TokenType)
            {
                case TSqlTokenType.SingleLineComment:
                case TSqlTokenType.MultilineComment:
                case TSqlTokenType.WhiteSpace:
                    sb.Append(' ');
                    continue;
                case TSqlTokenType.Semicolon:
                case TSqlTokenType.Exists: // written by the ExistsPredicate, whose span starts after it
                    continue;
                case TSqlTokenType.Into when SkipInto != null:
                    break;
                case TSqlTokenType.Identifier:
                case TSqlTokenType.QuotedIdentifier:
                    string name = t.TokenType == TSqlTokenType.QuotedIdentifier ? Unquote(t.Text) : t.Text;
                    int next = NextToken(tokens, i);
                    if (name.Equals("dbo", StringComparison.OrdinalIgnoreCase) && next >= 0 && tokens[next].TokenType == TSqlTokenType.Dot) { i = next; break; }
                    // Any collation named after COLLATE becomes SQLite's NOCASE, so the case and
                    // accent rules of the named collation are not kept.
                    if (previous == TSqlTokenType.Collate) sb.Append("NOCASE");
                    else if (t.TokenType == TSqlTokenType.Identifier && next >= 0 && tokens[next].TokenType == TSqlTokenType.LeftParenthesis) sb.Append(name);
                    else sb.Append(Q(name));
                    break;
                case TSqlTokenType.Variable:
                    string v = t.Text.ToLowerInvariant();
                    if (frame.Tables.TryGetValue(v, out var table)) sb.Append(Q(table));
                    else { Variables.Add(v); sb.Append(v); }
                    break;
                case TSqlTokenType.UnicodeStringLiteral:
                    sb.Append(t.Text.Substring(1));
                    break;
                default:
                    sb.Append(t.Text);
                    break;
            }
            previous = t.TokenType;
        }
        return sb.ToString();
    }

    static int NextToken(IList<TSqlParserToken> tokens, int i)
    {
        for (i++; i < tokens.Count; i++)
            if (tokens[i].TokenType is not (TSqlTokenType.WhiteSpace or TSqlTokenType.SingleLineComment or TSqlTokenType.MultilineComment)) return i;
        return -1;
    }

    public static string Unquote(string s) =>
        s.StartsWith("[") ? s.Substring(1, s.Length - 2).Replace("]]", "]") : s.StartsWith("\"") ? s.Substring(1, s.Length - 2).Replace("\"\"", "\"") : s;

    /// <summary>The SQLite name of a table: temp tables, table variables and inserted/deleted map to their session tables.</summary>
    public string TableName(SchemaObjectName n)
    {
        string name = n.BaseIdentifier.Value;
        string schema = n.SchemaIdentifier?.Value.ToLowerInvariant();
        if (schema == "information_schema") return Q("INFORMATION_SCHEMA_" + name.ToUpperInvariant());
        if (schema == "sys") return Q("sys_" + name.ToLowerInvariant());
        if (frame.Tables.TryGetValue(name.ToLowerInvariant(), out var real)) return Q(real);
        return Q(name);
    }

    string Args(IList<ScalarExpression> args, int skip = 0) => string.Join(", ", args.Skip(skip).Select(Sql));

    string Rewrite(TSqlFragment f)
    {
        switch (f)
        {
            case BinaryExpression b:
                return $"tsql_add({Sql(b.FirstExpression)}, {Sql(b.SecondExpression)})";
            case BinaryLiteral bl:
                return "X'" + bl.Value.Substring(2) + "'";
            case GlobalVariableExpression g:
                // Here @@ERROR, @@TRANCOUNT and @@SPID always read 0 and @@VERSION is a fixed
                // text; SQL Server gives the last error number, the open transaction count, the
                // session id and its real version.
                return g.Name.ToUpperInvariant() switch
                {
                    "@@IDENTITY" => Values.Literal(engine.LastIdentity),
                    "@@ROWCOUNT" => engine.RowCount.ToString(),
                    "@@ERROR" or "@@TRANCOUNT" or "@@SPID" => "0",
                    "@@FETCH_STATUS" => engine.FetchStatus.ToString(),
                    "@@VERSION" => "'Microsoft SQL Server (stand-in)'",
                    _ => throw new SqlError("Unknown global variable " + g.Name),
                };
            case LeftFunctionCall l:
                return $"tsql_left({Args(l.Parameters)})";
            case RightFunctionCall r:
                return $"tsql_right({Args(r.Parameters)})";
            case CastCall c:
                return $"tsql_convert('{TypeText(c.DataType)}', {Sql(c.Parameter)}, NULL)";
            case ConvertCall c:
                return $"tsql_convert('{TypeText(c.DataType)}', {Sql(c.Parameter)}, {(c.Style == null ? "NULL" : Sql(c.Style))})";
            case FunctionCall fc:
                return Function(fc);
            case TopRowFilter:
                return "";
            case UpdateCall:
                return "1"; // IF UPDATE(column) in a trigger: taken as true
            case ExistsPredicate e:
                return "EXISTS " + Sql(e.Subquery);
            case QuerySpecification qs:
                // With TOP ... PERCENT no row limit is added, so all rows come back, unlike SQL
                // Server.
                return Raw(qs) + (qs.TopRowFilter.Percent ? "" : " LIMIT (" + Sql(qs.TopRowFilter.Expression) + ")");
            case SelectSetVariable sv:
                return Sql(sv.Expression);
            case SelectScalarExpression se:
                return Sql(se.Expression) + " AS " + Q(se.ColumnName.Value);
            case SchemaObjectName n:
                return n == SkipInto ? "" : TableName(n);
            case NamedTableReference t:
                return TableName(t.SchemaObject) + (t.Alias != null ? " AS " + Q(t.Alias.Value) : "");
            case InsertSpecification ins:
                string columns = ins.Columns.Count == 0 ? "" : " (" + string.Join(", ", ins.Columns.Select(c => Q(c.MultiPartIdentifier.Identifiers.Last().Value))) + ")";
                string source = ins.InsertSource is ValuesInsertSource { IsDefaultValues: true } ? "DEFAULT VALUES" : Sql(ins.InsertSource);
                if (engine.RowLimit > 0 && ins.InsertSource is SelectInsertSource) source = $"SELECT * FROM ({source}) LIMIT {engine.RowLimit}";
                return $"INSERT INTO {Sql(ins.Target)}{columns} {source}";
            case DeleteSpecification del:
                if (del.FromClause == null) return $"DELETE FROM {Sql(del.Target)} {Sql(del.WhereClause)}";
                return $"DELETE FROM {JoinTarget(del.Target, del.FromClause, out string deleted)} WHERE rowid IN (SELECT {deleted}.rowid {Sql(del.FromClause)} {Sql(del.WhereClause)})";
            case UpdateSpecification upd:
                // UPDATE x SET ... FROM <joins naming x> WHERE ...: SQLite's UPDATE ... FROM, with the target joined back by rowid
                string table = JoinTarget(upd.Target, upd.FromClause, out string updated);
                var sets = upd.SetClauses.Cast<AssignmentSetClause>().Select(c => Q(c.Column.MultiPartIdentifier.Identifiers.Last().Value) + " = " + Sql(c.NewValue));
                string where = upd.WhereClause == null ? "" : " AND (" + Sql(upd.WhereClause.SearchCondition) + ")";
                return $"UPDATE {table} AS __target SET {string.Join(", ", sets)} {Sql(upd.FromClause)} WHERE __target.rowid = {updated}.rowid{where}";
        }
        return null;
    }

    /// <summary>A SELECT statement's query with its common table expressions (WITH ...).</summary>
    public string Query(SelectStatement s)
    {
        var ctes = s.WithCtesAndXmlNamespaces?.CommonTableExpressions;
        if (ctes == null || ctes.Count == 0) return Sql(s.QueryExpression);
        return "WITH RECURSIVE " + string.Join(", ", ctes.Select(c => Q(c.ExpressionName.Value)
            + (c.Columns.Count > 0 ? "(" + string.Join(", ", c.Columns.Select(x => Q(x.Value))) + ")" : "")
            + " AS (" + Sql(c.QueryExpression) + ")")) + " " + Sql(s.QueryExpression);
    }

    /// <summary>The table that an INSERT, UPDATE or DELETE changes (the target may be an alias from its FROM clause).</summary>
    public static NamedTableReference Target(TableReference target, FromClause from)
    {
        if (target is not NamedTableReference named || from == null) return target as NamedTableReference;
        string name = named.SchemaObject.BaseIdentifier.Value;
        NamedTableReference Find(TableReference t) => t switch
        {
            NamedTableReference n when (n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value).Equals(name, StringComparison.OrdinalIgnoreCase) => n,
            JoinTableReference j => Find(j.FirstTableReference) ?? Find(j.SecondTableReference),
            JoinParenthesisTableReference p => Find(p.Join),
            _ => null,
        };
        return from.TableReferences.Select(Find).FirstOrDefault(n => n != null) ?? named;
    }

    /// <summary>The SQLite name of the target of UPDATE/DELETE ... FROM, and (out) the name it has in the FROM clause.</summary>
    string JoinTarget(TableReference target, FromClause from, out string reference)
    {
        var found = Target(target, from);
        reference = Q(found.Alias?.Value ?? found.SchemaObject.BaseIdentifier.Value);
        return TableName(found.SchemaObject);
    }

    string Function(FunctionCall fc)
    {
        string name = fc.FunctionName.Value.ToLowerInvariant();
        var p = fc.Parameters;
        if (fc.CallTarget != null) return $"tsql_udf('{name}'{(p.Count > 0 ? ", " : "")}{Args(p)})";
        switch (name)
        {
            case "isnull": return $"ifnull({Args(p)})";
            case "scope_identity":
            // Both give the connection's last identity value and ignore the table named to
            // IDENT_CURRENT; SQL Server limits SCOPE_IDENTITY to the current scope and gives
            // IDENT_CURRENT for the named table in any session.
            case "ident_current": return Values.Literal(engine.LastIdentity);
            case "dateadd":
            case "datediff":
            case "datepart":
            case "datename": return $"tsql_{name}('{Text(p[0]).Trim().ToLowerInvariant()}', {Args(p, 1)})";
            case "year":
            case "month":
            case "day": return $"tsql_datepart('{name}', {Args(p)})";
            case "object_id": return $"(SELECT id FROM __objects WHERE name = tsql_objname({Sql(p[0])}))";
            // OBJECTPROPERTY always gives 1 here, whatever object and property are asked for.
            case "objectproperty": return "1";
            case "error_message": return Values.Literal(engine.LastError);
            // ERROR_NUMBER always gives 50000 here, not the number of the error that was caught.
            case "error_number": return "50000";
            case "db_name": return Values.Literal(engine.Database);
            case "user_name":
            case "suser_sname":
            // These give the login name; SQL Server's USER_NAME gives the database user instead,
            // such as dbo for sa.
            case "suser_name": return Values.Literal(engine.User);
            case "count_big": return "count(" + (p.Count == 0 ? "*" : Args(p)) + ")";
        }
        return null; // copied as written; the SQLite connection has the T-SQL functions it lacks
    }

    public static string TypeText(DataTypeReference t) =>
        string.Concat(Text(t).Where(ch => !char.IsWhiteSpace(ch) && ch != '[' && ch != ']')).ToLowerInvariant();
}
