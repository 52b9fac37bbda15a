using System.Data;
using System.Data.OleDb;

using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Topos.TPDataTier;

namespace WelmeTo.StarData
{
	/// <summary>
	/// Specilization for accessing meters from MS Access using Oledb 
	/// </summary>
	public class MeterAccess : MSAccessOLE, IGetData
	{
		public MeterAccess(OleDbConnection connection) : base(connection)
		{
			TableName = "Meters";
			PrimaryKey = "MeterID";
		}

		/// <summary>
		/// load the complete dataSet based on task specific
		/// browser params
		/// </summary>
		public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
		{
			// Throws InvalidCastException if brParam is any other ISetupParams type.
			SampleBrowserParam sp = (SampleBrowserParam)brParam;

			// Both date bounds are inclusive, and each meter is returned once however many log
			// rows it has in range.
			string strSelectSql = "SELECT SerialNumber FROM Meters "
				+ " WHERE MeterID in (SELECT DISTINCT MeterID FROM MeasurementLog "
				+ " WHERE MeasurementLog.DateStamp >= @StartDate and "
				+ " MeasurementLog.DateStamp <= @EndDate)";
				
			OleDbCommand selectCommand = new OleDbCommand(strSelectSql, Connection);

			// Add a couple of params and their types
			selectCommand.Parameters.Add("@StartDate", System.Data.OleDb.OleDbType.Date, 8).Value = sp.StartDate;
			// OleDb binds parameters by position, not by name, so these Add calls must stay in the
			// same order as @StartDate and @EndDate appear in the SQL.
			selectCommand.Parameters.Add("@EndDate", System.Data.OleDb.OleDbType.Date, 8).Value = sp.EndDate;
			
			try
			{
				base.LoadDataSet(dataSet, selectCommand);
			}
			catch(DataTierException chex)
			{
				throw new DataTierException("Failed Loading Meter Data", chex);
			}
		}

		/// <summary>
		/// Loads a complete dataset from the session data provided
		/// </summary>
		public void GetSessionData(DataSet dataSet, ISetupParams brParam)
		{
			// Not implemented for meters - meters are a subset of data
		}
	}
}
