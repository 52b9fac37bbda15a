/*
 * Loads calibration records into a caller's DataSet, with one table for each measurement type that
 * the browser parameters enable. GetSessionData stores the parameters and the target DataSet in
 * fields, then calls one loader for each enabled type. Each loader sets TableName and builds a Jet
 * SQL query that joins its calibration table to the title and meter lookups. The query is
 * restricted to calibrations referenced by MeasurementLog rows, chosen either by an explicit
 * SampleID list or by a date range. After loading, the pH, COND and DO loaders blank the
 * AutoDetect values of calibration points beyond each row's NumPoints.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;

using Topos.TPDataTier;
using Sherpa.DataTierInterface;
using Sherpa.BSTierInterface;

namespace WelmeTo.StarData
{
    /// <summary>
    /// This class supports the Data Loading for Calibration data,
    /// providing methods to build DataTables consisting of enum names(from enumDef tables) and data table rows
    /// subsequently loaded into a dataset.
    /// </summary>
    public class CalibrationAccess : MSAccessOLE, IGetData
    {
        /// <summary>
        /// Browser parameters from the current GetSessionData call. Every loader reads its sample
        /// filter and dates from here, so this field must be set before any loader runs.
        /// </summary>
        private SampleBrowserParam mSmplBrwParam;
        /// <summary>
        /// Target DataSet of the current GetSessionData call, shared by every loader and by
        /// FixAutoDetectNullFields.
        /// </summary>
        private DataSet mDs;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">OleDbConnection Object to the Database</param>
        public CalibrationAccess(OleDbConnection connection)
            : base(connection)
        {
            // Left empty because each loader assigns its own table name before it builds its
            // query.
            TableName = "";
            PrimaryKey = "";
        }


        #region IGetData Members

        public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
        {
            // Calibration data is only loaded per session, so any browser request fails with this
            // exception.
            throw new DataTierException("No Browser work required for Calibration");
        }

        /// <summary>
        /// Method to fill a dataset with all the Tables required for Calibration
        /// </summary>
        /// <param name="brParam">Browser Parameter</param>
        /// <param name="dataSet">DataSet to fill</param>
        public void GetSessionData(DataSet dataSet, ISetupParams brParam)
        {
            // The cast requires brParam to be a SampleBrowserParam. Any other ISetupParams type
            // throws InvalidCastException before anything is loaded.
            mSmplBrwParam = (SampleBrowserParam)brParam;
            // Both fields are assigned before the loaders run because the loaders take no
            // arguments and read these fields instead.
            mDs = dataSet;
            if (mSmplBrwParam.Ph)
            {
                GetCalibrationPHData();
            }
            if (mSmplBrwParam.Ise)
            {
                GetCalibrationISEData();
            }
            if (mSmplBrwParam.Orp)
            {
                GetCalibrationORPData();
            }
            // Any of the Cond, Tds, Salinity or Res flags loads the single Calibration_COND table.
            // It is loaded at most once, even when several of these flags are set.
            if (mSmplBrwParam.Cond || mSmplBrwParam.Tds || mSmplBrwParam.Salinity || mSmplBrwParam.Res)
            {
                GetCalibrationCONDData();
            }
            if (mSmplBrwParam.Do)
            {
                GetCalibrationDOData();
            }

        }

        #endregion

        /// <summary>
        /// This method clears the AutoDetect fields of calibration points beyond NumPoints.
        /// </summary>
        private void FixAutoDetectNullFields(string tableName)
        {
            // Any exception inside the loop is caught and discarded. It ends the clean-up early
            // and leaves the remaining rows as loaded, while the caller's load still counts as
            // successful.
            try
            {
                string strNumPoints;
                int numPoints;
                // Callers pass TableName, which the loop body also uses as its index, so the row
                // count and the rows come from the same table.
                for (int i = 0; i < mDs.Tables[tableName].Rows.Count; i++)
                {
                    strNumPoints = mDs.Tables[TableName].Rows[i]["NumPoints"].ToString();
                    // A DBNull NumPoints converts to an empty string, so rows without a point
                    // count are left untouched.
                    if (strNumPoints.Length == 0) continue;
                    numPoints = Convert.ToInt32(strNumPoints);
                    // Example: NumPoints 3 clears P5_AutoDetect and P4_AutoDetect and keeps P1 to
                    // P3. The Columns.Contains checks let the same method run on Calibration_DO,
                    // whose query selects only P1 and P2 columns.
                    if (numPoints < 5 && mDs.Tables[TableName].Columns.Contains("P5_AutoDetect")) mDs.Tables[TableName].Rows[i]["P5_AutoDetect"] = DBNull.Value;
                    if (numPoints < 4 && mDs.Tables[TableName].Columns.Contains("P4_AutoDetect")) mDs.Tables[TableName].Rows[i]["P4_AutoDetect"] = DBNull.Value;
                    if (numPoints < 3 && mDs.Tables[TableName].Columns.Contains("P3_AutoDetect")) mDs.Tables[TableName].Rows[i]["P3_AutoDetect"] = DBNull.Value;
                    // P2 and P1 are cleared without a column check because every table this method
                    // runs on selects both of them.
                    if (numPoints < 2) mDs.Tables[TableName].Rows[i]["P2_AutoDetect"] = DBNull.Value;
                    if (numPoints < 1) mDs.Tables[TableName].Rows[i]["P1_AutoDetect"] = DBNull.Value;
                }
            }
            catch { }
        }


        /// <summary>
        /// This method fills a dataset with all the Tables required for CalPH data.
        /// </summary>
        private void GetCalibrationPHData()
        {
            // Set first because FixAutoDetectNullFields, called after the load, looks up
            // mDs.Tables by this name.
            TableName = "Calibration_PH";

            // To return everything from the table
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [MeterSerNum], NumPoints, ");
            sb.Append(" P1_AutoDetect, P1_StandardValue, P1_mV, P1_Temperature, ");
            sb.Append(" P2_AutoDetect, P2_StandardValue, P2_mV, P2_Temperature, ");
            sb.Append(" P3_AutoDetect, P3_StandardValue, P3_mV, P3_Temperature, ");
            sb.Append(" P4_AutoDetect, P4_StandardValue, P4_mV, P4_Temperature, ");
            sb.Append(" P5_AutoDetect, P5_StandardValue, P5_mV, P5_Temperature, ");
            sb.Append(" E01, E02, E03, E04, Slope1, Slope2, Slope3, Slope4, ");
            sb.Append(" C.PH_CalibrationID ");
            // Jet requires each additional INNER JOIN to be wrapped in parentheses, so the two
            // joins here need two opening brackets.
            sb.Append(" FROM ((Calibration_PH C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            // The subquery keeps only calibrations referenced by at least one selected
            // MeasurementLog row. DISTINCT collapses repeats when many measurements share one
            // calibration.
            sb.Append(" WHERE C.PH_CalibrationID in (SELECT DISTINCT PH_CalibrationID FROM MeasurementLog ");

            // A non-null ManualWhereList selects measurements by SampleID and replaces the date
            // filter. It is appended as raw text, so it must already be a parenthesised list such
            // as (1,2,3).
            if (mSmplBrwParam.ManualWhereList != null)
            {
                sb.Append(" WHERE MeasurementLog.SampleID IN " + mSmplBrwParam.ManualWhereList);
            }
            else
            {
                sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate");
            }
            // Closes the subquery opened in the WHERE clause.
            sb.Append(")");

            OleDbCommand command = new OleDbCommand(sb.ToString(), Connection);
                // OleDb binds parameters by position rather than by name, so StartDate must be
                // added before EndDate to match their order in the query text.
                command.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
                command.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            try
            {
                // Only a DataTierException is wrapped with the table name. Other exceptions pass
                // through unchanged.
                LoadDataSet(mDs, command);
                // Runs only after a successful load, because it edits the rows just added.
                FixAutoDetectNullFields(TableName);
            }
            catch (DataTierException e)
            {
                throw new DataTierException("Failed Loading Calibration_PH Data", e);
            }
        }


        /// <summary>
        /// This method fills a dataset with all the Tables required for CalISE data.
        /// </summary>
        private void GetCalibrationISEData()
        {
            TableName = "Calibration_ISE";

            // To return everything from the table
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [MeterSerNum],");
            sb.Append(" NumPoints, Units, ");
            sb.Append(" P1_StandardValue, P1_mV, P1_Temperature, ");
            sb.Append(" P2_StandardValue, P2_mV, P2_Temperature, ");
            sb.Append(" P3_StandardValue, P3_mV, P3_Temperature, ");
            sb.Append(" P4_StandardValue, P4_mV, P4_Temperature, ");
            sb.Append(" P5_StandardValue, P5_mV, P5_Temperature, ");
            sb.Append(" E01, E02, E03, E04, Slope1, Slope2, Slope3, Slope4, ");
            sb.Append(" Blank, Blank_Units AS [BlankUnits], ISE_CalibrationID ");
            sb.Append(" FROM ((Calibration_ISE C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            // Same calibration filter as the pH query, keyed on ISE_CalibrationID.
            sb.Append(" WHERE C.ISE_CalibrationID in (SELECT DISTINCT ISE_CalibrationID FROM MeasurementLog ");

            if (mSmplBrwParam.ManualWhereList != null)
            {
                sb.Append(" WHERE MeasurementLog.SampleID IN " + mSmplBrwParam.ManualWhereList);
            }
            else
            {
                sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate");
            }
            sb.Append(")");

            OleDbCommand command = new OleDbCommand(sb.ToString(), Connection);
                command.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
                command.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            try
            {
                // The ISE query selects no AutoDetect columns, so no clean-up follows the load.
                LoadDataSet(mDs, command);
            }
            catch (DataTierException e)
            {
                throw new DataTierException("Failed Loading Calibration_ISE Data", e);
            }
        }

        /// <summary>
        /// This method fills a dataset with all the Tables required for CalORP data.
        /// </summary>
        private void GetCalibrationORPData()
        {
            // The ORP query selects a single AutoDetect column and no NumPoints, so
            // FixAutoDetectNullFields is not applied to this table.
            TableName = "Calibration_ORP";

            // To return everything from the table
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [MeterSerNum], ");
            sb.Append(" AutoDetect, mV_Measured, mV_Entered, ");
            sb.Append(" Offset, Temperature, ORP_CalibrationID ");
            sb.Append(" FROM ((Calibration_ORP C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            sb.Append(" WHERE C.ORP_CalibrationID in (SELECT DISTINCT ORP_CalibrationID FROM MeasurementLog ");

            if (mSmplBrwParam.ManualWhereList != null)
            {
                sb.Append(" WHERE MeasurementLog.SampleID IN " + mSmplBrwParam.ManualWhereList);
            }
            else
            {
                sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate");
            }
            sb.Append(")");

            OleDbCommand command = new OleDbCommand(sb.ToString(), Connection);
                command.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
                command.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            try
            {
                LoadDataSet(mDs, command);
            }
            catch (DataTierException e)
            {
                throw new DataTierException("Failed Loading Calibration_ORP Data", e);
            }
        }

        /// <summary>
        /// This method fills a dataset with all the Tables required for CalCOND data.
        /// </summary>
        private void GetCalibrationCONDData()
        {
            TableName = "Calibration_COND";

            // To return everything from the table
            StringBuilder sb = new StringBuilder("SELECT ");
            // NumPoints is aliased to its own name so that the result column read by
            // FixAutoDetectNullFields is named exactly NumPoints.
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [MeterSerNum], NumPoints AS [NumPoints], ");
            sb.Append(" P1_AutoDetect, P1_Conductivity, P1_Conductance, P1_Temperature, ");
            sb.Append(" P2_AutoDetect, P2_Conductivity, P2_Conductance, P2_Temperature, ");
            sb.Append(" P3_AutoDetect, P3_Conductivity, P3_Conductance, P3_Temperature, ");
            sb.Append(" P4_AutoDetect, P4_Conductivity, P4_Conductance, P4_Temperature, ");
            sb.Append(" P5_AutoDetect, P5_Conductivity, P5_Conductance, P5_Temperature, ");
            sb.Append(" Offset1, Offset2, Offset3, Offset4, Offset5, ");
            sb.Append(" K1, K2, K3, K4, K5, COND_CalibrationID ");
            sb.Append(" FROM ((Calibration_COND C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            sb.Append(" WHERE C.COND_CalibrationID in (SELECT DISTINCT COND_CalibrationID FROM MeasurementLog ");

            // As in the other loaders, a sample list takes precedence over the date range.
            if (mSmplBrwParam.ManualWhereList != null)
            {
                sb.Append(" WHERE MeasurementLog.SampleID IN " + mSmplBrwParam.ManualWhereList);
            }
            else
            {
                sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate");
            }
            sb.Append(")");

            OleDbCommand command = new OleDbCommand(sb.ToString(), Connection);
                command.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
                command.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            try
            {
                LoadDataSet(mDs, command);
                FixAutoDetectNullFields(TableName);
            }
            catch (DataTierException e)
            {
                throw new DataTierException("Failed Loading Calibration_COND Data", e);
            }
        }

        /// <summary>
        /// This method fills a dataset with all the Tables required for CalDO data.
        /// </summary>
        private void GetCalibrationDOData()
        {
            TableName = "Calibration_DO";

            // To return everything from the table
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, ");
            // DO_CalType takes its text from the _DOCalType lookup joined below, in place of the
            // numeric CAL_Type.
            sb.Append(" DateTime, M.SerialNumber AS [MeterSerNum], DCT.Label AS [DO_CalType], NumPoints AS [NumPoints], ");
            sb.Append(" P1_AutoDetect, P1_Concentration, P1_Current, P1_Temperature, ");
            sb.Append(" P2_AutoDetect, P2_Concentration, P2_Current, P2_Temperature, ");
            sb.Append(" BarometricPressure, ");
            sb.Append(" SalinityCorrection, SalinityCorrectionUnits, ");
            sb.Append(" DO_CalibrationID ");
            // Three joins follow, so three opening brackets are needed here.
            sb.Append(" FROM (((Calibration_DO C ");
            sb.Append(" INNER JOIN _DOCalType DCT ON C.CAL_Type=DCT.Id)");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            sb.Append(" WHERE C.DO_CalibrationID in (SELECT DISTINCT DO_CalibrationID FROM MeasurementLog ");

            if (mSmplBrwParam.ManualWhereList != null)
            {
                sb.Append(" WHERE MeasurementLog.SampleID IN " + mSmplBrwParam.ManualWhereList);
            }
            else
            {
                sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate");
            }
            sb.Append(")");

            OleDbCommand command = new OleDbCommand(sb.ToString(), Connection);
                command.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
                command.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            try
            {
                LoadDataSet(mDs, command);
                // Only P1 and P2 are selected for DO. The Columns.Contains checks therefore skip
                // P3 to P5, and at most P1 and P2 are cleared.
                FixAutoDetectNullFields(TableName);
            }
            catch (DataTierException e)
            {
                throw new DataTierException("Failed Loading Calibration_DO Data", e);
            }

        }
    }
}
