using System.Data;
using System.Data.OleDb;

using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Topos.TPDataTier;

namespace WelmeTo.StarData
{
	/// <summary>
	/// Specilization for accessing Users from MS Access using Oledb 
	/// </summary>
	public class UserDataAccess : MSAccessOLE, IGetData
	{
		public UserDataAccess(OleDbConnection connection) : base(connection)
		{
			TableName = "Users";
			PrimaryKey = "UserID";
		}

		/// <summary>
		/// load the complete dataSet based on task specific
		/// browser params
		/// </summary>
		public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
		{
			string strSelectSql = "";
			SampleBrowserParam sp = (SampleBrowserParam)brParam;
			if(brParam.GetType() == typeof(SampleBrowserParam))
			{
				// Both date bounds are inclusive, and only users with at least one MeasurementLog
				// entry in that range are listed.
				strSelectSql = "SELECT UserName FROM Users " 
				+ " WHERE UserID in (SELECT DISTINCT UserID FROM MeasurementLog "
				+ " WHERE MeasurementLog.DateStamp >= @StartDate and "
				+ " MeasurementLog.DateStamp <= @EndDate)";
			}
			else if(brParam.GetType() == typeof(JournalBrowserParam))
			{
				strSelectSql = "SELECT DISTINCT Username FROM Journal "
					+ " WHERE Journal.DateStamp >= @StartDate and " 
					+ " Journal.DateStamp <= @EndDate";
			}

			OleDbCommand selectCommand = new OleDbCommand(strSelectSql, Connection);

			// Add a couple of params and their types
			selectCommand.Parameters.Add("@StartDate", System.Data.OleDb.OleDbType.Date, 8).Value = sp.StartDate;
			// OleDb binds parameters by position, not by name, so they must be added in the order
			// the placeholders appear: start date first, then end date.
			selectCommand.Parameters.Add("@EndDate", System.Data.OleDb.OleDbType.Date, 8).Value = sp.EndDate;
			
			try
			{
				base.LoadDataSet(dataSet, selectCommand);
			}
			catch(DataTierException chex)
			{
				// The caught exception is kept as the inner exception, and exceptions of other
				// types pass through unwrapped.
				throw new DataTierException("Failed Loading User Data", chex);
			}
		}

		/// <summary>
		/// Loads a complete dataset from the session data provided
		/// </summary>
		public void GetSessionData(DataSet dataSet, ISetupParams brParam)
		{
			// Not used for this data provider
		}
	}
}
