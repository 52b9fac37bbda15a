using System;
using System.Data;
using System.Data.OleDb;
using System.Text;

using Topos.TPDataTier;
using Sherpa.DataTierInterface;
using Sherpa.BSTierInterface;

namespace WelmeTo.StarData
{
    /// <summary>
    /// Calibration Access provides access to info for for the Temperature Calibration records for PH, COND, DO-M and DO-S calibration
    /// This class inherits from MSAccessOLE and implements the IGetData Interface
    /// </summary>

    public class CalibTempAccess : MSAccessOLE, IGetData
    {
        private SampleBrowserParam mSmplBrwParam;
        private DataSet mDs;

        //constructor for the class
        public CalibTempAccess(OleDbConnection connection)
            : base(connection)
        {
            Connection = connection;
        }

        //This function is part of the IGetData() interface does nothing for the Calibration as it is implemented through the SessionAccess Class
        public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
        {
            throw new DataTierException("No Browser work required for Temperature Calibration");
        }
        //This function is the main control class for loading the Calibration data based on the loaded Sessions
        public void GetSessionData(DataSet dataSet, ISetupParams brParam)
        {
            //Get browser params and cast to sample browser param class
            //This is a dangerous practice as it assumes only one type for an argument the typeChecked System for C# could fail
            //If the 2nd assumption is not true.
            mSmplBrwParam = (SampleBrowserParam)brParam;
            mDs = dataSet;

            //Load only the calibraztion associate with sessions
            if (mSmplBrwParam.Ph)
            {
                GetCalibTempPHData();
            }
            if (mSmplBrwParam.Cond)
            {
                GetCalibTempCONDData();
            }
            if (mSmplBrwParam.Do)
            {
                GetCalibTempDOMData();
                GetCalibTempDOSData();
            }

        }

        //private methods to fill individually the calibration data
        private void GetCalibTempPHData() 
        {
            TableName = "Calibration_TempPH";
            PrimaryKey = "TempPH_CalibrationID";

            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [Meter S/N], ");
            sb.Append(" DefaultTemperature AS [Default_Temp], CalibratedTemperature AS [Calib_Temp], Offset, ");
            sb.Append(" TempPH_CalibrationID ");
            sb.Append(" FROM ((Calibration_TempPH C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            sb.Append(" WHERE C.TempPH_CalibrationID in (SELECT DISTINCT TempPH_CalibrationID FROM MeasurementLog ");
            sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate)");

            OleDbCommand dbCmd = new OleDbCommand(sb.ToString(), Connection);
            dbCmd.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
            dbCmd.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            //Load the dataset and dataAdapter
            try
            {
                LoadDataSet(mDs, dbCmd);
            }
            catch (DataTierException Dte)
            {
                throw new DataTierException("Failed Loading Calibration_TempPH Data", Dte);
            }
        }

        private void GetCalibTempCONDData()
        {
            TableName = "Calibration_TempCOND";
            PrimaryKey = "TempCOND_CalibrationID";

            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [Meter S/N], ");
            sb.Append(" DefaultTemperature AS [Default_Temp], CalibratedTemperature AS [Calib_Temp], Offset, ");
            sb.Append(" TempCOND_CalibrationID ");
            sb.Append(" FROM ((Calibration_TempCOND C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            sb.Append(" WHERE C.TempCOND_CalibrationID in (SELECT DISTINCT TempCOND_CalibrationID FROM MeasurementLog ");
            sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate)");

            OleDbCommand dbCmd = new OleDbCommand(sb.ToString(), Connection);
            dbCmd.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
            dbCmd.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            //Load the dataset and dataAdapter
            try
            {
                LoadDataSet(mDs, dbCmd);
            }
            catch (DataTierException Dte)
            {
                throw new DataTierException("Failed Loading Calibration_TempCOND Data", Dte);
            }
        }

        
        private void GetCalibTempDOMData()
        {
            TableName = "Calibration_TempDOM";
            PrimaryKey = "TempDOM_CalibrationID";

            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [Meter S/N], ");
            sb.Append(" DefaultTemperature AS [Default_Temp], CalibratedTemperature AS [Calib_Temp], Offset, ");
            sb.Append(" TempDOM_CalibrationID ");
            sb.Append(" FROM ((Calibration_TempDOM C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            sb.Append(" WHERE C.TempDOM_CalibrationID in (SELECT DISTINCT TempDOM_CalibrationID FROM MeasurementLog ");
            sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate)");

            OleDbCommand dbCmd = new OleDbCommand(sb.ToString(), Connection);
            dbCmd.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
            dbCmd.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            //Load the dataset and dataAdapter
            try
            {
                LoadDataSet(mDs, dbCmd);
            }
            catch (DataTierException Dte)
            {
                throw new DataTierException("Failed Loading Calibration_TempDOM Data", Dte);
            }
        }

        private void GetCalibTempDOSData()
        {
            TableName = "Calibration_TempDOS";
            PrimaryKey = "TempDOS_CalibrationID";

            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(" T.Label, DateTime, M.SerialNumber AS [Meter S/N], ");
            sb.Append(" DefaultTemperature AS [Default_Temp], CalibratedTemperature AS[Calib_Temp], Offset, ");
            sb.Append(" TempDOS_CalibrationID ");
            sb.Append(" FROM ((Calibration_TempDOS C");
            sb.Append(" INNER JOIN _Titles T ON C.Title=T.Id)");
            sb.Append(" INNER JOIN Meters M ON C.MeterID=M.MeterID)");
            sb.Append(" WHERE C.TempDOS_CalibrationID in (SELECT DISTINCT TempDOS_CalibrationID FROM MeasurementLog ");
            sb.Append(" WHERE MeasurementLog.DateStamp >= @StartDate and MeasurementLog.DateStamp <= @EndDate)");

            OleDbCommand dbCmd = new OleDbCommand(sb.ToString(), Connection);
            dbCmd.Parameters.Add("@StartDate", OleDbType.Date).Value = mSmplBrwParam.StartDate;
            dbCmd.Parameters.Add("@EndDate", OleDbType.Date).Value = mSmplBrwParam.EndDate;

            //Load the dataset and dataAdapter
            try
            {
                LoadDataSet(mDs, dbCmd);
            }
            catch (DataTierException Dte)
            {
                throw new DataTierException("Failed Loading Calibration_TempDOS Data", Dte);
            }
        }
    }//end class

}//end namespace
