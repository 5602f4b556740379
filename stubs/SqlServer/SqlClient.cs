// Замена SQL Server для тестов: классы System.Data.SqlClient, которые вызывает программа,
// передают работу SQLite (Microsoft.Data.Sqlite). Data Source строки подключения - файл SQLite.
// T-SQL переводится ровно в той мере, в какой его используют код программы и скрипт базы (см. TSql.cs).
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal SqliteConnection con = new SqliteConnection();
        internal SqlDataReader reader;

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        //Файл базы должен существовать, как база на сервере
        public string ConnectionString
        {
            get { return con.ConnectionString; }
            set
            {
                // Only the Data Source key is read and every other key is dropped, while SqlClient
                // uses server, database and login keys.
                DbConnectionStringBuilder b = new DbConnectionStringBuilder { ConnectionString = value };
                con.ConnectionString = new SqliteConnectionStringBuilder
                {
                    DataSource = b.TryGetValue("Data Source", out object file) ? file.ToString() : "",
                    Mode = SqliteOpenMode.ReadWrite,
                    ForeignKeys = true
                }.ToString();
            }
        }

        public void Open()
        {
            if (new SqliteConnectionStringBuilder(con.ConnectionString).DataSource == "")
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            con.Open();
            //LIKE без учета регистра, кириллица тоже
            con.CreateFunction("like", (string pattern, string value) => pattern != null && value != null &&
                Regex.IsMatch(value, "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$",
                    RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant));
        }

        public void Close()
        {
            reader = null;
            con.Close();
        }
    }

    public class SqlParameter
    {
        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class SqlParameterCollection : List<SqlParameter>
    {
        public SqlParameter AddWithValue(string parameterName, object value)
        {
            SqlParameter p = new SqlParameter(parameterName, value);
            Add(p);
            return p;
        }
    }

    public class SqlCommand : IDisposable
    {
        SqlConnection connection;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            this.connection = connection;
        }

        public string CommandText { get; set; }
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        //Команда SQLite с переведенным текстом и параметрами (и переменными пакета)
        SqliteCommand Command(string sql, Dictionary<string, object> vars)
        {
            if (connection.reader != null)
                throw new InvalidOperationException("There is already an open DataReader associated with this Connection which must be closed first.");
            SqliteCommand c = connection.con.CreateCommand();
            c.CommandText = TSql.Translate(sql, connection.con);
            // A null Value is sent as NULL here, whereas SqlClient rejects a parameter whose Value
            // is null as not supplied.
            foreach (SqlParameter p in Parameters)
                c.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            foreach (KeyValuePair<string, object> v in vars)
                c.Parameters.AddWithValue(v.Key, v.Value ?? DBNull.Value);
            return c;
        }

        public int ExecuteNonQuery()
        {
            Match f = TSql.Function.Match(CommandText);
            if (!f.Success)
                return Command(CommandText, new Dictionary<string, object>()).ExecuteNonQuery();
            //Функция хранится в базе своим определением и подставляется в запросы
            SqliteCommand c = connection.con.CreateCommand();
            c.CommandText = "create table if not exists __functions (Name text primary key, Definition text); insert into __functions values (@name, @def)";
            c.Parameters.AddWithValue("@name", f.Groups[1].Value.ToLowerInvariant());
            c.Parameters.AddWithValue("@def", CommandText.Trim());
            // Returns what SQLite reports for these two statements rather than -1, which SqlClient
            // gives for CREATE FUNCTION.
            return c.ExecuteNonQuery();
        }

        //Пакет declare/set/select: каждое set считается отдельно, переменные идут параметрами
        public SqlDataReader ExecuteReader()
        {
            Dictionary<string, object> vars = new Dictionary<string, object>();
            string last = CommandText;
            if (Regex.IsMatch(CommandText, @"^\s*declare\b", RegexOptions.IgnoreCase))
            {
                List<string> st = TSql.Statements(CommandText);
                foreach (string s in st)
                {
                    Match set = Regex.Match(s, @"^set\s+(@\w+)\s*=(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (set.Success)
                        vars[set.Groups[1].Value] = Command("select " + set.Groups[2].Value, vars).ExecuteScalar();
                }
                last = st[st.Count - 1];
            }
            return connection.reader = new SqlDataReader(Command(last, vars).ExecuteReader(), connection);
        }

        //Значение с типом, как его отдает SQL Server: по объявленному типу столбца или функции dbo
        public object ExecuteScalar()
        {
            SqlDataReader rd = ExecuteReader();
            try
            {
                // A NULL first value gives null here, whereas SqlClient returns DBNull.Value and
                // keeps null for an empty result.
                if (!rd.Read() || rd.rd.IsDBNull(0))
                    return null;
                Match f = Regex.Match(CommandText, @"^\s*select\s+dbo\.(\w+)\s*\(", RegexOptions.IgnoreCase);
                string type = f.Success ? TSql.Definition(f.Groups[1].Value, connection.con).Groups[3].Value : rd.rd.GetDataTypeName(0);
                object v = rd.rd.GetValue(0);
                if (type.Equals("bit", StringComparison.OrdinalIgnoreCase))
                    return Convert.ToBoolean(v);
                if (type.StartsWith("int", StringComparison.OrdinalIgnoreCase))
                    return Convert.ToInt32(v);
                return v;
            }
            finally
            {
                rd.Close();
            }
        }

        /// <summary>
        /// Does nothing here, so the SQLite commands made by Command are not disposed, unlike
        /// SqlCommand.Dispose, which releases the command.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SqlDataReader
    {
        internal SqliteDataReader rd;
        SqlConnection connection;

        internal SqlDataReader(SqliteDataReader rd, SqlConnection connection)
        {
            this.rd = rd;
            this.connection = connection;
        }

        public bool HasRows { get { return rd.HasRows; } }
        public bool Read() { return rd.Read(); }
        public int GetInt32(int i) { return rd.GetInt32(i); }
        public string GetString(int i) { return rd.GetString(i); }
        public float GetFloat(int i) { return rd.GetFloat(i); }
        public bool GetBoolean(int i) { return rd.GetBoolean(i); }
        public DateTime GetDateTime(int i) { return rd.GetDateTime(i); }

        public void Close()
        {
            rd.Close();
            connection.reader = null;
        }
    }
}
