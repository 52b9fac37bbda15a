/*
 * Reads the database schema version from the Version table and stores it on the browser
 * parameters, where MethodAccess checks it when choosing its columns.
 */
using System;
using System.Data;
using System.Data.OleDb;

using Topos.TPDataTier;
using Sherpa.DataTierInterface;
using Sherpa.BSTierInterface;


namespace WelmeTo.StarData
{
    public class DBVersionAccess : MSAccessOLE, IGetData
    {
        public DBVersionAccess(OleDbConnection connection)
            : base(connection)
        {
            Connection = connection;
            TableName = "Version";
            PrimaryKey = "VersionNumber";
        }


        #region IGetData Members

        public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
        {
            int id = -1;
            string sqlStatement = "";

            // The cast requires a SampleBrowserParam, because the version is written back onto it.
            SampleBrowserParam param = (SampleBrowserParam)brParam;

            sqlStatement = "SELECT VersionNumber FROM Version";
            OleDbCommand command = new OleDbCommand(sqlStatement, Connection);
            try
            {
                DataTable dtbl = new DataTable("Version");
                id = LoadDataTable(dtbl, command);
                // The LoadDataTable result is used as a row count. When it is positive, the last
                // row is read, so 2 gives Rows[1]. Otherwise DBVersion keeps its previous value.
                if (id > 0) param.DBVersion = Convert.ToInt32(dtbl.Rows[id-1][0]);
            }
            catch (DataTierException e)
            {                
                throw new DataTierException("Failed Loading Database Version Data", e);
             }
        }

        public void GetSessionData(DataSet dataSet, ISetupParams brParam)
        {
        }

        #endregion

    }
}
