/*
 * Reads names from the Folder table for folders that have at least one MeasurementLog entry dated
 * within a requested range. The range comes from a SampleBrowserParam and is bound to an OleDb
 * command, which goes to the base class's LoadDataSet; a DataTierException thrown there is
 * rewrapped with a folder-specific message.
 */
using System.Data;
using System.Data.OleDb;
using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Topos.TPDataTier;

namespace WelmeTo.StarData
{
    public class FolderAccess:MSAccessOLE, IGetData
    {
        const string tableName = "Folder";

        public FolderAccess(OleDbConnection connection) :
            base(connection)
        {
            TableName = "Folder";
            PrimaryKey = "FolderID";
        }

        public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
        {
            //Query data between StartDate and EndDate.                     
            string sqlText = "SELECT Name FROM " + tableName + "  WHERE FolderID in " +
                                    "(SELECT DISTINCT FolderID FROM MeasurementLog " +
                                     " WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate)";
            
            // The cast throws InvalidCastException if the caller passes any other ISetupParams
            // type.
            SampleBrowserParam sParam = (SampleBrowserParam)brParam;
            
            OleDbCommand cmd = new OleDbCommand(sqlText, Connection);

            // OleDb binds parameters by position, not name, so StartDate must be added before
            // EndDate to match the placeholder order.
            cmd.Parameters.Add("@StartDate", OleDbType.Date, 8).Value = sParam.StartDate;
            cmd.Parameters.Add("@EndDate", OleDbType.Date, 8).Value = sParam.EndDate;

            try
            {
                LoadDataSet(dataSet, cmd);
            }
            catch (DataTierException ex)
            {
                throw new DataTierException("Failed Loading Folder Data", ex);
            }
        }

        public void GetSessionData(DataSet dataSet, ISetupParams brParam)
        {
        }
    }
}
