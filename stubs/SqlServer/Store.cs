// Stand-in for SQL Server: the store database, kept in a SQLite file through Mono.Data.Sqlite,
// which does the real work. A missing file is built from store.sql and sample.sql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public enum ValueKind { Text, Int, BigInt, Float, Bit, DateTime }

    /// <summary>What one statement gave: rows with their columns, or a count of rows changed.</summary>
    public class StatementResult
    {
        public string[] Columns;
        public ValueKind[] Kinds;
        public List<object[]> Rows;
        public long RowCount;
        public bool Counted;
    }

    public class Store
    {
        /// <summary>Statements of all sessions run one at a time, so SQLite never finds its file busy.</summary>
        internal static readonly object Gate = new object();

        private readonly string connectionString;

        public Store(string file)
        {
            connectionString = "Data Source=" + file + ";Version=3;";
            if (File.Exists(file))
                return;
            string folder = Path.GetDirectoryName(typeof(Store).Assembly.Location);
            try
            {
                using (Session session = OpenSession())
                {
                    foreach (string script in new[] { "store.sql", "sample.sql" })
                    {
                        string[] lines = File.ReadAllLines(Path.Combine(folder, script));
                        string sql = string.Join("\n", lines.Where(l => !l.TrimStart().StartsWith("--")));
                        session.Execute(sql, new Dictionary<string, object>(), new List<StatementResult>());
                    }
                }
            }
            catch (Exception)
            {
                SqliteConnection.ClearAllPools();
                File.Delete(file);
                throw;
            }
        }

        public Session OpenSession()
        {
            return new Session(connectionString);
        }
    }

    /// <summary>One client connection, with its own SQLite connection (so @@IDENTITY is its own).</summary>
    public class Session : IDisposable
    {
        /// <summary>
        /// dbo.sysobjects as the add-in queries it: id (the name, as object_id gives it) and the
        /// OBJECTPROPERTY values IsUserTable, TableHasPrimaryKey and TableHasIndex.
        /// </summary>
        private const string SysObjects =
            "CREATE TEMP VIEW sysobjects AS SELECT m.name COLLATE NOCASE AS id, m.name AS name, " +
            "(m.type = 'table') AS IsUserTable, " +
            "EXISTS (SELECT 1 FROM pragma_table_info(m.name) WHERE pk > 0) AS TableHasPrimaryKey, " +
            "(EXISTS (SELECT 1 FROM pragma_table_info(m.name) WHERE pk > 0) OR EXISTS (SELECT 1 FROM pragma_index_list(m.name))) AS TableHasIndex " +
            "FROM sqlite_master m WHERE m.type IN ('table', 'view') AND m.name NOT LIKE 'sqlite_%'";

        private readonly SqliteConnection connection;

        internal Session(string connectionString)
        {
            connection = new SqliteConnection(connectionString);
            connection.Open();
            Run(SysObjects, null);
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        /// <summary>Runs a batch, statement by statement; the first error ends it.</summary>
        public void Execute(string sql, IDictionary<string, object> parameters, List<StatementResult> results)
        {
            lock (Store.Gate)
            {
                foreach (string statement in TSql.SplitStatements(sql))
                    ExecuteStatement(statement, parameters, results);
            }
        }

        private void ExecuteStatement(string statement, IDictionary<string, object> parameters, List<StatementResult> results)
        {
            bool negate;
            string condition, rest;
            if (TSql.SplitIf(statement, out negate, out condition, out rest))
            {
                StatementResult test = Run("SELECT EXISTS (" + TSql.Translate(condition) + ")", parameters);
                if ((Convert.ToInt64(test.Rows[0][0]) == 1) != negate)
                    ExecuteStatement(rest, parameters, results);
                else
                    results.Add(new StatementResult());
                return;
            }

            string sql = TSql.Translate(statement);
            Match primaryKey = TSql.AddPrimaryKey.Match(sql);
            if (primaryKey.Success)
            {
                AddPrimaryKey(primaryKey.Groups[1].Value, primaryKey.Groups[2].Value, primaryKey.Groups[3].Value);
                results.Add(new StatementResult());
                return;
            }
            results.Add(Run(sql, parameters));
        }

        /// <summary>
        /// SQLite can't add a key to a table, so the table is made again with the key, its rows
        /// copied in and its indexes made again; a duplicate fails the copy and leaves the table as
        /// it was.
        /// </summary>
        private void AddPrimaryKey(string table, string name, string columns)
        {
            var p = new Dictionary<string, object> { { "@table", table } };
            StatementResult found = Run("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @table COLLATE NOCASE", p);
            if (found.Rows.Count == 0)
                throw new InvalidOperationException("Cannot find the object \"" + table + "\".");
            string create = (string)found.Rows[0][0];
            create = create.Substring(0, create.LastIndexOf(')')) + ", CONSTRAINT \"" + name + "\" PRIMARY KEY (" + columns + "))";
            List<object[]> indexes = Run("SELECT sql FROM sqlite_master WHERE type = 'index' AND sql IS NOT NULL AND tbl_name = @table COLLATE NOCASE", p).Rows;

            Run("BEGIN", null);
            try
            {
                Run("ALTER TABLE \"" + table + "\" RENAME TO \"" + table + "__rebuilt\"", null);
                Run(create, null);
                Run("INSERT INTO \"" + table + "\" SELECT * FROM \"" + table + "__rebuilt\"", null);
                Run("DROP TABLE \"" + table + "__rebuilt\"", null);
                foreach (object[] index in indexes)
                    Run((string)index[0], null);
                Run("COMMIT", null);
            }
            catch (Exception)
            {
                Run("ROLLBACK", null);
                throw;
            }
        }

        private StatementResult Run(string sql, IDictionary<string, object> parameters)
        {
            using (var command = new SqliteCommand(sql, connection))
            {
                if (parameters != null)
                {
                    foreach (Match m in Regex.Matches(sql, @"@\w+"))
                    {
                        object value;
                        if (parameters.TryGetValue(m.Value, out value) && !command.Parameters.Contains(m.Value))
                            command.Parameters.AddWithValue(m.Value, value ?? DBNull.Value);
                    }
                }

                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    var result = new StatementResult();
                    if (reader.FieldCount == 0)
                    {
                        result.RowCount = Math.Max(0, reader.RecordsAffected);
                        result.Counted = reader.RecordsAffected >= 0;
                        return result;
                    }

                    int count = reader.FieldCount;
                    result.Columns = new string[count];
                    result.Rows = new List<object[]>();
                    for (int i = 0; i < count; i++)
                        result.Columns[i] = reader.GetName(i);
                    while (reader.Read())
                    {
                        var row = new object[count];
                        for (int i = 0; i < count; i++)
                            row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        result.Rows.Add(row);
                    }
                    result.Kinds = new ValueKind[count];
                    for (int i = 0; i < count; i++)
                        result.Kinds[i] = ColumnKind(result.Rows, i, reader.GetDataTypeName(i));
                    result.RowCount = result.Rows.Count;
                    result.Counted = true;
                    return result;
                }
            }
        }

        /// <summary>
        /// A column's type follows its values (a mix of whole and real numbers is real, any other
        /// mix is text), or its declared type when it holds only NULL.
        /// </summary>
        private static ValueKind ColumnKind(List<object[]> rows, int column, string declared)
        {
            ValueKind? kind = null;
            foreach (object[] row in rows)
            {
                if (row[column] == null)
                    continue;
                ValueKind k = KindOf(row[column]);
                if (kind == null || kind == k)
                    kind = k;
                else if (IsNumber(kind.Value) && IsNumber(k))
                    kind = kind == ValueKind.Float || k == ValueKind.Float ? ValueKind.Float : ValueKind.BigInt;
                else
                    kind = ValueKind.Text;
            }
            if (kind != null)
                return kind.Value;

            declared = (declared ?? string.Empty).ToUpperInvariant();
            if (declared.Contains("INT")) return ValueKind.Int;
            if (declared.Contains("FLOAT") || declared.Contains("REAL") || declared.Contains("DOUBLE")) return ValueKind.Float;
            if (declared.Contains("DATE")) return ValueKind.DateTime;
            if (declared.Contains("BIT") || declared.Contains("BOOL")) return ValueKind.Bit;
            return ValueKind.Text;
        }

        private static bool IsNumber(ValueKind kind)
        {
            return kind == ValueKind.Int || kind == ValueKind.BigInt || kind == ValueKind.Float;
        }

        private static ValueKind KindOf(object value)
        {
            if (value is DateTime) return ValueKind.DateTime;
            if (value is bool) return ValueKind.Bit;
            if (value is double || value is float || value is decimal) return ValueKind.Float;
            if (value is long || value is int || value is short || value is byte)
            {
                long v = Convert.ToInt64(value);
                return v >= int.MinValue && v <= int.MaxValue ? ValueKind.Int : ValueKind.BigInt;
            }
            return ValueKind.Text;
        }
    }
}
