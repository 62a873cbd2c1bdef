// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
// Runs T-SQL batches and procedure calls: control flow, variables, procedures, functions and triggers
// are interpreted here; each query or data change is translated to SQLite SQL and run on the catalog's file.
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

public class Var { public string Type; public object Value; }

public class Arg { public string Name; public object Value; public bool Output; public bool IsDefault; public ColType Type; public string Param; }

/// <summary>The scope of a batch, procedure, function or trigger.</summary>
public class Frame
{
    public readonly Dictionary<string, Var> Vars = new();
    public readonly Dictionary<string, string> Tables = new(); // table variables and inserted/deleted -> session tables
    public readonly List<string> Drops = new();
    public int Depth;
    public object Return;
}

enum Flow { Next, Break, Continue, Return }

class ColumnDef { public string Name, Type, Default; public bool NotNull, Identity, Key; }

public class Engine : IDisposable
{
    static readonly ConcurrentDictionary<string, TSqlStatement> Parsed = new();
    static readonly bool Trace = Environment.GetEnvironmentVariable("SQLSTANDIN_TRACE") == "1";
    static readonly Regex DateValue = new(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");
    readonly SqliteConnection db;
    public readonly string Database, User;
    public object LastIdentity;
    public long RowCount;
    public int RowLimit; // SET ROWCOUNT
    bool noCount;        // SET NOCOUNT
    public long FetchStatus = -1; // @@FETCH_STATUS
    public string LastError;      // ERROR_MESSAGE() in a CATCH block
    readonly Dictionary<string, (SelectStatement Select, List<object[]> Rows, int Next)> cursors = new(StringComparer.OrdinalIgnoreCase);
    TdsWriter w = new();
    int counter;

    public Engine(string database, string user)
    {
        Database = database;
        User = user;
        string file = Path.Combine(Program.DataFolder, string.Concat(database.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '_')) + ".db");
        db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, DefaultTimeout = 60 }.ToString());
        db.Open();
        Values.Register(db, CallFunction);
        Exec("PRAGMA journal_mode=WAL");
        // The catalog views are built over __objects, and in this stub sys_foreign_keys and
        // sys_indexes always come back empty, unlike SQL Server, which lists the foreign keys and
        // indexes that were declared.
        Exec(@"CREATE TABLE IF NOT EXISTS __objects (id INTEGER PRIMARY KEY AUTOINCREMENT, name nvarchar(128) COLLATE NOCASE,
                 type char(2) COLLATE NOCASE, parent nvarchar(128) COLLATE NOCASE, crdate datetime, disabled int, body ntext);
               CREATE VIEW IF NOT EXISTS sysobjects AS SELECT name, id, type AS xtype, type, crdate, 0 AS uid FROM __objects;
               CREATE VIEW IF NOT EXISTS sys_objects AS SELECT name, id AS object_id, type, crdate AS create_date, 1 AS schema_id, 0 AS parent_object_id FROM __objects;
               CREATE VIEW IF NOT EXISTS sys_tables AS SELECT * FROM sys_objects WHERE type = 'U';
               CREATE VIEW IF NOT EXISTS sys_views AS SELECT * FROM sys_objects WHERE type = 'V';
               CREATE VIEW IF NOT EXISTS sys_procedures AS SELECT * FROM sys_objects WHERE type = 'P';
               CREATE VIEW IF NOT EXISTS sys_triggers AS SELECT * FROM sys_objects WHERE type = 'TR';
               CREATE VIEW IF NOT EXISTS sys_foreign_keys AS SELECT * FROM sys_objects WHERE 0;
               CREATE VIEW IF NOT EXISTS sys_indexes AS SELECT * FROM sys_objects WHERE 0;
               CREATE VIEW IF NOT EXISTS INFORMATION_SCHEMA_TABLES AS SELECT name AS TABLE_NAME, 'dbo' AS TABLE_SCHEMA,
                 CASE type WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM __objects WHERE type IN ('U', 'V');
               CREATE VIEW IF NOT EXISTS INFORMATION_SCHEMA_ROUTINES AS SELECT name AS ROUTINE_NAME, name AS SPECIFIC_NAME, 'dbo' AS ROUTINE_SCHEMA,
                 CASE type WHEN 'P' THEN 'PROCEDURE' ELSE 'FUNCTION' END AS ROUTINE_TYPE FROM __objects WHERE type IN ('P', 'FN');
               CREATE VIEW IF NOT EXISTS INFORMATION_SCHEMA_COLUMNS AS SELECT o.name AS TABLE_NAME, 'dbo' AS TABLE_SCHEMA, c.name COLLATE NOCASE AS COLUMN_NAME,
                 c.cid + 1 AS ORDINAL_POSITION, rtrim(substr(c.type, 1, instr(c.type || '(', '(') - 1)) AS DATA_TYPE,
                 CASE WHEN c.type LIKE '%char(%' THEN CAST(substr(c.type, instr(c.type, '(') + 1) AS int) WHEN c.type LIKE '%char' THEN -1
                   WHEN c.type = 'ntext' THEN 1073741823 WHEN c.type = 'text' THEN 2147483647 END AS CHARACTER_MAXIMUM_LENGTH
                 FROM __objects o, pragma_table_info(o.name) c WHERE o.type IN ('U', 'V');
               CREATE TABLE IF NOT EXISTS INFORMATION_SCHEMA_PARAMETERS (SPECIFIC_CATALOG nvarchar(128), SPECIFIC_SCHEMA nvarchar(128),
                 SPECIFIC_NAME nvarchar(128) COLLATE NOCASE, ORDINAL_POSITION int, PARAMETER_MODE nvarchar(10), IS_RESULT nvarchar(10),
                 AS_LOCATOR nvarchar(10), PARAMETER_NAME nvarchar(128) COLLATE NOCASE, DATA_TYPE nvarchar(128), CHARACTER_MAXIMUM_LENGTH int,
                 CHARACTER_OCTET_LENGTH int, NUMERIC_PRECISION tinyint, NUMERIC_SCALE int, DATETIME_PRECISION smallint)");
    }

    public void Dispose() => db.Dispose();

    // ---- requests ----

    public void RunBatch(string text, TdsWriter writer)
    {
        w = writer;
        // One frame serves every GO-separated batch in the text, so a variable declared in one
        // batch is still visible in the next, unlike SQL Server, where a variable ends with its
        // batch.
        var frame = new Frame();
        try
        {
            // Any error here stops every remaining statement and batch, while SQL Server goes on
            // after many statement-level errors, such as a constraint violation.
            foreach (var batch in Parse(text).Batches)
                foreach (var st in batch.Statements)
                    if (Run(st, frame) == Flow.Return) break;
        }
        catch (Exception e) { Fail(e); }
        finally { Cleanup(frame); }
        w.Done(0xFD, 0, 0);
    }

    public void RunRpc(TdsReader r, TdsWriter writer)
    {
        w = writer;
        try
        {
            int length = r.UShort();
            string name = length == 0xFFFF ? "sp_" + r.UShort() : r.Chars(length);
            r.UShort(); // option flags
            var args = new List<Arg>();
            while (!r.AtEnd)
            {
                string param = r.Chars(r.Byte());
                byte status = r.Byte();
                object value = r.Value(out var type);
                args.Add(new Arg { Name = param == "" ? null : param, Value = value, Output = (status & 1) != 0, Type = type });
            }
            int result = CallProc(name, args, 0);
            w.Byte(0x79); w.Int(result);
            for (int i = 0; i < args.Count; i++)
                if (args[i].Output) w.ReturnValue(i, args[i].Name, args[i].Type, args[i].Value);
            w.Done(0xFE, 0, 0);
        }
        catch (Exception e)
        {
            Fail(e);
            w.Done(0xFE, 2, 0);
        }
    }

    void Fail(Exception e)
    {
        Console.WriteLine(e is SqlError or SqliteException ? "error: " + e.Message : e.ToString());
        w.Error(e is SqlError s ? s.Number : 50000, 16, e.Message);
    }

    static TSqlScript Parse(string text)
    {
        var script = new TSql160Parser(true).Parse(new StringReader(text), out var errors);
        if (errors.Count > 0) throw new SqlError($"Incorrect syntax near line {errors[0].Line}: {errors[0].Message}", 102);
        return (TSqlScript)script;
    }

    // ---- statements ----

    Flow RunList(StatementList list, Frame f)
    {
        if (list != null)
            foreach (var st in list.Statements)
            {
                var flow = Run(st, f);
                if (flow != Flow.Next) return flow;
            }
        return Flow.Next;
    }

    Flow Run(TSqlStatement st, Frame f)
    {
        switch (st)
        {
            case BeginEndBlockStatement b: return RunList(b.StatementList, f);
            case IfStatement i:
                return EvalBool(i.Predicate, f) ? Run(i.ThenStatement, f) : i.ElseStatement != null ? Run(i.ElseStatement, f) : Flow.Next;
            case WhileStatement loop:
                while (EvalBool(loop.Predicate, f))
                {
                    var flow = Run(loop.Statement, f);
                    if (flow == Flow.Break) break;
                    if (flow == Flow.Return) return flow;
                }
                return Flow.Next;
            case BreakStatement: return Flow.Break;
            case ContinueStatement: return Flow.Continue;
            case ReturnStatement r:
                f.Return = r.Expression == null ? null : Eval(r.Expression, f);
                return Flow.Return;
            case TryCatchStatement tc:
                try { return RunList(tc.TryStatements, f); }
                catch (Exception e) when (e is not IOException)
                {
                    LastError = e.Message;
                    return RunList(tc.CatchStatements, f);
                }
            case DeclareVariableStatement d:
                foreach (var v in d.Declarations)
                {
                    string type = Translator.TypeText(v.DataType);
                    f.Vars[v.VariableName.Value.ToLowerInvariant()] = new Var { Type = type, Value = v.Value == null ? null : Values.Convert(Eval(v.Value, f), type) };
                }
                break;
            case DeclareTableVariableStatement dt:
                string tableVar = "@table" + (++counter);
                Exec(BuildCreate("TEMP ", tableVar, Columns(dt.Body.Definition, f)));
                f.Tables[dt.Body.VariableName.Value.ToLowerInvariant()] = tableVar;
                f.Drops.Add(tableVar);
                break;
            case SetVariableStatement s:
                Assign(f, s.Variable.Name, s.AssignmentKind, Eval(s.Expression, f));
                RowCount = 1;
                break;
            case SelectStatement s: Select(s, f); break;
            case InsertStatement or UpdateStatement or DeleteStatement: Change((DataModificationStatement)st, f); break;
            case ExecuteStatement e: Execute(e.ExecuteSpecification, f); break;
            case RaiseErrorStatement re:
                string message = Values.ToText(Eval(re.FirstParameter, f)) ?? "";
                // Each format specifier, flags and width included, is replaced by the plain text
                // of the next argument, so widths are dropped. A numeric first argument is used as
                // the message text, where SQL Server looks it up as a message number.
                foreach (var p in re.OptionalParameters) message = new Regex("%[-+ 0#]*[0-9]*[sdiuxX]").Replace(message, Values.ToText(Eval(p, f)) ?? "(null)", 1);
                int severity = (int)Values.ToLong(Eval(re.SecondParameter, f));
                // Above severity 10 this only sends an error and execution goes on. Unlike SQL
                // Server, it does not pass control to CATCH inside a TRY block. Severity 10 or
                // lower sends nothing here, where SQL Server sends an informational message.
                if (severity > 10) w.Error(50000, severity, message);
                break;
            case CreateTableStatement c: CreateTable(c, f); break;
            case AlterTableAddTableElementStatement a: AlterTableAdd(a, f); break;
            case AlterTableTriggerModificationStatement a:
                Exec("UPDATE __objects SET disabled = @d WHERE type = 'TR' AND parent = @p" + (a.All ? "" : " AND name IN (SELECT value FROM json_each(@names))"),
                    "@d", a.TriggerEnforcement == TriggerEnforcement.Disable ? 1 : 0, "@p", a.SchemaObjectName.BaseIdentifier.Value,
                    "@names", "[" + string.Join(",", a.TriggerNames.Select(n => "\"" + n.Value + "\"")) + "]");
                break;
            case ViewStatementBody v:
                string view = v.SchemaObjectName.BaseIdentifier.Value;
                Drop(view, true);
                string columns = v.Columns.Count == 0 ? "" : "(" + string.Join(", ", v.Columns.Select(c => Translator.Q(c.Value))) + ")";
                Exec($"CREATE VIEW {Translator.Q(view)}{columns} AS {new Translator(this, f, v.SelectStatement).Query(v.SelectStatement)}");
                SaveObject(view, "V", null, Translator.Text(v));
                break;
            case ProcedureStatementBody p: SaveProcedure(p); break;
            case FunctionStatementBody fn:
                if (fn.ReturnType is not ScalarFunctionReturnType) throw new SqlError("The stand-in supports scalar functions only.");
                SaveObject(fn.Name.BaseIdentifier.Value, "FN", null, Translator.Text(fn));
                break;
            case TriggerStatementBody tr:
                SaveObject(tr.Name.BaseIdentifier.Value, "TR", tr.TriggerObject.Name.BaseIdentifier.Value, Translator.Text(tr));
                break;
            case DropObjectsStatement drop:
                foreach (var o in drop.Objects) Drop(o.BaseIdentifier.Value, drop.IsIfExists);
                break;
            case TruncateTableStatement t:
                // TRUNCATE TABLE runs as a DELETE, so an identity counter carries on from its last
                // value, unlike SQL Server, which resets it to the seed.
                Exec("DELETE FROM " + new Translator(this, f, t.TableName).Sql(t.TableName));
                break;
            case DeclareCursorStatement dc:
                cursors[dc.Name.Value] = (dc.CursorDefinition.Select, null, 0);
                break;
            case OpenCursorStatement oc:
                var select = cursors[oc.Cursor.Name.Value].Select;
                var ct = new Translator(this, f, select);
                cursors[oc.Cursor.Name.Value] = (select, Query(ct.Query(select), Bind(ct, f)).Rows, 0);
                break;
            case FetchCursorStatement fc:
                var cursor = cursors[fc.Cursor.Name.Value];
                // The fetch orientation is ignored, so PRIOR, FIRST, LAST and ABSOLUTE all act as
                // NEXT here. Rows are read once at OPEN, and CLOSE does nothing, so a closed
                // cursor can still be fetched.
                FetchStatus = cursor.Next < cursor.Rows.Count ? 0 : -1;
                if (FetchStatus == 0)
                {
                    for (int i = 0; i < fc.IntoVariables.Count; i++) Assign(f, fc.IntoVariables[i].Name, AssignmentKind.Equals, cursor.Rows[cursor.Next][i]);
                    cursors[fc.Cursor.Name.Value] = (cursor.Select, cursor.Rows, cursor.Next + 1);
                }
                break;
            case DeallocateCursorStatement dc:
                cursors.Remove(dc.Cursor.Name.Value);
                break;
            case SetRowCountStatement rc:
                // SET ROWCOUNT only trims SELECT results after the query has run. Unlike SQL
                // Server, it limits no INSERT, UPDATE, DELETE or SELECT INTO.
                RowLimit = (int)Values.ToLong(Eval(rc.NumberRows, f));
                break;
            case PredicateSetStatement ps when ps.Options.HasFlag(SetOptions.NoCount):
                noCount = ps.IsOn;
                break;
            // These are accepted and ignored, unlike SQL Server. PRINT sends no message, and
            // BEGIN, COMMIT and ROLLBACK keep or undo nothing. CREATE INDEX builds no index or
            // uniqueness check, and USE stays on this engine's database. GRANT, DENY and SET
            // IDENTITY_INSERT have no effect.
            case PrintStatement or TransactionStatement or SetIdentityInsertStatement or PredicateSetStatement
                or CreateIndexStatement or DropIndexStatement or UseStatement or AlterTableConstraintModificationStatement or SetCommandStatement
                or CloseCursorStatement or GrantStatement or DenyStatement or RevokeStatement or SetTransactionIsolationLevelStatement
                or CreateStatisticsStatement or DbccStatement:
                break;
            default:
                throw new SqlError("The SQL Server stand-in does not support " + st.GetType().Name);
        }
        return Flow.Next;
    }

    void Assign(Frame f, string name, AssignmentKind kind, object value)
    {
        if (!f.Vars.TryGetValue(name.ToLowerInvariant(), out var v)) throw new SqlError($"Must declare the scalar variable \"{name}\".", 137);
        if (kind == AssignmentKind.AddEquals) value = Values.Plus(v.Value, value);
        v.Value = Values.Convert(value, v.Type);
    }

    object Eval(ScalarExpression e, Frame f)
    {
        var t = new Translator(this, f, e);
        var (_, rows) = Query("SELECT " + t.Sql(e), Bind(t, f));
        return rows.Count > 0 ? rows[0][0] : null;
    }

    bool EvalBool(BooleanExpression e, Frame f)
    {
        var t = new Translator(this, f, e);
        var (_, rows) = Query($"SELECT CASE WHEN {t.Sql(e)} THEN 1 ELSE 0 END", Bind(t, f));
        return (long)rows[0][0] == 1;
    }

    void Select(SelectStatement s, Frame f)
    {
        var t = new Translator(this, f, s);
        if (s.Into != null)
        {
            t.SkipInto = s.Into;
            string name = s.Into.BaseIdentifier.Value;
            bool temp = name.StartsWith('#');
            Exec($"CREATE {(temp ? "TEMP " : "")}TABLE {Translator.Q(name)} AS {t.Query(s)}", Bind(t, f));
            RowCount = (long)Query($"SELECT count(*) FROM {Translator.Q(name)}").Rows[0][0];
            if (!temp) SaveObject(name, "U", null, "");
            else if (f.Depth > 0) f.Drops.Add(name);
            return;
        }
        var (cols, rows) = Query(t.Query(s), Bind(t, f));
        if (s.QueryExpression is QuerySpecification spec && spec.SelectElements.Count == cols.Count)
            for (int i = 0; i < cols.Count; i++)
            {
                // a variable or CAST/CONVERT column takes its T-SQL type
                var e = (spec.SelectElements[i] as SelectScalarExpression)?.Expression;
                string hint = e switch
                {
                    VariableReference v when f.Vars.TryGetValue(v.Name.ToLowerInvariant(), out var x) => x.Type,
                    CastCall c => Translator.TypeText(c.DataType),
                    ConvertCall c => Translator.TypeText(c.DataType),
                    _ => null,
                };
                if (hint != null) cols[i] = (cols[i].Name, ColumnType(hint, rows.Select(r => r[i]).Where(v => v != null).ToList()));
            }
        if (RowLimit > 0 && rows.Count > RowLimit) rows.RemoveRange(RowLimit, rows.Count - RowLimit);
        RowCount = rows.Count;
        if (s.QueryExpression is QuerySpecification qs && qs.SelectElements.All(e => e is SelectSetVariable))
        {
            var targets = qs.SelectElements.Cast<SelectSetVariable>().ToList();
            foreach (var row in rows)
                for (int i = 0; i < targets.Count; i++) Assign(f, targets[i].Variable.Name, targets[i].AssignmentKind, row[i]);
            return;
        }
        w.ResultSet(cols, rows, f.Depth > 0);
    }

    /// <summary>INSERT, UPDATE or DELETE; runs the table's triggers with inserted/deleted tables when it has any.</summary>
    void Change(DataModificationStatement st, Frame f)
    {
        DataModificationSpecification spec = st switch
        {
            InsertStatement i => i.InsertSpecification,
            UpdateStatement u => u.UpdateSpecification,
            _ => ((DeleteStatement)st).DeleteSpecification,
        };
        var t = new Translator(this, f, st);
        string sql = t.Sql(spec).Trim();
        var from = spec switch { UpdateSpecification u => u.FromClause, DeleteSpecification d => d.FromClause, _ => null };
        string table = Translator.Target(spec.Target, from)?.SchemaObject.BaseIdentifier.Value;
        string action = st is InsertStatement ? "Insert" : st is UpdateStatement ? "Update" : "Delete";
        var triggers = table == null || table.StartsWith('#') ? new() : Triggers(table, action);
        if (triggers.Count == 0)
        {
            RowCount = Exec(sql, Bind(t, f));
            // last_insert_rowid() is read after every insert that adds rows, so an insert into a
            // table without an identity column still sets LastIdentity to the new rowid, whereas
            // SQL Server records no identity value for such an insert.
            if (st is InsertStatement && RowCount > 0) LastIdentity = Query("SELECT last_insert_rowid()").Rows[0][0];
        }
        else
        {
            int n = ++counter;
            string qt = Translator.Q(table), inserted = "inserted" + n, deleted = "deleted" + n, old = "old" + n;
            if (action == "Update") Exec($"CREATE TEMP TABLE {old} AS SELECT rowid AS __rid, * FROM {qt}");
            var (cols, rows) = Query(sql + " RETURNING rowid, *", Bind(t, f));
            Exec($"CREATE TEMP TABLE {inserted} AS SELECT * FROM {qt} WHERE 0; CREATE TEMP TABLE {deleted} AS SELECT * FROM {qt} WHERE 0");
            string names = string.Join(", ", cols.Skip(1).Select(c => Translator.Q(c.Name)));
            string marks = string.Join(", ", cols.Skip(1).Select((c, i) => "@p" + i));
            foreach (var row in rows)
                Exec($"INSERT INTO {(action == "Delete" ? deleted : inserted)} ({names}) VALUES ({marks})", row.Skip(1).SelectMany((v, i) => new[] { "@p" + i, v }).ToArray());
            if (action == "Update")
                Exec($"INSERT INTO {deleted} ({names}) SELECT {names} FROM {old} WHERE __rid IN ({string.Join(",", rows.Select(r => r[0]))})");
            RowCount = rows.Count;
            if (action == "Insert" && rows.Count > 0) LastIdentity = rows[^1][0];
            var (identity, count) = (LastIdentity, RowCount);
            foreach (var trigger in triggers)
            {
                var tf = new Frame { Depth = f.Depth + 1 };
                tf.Tables["inserted"] = inserted;
                tf.Tables["deleted"] = deleted;
                bool nocount = noCount;
                try { RunList(trigger.StatementList, tf); } finally { Cleanup(tf); noCount = nocount; }
            }
            Exec($"DROP TABLE {inserted}; DROP TABLE {deleted}; DROP TABLE IF EXISTS {old}");
            (LastIdentity, RowCount) = (identity, count);
        }
        w.Done(f.Depth > 0 ? 0xFF : 0xFD, noCount ? 1 : 0x11, RowCount, 0xC5);
    }

    List<TriggerStatementBody> Triggers(string table, string action) =>
        Query("SELECT body FROM __objects WHERE type = 'TR' AND parent = @p AND disabled = 0", "@p", table).Rows
            .Select(r => (TriggerStatementBody)ParseObject((string)r[0]))
            .Where(t => t.TriggerType != TriggerType.InsteadOf && t.TriggerActions.Any(a => a.TriggerActionType.ToString() == action))
            .ToList();

    void Execute(ExecuteSpecification spec, Frame f)
    {
        if (spec.ExecutableEntity is ExecutableStringList list)
        {
            string sql = string.Concat(list.Strings.Select(s => Values.ToText(Eval(s, f))));
            // The dynamic SQL frame keeps the caller's depth rather than one more. A #table
            // created inside EXEC('...') at batch level is therefore not listed for dropping and
            // outlives the EXEC, unlike SQL Server, which drops it when the EXEC ends.
            var inner = new Frame { Depth = f.Depth };
            try
            {
                foreach (var batch in Parse(sql).Batches)
                    foreach (var st in batch.Statements)
                        if (Run(st, inner) == Flow.Return) return;
            }
            finally { Cleanup(inner); }
            return;
        }
        var proc = (ExecutableProcedureReference)spec.ExecutableEntity;
        var parameters = proc.Parameters;
        var args = parameters.Select(p => new Arg
        {
            Name = p.Variable?.Name,
            IsDefault = p.ParameterValue is DefaultLiteral,
            Value = p.ParameterValue is DefaultLiteral ? null : Eval(p.ParameterValue, f),
            Output = p.IsOutput,
        }).ToList();
        int result = CallProc(proc.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value, args, f.Depth);
        for (int i = 0; i < args.Count; i++)
            if (parameters[i].IsOutput && parameters[i].ParameterValue is VariableReference v) Assign(f, v.Name, AssignmentKind.Equals, args[i].Value);
        if (spec.Variable != null) Assign(f, spec.Variable.Name, AssignmentKind.Equals, (long)result);
    }

    // ---- procedures, functions and stored objects ----

    int CallProc(string name, List<Arg> args, int depth)
    {
        name = name.Split('.').Last().Trim('[', ']');
        // sp_addextendedproperty stores nothing, and sp_helprolemember ignores its arguments and
        // always reports one db_owner row for the session user, with a one-byte SID, unlike SQL
        // Server.
        if (name.Equals("sp_addextendedproperty", StringComparison.OrdinalIgnoreCase)) return 0;
        if (name.Equals("sp_helprolemember", StringComparison.OrdinalIgnoreCase))
        {
            var cols = new List<(string, ColType)> { ("DbRole", new ColType('s')), ("MemberName", new ColType('s')), ("MemberSID", new ColType('x')) };
            w.ResultSet(cols, new List<object[]> { new object[] { "db_owner", User, new byte[] { 1 } } }, true);
            return 0;
        }
        if (name == "sp_10" || name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            // sp_executesql, as SqlClient sends a text command with parameters: the statement, the parameters' declarations, their values.
            var x = new Frame { Depth = depth + 1 };
            try
            {
                if (args.Count > 1)
                    foreach (var d in ((DeclareVariableStatement)Parse("DECLARE " + args[1].Value).Batches[0].Statements[0]).Declarations)
                    {
                        string n = d.VariableName.Value.ToLowerInvariant(), type = Translator.TypeText(d.DataType);
                        x.Vars[n] = new Var { Type = type, Value = Values.Convert(args.FirstOrDefault(a => n.Equals(a.Name, StringComparison.OrdinalIgnoreCase))?.Value, type) };
                    }
                foreach (var batch in Parse((string)args[0].Value).Batches)
                    foreach (var st in batch.Statements)
                        if (Run(st, x) == Flow.Return) return 0;
            }
            finally { Cleanup(x); }
            return 0;
        }
        if (LoadObject(name, "P") is not ProcedureStatementBody proc) throw new SqlError($"Could not find stored procedure '{name}'.", 2812);
        var f = new Frame { Depth = depth + 1 };
        var (rowLimit, nocount) = (RowLimit, noCount);
        try
        {
            Bind(proc.Parameters, args, f);
            RunList(proc.StatementList, f);
        }
        finally { Cleanup(f); (RowLimit, noCount) = (rowLimit, nocount); }
        foreach (var a in args)
            if (a.Output && a.Param != null) a.Value = f.Vars[a.Param].Value;
        return f.Return == null ? 0 : (int)Values.ToLong(f.Return);
    }

    object CallFunction(string name, object[] values)
    {
        if (LoadObject(name, "FN") is not FunctionStatementBody fn) throw new SqlError($"Cannot find the function dbo.{name}.", 4121);
        var f = new Frame { Depth = 1 };
        var (identity, count) = (LastIdentity, RowCount);
        try
        {
            Bind(fn.Parameters, values.Select(v => new Arg { Value = v }).ToList(), f);
            RunList(fn.StatementList, f);
        }
        finally { Cleanup(f); (LastIdentity, RowCount) = (identity, count); }
        return Values.Convert(f.Return, Translator.TypeText(((ScalarFunctionReturnType)fn.ReturnType).DataType));
    }

    void Bind(IList<ProcedureParameter> parameters, List<Arg> args, Frame f)
    {
        for (int i = 0; i < parameters.Count; i++)
        {
            var p = parameters[i];
            string name = p.VariableName.Value.ToLowerInvariant(), type = Translator.TypeText(p.DataType);
            var a = args.FirstOrDefault(x => x.Name != null && x.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? (i < args.Count && args[i].Name == null ? args[i] : null);
            object value;
            if (a != null && !a.IsDefault) { value = a.Value; a.Param = name; }
            else
            {
                if (p.Value == null && a == null && f.Depth > 0 && p.Modifier != ParameterModifier.Output)
                    throw new SqlError($"Procedure or function expects parameter '{p.VariableName.Value}', which was not supplied.", 201);
                value = p.Value == null ? null : Eval(p.Value, f);
                if (a != null) a.Param = name;
            }
            f.Vars[name] = new Var { Type = type, Value = Values.Convert(value, type) };
        }
    }

    TSqlStatement LoadObject(string name, string type)
    {
        var rows = Query("SELECT body FROM __objects WHERE name = @n AND type = @t", "@n", name, "@t", type).Rows;
        return rows.Count == 0 ? null : ParseObject((string)rows[0][0]);
    }

    static TSqlStatement ParseObject(string body) => Parsed.GetOrAdd(body, b => Parse(b).Batches[0].Statements[0]);

    void SaveObject(string name, string type, string parent, string body)
    {
        // Any object of the same name is deleted first, so CREATE PROCEDURE, FUNCTION or TRIGGER
        // over an existing name silently replaces it, where SQL Server raises an error that the
        // object already exists.
        Exec("DELETE FROM __objects WHERE name = @n", "@n", name);
        Exec("INSERT INTO __objects (name, type, parent, crdate, disabled, body) VALUES (@n, @t, @p, @d, 0, @b)",
            "@n", name, "@t", type, "@p", parent, "@d", Values.DateText(DateTime.Now), "@b", body);
    }

    void SaveProcedure(ProcedureStatementBody p)
    {
        string name = p.ProcedureReference.Name.BaseIdentifier.Value;
        SaveObject(name, "P", null, Translator.Text(p));
        Exec("DELETE FROM INFORMATION_SCHEMA_PARAMETERS WHERE SPECIFIC_NAME = @n", "@n", name);
        for (int i = 0; i < p.Parameters.Count; i++)
        {
            var par = p.Parameters[i];
            string type = Translator.TypeText(par.DataType);
            int open = type.IndexOf('(');
            string baseType = open < 0 ? type : type.Substring(0, open);
            string[] size = open < 0 ? Array.Empty<string>() : type.Substring(open + 1).TrimEnd(')').Split(',');
            object length = null, precision = null, scale = null;
            switch (baseType)
            {
                case "char": case "varchar": case "nchar": case "nvarchar": case "binary": case "varbinary":
                    length = size.Length == 0 ? 1 : size[0] == "max" ? -1 : int.Parse(size[0]); break;
                case "sysname": baseType = "nvarchar"; length = 128; break;
                case "text": case "image": length = int.MaxValue; break;
                case "ntext": length = 1073741823; break;
                case "tinyint": precision = 3; scale = 0; break;
                case "smallint": precision = 5; scale = 0; break;
                case "int": precision = 10; scale = 0; break;
                case "bigint": precision = 19; scale = 0; break;
                case "decimal": case "numeric":
                    precision = size.Length > 0 ? int.Parse(size[0]) : 18; scale = size.Length > 1 ? int.Parse(size[1]) : 0; break;
                case "money": precision = 19; scale = 4; break;
                case "smallmoney": precision = 10; scale = 4; break;
                case "float": precision = 53; break;
                case "real": precision = 24; break;
            }
            object octets = length is int l && l > 0 && baseType.StartsWith('n') ? l * 2 : length;
            // Any type whose name contains "date" gets DATETIME_PRECISION 3 here, whereas SQL
            // Server reports 0 for date and smalldatetime.
            Exec(@"INSERT INTO INFORMATION_SCHEMA_PARAMETERS VALUES (@cat, 'dbo', @name, @pos, @mode, 'NO', 'NO', @param, @type, @len, @oct, @prec, @scale, @dtp)",
                "@cat", Database, "@name", name, "@pos", i + 1, "@mode", par.Modifier == ParameterModifier.Output ? "INOUT" : "IN",
                "@param", par.VariableName.Value, "@type", baseType, "@len", length, "@oct", octets, "@prec", precision, "@scale", scale,
                "@dtp", baseType.Contains("date") ? 3 : null);
        }
    }

    void Drop(string name, bool ifExists)
    {
        // Dropping a missing #table gives no error here even without IF EXISTS, unlike SQL Server,
        // which raises error 3701.
        if (name.StartsWith('#')) { Exec($"DROP TABLE IF EXISTS temp.{Translator.Q(name)}"); return; }
        // The object is found by name alone, so DROP PROCEDURE, DROP VIEW or DROP TABLE removes
        // whatever object has that name, where SQL Server refuses when the kind does not match.
        var rows = Query("SELECT type FROM __objects WHERE name = @n", "@n", name).Rows;
        if (rows.Count == 0)
        {
            if (!ifExists) throw new SqlError($"Cannot drop the object '{name}', because it does not exist or you do not have permission.", 3701);
            return;
        }
        string type = ((string)rows[0][0]).ToUpperInvariant();
        if (type == "U") Exec($"DROP TABLE IF EXISTS {Translator.Q(name)}; DELETE FROM __objects WHERE type = 'TR' AND parent = @n", "@n", name);
        if (type == "V") Exec($"DROP VIEW IF EXISTS {Translator.Q(name)}");
        Exec("DELETE FROM __objects WHERE name = @n; DELETE FROM INFORMATION_SCHEMA_PARAMETERS WHERE SPECIFIC_NAME = @n", "@n", name);
    }

    // ---- tables ----

    List<ColumnDef> Columns(TableDefinition def, Frame f)
    {
        // Only type, NOT NULL, DEFAULT, IDENTITY and PRIMARY KEY carry over, so CHECK, UNIQUE and
        // FOREIGN KEY constraints are not enforced here, unlike SQL Server.
        var cols = def.ColumnDefinitions.Select(c => new ColumnDef
        {
            Name = c.ColumnIdentifier.Value,
            Type = c.DataType == null ? "sql_variant" : Translator.TypeText(c.DataType),
            NotNull = c.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable),
            Default = c.DefaultConstraint == null ? null : new Translator(this, f, c.DefaultConstraint.Expression).Sql(c.DefaultConstraint.Expression),
            Identity = c.IdentityOptions != null,
            Key = c.Constraints.OfType<UniqueConstraintDefinition>().Any(u => u.IsPrimaryKey),
        }).ToList();
        foreach (var u in def.TableConstraints.OfType<UniqueConstraintDefinition>().Where(u => u.IsPrimaryKey))
            foreach (var key in u.Columns)
                foreach (var c in cols.Where(c => c.Name.Equals(key.Column.MultiPartIdentifier.Identifiers.Last().Value, StringComparison.OrdinalIgnoreCase)))
                    c.Key = true;
        return cols;
    }

    static string ColumnSql(ColumnDef c, bool identity) =>
        Translator.Q(c.Name) + " " + (identity ? "INTEGER PRIMARY KEY AUTOINCREMENT" : c.Type.Replace("(max)", "") + (c.NotNull ? " NOT NULL" : ""))
        + (c.Default != null ? $" DEFAULT ({c.Default})" : "") + (ColType.FromSqlType(c.Type)?.Kind == 's' ? " COLLATE NOCASE" : "");

    static string BuildCreate(string prefix, string name, List<ColumnDef> cols)
    {
        // An identity column becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT, so it is made the
        // key even when not declared so, and any other declared primary key is dropped. The
        // identity increment is ignored, and only the seed is used.
        var identity = cols.FirstOrDefault(c => c.Identity);
        var parts = cols.Select(c => ColumnSql(c, c == identity)).ToList();
        var keys = cols.Where(c => c.Key).Select(c => Translator.Q(c.Name)).ToList();
        if (identity == null && keys.Count > 0) parts.Add($"PRIMARY KEY ({string.Join(", ", keys)})");
        return $"CREATE {prefix}TABLE {Translator.Q(name)} ({string.Join(", ", parts)})";
    }

    void CreateTable(CreateTableStatement c, Frame f)
    {
        string name = c.SchemaObjectName.BaseIdentifier.Value;
        bool temp = name.StartsWith('#');
        var cols = Columns(c.Definition, f);
        foreach (var d in c.Definition.TableConstraints.OfType<DefaultConstraintDefinition>())
            cols.First(x => x.Name.Equals(d.Column.Value, StringComparison.OrdinalIgnoreCase)).Default = new Translator(this, f, d.Expression).Sql(d.Expression);
        Exec(BuildCreate(temp ? "TEMP " : "", name, cols));
        if (temp)
        {
            if (f.Depth > 0) f.Drops.Add(name);
            return;
        }
        SaveObject(name, "U", null, "");
        var seed = c.Definition.ColumnDefinitions.FirstOrDefault(x => x.IdentityOptions?.IdentitySeed != null)?.IdentityOptions.IdentitySeed;
        if (seed != null) Exec("INSERT INTO sqlite_sequence (name, seq) VALUES (@n, @s)", "@n", name, "@s", Values.ToLong(Eval(seed, f)) - 1);
    }

    /// <summary>ALTER TABLE ... ADD: new columns, and DEFAULT constraints (SQLite needs the table rebuilt for those).</summary>
    void AlterTableAdd(AlterTableAddTableElementStatement a, Frame f)
    {
        string table = a.SchemaObjectName.BaseIdentifier.Value, q = Translator.Q(table);
        foreach (var c in Columns(a.Definition, f)) Exec($"ALTER TABLE {q} ADD COLUMN {ColumnSql(c, false)}");
        var defaults = a.Definition.TableConstraints.OfType<DefaultConstraintDefinition>().ToList();
        if (defaults.Count == 0) return;
        bool auto = ((string)Query("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @n", "@n", table).Rows[0][0]).Contains("AUTOINCREMENT");
        var cols = Query($"PRAGMA table_info({q})").Rows.Select(r => new ColumnDef
        {
            Name = (string)r[1], Type = (string)r[2], NotNull = (long)r[3] == 1, Default = (string)r[4],
            Key = (long)r[5] > 0, Identity = auto && (long)r[5] > 0 && (string)r[2] == "INTEGER",
        }).ToList();
        foreach (var d in defaults)
            cols.First(x => x.Name.Equals(d.Column.Value, StringComparison.OrdinalIgnoreCase)).Default = new Translator(this, f, d.Expression).Sql(d.Expression);
        Exec("PRAGMA legacy_alter_table = ON");
        Exec(BuildCreate("", "__rebuild", cols));
        Exec($"INSERT INTO __rebuild SELECT * FROM {q}; DROP TABLE {q}; ALTER TABLE __rebuild RENAME TO {q}");
        Exec("PRAGMA legacy_alter_table = OFF");
    }

    void Cleanup(Frame f)
    {
        foreach (var t in f.Drops) Exec($"DROP TABLE IF EXISTS temp.{Translator.Q(t)}");
    }

    // ---- SQLite access ----

    static object[] Bind(Translator t, Frame f) =>
        t.Variables.SelectMany(v => f.Vars.TryGetValue(v, out var x) ? new[] { v, x.Value } : throw new SqlError($"Must declare the scalar variable \"{v}\".", 137)).ToArray();

    SqliteCommand Command(string sql, object[] parameters)
    {
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i + 1 < parameters.Length; i += 2) cmd.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
        return cmd;
    }

    int Exec(string sql, params object[] parameters)
    {
        using var cmd = Command(sql, parameters);
        if (Trace) Console.WriteLine("sql: " + sql);
        return cmd.ExecuteNonQuery();
    }

    (List<(string Name, ColType Type)> Cols, List<object[]> Rows) Query(string sql, params object[] parameters)
    {
        using var cmd = Command(sql, parameters);
        if (Trace) Console.WriteLine("sql: " + sql);
        using var r = cmd.ExecuteReader();
        var declared = new string[r.FieldCount];
        for (int i = 0; i < r.FieldCount; i++)
        {
            try { declared[i] = r.GetDataTypeName(i); } catch (InvalidOperationException) { }
        }
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rows.Add(row);
        }
        var cols = new List<(string, ColType)>();
        for (int i = 0; i < r.FieldCount; i++) cols.Add((r.GetName(i), ColumnType(declared[i], rows.Select(x => x[i]).Where(v => v != null).ToList())));
        return (cols, rows);
    }

    /// <summary>The declared type of a column when it has one that fits its values, else a type inferred from the values.</summary>
    static ColType ColumnType(string declared, List<object> values)
    {
        var type = declared is null or "INTEGER" or "TEXT" or "REAL" or "BLOB" ? null : ColType.FromSqlType(declared);
        bool Fits(object v) => type.Kind switch
        {
            'i' or 'b' or 'f' or 'm' => v is long or double || v is string s && double.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, out _),
            'd' => v is string s && DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, out _),
            'g' => v is string s && Guid.TryParse(s, out _),
            _ => true,
        };
        if (type != null && values.All(Fits)) return type;
        // Result column types are inferred from the returned values when SQLite gives no usable
        // declared type. One expression can then report int for one result, bigint for another, or
        // a string type when there are no rows, unlike SQL Server's fixed result types.
        if (values.Count == 0) return new ColType(declared == "INTEGER" ? 'i' : 's', 4);
        if (values.All(v => v is long)) return new ColType('i', values.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? 4 : 8);
        if (values.All(v => v is long or double)) return new ColType('f');
        if (values.All(v => v is byte[])) return new ColType('x');
        if (values.All(v => v is string s && DateValue.IsMatch(s))) return new ColType('d');
        return new ColType('s');
    }
}
