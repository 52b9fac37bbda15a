// Stand-in for the vendor's Access data tier (Topos.TPDataTier.MSAccessOLE and its ProviderAccess and
// ITopos accessors), working through the OleDb stand-in on the SQLite file that stands in for the .mdb.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Mono.Data.Sqlite;
using Topos.TPDBConnection;

namespace Topos.TPDataTier
{
    public class MSAccessOLE
    {
        public MSAccessOLE(OleDbConnection connection) { Connection = connection; }

        public OleDbConnection Connection { get; set; }
        public string TableName { get; set; }
        public string PrimaryKey { get; set; }
        public bool RestrictConnectionErrorMsg { get; set; }

        /// <summary>Runs the work on the open connection; any failure is a DataTierException.</summary>
        protected T Run<T>(Func<T> work)
        {
            bool opened = Connection.State != ConnectionState.Open;
            try
            {
                if (opened) Connection.Open();
                return work();
            }
            catch (DataTierException) { throw; }
            catch (Exception e)
            {
                throw new DataTierException(RestrictConnectionErrorMsg ? "Database access failed" : e.Message, e);
            }
            finally
            {
                if (opened) Connection.Close();
            }
        }

        /// <summary>Fills the table; returns the number of rows read.</summary>
        public int LoadDataTable(DataTable dataTable, OleDbCommand command)
        {
            return Run(() =>
            {
                int before = dataTable.Rows.Count;
                using (SqliteCommand cmd = command.Build(null))
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        if (!dataTable.Columns.Contains(reader.GetName(i)))
                            dataTable.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        dataTable.Rows.Add(values);
                    }
                }
                dataTable.AcceptChanges();
                return dataTable.Rows.Count - before;
            });
        }

        /// <summary>Fills the DataSet table named TableName, creating it or refilling it without duplicating rows.</summary>
        public int LoadDataSet(DataSet dataSet, OleDbCommand command)
        {
            DataTable read = new DataTable(TableName);
            int count = LoadDataTable(read, command);
            DataTable table = dataSet.Tables[TableName];
            if (table == null)
            {
                dataSet.Tables.Add(read);
                return count;
            }
            bool keyed = !string.IsNullOrEmpty(PrimaryKey) && table.Columns.Contains(PrimaryKey);
            foreach (DataRow row in read.Rows)
            {
                bool present = false;
                foreach (DataRow old in table.Rows)
                    if (keyed ? Equals(old[PrimaryKey], row[PrimaryKey]) : SameValues(old, row)) { present = true; break; }
                if (!present) table.ImportRow(row);
            }
            return count;
        }

        private static bool SameValues(DataRow a, DataRow b)
        {
            for (int i = 0; i < b.Table.Columns.Count; i++)
                if (!Equals(a[b.Table.Columns[i].ColumnName], b[i])) return false;
            return true;
        }

        /// <summary>Deletes the table's deleted rows through the adapter's DeleteCommand.</summary>
        public int UpdateTableRows(OleDbDataAdapter adapter, DataTable table)
        {
            return Run(() =>
            {
                int count = 0;
                foreach (DataRow row in table.Rows)
                    if (row.RowState == DataRowState.Deleted)
                        using (SqliteCommand cmd = adapter.DeleteCommand.Build(row))
                            count += cmd.ExecuteNonQuery();
                return count;
            });
        }

        /// <summary>Inserts a row of TableName filled by the IRowFill; returns its new PrimaryKey value.</summary>
        protected int InsertRow(IRowFill rowFill, Action<DataRow> complete)
        {
            DataTable schema = new DataTable(TableName);
            LoadDataTable(schema, new OleDbCommand("SELECT * FROM " + TableName + " WHERE 1=0", Connection));
            DataRow row = schema.NewRow();
            rowFill.FillRow(row);
            if (complete != null) complete(row);
            return Run(() =>
            {
                List<string> names = new List<string>();
                OleDbCommand insert = new OleDbCommand("", Connection);
                foreach (DataColumn col in schema.Columns)
                    if (col.ColumnName != PrimaryKey && row[col] != DBNull.Value)
                    {
                        names.Add(col.ColumnName);
                        insert.Parameters.AddWithValue("@p" + insert.Parameters.Count, row[col]);
                    }
                insert.CommandText = "INSERT INTO " + TableName + " ([" + string.Join("], [", names) + "]) VALUES ("
                    + string.Join(", ", insert.Parameters.ConvertAll(p => p.ParameterName)) + ")";
                using (SqliteCommand cmd = insert.Build(null)) cmd.ExecuteNonQuery();
                using (SqliteCommand cmd = new SqliteCommand("SELECT last_insert_rowid()", Connection.Inner))
                    return Convert.ToInt32(cmd.ExecuteScalar());
            });
        }
    }

    /// <summary>An Access provider: connects to the file that the host's DBConnection names.</summary>
    public abstract class ProviderAccess : Provider
    {
        public OleDbConnection Connection { get; private set; }

        public override void Connect(DBConnection dbCon)
        {
            Connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbCon.DatabaseFile);
        }

        public override string ProviderTypeToString { get { return "MS Access"; } }
    }

    public class CFR21Access : MSAccessOLE, ICFR21
    {
        public CFR21Access(OleDbConnection connection) : base(connection)
        {
            TableName = "21CFR_Signature";
            PrimaryKey = "CfrID";
        }

        public int Add(IRowFill rowFill) { return InsertRow(rowFill, null); }
    }

    public class UserAccess : MSAccessOLE, IUser
    {
        public UserAccess(OleDbConnection connection) : base(connection)
        {
            TableName = "Users";
            PrimaryKey = "UserID";
        }

        public int Find(string userName)
        {
            DataRow row = Select("UserName", userName);
            return row == null ? -1 : Convert.ToInt32(row["UserID"]);
        }

        public int Add(IRowFill rowFill)
        {
            return InsertRow(rowFill, row => row["DateCreated"] = row["ModifyDate"] = DateTime.Now);
        }

        public DataRow LoadUser(int userID) { return Select("UserID", userID); }

        private DataRow Select(string column, object value)
        {
            OleDbCommand cmd = new OleDbCommand("SELECT * FROM Users WHERE " + column + " = @Value", Connection);
            cmd.Parameters.AddWithValue("@Value", value);
            DataTable table = new DataTable(TableName);
            LoadDataTable(table, cmd);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }
    }

    public class JournalAccess : MSAccessOLE, IJournal
    {
        public JournalAccess(OleDbConnection connection) : base(connection) { TableName = "Journal"; }
    }

    public class GenPurposeAccess : MSAccessOLE, IGenPurpose
    {
        public GenPurposeAccess(OleDbConnection connection) : base(connection) { }

        /// <summary>Opens the database and runs a trivial query on it.</summary>
        public void TestConnection()
        {
            LoadDataTable(new DataTable(), new OleDbCommand("SELECT COUNT(*) FROM sqlite_master", Connection));
        }
    }
}
