// Перевод T-SQL программы и скрипта базы на диалект SQLite (часть замены SQL Server для тестов):
// функции dbo.* подставляются из их определений в базе, N'…', + между строками, ISNULL, GETDATE(),
// CONVERT, DATEDIFF(hh|mi, …), TOP N, столбцы identity, @@IDENTITY.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    static class TSql
    {
        const RegexOptions I = RegexOptions.IgnoreCase;

        public static readonly Regex Function = new Regex(
            @"^(?:\s*--[^\n]*\n)*\s*create\s+function\s+dbo\.(\w+)\s*\((.*?)\)\s*returns\s+(\w+)(?:\s*\([\d\s,]*\))?\s+as\s+begin\s+return\s+(.*)\s+end\s*$",
            I | RegexOptions.Singleline);

        public static string Translate(string sql, SqliteConnection con)
        {
            while (Regex.IsMatch(sql, @"\bdbo\.\w+\s*\("))
                sql = Call(sql, @"dbo\.(\w+)", (m, a) => Inline(Definition(m.Groups[1].Value, con), a));
            sql = Regex.Replace(sql, @"(?<![\w'])N'", "'");
            sql = Regex.Replace(sql, @"(?<=')\s*\+|\+(?=\s*')", "||");
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", I);
            sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now', 'localtime')", I);
            sql = Regex.Replace(sql, @"@@identity\b", "last_insert_rowid()", I);
            sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s+primary\s+key", "integer primary key autoincrement", I);
            sql = Call(sql, "convert", (m, a) =>
            {
                // The style argument is never read: a quoted value under a datetime CONVERT is
                // always parsed as a German day.month.year date. SQL Server instead reads the
                // value by the given style code.
                if (!a[0].Trim().StartsWith("datetime", StringComparison.OrdinalIgnoreCase))
                    return "cast(" + a[1] + " as " + a[0] + ")";
                //Стиль 104: дд.мм.гггг
                if (a.Count > 2 && a[1].Trim().StartsWith("'"))
                    return "'" + DateTime.Parse(a[1].Trim().Trim('\''), CultureInfo.GetCultureInfo("de-DE")).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                // A datetime CONVERT of anything but a string literal returns the value unchanged,
                // with no conversion at all.
                return a[1];
            });
            sql = Call(sql, "datediff", (m, a) =>
            {
                // Every unit other than hh is treated as minutes here, whereas SQL Server's
                // DATEDIFF also accepts day, second and other date parts.
                string n = a[0].Trim().ToLowerInvariant() == "hh" ? "3600" : "60";
                return "(strftime('%s', " + a[2] + ") / " + n + " - strftime('%s', " + a[1] + ") / " + n + ")";
            });
            for (Match t; (t = Regex.Match(sql, @"\bselect\s+top\s+(\d+)\s+", I)).Success;)
            {
                int end = Scope(sql, t.Index);
                sql = sql.Substring(0, t.Index) + "select " + sql.Substring(t.Index + t.Length, end - t.Index - t.Length)
                    + " limit " + t.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }

        //Определение функции, сохраненное в базе при CREATE FUNCTION
        public static Match Definition(string name, SqliteConnection con)
        {
            SqliteCommand c = con.CreateCommand();
            c.CommandText = "select Definition from __functions where Name = @name";
            c.Parameters.AddWithValue("@name", name.ToLowerInvariant());
            return Function.Match((string)c.ExecuteScalar());
        }

        //Тело функции с аргументами вместо параметров, приведенное к ее типу
        static string Inline(Match d, List<string> a)
        {
            string body = d.Groups[4].Value;
            MatchCollection ps = Regex.Matches(d.Groups[2].Value, @"@\w+");
            for (int i = 0; i < ps.Count; i++)
                body = Regex.Replace(body, ps[i].Value + @"\b", x => "(" + a[i] + ")", I);
            return "cast((" + body + ") as " + d.Groups[3].Value + ")";
        }

        //Замена вызовов name(...) с конца, чтобы вложенные вызовы заменялись первыми
        static string Call(string sql, string name, Func<Match, List<string>, string> f)
        {
            MatchCollection ms = Regex.Matches(sql, @"(?<![\w.])" + name + @"\s*\(", I);
            for (int k = ms.Count - 1; k >= 0; k--)
            {
                int open = ms[k].Index + ms[k].Length, close = Scope(sql, open);
                sql = sql.Substring(0, ms[k].Index) + f(ms[k], Args(sql.Substring(open, close - open))) + sql.Substring(close + 1);
            }
            return sql;
        }

        //Позиция первой незакрытой ')' от start (или конец текста), строки пропускаются
        static int Scope(string s, int start)
        {
            for (int i = start, depth = 0; i < s.Length; i++)
            {
                if (s[i] == '\'') i = s.IndexOf('\'', i + 1);
                else if (s[i] == '(') depth++;
                else if (s[i] == ')' && depth-- == 0) return i;
            }
            return s.Length;
        }

        static List<string> Args(string s)
        {
            return Split(s, i => s[i] == ',').ConvertAll(p => p.StartsWith(",") ? p.Substring(1) : p);
        }

        //Операторы пакета: declare, set и select верхнего уровня
        public static List<string> Statements(string sql)
        {
            Regex start = new Regex(@"\G(?<![\w@])(set|select)\b", I);
            return Split(sql, i => start.Match(sql, i).Success).ConvertAll(p => p.Trim());
        }

        //Части текста, разрезанного в местах at вне скобок и строк
        static List<string> Split(string s, Func<int, bool> at)
        {
            List<string> parts = new List<string>();
            int from = 0;
            for (int i = 0, depth = 0; i < s.Length; i++)
            {
                if (s[i] == '\'') i = s.IndexOf('\'', i + 1);
                else if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (depth == 0 && i > from && at(i))
                {
                    parts.Add(s.Substring(from, i - from));
                    from = i;
                }
            }
            parts.Add(s.Substring(from));
            return parts;
        }
    }
}
