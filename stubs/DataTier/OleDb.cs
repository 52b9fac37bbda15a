// Stand-in for System.Data.OleDb and the Jet engine behind it, which Mono lacks: the members the
// add-in calls, executing Access SQL on a SQLite file (Mono.Data.Sqlite). Compiled into CyveLia.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType { Integer, Date, VarWChar }

    public class OleDbConnection : IDisposable
    {
        internal readonly string DataSource;
        internal SqliteConnection Inner;

        /// <summary>A Jet connection string: Provider=…;Data Source=&lt;file&gt;.</summary>
        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
            foreach (string part in connectionString.Split(';'))
            {
                string[] pair = part.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    DataSource = pair[1].Trim();
            }
        }

        public string ConnectionString { get; private set; }
        public ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        public void Open()
        {
            // A missing file throws InvalidOperationException here, whereas the real
            // OleDbConnection reports it as an OleDbException. Only the Data Source part is read,
            // and the Provider is ignored.
            if (DataSource == null || !File.Exists(DataSource))
                throw new InvalidOperationException("Could not find file '" + DataSource + "'.");
            Inner = new SqliteConnection("Data Source=" + DataSource);
            Inner.Open();
        }

        public void Close()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }

        public void Dispose() { Close(); }
    }

    public class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType type) { ParameterName = name; OleDbType = type; }

        /// <summary>
        /// Size, direction, nullability, precision, scale and source version are accepted but not
        /// kept, unlike the real OleDbParameter, which stores each of them.
        /// </summary>
        public OleDbParameter(string name, OleDbType type, int size, ParameterDirection direction, bool isNullable,
            byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
            : this(name, type)
        {
            SourceColumn = sourceColumn;
            Value = value;
        }

        public string ParameterName { get; private set; }
        public OleDbType OleDbType { get; private set; }
        public string SourceColumn { get; private set; }
        public object Value { get; set; }
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        public new OleDbParameter Add(OleDbParameter p) { base.Add(p); return p; }
        public OleDbParameter Add(string name, OleDbType type) { return Add(new OleDbParameter(name, type)); }
        /// <summary>
        /// The size argument is dropped, unlike the real collection.
        /// </summary>
        public OleDbParameter Add(string name, OleDbType type, int size) { return Add(name, type); }
        public OleDbParameter AddWithValue(string name, object value) { return Add(new OleDbParameter(name, OleDbType.VarWChar) { Value = value }); }
    }

    public class OleDbCommand
    {
        // Jet takes a name that starts with a digit (21CFR_Signature); SQLite needs it quoted.
        private static readonly Regex DigitName = new Regex(@"(?<![\[\w'.])(\d+[A-Za-z_]\w*)");

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
            Parameters = new OleDbParameterCollection();
        }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; private set; }
        public UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>The SQLite command on the open connection, its parameters taken from the row where one is given.</summary>
        internal SqliteCommand Build(DataRow row)
        {
            SqliteCommand cmd = new SqliteCommand(DigitName.Replace(CommandText, "[$1]"), Connection.Inner);
            foreach (OleDbParameter p in Parameters)
            {
                object value = row != null && p.SourceColumn != null ? row[p.SourceColumn, DataRowVersion.Original] : p.Value;
                cmd.Parameters.Add(new SqliteParameter(p.ParameterName, value ?? DBNull.Value));
            }
            return cmd;
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand DeleteCommand { get; set; }
    }
}
