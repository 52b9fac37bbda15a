using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using Topos.TPDataTier;
using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;

namespace WelmeTo.StarData
{
	/// <summary>
	/// Summary description for CFR21DataAccess.
	/// </summary>
	public class CFR21DataAccess : MSAccessOLE, IGetData
	{
		/// <summary>
		/// Sets the table name for the base class; the queries below name 21CFR_Signature directly.
		/// </summary>
		public CFR21DataAccess(OleDbConnection connection) : base(connection)
		{
			// set the table name 
			this.TableName = "21CFR_Signature";
		}

		public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
		{
			// Always throws: this type has no browser query.
			throw new DataTierException("No Browser work required for Method");
		}

		public void GetSessionData(DataSet dataSet, ISetupParams brParam)
		{
			StringBuilder sb;
			// Throws InvalidCastException unless brParam is a SampleBrowserParam.
			SampleBrowserParam smplParam = (SampleBrowserParam)brParam;
			sb = new StringBuilder("SELECT ");
			sb.Append(" DateTime, U.UserName, U.FullName, ");
			sb.Append(" R.Label AS [Reason], Comments, S.SampleID");
			// Access needs these nested parentheses when one FROM clause holds more than one JOIN.
			sb.Append(" FROM ((21CFR_Signature S");
			sb.Append(" INNER JOIN Users U ON S.UserID=U.UserID)");
			sb.Append(" INNER JOIN _21CFRReasons R ON S.Reason=R.Id)");
			// use the SampleIDs from the MeasurementLog as the SampleIDs for comments
			if (smplParam.CFR21SamplesOnly)
			{
				// only collect records with 21 CFR comments
				sb.Append(" WHERE S.SampleID in (SELECT SampleID FROM MeasurementLog ");
			}
			else
			{
				// collect all records with a sample associated - even if they don't have 21 CFR comments in the sample
				sb.Append(" WHERE S.SampleID in (SELECT DISTINCT SampleID FROM MeasurementLog ");
			}

			if (smplParam.ManualWhereList != null)
			{
				// Appended as-is, so the list must already be a parenthesised SQL list, for
				// example "(3,7,12)".
				sb.Append(" WHERE MeasurementLog.SampleID IN " + smplParam.ManualWhereList);
			}
			else
			{
				sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate");
			}

			// trailing paren for select
			sb.Append(")");
			OleDbCommand cmd = new OleDbCommand(sb.ToString(), this.Connection);
			// OleDb binds parameters by position, not by name, so the Add calls must follow the
			// order in which the placeholders appear.
			cmd.Parameters.Add("@StartDate", OleDbType.Date, 8).Value = smplParam.StartDate;
			cmd.Parameters.Add("@EndDate", OleDbType.Date, 8).Value = smplParam.EndDate;
			try
			{
				LoadDataSet(dataSet, cmd);
			}
			catch(DataTierException e)
			{
				// Only DataTierException is wrapped; any other exception from LoadDataSet
				// propagates unchanged.
				throw new DataTierException("Failed Loading 21 CFR Data", e);
			}
		}

		public void AppendNewRecord(DataSet dataSet, int cfr21ID)
		{
			// This method handles appending a SINGLE new 21 CFR signature record to the current
			//  dataset by using the primary key to refresh the whole dataset - which then
			//  only causes a tiny amount of overhead for another select off the database. 
			// Optimizations would be to create a DataRow in the dataset and add the
			//  values from the comments dlg box to the dataset directly - but this 
			//  method is much, much easier - because the 21 cfr signature could logically be
			//  used to alter data on do any number of a million things - thus it is much
			//  easier to leverage the existing methods to populate the dataset. 
			StringBuilder sb;
			sb = new StringBuilder("SELECT ");
			sb.Append(" DateTime, U.UserName, U.FullName, ");
			sb.Append(" R.Label AS [Reason], Comments, S.SampleID");
			sb.Append(" FROM ((21CFR_Signature S");
			sb.Append(" INNER JOIN Users U ON S.UserID=U.UserID)");
			sb.Append(" INNER JOIN _21CFRReasons R ON S.Reason=R.Id)");
			// Same columns and joins as GetSessionData, so change both together; the filter on
			// CfrID selects a single signature record.
			sb.Append(" WHERE S.CfrID = @PrimeId");

			OleDbCommand cmd = new OleDbCommand(sb.ToString(), this.Connection);
			cmd.Parameters.Add("@PrimeId", OleDbType.Integer, 4).Value = cfr21ID;

			try
			{
				LoadDataSet(dataSet, cmd);
			}
			catch(DataTierException e)
			{
				throw new DataTierException("Failed Appending new 21 CFR record", e);
			}
		}
	}
}
