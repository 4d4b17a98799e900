/*
 * The database behind the SQL Server stand-in (Program.cs): SQLite through Mono.Data.Sqlite, one
 * file per database. Database NAME is the file NAME.mdf in the DataFolder setting ("master" is an
 * empty in-memory database); an AttachDbFilename login opens the SQLite file it names. Each
 * statement is translated only where T-SQL and SQLite differ, and the catalog that SqlClient and
 * the program query (INFORMATION_SCHEMA, sysobjects/sysindexes/syscolumns/sysindexkeys,
 * master..sysdatabases) is rebuilt from SQLite's own schema before a statement that reads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal class Backend
    {
        /// <summary>The database of the statement running on this thread, for DB_NAME().</summary>
        [ThreadStatic]
        public static string Current;

        // Constraint names: PK_table, FK_table_n, and a unique index's own name. Every table and
        // column is in schema "main", SQLite's name for a database's own schema.
        private const string CatalogSql = @"
DROP TABLE IF EXISTS temp.syskeys;
CREATE TEMP TABLE syskeys AS
SELECT 'PK_' || m.name c, 'PRIMARY KEY' t, m.name tn, p.name col, p.pk pos, NULL rt, NULL rc, NULL ur, NULL dr
FROM main.sqlite_master m, pragma_table_info(m.name, 'main') p WHERE m.type = 'table' AND p.pk > 0
UNION ALL SELECT i.name, CASE i.origin WHEN 'u' THEN 'UNIQUE' ELSE 'INDEX' END, m.name, x.name, x.seqno + 1, NULL, NULL, NULL, NULL
FROM main.sqlite_master m, pragma_index_list(m.name, 'main') i, pragma_index_info(i.name, 'main') x WHERE m.type = 'table' AND i.origin <> 'pk'
UNION ALL SELECT 'FK_' || m.name || '_' || f.id, 'FOREIGN KEY', m.name, f.""from"", f.seq + 1, f.""table"", f.""to"", f.on_update, f.on_delete
FROM main.sqlite_master m, pragma_foreign_key_list(m.name, 'main') f WHERE m.type = 'table';
DROP TABLE IF EXISTS INFORMATION_SCHEMA.TABLES;
CREATE TABLE INFORMATION_SCHEMA.TABLES AS SELECT DB_NAME() TABLE_CATALOG, 'main' TABLE_SCHEMA, name TABLE_NAME,
CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END TABLE_TYPE FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%';
DROP TABLE IF EXISTS INFORMATION_SCHEMA.COLUMNS;
CREATE TABLE INFORMATION_SCHEMA.COLUMNS AS SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, name COLUMN_NAME, cid + 1 ORDINAL_POSITION,
dflt_value COLUMN_DEFAULT, CASE WHEN ""notnull"" OR pk THEN 'NO' ELSE 'YES' END IS_NULLABLE, replace(lower(trim(substr(type, 1, instr(type || '(', '(') - 1))), 'integer', 'int') DATA_TYPE,
CASE WHEN h AND type LIKE '%char%' THEN CAST(a AS int) END CHARACTER_MAXIMUM_LENGTH, NULL CHARACTER_OCTET_LENGTH,
CASE WHEN h AND (type LIKE 'dec%' OR type LIKE 'num%') THEN CAST(a AS int) END NUMERIC_PRECISION, NULL NUMERIC_PRECISION_RADIX,
CASE WHEN instr(a, ',') THEN CAST(substr(a, instr(a, ',') + 1) AS int) END NUMERIC_SCALE, NULL DATETIME_PRECISION,
NULL CHARACTER_SET_CATALOG, NULL CHARACTER_SET_SCHEMA, NULL CHARACTER_SET_NAME, NULL COLLATION_CATALOG
FROM (SELECT t.*, p.*, instr(p.type, '(') h, substr(p.type, instr(p.type, '(') + 1) a FROM INFORMATION_SCHEMA.TABLES t, pragma_table_info(t.TABLE_NAME, 'main') p);
DROP TABLE IF EXISTS INFORMATION_SCHEMA.TABLE_CONSTRAINTS;
CREATE TABLE INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS SELECT DISTINCT DB_NAME() CONSTRAINT_CATALOG, 'main' CONSTRAINT_SCHEMA, c CONSTRAINT_NAME,
DB_NAME() TABLE_CATALOG, 'main' TABLE_SCHEMA, tn TABLE_NAME, t CONSTRAINT_TYPE, 'NO' IS_DEFERRABLE, 'NO' INITIALLY_DEFERRED FROM syskeys WHERE t <> 'INDEX';
DROP TABLE IF EXISTS INFORMATION_SCHEMA.KEY_COLUMN_USAGE;
CREATE TABLE INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS SELECT DB_NAME() CONSTRAINT_CATALOG, 'main' CONSTRAINT_SCHEMA, c CONSTRAINT_NAME,
DB_NAME() TABLE_CATALOG, 'main' TABLE_SCHEMA, tn TABLE_NAME, col COLUMN_NAME, pos ORDINAL_POSITION FROM syskeys WHERE t <> 'INDEX';
DROP TABLE IF EXISTS INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS;
CREATE TABLE INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS AS SELECT DB_NAME() CONSTRAINT_CATALOG, 'main' CONSTRAINT_SCHEMA, c CONSTRAINT_NAME,
DB_NAME() UNIQUE_CONSTRAINT_CATALOG, 'main' UNIQUE_CONSTRAINT_SCHEMA, (SELECT u.c FROM syskeys u WHERE u.tn = k.rt AND u.t IN ('PRIMARY KEY', 'UNIQUE')
AND (k.rc IS NULL OR u.col = k.rc) ORDER BY u.t LIMIT 1) UNIQUE_CONSTRAINT_NAME, 'SIMPLE' MATCH_OPTION, ur UPDATE_RULE, dr DELETE_RULE
FROM syskeys k WHERE t = 'FOREIGN KEY' AND pos = 1;
DROP TABLE IF EXISTS temp.sysobjects;
CREATE TEMP TABLE sysobjects AS SELECT TABLE_NAME id, TABLE_NAME name, 'U' type, 1 uid FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE';
DROP TABLE IF EXISTS temp.syscolumns;
CREATE TEMP TABLE syscolumns AS SELECT TABLE_NAME id, COLUMN_NAME colid, COLUMN_NAME name, DATA_TYPE xtype FROM INFORMATION_SCHEMA.COLUMNS;
DROP TABLE IF EXISTS temp.sysindexes;
CREATE TEMP TABLE sysindexes AS SELECT tn id, c indid, c name, max(pos) keycnt FROM syskeys WHERE t <> 'FOREIGN KEY' GROUP BY tn, c;
DROP TABLE IF EXISTS temp.sysindexkeys;
CREATE TEMP TABLE sysindexkeys AS SELECT tn id, c indid, col colid, pos keyno FROM syskeys WHERE t <> 'FOREIGN KEY';
DROP TABLE IF EXISTS master.sysdatabases;
CREATE TABLE master.sysdatabases AS SELECT 'master' name, 1 dbid, NULL crdate;";

        private readonly SqliteConnection _conn;
        public readonly string Name;

        public Backend(string database, string file)
        {
            Name = file.Length > 0 ? Path.GetFileNameWithoutExtension(file) : database.Length > 0 ? database : "master";
            string path = file.Length > 0 ? file : Name == "master" ? ":memory:" : DataFile(Name);
            _conn = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
            _conn.Open();
            new SqliteCommand("PRAGMA foreign_keys = ON; ATTACH ':memory:' AS INFORMATION_SCHEMA; ATTACH ':memory:' AS master", _conn).ExecuteNonQuery();
        }

        private static string DataFile(string database)
        {
            return Path.Combine(Program.Settings["DataFolder"], database + ".mdf");
        }

        /// <summary>
        /// Runs a T-SQL batch; CREATE DATABASE makes an empty database file.
        /// </summary>
        public SqliteDataReader Execute(string sql, List<SqliteParameter> parameters)
        {
            Current = Name;
            // Only the bare form "CREATE DATABASE name" is recognised here; a CREATE DATABASE with
            // options such as ON or COLLATE does not match and goes on to SQLite, while SQL Server
            // accepts those options.
            Match create = Regex.Match(sql, @"^\s*CREATE\s+DATABASE\s+\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
            if (create.Success)
            {
                if (File.Exists(DataFile(create.Groups[1].Value)))
                {
                    throw new Exception("Database '" + create.Groups[1].Value + "' already exists. Choose a different database name.");
                }
                File.Create(DataFile(create.Groups[1].Value)).Close();
                sql = ";";
            }
            sql = Translate(sql);
            if (Regex.IsMatch(sql, @"INFORMATION_SCHEMA|\bsys(objects|indexes|columns|indexkeys|databases)\b", RegexOptions.IgnoreCase))
            {
                new SqliteCommand(CatalogSql, _conn).ExecuteNonQuery();
                // Besides master, sysdatabases lists only the .mdf files of DataFolder, with ids
                // counted up from 5 in directory order; tempdb, model and msdb, which SQL Server
                // lists, do not appear.
                string[] files = Directory.GetFiles(Program.Settings["DataFolder"], "*.mdf");
                for (int i = 0; i < files.Length; i++)
                {
                    SqliteCommand add = new SqliteCommand("INSERT INTO master.sysdatabases VALUES (@name, @dbid, @crdate)", _conn);
                    add.Parameters.Add(new SqliteParameter("@name", Path.GetFileNameWithoutExtension(files[i])));
                    add.Parameters.Add(new SqliteParameter("@dbid", i + 5));
                    add.Parameters.Add(new SqliteParameter("@crdate", File.GetCreationTime(files[i])));
                    add.ExecuteNonQuery();
                }
            }
            SqliteCommand command = new SqliteCommand(sql, _conn);
            command.Parameters.AddRange(parameters.ToArray());
            return command.ExecuteReader();
        }

        /// <summary>
        /// T-SQL to SQLite, outside string literals: ODBC escapes { fn F(x) } lose their braces,
        /// master..t becomes master.t, "&lt; =" becomes "&lt;=", RIGHT( (a keyword in SQLite) becomes
        /// [RIGHT](, CONVERT(type, x) becomes CAST, the
        /// select-list alias form "name = expression" becomes "expression AS name", and a + beside a
        /// string literal joins strings (||). [bracket] names, @name parameters and ORDER BY / GROUP BY
        /// need nothing; StDev, Var and the date functions are functions (see below).
        /// </summary>
        internal static string Translate(string sql)
        {
            List<string> literals = new List<string>();
            string s = Regex.Replace(sql, @"(?:\bN)?('(?:[^']|'')*')", m => { literals.Add(m.Groups[1].Value); return "\u0001" + (literals.Count - 1) + "\u0002"; });
            s = Regex.Replace(s, @"\{\s*fn\s+|\}", "", RegexOptions.IgnoreCase).Replace("..", ".");
            s = Regex.Replace(s, @"([<>!])\s+=", "$1=");
            s = Regex.Replace(s, @"\bRIGHT\s*\(", "[RIGHT](", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\bconvert\s*\(\s*(\w+)\s*,\s*([^()]*)\)", "CAST($2 AS $1)", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\bselect\b(.*?)\bfrom\b", m => "select" + Regex.Replace(m.Groups[1].Value,
                @"(^\s*(?:distinct\s+)?|,\s*)(\w+)\s*=\s*([^,]+?)(?=\s*(?:,|$))", "$1$3 AS $2", RegexOptions.IgnoreCase) + "from",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"(\u0002)\s*\+|\+(\s*\u0001)", "$1 ||$2");
            return Regex.Replace(s, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        public static void Register()
        {
            foreach (Type t in typeof(Backend).Assembly.GetTypes().Where(t => t.IsDefined(typeof(SqliteFunctionAttribute), false)))
            {
                SqliteFunction.RegisterFunction(t);
            }
        }
    }

    /// <summary>T-SQL StDev and Var: sample standard deviation and variance, NULL below two values.</summary>
    internal abstract class Spread : SqliteFunction
    {
        protected abstract bool Root { get; }

        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            List<double> values = (List<double>)(contextData = contextData ?? new List<double>());
            if (!(args[0] is DBNull) && args[0] != null)
            {
                values.Add(Convert.ToDouble(args[0], CultureInfo.InvariantCulture));
            }
        }

        public override object Final(object contextData)
        {
            List<double> values = contextData as List<double>;
            if (values == null || values.Count < 2)
            {
                return DBNull.Value;
            }
            double mean = values.Average();
            double variance = values.Sum(x => (x - mean) * (x - mean)) / (values.Count - 1);
            return Root ? Math.Sqrt(variance) : variance;
        }
    }

    [SqliteFunction(Name = "STDEV", Arguments = 1, FuncType = FunctionType.Aggregate)]
    internal class StDev : Spread { protected override bool Root { get { return true; } } }

    [SqliteFunction(Name = "VAR", Arguments = 1, FuncType = FunctionType.Aggregate)]
    internal class Var : Spread { protected override bool Root { get { return false; } } }

    /// <summary>The T-SQL and ODBC date parts, of dates stored as SQLite text.</summary>
    internal abstract class DatePart : SqliteFunction
    {
        protected abstract int Part(DateTime d);

        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
            {
                return DBNull.Value;
            }
            return Part(args[0] is DateTime ? (DateTime)args[0] : DateTime.Parse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
        }
    }

    [SqliteFunction(Name = "DAY", Arguments = 1)]
    internal class Day : DatePart { protected override int Part(DateTime d) { return d.Day; } }

    [SqliteFunction(Name = "MONTH", Arguments = 1)]
    internal class Month : DatePart { protected override int Part(DateTime d) { return d.Month; } }

    [SqliteFunction(Name = "YEAR", Arguments = 1)]
    internal class Year : DatePart { protected override int Part(DateTime d) { return d.Year; } }

    [SqliteFunction(Name = "QUARTER", Arguments = 1)]
    internal class Quarter : DatePart { protected override int Part(DateTime d) { return (d.Month + 2) / 3; } }

    [SqliteFunction(Name = "WEEK", Arguments = 1)]
    internal class Week : DatePart { protected override int Part(DateTime d) { return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday); } }

    [SqliteFunction(Name = "DAYOFYEAR", Arguments = 1)]
    internal class DayOfYear : DatePart { protected override int Part(DateTime d) { return d.DayOfYear; } }

    [SqliteFunction(Name = "RIGHT", Arguments = 2)]
    internal class Right : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
            {
                return DBNull.Value;
            }
            string s = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            // A NULL length reaches Convert.ToInt32 and throws, and a negative length makes
            // Substring throw; SQL Server's RIGHT gives NULL for a NULL length and raises an
            // invalid-length error for a negative one.
            return s.Substring(Math.Max(0, s.Length - Convert.ToInt32(args[1])));
        }
    }

    /// <summary>
    /// Takes no argument and returns the database of the statement running on this thread, whereas
    /// SQL Server's DB_NAME also accepts a database id and returns that database's name.
    /// </summary>
    [SqliteFunction(Name = "DB_NAME", Arguments = 0)]
    internal class DbName : SqliteFunction { public override object Invoke(object[] args) { return Backend.Current; } }

    /// <summary>The owner of every object: the schema "main".</summary>
    [SqliteFunction(Name = "USER_NAME", Arguments = -1)]
    internal class UserName : SqliteFunction { public override object Invoke(object[] args) { return "main"; } }

    /// <summary>SQLite has no permissions: everything is permitted.</summary>
    [SqliteFunction(Name = "PERMISSIONS", Arguments = -1)]
    internal class Permissions : SqliteFunction { public override object Invoke(object[] args) { return 1; } }
}
