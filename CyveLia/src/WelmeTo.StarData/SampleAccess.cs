/*
 * Reads sample measurement records from an OLE DB database into a caller's DataSet, deletes them
 * again, and checks a stored row hash. Each of the three read paths builds a SELECT over
 * MeasurementLog joined to Users, Folder, Meters and Method. The columns come from the
 * measurement-type flags of a SampleBrowserParam, and the command is handed to the inherited
 * LoadDataSet. GetSessionData sends a request to the sample-ID query when IDs are supplied and to
 * the filtered date-range query otherwise; both session paths then run FixCalibIDFields over the
 * loaded table. A DataTierException from a load is rewrapped with a message and rethrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;

using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Topos.Utility;
using Topos.TPDataTier;

namespace WelmeTo.StarData
{
    /// <summary>
    /// Summary description for SampleAccess.
    /// </summary>
    public class SampleAccess : Topos.TPDataTier.MSAccessOLE, IGetData, IDeleteData, IValidateData
    {
        /// <summary>
        /// Database version from which the newer meter columns exist. In the ID-list query, a
        /// DBVersion of 7 or more adds the pH, ISE and DO average-slope columns and the Temp
        /// calibration ID columns. Version 6 leaves them out, so the SELECT names only columns that
        /// exist in older files.
        /// </summary>
        private const int mNewMeterDBVersion = 7;

        /// <summary>
        /// Constructor for the SampleAccess object.
        /// </summary>
        /// <param name="connection">The OLEDB connection to the data storage.</param>
        public SampleAccess(OleDbConnection connection)
            : base(connection)
        {
            // FixCalibIDFields and DeleteData both look up the table in the DataSet under this
            // name, so the table must be called Samples even though every SQL statement here names
            // MeasurementLog.
            this.TableName = "Samples";
            this.PrimaryKey = "SampleID";
        }

        /// <summary>
        /// Change values of ID fields with '-1' to NULL (bug fix).
        /// </summary>
        private void FixCalibIDFields(DataSet ds)
        {
            // Walks every row of the Samples table and replaces a -1 in any of the five
            // calibration ID columns with DBNull. The Temp calibration ID columns used by newer
            // databases are not touched. A cell only changes when it holds a boxed int equal to
            // -1. For DBNull, or a value of another numeric type, the as int? cast yields null,
            // and null == -1 is false, so the cell is left as it was.
            int? val;
            // IndexOf returns -1 for a column the query did not select, such as PH_CalibrationID
            // when GetCalib or Ph was off; the matching per-column block below is then skipped for
            // every row.
            int phCalibID = ds.Tables[this.TableName].Columns.IndexOf("PH_CalibrationID");
            int iseCalibID = ds.Tables[this.TableName].Columns.IndexOf("ISE_CalibrationID");
            int orpCalibID = ds.Tables[this.TableName].Columns.IndexOf("ORP_CalibrationID");
            int condCalibID = ds.Tables[this.TableName].Columns.IndexOf("COND_CalibrationID");
            int doCalibID = ds.Tables[this.TableName].Columns.IndexOf("DO_CalibrationID");

            // The empty catch swallows any failure inside the row loop, so rows already processed
            // stay changed and the caller's load still counts as successful.
            try
            {
                for (int i = 0; i < ds.Tables[this.TableName].Rows.Count; i++)
                {
                    if (phCalibID != -1)
                    {
                        val = ds.Tables[this.TableName].Rows[i][phCalibID] as int?;
                        // Example: a row whose PH_CalibrationID is 5 keeps 5, while a row holding
                        // -1 gets DBNull; a row already holding DBNull gives a null val and is
                        // skipped.
                        if (val == -1)
                            ds.Tables[this.TableName].Rows[i][phCalibID] = System.DBNull.Value;
                    }

                    if (iseCalibID != -1)
                    {
                        val = ds.Tables[this.TableName].Rows[i][iseCalibID] as int?;
                        if (val == -1)
                            ds.Tables[this.TableName].Rows[i][iseCalibID] = System.DBNull.Value;
                    }


                    if (orpCalibID != -1)
                    {
                        val = ds.Tables[this.TableName].Rows[i][orpCalibID] as int?;
                        if (val == -1)
                            ds.Tables[this.TableName].Rows[i][orpCalibID] = System.DBNull.Value;
                    }


                    if (condCalibID != -1)
                    {
                        val = ds.Tables[this.TableName].Rows[i][condCalibID] as int?;
                        if (val == -1)
                            ds.Tables[this.TableName].Rows[i][condCalibID] = System.DBNull.Value;
                    }

                    if (doCalibID != -1)
                    {
                        val = ds.Tables[this.TableName].Rows[i][doCalibID] as int?;
                        if (val == -1)
                            ds.Tables[this.TableName].Rows[i][doCalibID] = System.DBNull.Value;
                    }
                }
            }
            catch
            {
            }
        }

        #region Get Data
        /// <summary>
        /// Load the requested group of records in $ separated format. A List of SampleIDs is
        /// used to pick the requested rows, the order for the records is the order of the log
        /// table.
        /// </summary>
        /// <param name="ds">Data set for holding the data read from the data source.</param>
        /// <param name="smplBrwParam">Browser Parameter objecst.</param>
        private void GetSessionDataManual(DataSet dataSet, SampleBrowserParam smplBrwParam)
        {
            // Builds the ID-list SELECT. Every column fragment ends in a comma, and the list is
            // closed by Temperature_Units, which has none, so that column must stay last for the
            // SQL to parse whatever flags are set. Unlike GetBrowserData, this query returns the
            // measured value columns (pH_Value, ISE_Conc as ISE_Value, MV_Value, COND_Value and so
            // on) and aliases the units column as TemperatureUnits.
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" DateStamp AS [DateTime], SampleName, Comment, ");
            sb.Append(" U.UserName AS [UserName], ");
            sb.Append(" F.Name AS [FolderName], ");
            sb.Append(" M.Model AS MeterModel, ");
            sb.Append(" M.SerialNumber AS [MeterSerNum], ");
            sb.Append(" M.Name AS [MeterName], ");
            sb.Append(" MTD.MethodNumber AS [MethodNumber], ");
            // The three slot type columns are returned on every path, whatever flags are set, so
            // each row shows which measurement type filled each slot.
            sb.Append(" M1_Type, M2_Type, M3_Type, ");

            if (smplBrwParam.Ph)
            {
                sb.Append(" pH_Result, pH_Value,");
                sb.Append(" pH_MV AS [PH_mV], pH_MV_Units AS [pH_MeterUnits], pH_Temperature, ");
                // Version gate example: DBVersion 7 with Ph set adds pH_AvgSlope and
                // pH_AvgSlopeUnits after pH_Temperature; DBVersion 6 with Ph set omits both.
                if(smplBrwParam.DBVersion >= mNewMeterDBVersion)
                {
                    sb.Append(" pH_AvgSlope, pH_AvgSlopeUnits, ");
                }
            }
            if (smplBrwParam.Ise)
            {
                sb.Append(" ISE_Result, ISE_Conc AS [ISE_Value], ISE_Conc_Units AS [ISE_ValueUnits], ");
                sb.Append(" ISE_MV AS [ISE_mV], ISE_MV_Units AS [ISE_MeterUnits], ISE_Temperature, ");
                if(smplBrwParam.DBVersion >= mNewMeterDBVersion)
                {
                    sb.Append(" ISE_AvgSlope, ISE_AvgSlopeUnits, ");
                }
            }
            if (smplBrwParam.Orp)
            {
                sb.Append(" ORP_Result, ORP_RMV AS [ORP_RmV], ORP_RMV_Units AS [ORP_RmVUnits], ");
                sb.Append(" ORP_MV AS [ORP_mV], ORP_MV_Units AS [ORP_mVUnits], ORP_Temperature, ");
            }
            if (smplBrwParam.Mv)
            {
                sb.Append(" MV_Result, MV_Value AS [MV_Value], MV_Value_Units AS [MV_ValueUnits], MV_Temperature, ");
}
            if (smplBrwParam.Cond)
            {
                sb.Append(" COND_Result, COND_Value, COND_Value_Units AS [COND_ValueUnits], ");
                sb.Append(" COND_Conductance, COND_Conductance_Units AS [COND_ConductanceUnits], ");
                sb.Append(" COND_Temperature, ");
                sb.Append(" S.COND_TempCoeff AS [COND_TempCoeff], COND_TempCoeff_Units AS [COND_TempCoeffUnits], ");
                sb.Append(" COND_TempRef, COND_TempRef_Units AS [COND_TempRefUnits], ");
                sb.Append(" COND_CellConst, COND_CellConst_Units AS [COND_CellConstUnits], ");
                sb.Append(" COND_Value_Scaled AS [COND_ValueScaled], COND_Value_Scaled_Units AS [COND_ValueScaledUnits], ");
            }
            if (smplBrwParam.Tds)
            {
                sb.Append(" TDS_Result, TDS_Value, TDS_Value_Units AS [TDS_ValueUnits], ");
                sb.Append(" TDS_Conductance, TDS_Conductance_Units AS [TDS_ConductanceUnits], ");
                sb.Append(" TDS_Factor, TDS_Temperature, ");
                sb.Append(" TDS_TempCoeff, TDS_TempCoeff_Units AS [TDS_TempCoeffUnits], ");
                sb.Append(" TDS_TempRef, TDS_TempRef_Units AS [TDS_TempRefUnits], ");
                sb.Append(" TDS_CellConst, TDS_CellConst_Units AS [TDS_CellConstUnits], ");
            }
            if (smplBrwParam.Salinity)
            {
                sb.Append(" SAL_Result, SAL_Value, SAL_Value_Units AS [SAL_ValueUnits], ");
                sb.Append(" SAL_Conductance, SAL_Conductance_Units AS [SAL_ConductanceUnits], ");
                sb.Append(" SAL_Temperature, ");
                sb.Append(" SAL_CellConst, SAL_CellConst_Units AS [SAL_CellConstUnits], ");
            }
            if (smplBrwParam.Res)
            {
                sb.Append(" RES_Result, RES_Value, RES_Value_Units AS [RES_ValueUnits], ");
                sb.Append(" RES_Conductance, RES_Conductance_Units AS [RES_ConductanceUnits], ");
                sb.Append(" RES_Temperature, ");
                sb.Append(" RES_TempCoeff, RES_TempCoeff_Units AS [RES_TempCoeffUnits], ");
                sb.Append(" RES_TempRef, RES_TempRef_Units AS [RES_TempRef Units], ");
                sb.Append(" RES_CellConst, RES_CellConst_Units AS [RES_CellConstUnits], ");
            }
            if (smplBrwParam.Do)
            {
                sb.Append(" DO_Conc_Result AS [DO_ConcResult], DO_Conc, DO_Conc_Units AS [DO_ConcUnits], ");
                sb.Append(" DO_PctSat_Result AS [DO_PctSatResult], DO_PctSat, DO_PctSat_Units AS [DO_PctSatUnits], ");
                sb.Append(" DO_Current, DO_Current_Units AS [DO_CurrentUnits], ");
                sb.Append(" DO_Temperature, ");
                sb.Append(" DO_Barometer, DO_Barometer_Units AS [DO_BarometerUnits], ");
                sb.Append(" DO_SAL_Correction AS [DO_SALCorrection], ");

                if(smplBrwParam.DBVersion >= mNewMeterDBVersion)
                {
                    sb.Append(" DO_MemTemperature, DO_AvgSlope, DO_AvgSlopeUnits, ");
                }
            }

            sb.Append(" S.SampleID, ");
            // MethodID is returned only when GetMethod is set, while MethodNumber from the joined
            // Method table is always returned.
            if (smplBrwParam.GetMethod)
                sb.Append(" S.MethodID, ");

            // Calibration ID columns depend on both GetCalib and the type flags.
            // COND_CalibrationID serves the four conductivity-family types, so selecting only Tds
            // still adds it once. MV has no calibration column.
            if (smplBrwParam.GetCalib)
            {
                if (smplBrwParam.Ph)
                {
                    sb.Append(" S.PH_CalibrationID, ");
                    // For version 7 or later each calibrated type adds its Temp calibration ID
                    // next to the main one. pH adds TempPH_CalibrationID here.
                    if(smplBrwParam.DBVersion >= mNewMeterDBVersion)
                    {
                        sb.Append(" S.TempPH_CalibrationID, ");
                    }
                }

                if(smplBrwParam.Ise)
                {
                    sb.Append(" S.ISE_CalibrationID, ");
                }

                if(smplBrwParam.Orp)
                {
                    sb.Append(" S.ORP_CalibrationID, ");
                }

                if( smplBrwParam.Cond || smplBrwParam.Tds || smplBrwParam.Salinity || smplBrwParam.Res)
                {
                    sb.Append(" S.COND_CalibrationID, ");
                    if(smplBrwParam.DBVersion >= mNewMeterDBVersion)
                    {
                        sb.Append(" S.TempCOND_CalibrationID, ");
                    }
                }

                if(smplBrwParam.Do)
                {
                    sb.Append(" S.DO_CalibrationID, ");
                    if(smplBrwParam.DBVersion >= mNewMeterDBVersion)
                    {
                        // DO adds two Temp calibration IDs, TempDOM and TempDOS, alongside
                        // DO_CalibrationID when the version gate passes.
                        sb.Append(" S.TempDOM_CalibrationID, ");
                        sb.Append(" S.TempDOS_CalibrationID, ");
                    }
                }
            }
            sb.Append(" Temperature_Units AS [TemperatureUnits] ");
            // The four INNER JOINs are nested in parentheses, the form Access SQL needs for
            // chaining more than one join. A sample with no matching user, folder, meter or method
            // row is left out of the result.
            sb.Append(" FROM ((((MeasurementLog S ");
            sb.Append(" INNER JOIN Users U ON S.UserID=U.UserID)");
            sb.Append(" INNER JOIN Folder F ON S.FolderID=F.FolderID)");
            sb.Append(" INNER JOIN Meters M ON S.MeterID=M.MeterID)");
            sb.Append(" INNER JOIN Method MTD ON S.MethodID=MTD.MethodID)");
            // ManualWhereList is inserted as literal SQL text, so it must already be a
            // parenthesised, comma-separated list such as "(12,15,20) ", as GetSessionData builds
            // it; an empty or missing value produces invalid SQL.
            sb.Append(" WHERE S.SampleID IN " + smplBrwParam.ManualWhereList);
            // ORDER BY 1 sorts by the first selected column, DateStamp, so rows come back in time
            // order rather than in the order of the ID list.
            sb.Append(" ORDER BY 1");

            // Get All of the Meter Readings and Slopes for the given Sample IDs
            OleDbCommand cmd = new OleDbCommand(sb.ToString(), this.Connection);

            cmd.Parameters.Add("@StartDate", OleDbType.Date, 8).Value = smplBrwParam.StartDate;
            cmd.Parameters.Add("@EndDate", OleDbType.Date, 8).Value = smplBrwParam.EndDate;

            try
            {
                // The calibration cleanup runs only after LoadDataSet completes, because a
                // DataTierException from the load skips it and is rewrapped below.
                this.LoadDataSet(dataSet, cmd);

                // Bug fix: SQL Server sometimes return '-1' instead of NULL
                FixCalibIDFields(dataSet);
            }
            catch (DataTierException e)
            {
                // Only DataTierException is rewrapped here; any other exception type from the load
                // propagates unchanged.
                throw new DataTierException("Failed Loading User DataSet", e);
            }
        }

        #region IGetData Members
        /// <summary>
        /// Fill the browser view for the given setup parameters.
        /// </summary>
        /// <param name="ds">Data set for holding the data read from the data source.</param>
        /// <param name="brParam">Browser Parameter objecst.</param>
        public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
        {
            // Builds the browser-list query with the same joins and filters as
            // GetSessionDataQuery. It leaves out most measured value columns (pH_Value, ISE_Conc,
            // MV_Value, COND_Value, TDS_Value, SAL_Value, RES_Value, DO_Conc), returns ISE units
            // as ISE_ConcUnits and keeps Temperature_Units unaliased. It also ignores DBVersion
            // and does not run FixCalibIDFields. The cast throws InvalidCastException when brParam
            // is any other ISetupParams type.
            SampleBrowserParam smplBrwParam = (SampleBrowserParam)brParam;

            StringBuilder sb;

            sb = new StringBuilder("SELECT ");
            sb.Append(" DateStamp AS [DateTime], SampleName, Comment, ");
            sb.Append(" U.UserName AS [UserName], ");
            sb.Append(" F.Name AS [FolderName], ");
            sb.Append(" M.Model AS MeterModel, ");
            sb.Append(" M.SerialNumber AS [MeterSerNum], ");
            sb.Append(" M.Name AS [MeterName], ");
            sb.Append(" MTD.MethodNumber AS [MethodNumber], ");
            sb.Append(" M1_Type, M2_Type, M3_Type, ");

            if (smplBrwParam.Ph)
            {
                sb.Append(" pH_Result, ");
                sb.Append(" pH_MV AS [pH_mV], pH_MV_Units AS [pH_MeterUnits], pH_Temperature, ");
            }
            if (smplBrwParam.Ise)
            {
                sb.Append(" ISE_Result, ISE_Conc_Units AS [ISE_ConcUnits], ");
                sb.Append(" ISE_MV AS [ISE_mV], ISE_MV_Units AS [ISE_MeterUnits], ISE_Temperature, ");
            }
            if (smplBrwParam.Orp)
            {
                sb.Append(" ORP_Result, ORP_RMV AS [ORP_RmV], ORP_RMV_Units AS [ORP_RmVUnits], ");
                sb.Append(" ORP_MV AS [ORP_mV], ORP_MV_Units AS [ORP_mVUnits], ORP_Temperature, ");
            }
            if (smplBrwParam.Mv)
            {
                sb.Append(" MV_Result, MV_Value_Units AS [MV_ValueUnits], MV_Temperature,");
            }
            if (smplBrwParam.Cond)
            {
                sb.Append(" COND_Result, COND_Value_Units AS [COND_ValueUnits], ");
                sb.Append(" COND_Conductance, COND_Conductance_Units AS [COND_ConductanceUnits], ");
                sb.Append(" COND_Temperature, ");
                sb.Append(" S.COND_TempCoeff AS [COND_TempCoeff], COND_TempCoeff_Units AS [COND_TempCoeffUnits], ");
                sb.Append(" COND_TempRef, COND_TempRef_Units AS [COND_TempRefUnits], ");
                sb.Append(" COND_CellConst, COND_CellConst_Units AS [COND_CellConstUnits], ");
                sb.Append(" COND_Value_Scaled AS [COND_ValueScaled], COND_Value_Scaled_Units AS [COND_ValueScaledUnits], ");
            }
            if (smplBrwParam.Tds)
            {
                sb.Append(" TDS_Result, TDS_Value_Units AS [TDS_ValueUnits], ");
                sb.Append(" TDS_Conductance, TDS_Conductance_Units AS [TDS_ConductanceUnits], ");
                sb.Append(" TDS_Factor, TDS_Temperature, ");
                sb.Append(" TDS_TempCoeff, TDS_TempCoeff_Units AS [TDS_TempCoeffUnits], ");
                sb.Append(" TDS_TempRef, TDS_TempRef_Units AS [TDS_TempRefUnits], ");
                sb.Append(" TDS_CellConst, TDS_CellConst_Units AS [TDS_CellConstUnits], ");
            }
            if (smplBrwParam.Salinity)
            {
                sb.Append(" SAL_Result, SAL_Value_Units AS [SAL_ValueUnits], ");
                sb.Append(" SAL_Conductance, SAL_Conductance_Units AS [SAL_ConductanceUnits], ");
                sb.Append(" SAL_Temperature, ");
                sb.Append(" SAL_CellConst, SAL_CellConst_Units AS [SAL_CellConstUnits], ");
            }
            if (smplBrwParam.Res)
            {
                sb.Append(" RES_Result, RES_Value_Units AS [RES_ValueUnits], ");
                sb.Append(" RES_Conductance, RES_Conductance_Units AS [RES_ConductanceUnits], ");
                sb.Append(" RES_Temperature, ");
                sb.Append(" RES_TempCoeff, RES_TempCoeff_Units AS [RES_TempCoeffUnits], ");
                sb.Append(" RES_TempRef, RES_TempRef_Units AS [RES_TempRef Units], ");
                sb.Append(" RES_CellConst, RES_CellConst_Units AS [RES_CellConstUnits], ");
            }
            if (smplBrwParam.Do)
            {
                sb.Append(" DO_Conc_Result AS [DO_ConcResult], DO_Conc_Units AS [DO_ConcUnits], ");
                sb.Append(" DO_PctSat_Result AS [DO_PctSatResult], DO_PctSat, DO_PctSat_Units AS [DO_PctSatUnits], ");
                sb.Append(" DO_Current, DO_Current_Units AS [DO_CurrentUnits], ");
                sb.Append(" DO_Temperature, ");
                sb.Append(" DO_Barometer, DO_Barometer_Units AS [DO_BarometerUnits], ");
                sb.Append(" DO_SAL_Correction AS [DO_SALCorrection], ");
            }
            // SampleID is always selected, so every browser row keeps its MeasurementLog key;
            // DeleteData binds its delete parameter to a column of this name.
            sb.Append(" S.SampleID, ");
            if (smplBrwParam.GetMethod)
                sb.Append(" S.MethodID, ");


            if (smplBrwParam.GetCalib)
            {
                if (smplBrwParam.Ph)
                    sb.Append(" S.PH_CalibrationID, ");

                if (smplBrwParam.Ise)
                    sb.Append(" S.ISE_CalibrationID, ");

                if (smplBrwParam.Orp)
                    sb.Append(" S.ORP_CalibrationID, ");

                if (smplBrwParam.Cond || smplBrwParam.Tds || smplBrwParam.Salinity || smplBrwParam.Res)
                    sb.Append(" S.COND_CalibrationID, ");
                if (smplBrwParam.Do)
                    sb.Append(" S.DO_CalibrationID, ");
            }
            // Temperature_Units closes the column list and must stay last, because every earlier
            // fragment ends in a comma.
            sb.Append(" Temperature_Units ");
            sb.Append(" FROM ((((MeasurementLog S ");
            sb.Append(" INNER JOIN Users U ON S.UserID=U.UserID)");
            sb.Append(" INNER JOIN Folder F ON S.FolderID=F.FolderID)");
            sb.Append(" INNER JOIN Meters M ON S.MeterID=M.MeterID)");
            sb.Append(" INNER JOIN Method MTD ON S.MethodID=MTD.MethodID)");

            // With CFR21SamplesOnly, the date test sits inside a subquery on 21CFR_Signature, so
            // only samples listed there can match. Otherwise the date range filters MeasurementLog
            // directly. In both forms @StartDate comes before @EndDate, and both come before any
            // @Filter placeholder, matching the order in which parameters are added below.
            if (smplBrwParam.CFR21SamplesOnly)
            {
                sb.Append(" WHERE S.SampleID in (SELECT SampleID FROM 21CFR_Signature ");
                sb.Append(" WHERE S.DateStamp >= @StartDate and S.DateStamp <= @EndDate)");
            }
            else
            {
                sb.Append(" WHERE S.DateStamp >= @StartDate and S.DateStamp <= @EndDate ");
            }

            //Meter Type Filter
            string[] meterArry = new string[12];
            // Collects one equality test per selected measurement type. pH, ISE, ORP and MV test
            // M1_Type, the four conductivity-family types test M2_Type, and DO tests M3_Type, so
            // at most nine entries are filled.
            int meterIndex = 0;
            if (smplBrwParam.Ph)
                meterArry[meterIndex++] = " S.M1_Type = 'PH'";

            if (smplBrwParam.Ise)
                meterArry[meterIndex++] = " S.M1_Type = 'ISE'";

            if (smplBrwParam.Orp)
                meterArry[meterIndex++] = " S.M1_Type = 'ORP'";

            if (smplBrwParam.Mv)
                meterArry[meterIndex++] = " S.M1_Type = 'MV'";

            if (smplBrwParam.Cond)
                meterArry[meterIndex++] = " S.M2_Type = 'COND'";

            if (smplBrwParam.Tds)
                meterArry[meterIndex++] = " S.M2_Type = 'TDS'";

            if (smplBrwParam.Salinity)
                meterArry[meterIndex++] = " S.M2_Type = 'SAL'";

            if (smplBrwParam.Res)
                meterArry[meterIndex++] = " S.M2_Type = 'RES'";

            if (smplBrwParam.Do)
                meterArry[meterIndex++] = " S.M3_Type = 'DO'";

            // The tests are ORed, so a row passes if any selected type matches. Example: Ph and
            // Cond set gives AND ( S.M1_Type = 'PH' OR S.M2_Type = 'COND'). With no type flag set,
            // no type condition is added and every type in the date range is returned.
            if (meterIndex >= 1)
            {
                sb.Append("AND (");
                sb.Append(meterArry[0]);
                for (int j = 1; j < meterIndex; j++)
                {
                    sb.Append(" OR");
                    sb.Append(meterArry[j]);
                }
                sb.Append(")");
            }

            // Holds folder, user and meter values in placeholder order. Its Count is used as the
            // next placeholder number, so names stay unique and sequential across all three
            // groups.
            ArrayList filterValues = new ArrayList();

            //Folder Filter
            if (null != smplBrwParam.FolderList && smplBrwParam.FolderList.Count > 0)
            {
                // Each non-empty list adds its own ANDed group of ORed equality tests. Example:
                // folders A and B plus one user gives AND (F.Name = @Filter0 OR F.Name =
                // @Filter1)AND (U.UserName = @Filter2), with filterValues holding A, B and the
                // user name in that order. A null or empty list adds no condition.
                sb.Append("AND (");
                sb.Append("F.Name = @Filter" + filterValues.Count);
                filterValues.Add(smplBrwParam.FolderList[0]);
                for (int j = 1; j < smplBrwParam.FolderList.Count; j++)
                {
                    sb.Append(" OR F.Name = @Filter" + filterValues.Count);
                    filterValues.Add(smplBrwParam.FolderList[j]);
                }
                sb.Append(")");
            }

            //User Filter
            if (null != smplBrwParam.UserList && smplBrwParam.UserList.Count > 0)
            {
                sb.Append("AND (");
                sb.Append("U.UserName = @Filter" + filterValues.Count);
                filterValues.Add(smplBrwParam.UserList[0]);
                for (int j = 1; j < smplBrwParam.UserList.Count; j++)
                {
                    sb.Append(" OR U.UserName = @Filter" + filterValues.Count);
                    filterValues.Add(smplBrwParam.UserList[j]);
                }
                sb.Append(")");
            }

            //Meter Filter
            if (null != smplBrwParam.MeterList && smplBrwParam.MeterList.Count > 0)
            {
                sb.Append("AND (");
                sb.Append("M.SerialNumber = @Filter" + filterValues.Count);
                filterValues.Add(smplBrwParam.MeterList[0]);
                for (int j = 1; j < smplBrwParam.MeterList.Count; j++)
                {
                    sb.Append(" OR M.SerialNumber = @Filter" + filterValues.Count);
                    filterValues.Add(smplBrwParam.MeterList[j]);
                }
                sb.Append(")");
            }

            sb.Append(" ORDER BY 1");

            // Get All of the Meter Readings and Slopes for the given Sample IDs
            OleDbCommand cmd = new OleDbCommand(sb.ToString(), this.Connection);
      
            // OleDbCommand binds text-command parameters by position, not by name, so the Add
            // calls must follow the order in which placeholders appear in the SQL: both dates
            // first, then @Filter0 upward. Reordering the filter groups in the text without also
            // reordering filterValues would bind the wrong values.
            cmd.Parameters.Add("@StartDate", OleDbType.Date, 8).Value = smplBrwParam.StartDate;
            cmd.Parameters.Add("@EndDate", OleDbType.Date, 8).Value = smplBrwParam.EndDate;
            // AddWithValue infers each parameter's OLE DB type from the runtime type of the
            // folder, user or meter value.
            for (int k = 0; k < filterValues.Count; k++)
                cmd.Parameters.AddWithValue("@Filter" + k, filterValues[k]);

            try
            {
                this.LoadDataSet(dataSet, cmd);
            }
            catch (DataTierException e)
            {
                // Only DataTierException is rewrapped; other exception types from the load reach
                // the caller unchanged.
                throw new DataTierException("Failed Loading MeasurementLog Data", e);
            }
        }

        /// <summary>
        /// Load the requested group of records in $ separated format given the current setup
        /// parameters.
        /// </summary>
        /// <param name="ds">Data set for holding the data read from the data source.</param>
        /// <param name="smplBrwParam">Browser Parameter objecst.</param>
        ///
        private void GetSessionDataQuery(DataSet dataSet, SampleBrowserParam smplBrwParam)
        {
            // Builds the filtered session query. It uses the same WHERE clause and meter-type,
            // folder, user and meter filters as GetBrowserData, but includes the measured value
            // columns as the ID-list query does. It never adds the DBVersion-gated columns and
            // aliases the units column as [Temp Units]. A caller reading temperature units must
            // therefore use a different column name depending on which path GetSessionData took.
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" DateStamp AS [DateTime], SampleName, Comment, ");
            sb.Append(" U.UserName AS [UserName], ");
            sb.Append(" F.Name AS [FolderName], ");
            sb.Append(" M.Model AS MeterModel, ");
            sb.Append(" M.SerialNumber AS [MeterSerNum], ");
            sb.Append(" M.Name AS [MeterName], ");
            sb.Append(" MTD.MethodNumber AS [MethodNumber], ");
            sb.Append(" M1_Type, M2_Type, M3_Type, ");

            if (smplBrwParam.Ph)
            {
                sb.Append(" pH_Result, pH_Value,");
                sb.Append(" pH_MV AS [pH_mV], pH_MV_Units AS [pH_MeterUnits], pH_Temperature, ");
            }
            if (smplBrwParam.Ise)
            {
                sb.Append(" ISE_Result, ISE_Conc AS [ISE_Value], ISE_Conc_Units AS [ISE_ValueUnits], ");
                sb.Append(" ISE_MV AS [ISE_mV], ISE_MV_Units AS [ISE_MeterUnits], ISE_Temperature, ");
            }
            if (smplBrwParam.Orp)
            {
                sb.Append(" ORP_Result, ORP_RMV AS [ORP_RmV], ORP_RMV_Units AS [ORP_RmVUnits], ");
                sb.Append(" ORP_MV AS [ORP_mV], ORP_MV_Units AS [ORP_mVUnits], ORP_Temperature, ");
            }
            if (smplBrwParam.Mv)
            {
                sb.Append(" MV_Result, MV_Value AS [MV_Value], MV_Value_Units AS [MV_ValueUnits], MV_Temperature,");
            }
            if (smplBrwParam.Cond)
            {
                sb.Append(" COND_Result, COND_Value, COND_Value_Units AS [COND_ValueUnits], ");
                sb.Append(" COND_Conductance, COND_Conductance_Units AS [COND_ConductanceUnits], ");
                sb.Append(" COND_Temperature, ");
                sb.Append(" S.COND_TempCoeff AS [COND_TempCoeff], COND_TempCoeff_Units AS [COND_TempCoeffUnits], ");
                sb.Append(" COND_TempRef, COND_TempRef_Units AS [COND_TempRefUnits], ");
                sb.Append(" COND_CellConst, COND_CellConst_Units AS [COND_CellConstUnits], ");
                sb.Append(" COND_Value_Scaled AS [COND_ValueScaled], COND_Value_Scaled_Units AS [COND_ValueScaledUnits], ");
            }
            if (smplBrwParam.Tds)
            {
                sb.Append(" TDS_Result, TDS_Value, TDS_Value_Units AS [TDS_ValueUnits], ");
                sb.Append(" TDS_Conductance, TDS_Conductance_Units AS [TDS_ConductanceUnits], ");
                sb.Append(" TDS_Factor, TDS_Temperature, ");
                sb.Append(" TDS_TempCoeff, TDS_TempCoeff_Units AS [TDS_TempCoeffUnits], ");
                sb.Append(" TDS_TempRef, TDS_TempRef_Units AS [TDS_TempRefUnits], ");
                sb.Append(" TDS_CellConst, TDS_CellConst_Units AS [TDS_CellConstUnits], ");
            }
            if (smplBrwParam.Salinity)
            {
                sb.Append(" SAL_Result, SAL_Value, SAL_Value_Units AS [SAL_ValueUnits], ");
                sb.Append(" SAL_Conductance, SAL_Conductance_Units AS [SAL_ConductanceUnits], ");
                sb.Append(" SAL_Temperature, ");
                sb.Append(" SAL_CellConst, SAL_CellConst_Units AS [SAL_CellConstUnits], ");
            }
            if (smplBrwParam.Res)
            {
                sb.Append(" RES_Result, RES_Value, RES_Value_Units AS [RES_ValueUnits], ");
                sb.Append(" RES_Conductance, RES_Conductance_Units AS [RES_ConductanceUnits], ");
                sb.Append(" RES_Temperature, ");
                sb.Append(" RES_TempCoeff, RES_TempCoeff_Units AS [RES_TempCoeffUnits], ");
                sb.Append(" RES_TempRef, RES_TempRef_Units AS [RES_TempRef Units], ");
                sb.Append(" RES_CellConst, RES_CellConst_Units AS [RES_CellConstUnits], ");
            }
            if (smplBrwParam.Do)
            {
                sb.Append(" DO_Conc_Result AS [DO_ConcResult], DO_Conc, DO_Conc_Units AS [DO_ConcUnits], ");
                sb.Append(" DO_PctSat_Result AS [DO_PctSatResult], DO_PctSat, DO_PctSat_Units AS [DO_PctSatUnits], ");
                sb.Append(" DO_Current, DO_Current_Units AS [DO_CurrentUnits], ");
                sb.Append(" DO_Temperature, ");
                sb.Append(" DO_Barometer, DO_Barometer_Units AS [DO_BarometerUnits], ");
                sb.Append(" DO_SAL_Correction AS [DO_SALCorrection], ");
            }
            sb.Append(" S.SampleID, ");
            if (smplBrwParam.GetMethod)
                sb.Append(" S.MethodID, ");


            if (smplBrwParam.GetCalib)
            {
                if (smplBrwParam.Ph)
                    sb.Append(" S.PH_CalibrationID, ");

                if (smplBrwParam.Ise)
                    sb.Append(" S.ISE_CalibrationID, ");

                if (smplBrwParam.Orp)
                    sb.Append(" S.ORP_CalibrationID, ");

                if (smplBrwParam.Cond || smplBrwParam.Tds || smplBrwParam.Salinity || smplBrwParam.Res)
                    sb.Append(" S.COND_CalibrationID, ");
                if (smplBrwParam.Do)
                    sb.Append(" S.DO_CalibrationID, ");
            }
            sb.Append(" Temperature_Units AS [Temp Units] ");
            sb.Append(" FROM ((((MeasurementLog S ");
            sb.Append(" INNER JOIN Users U ON S.UserID=U.UserID)");
            sb.Append(" INNER JOIN Folder F ON S.FolderID=F.FolderID)");
            sb.Append(" INNER JOIN Meters M ON S.MeterID=M.MeterID)");
            sb.Append(" INNER JOIN Method MTD ON S.MethodID=MTD.MethodID)");

            // Date handling matches GetBrowserData: the 21CFR_Signature subquery or a direct
            // DateStamp range, with @StartDate before @EndDate.
            if (smplBrwParam.CFR21SamplesOnly)
            {
                sb.Append(" WHERE S.SampleID in (SELECT SampleID FROM 21CFR_Signature ");
                sb.Append(" WHERE S.DateStamp >= @StartDate and S.DateStamp <= @EndDate)");
            }
            else
            {
                sb.Append(" WHERE S.DateStamp >= @StartDate and S.DateStamp <= @EndDate ");
            }

            //Meter Type Filter
            string[] meterArry = new string[12];
            int meterIndex = 0;
            if (smplBrwParam.Ph)
                meterArry[meterIndex++] = " S.M1_Type = 'PH'";

            if (smplBrwParam.Ise)
                meterArry[meterIndex++] = " S.M1_Type = 'ISE'";

            if (smplBrwParam.Orp)
                meterArry[meterIndex++] = " S.M1_Type = 'ORP'";

            if (smplBrwParam.Mv)
                meterArry[meterIndex++] = " S.M1_Type = 'MV'";

            if (smplBrwParam.Cond)
                meterArry[meterIndex++] = " S.M2_Type = 'COND'";

            if (smplBrwParam.Tds)
                meterArry[meterIndex++] = " S.M2_Type = 'TDS'";

            if (smplBrwParam.Salinity)
                meterArry[meterIndex++] = " S.M2_Type = 'SAL'";

            if (smplBrwParam.Res)
                meterArry[meterIndex++] = " S.M2_Type = 'RES'";

            if (smplBrwParam.Do)
                meterArry[meterIndex++] = " S.M3_Type = 'DO'";

            // Same OR-joined type test as in GetBrowserData; with no type flag set the clause is
            // omitted.
            if (meterIndex >= 1)
            {
                sb.Append("AND (");
                sb.Append(meterArry[0]);
                for (int j = 1; j < meterIndex; j++)
                {
                    sb.Append(" OR");
                    sb.Append(meterArry[j]);
                }
                sb.Append(")");
            }

            // Shared placeholder counter for the three filter groups below, keeping @Filter
            // numbers in the same order as the values bound later.
            ArrayList filterValues = new ArrayList();

            //Folder Filter
            if (null != smplBrwParam.FolderList && smplBrwParam.FolderList.Count > 0)
            {
                sb.Append("AND (");
                sb.Append("F.Name = @Filter" + filterValues.Count);
                filterValues.Add(smplBrwParam.FolderList[0]);
                for (int j = 1; j < smplBrwParam.FolderList.Count; j++)
                {
                    sb.Append(" OR F.Name = @Filter" + filterValues.Count);
                    filterValues.Add(smplBrwParam.FolderList[j]);
                }
                sb.Append(")");
            }

            //User Filter
            if (null != smplBrwParam.UserList && smplBrwParam.UserList.Count > 0)
            {
                sb.Append("AND (");
                sb.Append("U.UserName = @Filter" + filterValues.Count);
                filterValues.Add(smplBrwParam.UserList[0]);
                for (int j = 1; j < smplBrwParam.UserList.Count; j++)
                {
                    sb.Append(" OR U.UserName = @Filter" + filterValues.Count);
                    filterValues.Add(smplBrwParam.UserList[j]);
                }
                sb.Append(")");
            }

            //Meter Filter
            if (null != smplBrwParam.MeterList && smplBrwParam.MeterList.Count > 0)
            {
                sb.Append("AND (");
                sb.Append("M.SerialNumber = @Filter" + filterValues.Count);
                filterValues.Add(smplBrwParam.MeterList[0]);
                for (int j = 1; j < smplBrwParam.MeterList.Count; j++)
                {
                    sb.Append(" OR M.SerialNumber = @Filter" + filterValues.Count);
                    filterValues.Add(smplBrwParam.MeterList[j]);
                }
                sb.Append(")");
            }

            sb.Append(" ORDER BY 1");

            // Get All of the Meter Readings and Slopes for the given Sample IDs
            OleDbCommand command = new OleDbCommand(sb.ToString(), this.Connection);

            // Parameters are bound by position, so this order (dates, then @Filter0 upward) must
            // match the placeholder order in the text built above.
            command.Parameters.Add("@StartDate", OleDbType.Date, 8).Value = smplBrwParam.StartDate;
            command.Parameters.Add("@EndDate", OleDbType.Date, 8).Value = smplBrwParam.EndDate;
            for (int k = 0; k < filterValues.Count; k++)
                command.Parameters.AddWithValue("@Filter" + k, filterValues[k]);

            try
            {
                // After a successful load, -1 calibration IDs become DBNull, just as on the
                // ID-list path.
                this.LoadDataSet(dataSet, command);

                // Bug fix: SQL Server sometimes return '-1' instead of NULL
                FixCalibIDFields(dataSet);
            }
            catch (DataTierException e)
            {
                // Only DataTierException is rewrapped; other exception types pass through.
                throw new DataTierException("Failed Loading User DataSet", e);
            }
        }

        /// <summary>
        /// Fill the session view for the given setup parameters.
        /// </summary>
        /// <param name="ds">Data set for holding the data read from the data source.</param>
        /// <param name="brParam">Browser Parameter objecst.</param>
        /// <remarks>
        /// If SampleBrowserParam has any records listed in it, the infomation is retrieved with the
        /// order of the records determined by the log table.  But if SampleBrowserParam does not
        /// have any sample IDs, the order of the records is specified by the setup parameter filters.
        /// </remarks>
        public void GetSessionData(DataSet dataSet, ISetupParams brParam)
        {
            // Chooses between the two session queries. The cast requires a SampleBrowserParam, and
            // SampleIDs must be non-null because its Count is read directly.
            SampleBrowserParam smplBrwParam = (SampleBrowserParam)brParam;

            // Example: SampleIDs holding 12, 15 and 20 gives ManualWhereList "(12,15,20) ", which
            // GetSessionDataManual places after IN. Each ID is appended as text, so the values
            // become part of the SQL string rather than bound parameters.
            if (smplBrwParam.SampleIDs.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("(");
                sb.Append(smplBrwParam.SampleIDs[0]);
                for (int i = 1; i < smplBrwParam.SampleIDs.Count; i++)
                {
                    sb.Append(",");
                    sb.Append(smplBrwParam.SampleIDs[i]);
                }
                sb.Append(") ");
                // ManualWhereList is stored on the caller's parameter object and remains set after
                // this call returns.
                smplBrwParam.ManualWhereList = sb.ToString();

                GetSessionDataManual(dataSet, smplBrwParam);
            }
            else
            {
                // With no IDs, the date range and the type, folder, user and meter filters decide
                // which rows are returned, so StartDate and EndDate must be set for this path.
                GetSessionDataQuery(dataSet, smplBrwParam);
            }
        }
        #endregion
        #endregion

        #region Delete
        #region Sample
        #region IDeleteData Members

        public void DeleteBrowser(DataSet dataSet, ISetupParams brParam)
        {
            ;
        }
        #endregion
        #endregion

        #region IDeleteData Members

        /// <summary>
        /// Delete the requested record in the MeasurementLog table.
        /// </summary>
        /// <param name="ds">Data set for holding the data read from the data source.</param>
        /// <param name="brParam">Setup Parameter objecst.</param>
        public void DeleteData(DataSet dataSet, ISetupParams brParam)
        {
            // Sends deletions from the caller's Samples table to MeasurementLog. The rows come
            // from GetChanges on that table, and each is matched in the database on its SampleID.
            StringBuilder sb;
            DataTable table;

            // The adapter is given only a DeleteCommand and no insert or update command, which is
            // why only rows in Deleted state are handed to it.
            OleDbDataAdapter sampleDataAdapter = new OleDbDataAdapter();

            #region Delete Command
            // Backquotes quote identifiers in Access SQL; @SampleIDOriginal is the single
            // positional parameter.
            sb = new StringBuilder("DELETE FROM `MeasurementLog` WHERE `SampleID` = @SampleIDOriginal ");

            OleDbCommand deleteSample = new OleDbCommand(sb.ToString(), this.Connection);

            // The parameter is a 4-byte Integer whose value is taken from each row's SampleID
            // column, so deleted rows must still carry the SampleID they were loaded with.
            deleteSample.Parameters.Add(new OleDbParameter("@SampleIDOriginal", OleDbType.Integer, 4, ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "SampleID", DataRowVersion.Default, null));

            // UpdateRowSource.None keeps the adapter from writing any command output back into the
            // row after the delete.
            deleteSample.UpdatedRowSource = UpdateRowSource.None;

            sampleDataAdapter.DeleteCommand = deleteSample;
            #endregion

            // get the changed deleted rows and use the search dataadapter to update the database
            DataTable dt = dataSet.Tables[this.TableName];

            // The DataSet must contain a table named Samples. Only DataTierException from the
            // update is rewrapped below, so any other exception reaches the caller as it is.
            try
            {
                // only need the records that where deleted
                table = dt.GetChanges(DataRowState.Deleted);

                // GetChanges returns null when no row is in Deleted state, so a DataSet with no
                // deletions makes no database call.
                if (null != table)
                    this.UpdateTableRows(sampleDataAdapter, table);
            }
            catch (DataTierException e)
            {
                // DataTierException from UpdateTableRows is rewrapped before rethrowing.
                throw new DataTierException("Failed Loading User DataSet", e);
            }

        }

        /// <summary>
        /// Reports whether a stored MeasurementLog row still matches its hash. SELECT * brings
        /// every column to DataTierUtils.HashRow, which is given the ordinals of the Hash and
        /// SampleID columns. The stored Hash bytes are then compared with the recomputed bytes by
        /// Utils.HashesMatch, and that result is returned.
        /// </summary>
        public bool ValidateData(int RecordId)
        {
            bool ret = false;
            StringBuilder sb;
            DataSet ds;

            ds = new DataSet();

            sb = new StringBuilder("SELECT * FROM MeasurementLog WHERE MeasurementLog.SampleID = @RecordID");
            OleDbCommand cmd = new OleDbCommand(sb.ToString(), this.Connection);

            // RecordId is bound as a 4-byte integer to the query's one positional placeholder.
            cmd.Parameters.Add("@RecordID", OleDbType.Integer, 4).Value = RecordId;
            try
            {
                // LoadDataSet's return value is taken as the number of rows read; exactly one row
                // is required to compute a hash.
                int recordCount = this.LoadDataSet(ds, cmd);
                if (recordCount == 1)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    // Both columns must exist in the result, because looking up an absent name
                    // returns null and reading Ordinal on it throws.
                    int hashIndex = row.Table.Columns["Hash"].Ordinal;
                    int primarykeyIndex = row.Table.Columns["SampleID"].Ordinal;
                    // The cast requires Hash to hold a byte array; a NULL Hash arrives as DBNull
                    // and makes the cast throw InvalidCastException.
                    byte[] CurrentHashCode = (byte[])row[hashIndex];
                    byte[] RecomputedHashCode = DataTierUtils.HashRow(row, hashIndex, primarykeyIndex);
                    ret = Utils.HashesMatch(CurrentHashCode, RecomputedHashCode);
                }
                else
                {
                    // A count of zero (unknown ID) or more than one throws here. The catch below
                    // rewraps it at once, so callers see the validation message with this
                    // exception as the inner one.
                    throw new DataTierException("Invalid Row Count indicating no data acquired");
                }
            }
            catch (DataTierException e)
            {
                // Only DataTierException is rewrapped; cast or lookup failures above reach the
                // caller unchanged.
                throw new DataTierException("Failed Loading Data for Sample Validation", e);
            }

            return ret;
        }
        #endregion
        #endregion
    }
}
