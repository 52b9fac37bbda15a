/*
 * Loads the methods used by the selected measurements into a DataSet, with lookup ids replaced by
 * their labels. GetSessionData builds one Jet SQL query whose columns and joins depend on which
 * measurement types the browser parameters enable and on their DBVersion, which DBVersionAccess
 * fills. Version-dependent columns appear only if DBVersion was set beforehand.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Threading;

using Topos.TPDataTier;
using Sherpa.DataTierInterface;
using Sherpa.BSTierInterface;


namespace WelmeTo.StarData
{
    /// <summary>
    /// This class supports the Data Loading for Method data,
    /// providing methods to build DataTables consisting of enum names(from enumDef tables) and data table rows
    /// subsequently loaded into a dataset.
    /// </summary>
    public class MethodAccess : MSAccessOLE, IGetData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">OleDbConnection Object to the Database</param>
        public MethodAccess(OleDbConnection connection)
            : base(connection)
        {
            TableName = "Method";
            PrimaryKey = "MethodID";
        }


        #region IGetData Members

        public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
        {
            // Method data is only loaded per session, so a browser request always throws.
            throw new DataTierException("No Browser work required for Method");
          }

        /// <summary>
        /// Method to fill a dataset with all the Tables required for Methods
        /// </summary>
        /// <param name="brParam">Browser Parameter</param>
        /// <param name="dataSet">DataSet to fill</param>
        public void GetSessionData(DataSet dataSet, ISetupParams brParam)
        {
            StringBuilder sb;

            // The cast requires a SampleBrowserParam. Any other ISetupParams type throws
            // InvalidCastException.
            SampleBrowserParam param = (SampleBrowserParam)brParam;

            // To return everything from the table
            sb = new StringBuilder("SELECT ");
            sb.Append(" MethodName, ");
            sb.Append(" ModifyDate, ");
            sb.Append(" MethodNumber, ");

            //pH
            if (param.Ph)
                {
                sb.Append(" PB.Label AS [PH_BufferSet], ");
                // Cultures that use a decimal comma read the LabelEuro resolution text, but only
                // on databases of version 5 or later. Older databases, and all other cultures, use
                // Label.
                if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," && param.DBVersion >= 5)
                {
                    sb.Append(" PR.LabelEuro AS [PH_Resolution], ");
                }
                else
                {
                    sb.Append(" PR.Label AS [PH_Resolution], ");
                }
                sb.Append(" PH_Overdue, ");
                }

            //ISE
            if (param.Ise)
                {
                    sb.Append(" IU.Label AS [ISE_Units], ICR.Label AS [ISE_ConcRange], ");
                    // The ISE linearity lookup exists from version 6 on. The same test below adds
                    // its join and one extra bracket, so all three places must change together.
                    if (param.DBVersion >= 6)
                    {
                        sb.Append(" INL.Label AS [ISE_nLin], ");
                    }
                    sb.Append(" ISE_NumSigDig AS [ISE_NumSigDigits], ISE_Overdue, ");
                }

            //ORP
            if (param.Orp)
                    {
                sb.Append(" ORP_Overdue, ");
                    }

            //COND
            if (param.Cond)
                    {
                    sb.Append(" COND_TDS_Factor, CTR.Label AS [COND_TempReference], CTC.Label AS [COND_TempComp], ");
                sb.Append(" COND_CellConstant, CCT.Label AS [COND_ CellType], ");
                    sb.Append(" COND_TempCoeff, COND_Overdue, ");
                    }

            //DO
            if (param.Do)
            {
                sb.Append(" DBT.Label AS [DO_BarometerType], ");
                sb.Append(" DO_BarometricPressure AS [DO_Barometer_mmHg], DCT.Label AS [DO_CalType], ");
                // Same culture and version rule as the pH resolution, applied to both DO
                // resolution labels.
                if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," && param.DBVersion >= 5)
                {
                    sb.Append(" DRC.LabelEuro AS [DO_ResolutionConc], DRS.LabelEuro AS [DO_ResolutionSat], ");
                }
                else
                {
                    sb.Append(" DRC.Label AS [DO_ResolutionConc], DRS.Label AS [DO_ResolutionSat], ");
                }
                sb.Append(" DST.Label AS [DO_SalinityType], DO_SalinityFactor AS [DO_SalinityFactor], DO_Overdue, ");
                }
            // These columns and the _StirSpeed join are included for every method, regardless of
            // the flags.
            sb.Append(" ManualTemperature AS [ManualTemp], ");
            sb.Append(" SS.Label AS [StirSpeed], ");
            sb.Append(" M.MethodID ");

            sb.Append(" FROM ");
            // Jet needs one opening bracket per join, because every join clause below ends with a
            // closing bracket. The counts are 2 for Ph, 2 or 3 for Ise, 3 for Cond and 5 for Do,
            // and the bracket before Method M pairs with the _StirSpeed join. Example: with only
            // Ph set, the text reads FROM (((Method M, closed by the PB, PR and SS joins.
            if (param.Ph) sb.Append("((");
            if (param.Ise) sb.Append("((");
                if (param.Ise && param.DBVersion >= 6) sb.Append("(");
            if (param.Cond) sb.Append("(((");
            if (param.Do) sb.Append("(((((");
            sb.Append("(Method M ");

            if (param.Ph)
                {
            sb.Append(" INNER JOIN _PHBufferSet PB ON M.PH_BufferSet = PB.Id) ");
            sb.Append(" INNER JOIN _PHResolutionType PR ON M.PH_Resolution = PR.Id) ");
                }
            if (param.Ise)
                {
                    sb.Append(" INNER JOIN _ISEConcRange ICR ON M.ISE_ConcRange = ICR.Id) ");
                    sb.Append(" INNER JOIN _ISEUnits IU ON M.ISE_Units = IU.Id) ");
                if (param.DBVersion >= 6)
                {
                sb.Append(" INNER JOIN _ISEnLin INL ON M.ISE_nLin = INL.Id) ");
            }
                }

            // ORP adds only a column from Method itself, so it has no join and opens no bracket.
            if (param.Cond)
                    {
            sb.Append(" INNER JOIN _CONDTempComp CTC ON M.COND_TempComp = CTC.Id) ");
            sb.Append(" INNER JOIN _CONDTempRef CTR ON M.COND_TempReference = CTR.Id) ");
            sb.Append(" INNER JOIN _CONDCellType CCT ON M.COND_CellType = CCT.Id) ");
                    }

            if (param.Do)
                    {
            sb.Append(" INNER JOIN _DOBarometerType DBT ON M.DO_BarometerType = DBT.Id) ");
            sb.Append(" INNER JOIN _DOCalType DCT ON M.DO_CalType = DCT.Id) ");
            sb.Append(" INNER JOIN _DOResolutionConc DRC ON M.DO_ResolutionConc = DRC.Id) ");
            sb.Append(" INNER JOIN _DOResolutionSat DRS ON M.DO_ResolutionSat = DRS.Id) ");
            sb.Append(" INNER JOIN _DOSalinityType DST ON M.DO_SalinityType = DST.Id) ");
                    }
            sb.Append(" INNER JOIN _StirSpeed SS ON M.StirSpeed = SS.Id) ");

            // Keeps only methods referenced by at least one selected MeasurementLog row.
            sb.Append(" WHERE M.MethodID in (SELECT DISTINCT MethodID FROM MeasurementLog ");

            // A non-null ManualWhereList replaces the date filter and is appended as raw text, so
            // it must already be a parenthesised SampleID list.
            if (param.ManualWhereList != null)
            {
                sb.Append(" WHERE MeasurementLog.SampleID IN " + param.ManualWhereList);
            }
            else
            {
                sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate");
            }
            sb.Append(")");

            OleDbCommand command = new OleDbCommand(sb.ToString(), Connection);
            // OleDb binds parameters by position, so StartDate must be added before EndDate to
            // match their order in the query text.
            command.Parameters.Add("@StartDate", OleDbType.Date).Value = param.StartDate;
            command.Parameters.Add("@EndDate", OleDbType.Date).Value = param.EndDate;

            try
            {
                // Only a DataTierException is wrapped. Other exceptions pass through unchanged.
                LoadDataSet(dataSet, command);
            }
            catch (DataTierException e)
            {
                throw new DataTierException("Failed Loading Method Data", e);
            }
        }

        #endregion
    }
}
