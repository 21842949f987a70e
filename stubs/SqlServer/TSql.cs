// Stand-in for SQL Server: turns the T-SQL forms that the add-in and the other stand-ins use
// into SQLite's, and those forms alone.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal static class TSql
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>ALTER TABLE t ADD CONSTRAINT name PRIMARY KEY [CLUSTERED] (columns), once translated.</summary>
        public static readonly Regex AddPrimaryKey = new Regex(
            @"^\s*ALTER\s+TABLE\s+""?(\w+)""?\s+ADD\s+CONSTRAINT\s+""?(\w+)""?\s+PRIMARY\s+KEY\s*(?:NON)?(?:CLUSTERED)?\s*\(([^)]*)\)\s*$", Options);

        private static readonly Regex If = new Regex(@"^\s*IF\s+(NOT\s+)?EXISTS\s*\(", Options);
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s+", Options);

        /// <summary>Splits a batch at each ';' outside strings and names; empty statements are dropped.</summary>
        public static IEnumerable<string> SplitStatements(string sql)
        {
            var statements = new List<string>();
            int start = 0;
            for (int i = 0; i <= sql.Length; i++)
            {
                if (i < sql.Length && sql[i] != ';')
                {
                    i = SkipQuoted(sql, i);
                    continue;
                }
                string statement = sql.Substring(start, i - start).Trim();
                if (statement.Length > 0)
                    statements.Add(statement);
                start = i + 1;
            }
            return statements;
        }

        /// <summary>IF [NOT] EXISTS (query) statement: the query and the statement it guards.</summary>
        public static bool SplitIf(string statement, out bool negate, out string condition, out string rest)
        {
            negate = false;
            condition = rest = null;
            Match m = If.Match(statement);
            if (!m.Success)
                return false;
            int open = m.Index + m.Length - 1;
            int close = ClosingParenthesis(statement, open);
            negate = m.Groups[1].Success;
            condition = statement.Substring(open + 1, close - open - 1);
            rest = statement.Substring(close + 1);
            return true;
        }

        public static string Translate(string sql)
        {
            // object_id becomes the bare name as a string literal here, not SQL Server's numeric
            // id or NULL, and OBJECTPROPERTY is not evaluated but left as the property's name.
            sql = Regex.Replace(sql, @"object_id\s*\(\s*N?'(?:\[?dbo\]?\.)?\[?([^'\]]*)\]?'\s*\)", "'$1'", Options);
            sql = Regex.Replace(sql, @"OBJECTPROPERTY\s*\(\s*id\s*,\s*N?'(\w+)'\s*\)", "$1", Options);
            sql = Regex.Replace(sql, @"\s+ON\s+\[PRIMARY\]", string.Empty, Options);
            if (Regex.IsMatch(sql, @"^\s*CREATE\s+TABLE\b", Options))
            {
                // Seed and increment are dropped, and unlike SQL Server the identity column also
                // becomes the primary key.
                sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?", "INTEGER PRIMARY KEY AUTOINCREMENT", Options);
                // Declared lengths are not kept, so overlong text is stored here instead of being
                // refused as in SQL Server.
                sql = Regex.Replace(sql, @"\b(?:n?varchar|n?char)\s*\(\s*(?:\d+|max)\s*\)|\bn?text\b", "TEXT COLLATE NOCASE", Options);
                // money, fixed-point with four decimal places in SQL Server, becomes a binary
                // float here.
                sql = Regex.Replace(sql, @"\bmoney\b", "FLOAT", Options);
                sql = Regex.Replace(sql, @"\b(?:NON)?CLUSTERED\b", string.Empty, Options);
            }

            // Strings stay as they are (N'...' loses its N), [names] become "names", and the code
            // between them is translated.
            var output = new StringBuilder();
            var code = new StringBuilder();
            bool afterString = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '[')
                {
                    int end = SkipQuoted(sql, i);
                    if (c == '\'' && code.Length > 0 && (code[code.Length - 1] == 'N' || code[code.Length - 1] == 'n')
                        && (code.Length == 1 || !char.IsLetterOrDigit(code[code.Length - 2]) && code[code.Length - 2] != '_'))
                        code.Length--;
                    output.Append(Code(code.ToString(), afterString, c == '\''));
                    code.Clear();
                    afterString = c == '\'';
                    string quoted = sql.Substring(i, end - i + 1);
                    if (c == '[')
                    {
                        string name = quoted.Substring(1, quoted.Length - 2);
                        if (name.ToLowerInvariant() == "dbo" && end + 1 < sql.Length && sql[end + 1] == '.')
                            end++;
                        else
                            output.Append('"').Append(name).Append('"');
                    }
                    else
                        output.Append(quoted);
                    i = end;
                }
                else
                    code.Append(c);
            }
            output.Append(Code(code.ToString(), afterString, false));
            return LimitTop(output.ToString());
        }

        /// <summary>
        /// Translates the code between strings and names. A '+' next to a string literal joins text
        /// and becomes '||'; every other '+' stays SQLite's numeric '+'.
        /// </summary>
        private static string Code(string code, bool afterString, bool beforeString)
        {
            code = Regex.Replace(code, @"\bdbo\.", string.Empty, Options);
            code = Regex.Replace(code, @"@@IDENTITY\b", "last_insert_rowid()", Options);
            code = Regex.Replace(code, @"\bGETDATE\s*\(\s*\)", "datetime('now', 'localtime')", Options);
            // SQL Server's LEN ignores trailing spaces; SQLite's length counts them.
            code = Regex.Replace(code, @"\bLEN\s*\(", "length(", Options);
            // A '+' between two string columns, with no literal beside it, stays numeric here,
            // where SQL Server would join the text.
            if (afterString)
                code = Regex.Replace(code, @"^(\s*)\+", "$1||");
            return beforeString ? Regex.Replace(code, @"\+(\s*)$", "||$1") : code;
        }

        /// <summary>SELECT TOP n ... becomes SELECT ... LIMIT n, at the end of that SELECT's parentheses.</summary>
        private static string LimitTop(string sql)
        {
            for (Match m = Top.Match(sql); m.Success; m = Top.Match(sql))
            {
                int end = m.Index + m.Length;
                int depth = 0;
                for (; end < sql.Length; end++)
                {
                    if (sql[end] == '\'')
                        end = SkipQuoted(sql, end);
                    else if (sql[end] == '(')
                        depth++;
                    else if (sql[end] == ')' && depth-- == 0)
                        break;
                }
                sql = sql.Substring(0, m.Index) + "SELECT " + sql.Substring(m.Index + m.Length, end - m.Index - m.Length)
                    + " LIMIT " + m.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }

        private static int ClosingParenthesis(string sql, int open)
        {
            int depth = 0;
            for (int i = open; i < sql.Length; i++)
            {
                i = SkipQuoted(sql, i);
                if (sql[i] == '(')
                    depth++;
                else if (sql[i] == ')' && --depth == 0)
                    return i;
            }
            throw new System.InvalidOperationException("Incorrect syntax: a '(' is not closed.");
        }

        /// <summary>From a quote or '[' at i, the index of its closing mark; else i itself.</summary>
        private static int SkipQuoted(string sql, int i)
        {
            char open = sql[i];
            if (open != '\'' && open != '[' && open != '"')
                return i;
            char close = open == '[' ? ']' : open;
            for (int j = i + 1; j < sql.Length; j++)
            {
                if (sql[j] != close)
                    continue;
                if (close == '\'' && j + 1 < sql.Length && sql[j + 1] == '\'')
                {
                    j++;
                    continue;
                }
                return j;
            }
            throw new System.InvalidOperationException("Incorrect syntax: unclosed quotation mark.");
        }
    }
}
