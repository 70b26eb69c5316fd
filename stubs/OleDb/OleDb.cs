// Stand-in for System.Data.OleDb with the Jet engine behind it: Mono's OleDb classes throw on every member
// and Jet is Windows-only. These classes hand the blog's Jet SQL on to SQLite (Mono.Data.Sqlite) on the file
// that "Data Source=" names: positional ? parameters converted by their OleDbType, SELECT TOP n, #date#
// literals, DATEDIFF and NOW(); and they return Jet's types (Long as Int32, Byte, Integer as Int16, Date).
// Only the members that the blog calls are here.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal SqliteConnection Sqlite;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(JetNow));
            SqliteFunction.RegisterFunction(typeof(JetDateDiff));
        }

        public OleDbConnection(string connectionString)
        {
            // Only Data Source is read from the connection string; the stub ignores Provider and
            // every other keyword, which OleDbConnection would parse and use.
            string file = Regex.Match(connectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            Sqlite = new SqliteConnection("Data Source=" + file);
        }

        public ConnectionState State { get { return Sqlite.State; } }
        public void Open() { Sqlite.Open(); }
        public void Close() { Sqlite.Close(); }
    }

    public class OleDbParameter
    {
        internal OleDbType Type;
        public object Value { get; set; }

        /// <summary>
        /// The name is dropped here, while OleDbParameter keeps it as ParameterName; values bind
        /// only in the order they were added.
        /// </summary>
        public OleDbParameter(string name, OleDbType type) { Type = type; }

        internal object SqliteValue()
        {
            switch (Type)
            {
                case OleDbType.TinyInt:
                case OleDbType.UnsignedTinyInt: return Convert.ToByte(Value);
                case OleDbType.SmallInt: return Convert.ToInt16(Value);
                case OleDbType.Integer: return Convert.ToInt32(Value);
                case OleDbType.BigInt: return Convert.ToInt64(Value);
                case OleDbType.Date:
                case OleDbType.DBDate:
                case OleDbType.DBTimeStamp: return Value is string ? DateTime.Parse((string)Value) : Value;
                default: return Value == null ? (object)DBNull.Value : Value.ToString();
            }
        }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> Items = new List<OleDbParameter>();

        public OleDbParameter Add(string name, OleDbType type)
        {
            OleDbParameter parameter = new OleDbParameter(name, type);
            Items.Add(parameter);
            return parameter;
        }

        public int Count { get { return Items.Count; } }
        public void Insert(int index, OleDbParameter parameter) { Items.Insert(index, parameter); }
        public void Clear() { Items.Clear(); }
    }

    public class OleDbCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();
        public OleDbConnection Connection { get; set; }
        public string CommandText { get; set; }
        public OleDbParameterCollection Parameters { get { return parameters; } }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
                return command.ExecuteNonQuery();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ToSqlite().ExecuteReader());
        }

        private SqliteCommand ToSqlite()
        {
            SqliteCommand command = Connection.Sqlite.CreateCommand();
            command.CommandText = JetToSqlite(CommandText);
            foreach (OleDbParameter parameter in parameters.Items)
                command.Parameters.Add(new SqliteParameter { Value = parameter.SqliteValue() });
            return command;
        }

        /// <summary>Rewrites what SQLite does not read of Jet's SQL: SELECT TOP n and #date# literals.</summary>
        internal static string JetToSqlite(string sql)
        {
            sql = Regex.Replace(sql, "#([^#']+)#", m =>
            {
                DateTime date;
                return DateTime.TryParse(m.Groups[1].Value, out date) ? "'" + date.ToString("yyyy-MM-dd HH:mm:ss") + "'" : m.Value;
            });
            Match top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            return sql;
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteDataReader reader;
        private bool closed;

        internal OleDbDataReader(SqliteDataReader reader) { this.reader = reader; }

        public bool HasRows { get { return reader.HasRows; } }
        public bool IsClosed { get { return closed; } }
        public bool Read() { return reader.Read(); }
        public object this[string name] { get { return JetValue(reader[name]); } }
        internal int FieldCount { get { return reader.FieldCount; } }
        internal string GetName(int i) { return reader.GetName(i); }
        internal Type GetFieldType(int i) { Type type = reader.GetFieldType(i); return type == typeof(long) ? typeof(int) : type; }
        internal object GetValue(int i) { return JetValue(reader.GetValue(i)); }

        public void Close()
        {
            if (closed) return;
            closed = true;
            reader.Close();
        }

        /// <summary>Jet's Long is 32 bits; SQLite hands integers back as Int64.</summary>
        private static object JetValue(object value)
        {
            return value is long ? (object)Convert.ToInt32((long)value) : value;
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand command) { this.command = command; }

        public int Fill(DataSet dataSet, string tableName)
        {
            // A new table is always added, so filling a name the DataSet already holds throws
            // DuplicateNameException here, where OleDbDataAdapter would fill the existing table.
            DataTable table = new DataTable(tableName);
            dataSet.Tables.Add(table);
            return Fill(table);
        }

        /// <summary>Like OleDb's adapter, opens a closed connection for the fill and closes it again.</summary>
        public int Fill(DataTable table)
        {
            bool opened = command.Connection.State == ConnectionState.Closed;
            if (opened)
                command.Connection.Open();
            OleDbDataReader reader = command.ExecuteReader();
            try
            {
                for (int i = 0; i < reader.FieldCount; i++)
                    table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                        values[i] = reader.GetValue(i);
                    table.Rows.Add(values);
                }
                return table.Rows.Count;
            }
            finally
            {
                reader.Close();
                if (opened)
                    command.Connection.Close();
            }
        }
    }

    [SqliteFunction(Name = "NOW", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class JetNow : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>Jet's DATEDIFF(interval, a, b): the year, month or day boundaries from a to b.</summary>
    [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class JetDateDiff : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[1] == null || args[1] is DBNull || args[2] == null || args[2] is DBNull)
                return null;
            DateTime a = DateTime.Parse(args[1].ToString(), CultureInfo.InvariantCulture);
            DateTime b = DateTime.Parse(args[2].ToString(), CultureInfo.InvariantCulture);
            switch (args[0].ToString().ToLowerInvariant())
            {
                case "yyyy": return b.Year - a.Year;
                case "m": return (b.Year * 12 + b.Month) - (a.Year * 12 + a.Month);
                case "d": return (b.Date - a.Date).Days;
                // Intervals other than yyyy, m and d throw here, while Jet's DATEDIFF also accepts
                // q, y, w, ww, h, n and s.
                default: throw new NotSupportedException("DATEDIFF interval " + args[0]);
            }
        }
    }
}
