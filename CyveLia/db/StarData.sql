-- Schema of the meters' database (the MS Access .mdb), in the SQLite form that stands in for it.
-- Make a database: sqlite3 StarData.db < StarData.sql
CREATE TABLE Version (VersionNumber INT);
INSERT INTO Version VALUES (7);
CREATE TABLE Users (UserID INTEGER PRIMARY KEY, UserName TEXT, FullName TEXT, DateCreated DATETIME, ModifyDate DATETIME, Active BIT,
  CFR21Rights BIT, Option1Rights BIT, Option2Rights BIT, Option3Rights BIT, Option4Rights BIT, Option5Rights BIT);
CREATE TABLE Folder (FolderID INT, Name TEXT);
CREATE TABLE Meters (MeterID INT, Model TEXT, SerialNumber TEXT, Name TEXT);
CREATE TABLE MeasurementLog (SampleID INT, DateStamp DATETIME, SampleName TEXT, Comment TEXT, UserID INT, FolderID INT, MeterID INT, MethodID INT,
  M1_Type TEXT, M2_Type TEXT, M3_Type TEXT,
  pH_Result TEXT, pH_Value DOUBLE, pH_MV DOUBLE, pH_MV_Units TEXT, pH_Temperature DOUBLE, pH_AvgSlope DOUBLE, pH_AvgSlopeUnits TEXT,
  ISE_Result TEXT, ISE_Conc DOUBLE, ISE_Conc_Units TEXT, ISE_MV DOUBLE, ISE_MV_Units TEXT, ISE_Temperature DOUBLE, ISE_AvgSlope DOUBLE, ISE_AvgSlopeUnits TEXT,
  ORP_Result TEXT, ORP_RMV DOUBLE, ORP_RMV_Units TEXT, ORP_MV DOUBLE, ORP_MV_Units TEXT, ORP_Temperature DOUBLE,
  MV_Result TEXT, MV_Value DOUBLE, MV_Value_Units TEXT, MV_Temperature DOUBLE,
  COND_Result TEXT, COND_Value DOUBLE, COND_Value_Units TEXT, COND_Conductance DOUBLE, COND_Conductance_Units TEXT, COND_Temperature DOUBLE,
  COND_TempCoeff DOUBLE, COND_TempCoeff_Units TEXT, COND_TempRef DOUBLE, COND_TempRef_Units TEXT, COND_CellConst DOUBLE, COND_CellConst_Units TEXT,
  COND_Value_Scaled DOUBLE, COND_Value_Scaled_Units TEXT,
  TDS_Result TEXT, TDS_Value DOUBLE, TDS_Value_Units TEXT, TDS_Conductance DOUBLE, TDS_Conductance_Units TEXT, TDS_Factor DOUBLE, TDS_Temperature DOUBLE,
  TDS_TempCoeff DOUBLE, TDS_TempCoeff_Units TEXT, TDS_TempRef DOUBLE, TDS_TempRef_Units TEXT, TDS_CellConst DOUBLE, TDS_CellConst_Units TEXT,
  SAL_Result TEXT, SAL_Value DOUBLE, SAL_Value_Units TEXT, SAL_Conductance DOUBLE, SAL_Conductance_Units TEXT, SAL_Temperature DOUBLE,
  SAL_CellConst DOUBLE, SAL_CellConst_Units TEXT,
  RES_Result TEXT, RES_Value DOUBLE, RES_Value_Units TEXT, RES_Conductance DOUBLE, RES_Conductance_Units TEXT, RES_Temperature DOUBLE,
  RES_TempCoeff DOUBLE, RES_TempCoeff_Units TEXT, RES_TempRef DOUBLE, RES_TempRef_Units TEXT, RES_CellConst DOUBLE, RES_CellConst_Units TEXT,
  DO_Conc_Result TEXT, DO_Conc DOUBLE, DO_Conc_Units TEXT, DO_PctSat_Result TEXT, DO_PctSat DOUBLE, DO_PctSat_Units TEXT,
  DO_Current DOUBLE, DO_Current_Units TEXT, DO_Temperature DOUBLE, DO_Barometer DOUBLE, DO_Barometer_Units TEXT, DO_SAL_Correction DOUBLE,
  DO_MemTemperature DOUBLE, DO_AvgSlope DOUBLE, DO_AvgSlopeUnits TEXT,
  PH_CalibrationID INT, ISE_CalibrationID INT, ORP_CalibrationID INT, COND_CalibrationID INT, DO_CalibrationID INT,
  TempPH_CalibrationID INT, TempCOND_CalibrationID INT, TempDOM_CalibrationID INT, TempDOS_CalibrationID INT,
  Temperature_Units TEXT, Hash BLOB);
CREATE TABLE Method (MethodID INT, MethodName TEXT, ModifyDate DATETIME, MethodNumber INT,
  PH_BufferSet INT, PH_Resolution INT, PH_Overdue INT, ISE_Units INT, ISE_ConcRange INT, ISE_nLin INT, ISE_NumSigDig INT, ISE_Overdue INT,
  ORP_Overdue INT, COND_TDS_Factor DOUBLE, COND_TempReference INT, COND_TempComp INT, COND_CellConstant DOUBLE, COND_CellType INT,
  COND_TempCoeff DOUBLE, COND_Overdue INT, DO_BarometerType INT, DO_BarometricPressure DOUBLE, DO_CalType INT, DO_ResolutionConc INT,
  DO_ResolutionSat INT, DO_SalinityType INT, DO_SalinityFactor DOUBLE, DO_Overdue INT, ManualTemperature DOUBLE, StirSpeed INT);
CREATE TABLE Calibration_PH (Title INT, DateTime DATETIME, MeterID INT, NumPoints INT, P1_AutoDetect BIT, P1_StandardValue DOUBLE, P1_mV DOUBLE, P1_Temperature DOUBLE, P2_AutoDetect BIT, P2_StandardValue DOUBLE, P2_mV DOUBLE, P2_Temperature DOUBLE, P3_AutoDetect BIT, P3_StandardValue DOUBLE, P3_mV DOUBLE, P3_Temperature DOUBLE, P4_AutoDetect BIT, P4_StandardValue DOUBLE, P4_mV DOUBLE, P4_Temperature DOUBLE, P5_AutoDetect BIT, P5_StandardValue DOUBLE, P5_mV DOUBLE, P5_Temperature DOUBLE,
  E01 DOUBLE, E02 DOUBLE, E03 DOUBLE, E04 DOUBLE, Slope1 DOUBLE, Slope2 DOUBLE, Slope3 DOUBLE, Slope4 DOUBLE, PH_CalibrationID INT);
CREATE TABLE Calibration_ISE (Title INT, DateTime DATETIME, MeterID INT, NumPoints INT, Units TEXT, P1_StandardValue DOUBLE, P1_mV DOUBLE, P1_Temperature DOUBLE, P2_StandardValue DOUBLE, P2_mV DOUBLE, P2_Temperature DOUBLE, P3_StandardValue DOUBLE, P3_mV DOUBLE, P3_Temperature DOUBLE, P4_StandardValue DOUBLE, P4_mV DOUBLE, P4_Temperature DOUBLE, P5_StandardValue DOUBLE, P5_mV DOUBLE, P5_Temperature DOUBLE,
  E01 DOUBLE, E02 DOUBLE, E03 DOUBLE, E04 DOUBLE, Slope1 DOUBLE, Slope2 DOUBLE, Slope3 DOUBLE, Slope4 DOUBLE,
  Blank DOUBLE, Blank_Units TEXT, ISE_CalibrationID INT);
CREATE TABLE Calibration_ORP (Title INT, DateTime DATETIME, MeterID INT, AutoDetect BIT, mV_Measured DOUBLE, mV_Entered DOUBLE, Offset DOUBLE, Temperature DOUBLE, ORP_CalibrationID INT);
CREATE TABLE Calibration_COND (Title INT, DateTime DATETIME, MeterID INT, NumPoints INT, P1_AutoDetect BIT, P1_Conductivity DOUBLE, P1_Conductance DOUBLE, P1_Temperature DOUBLE, P2_AutoDetect BIT, P2_Conductivity DOUBLE, P2_Conductance DOUBLE, P2_Temperature DOUBLE, P3_AutoDetect BIT, P3_Conductivity DOUBLE, P3_Conductance DOUBLE, P3_Temperature DOUBLE, P4_AutoDetect BIT, P4_Conductivity DOUBLE, P4_Conductance DOUBLE, P4_Temperature DOUBLE, P5_AutoDetect BIT, P5_Conductivity DOUBLE, P5_Conductance DOUBLE, P5_Temperature DOUBLE,
  Offset1 DOUBLE, Offset2 DOUBLE, Offset3 DOUBLE, Offset4 DOUBLE, Offset5 DOUBLE, K1 DOUBLE, K2 DOUBLE, K3 DOUBLE, K4 DOUBLE, K5 DOUBLE, COND_CalibrationID INT);
CREATE TABLE Calibration_DO (Title INT, DateTime DATETIME, MeterID INT, CAL_Type INT, NumPoints INT, P1_AutoDetect BIT, P1_Concentration DOUBLE, P1_Current DOUBLE, P1_Temperature DOUBLE, P2_AutoDetect BIT, P2_Concentration DOUBLE, P2_Current DOUBLE, P2_Temperature DOUBLE,
  BarometricPressure DOUBLE, SalinityCorrection DOUBLE, SalinityCorrectionUnits TEXT, DO_CalibrationID INT);
CREATE TABLE Calibration_TempPH (Title INT, DateTime DATETIME, MeterID INT, DefaultTemperature DOUBLE, CalibratedTemperature DOUBLE, Offset DOUBLE, TempPH_CalibrationID INT);
CREATE TABLE Calibration_TempCOND (Title INT, DateTime DATETIME, MeterID INT, DefaultTemperature DOUBLE, CalibratedTemperature DOUBLE, Offset DOUBLE, TempCOND_CalibrationID INT);
CREATE TABLE Calibration_TempDOM (Title INT, DateTime DATETIME, MeterID INT, DefaultTemperature DOUBLE, CalibratedTemperature DOUBLE, Offset DOUBLE, TempDOM_CalibrationID INT);
CREATE TABLE Calibration_TempDOS (Title INT, DateTime DATETIME, MeterID INT, DefaultTemperature DOUBLE, CalibratedTemperature DOUBLE, Offset DOUBLE, TempDOS_CalibrationID INT);
CREATE TABLE [21CFR_Signature] (CfrID INTEGER PRIMARY KEY, SampleID INT, UserID INT, DateTime DATETIME, Reason INT, Comments TEXT);
CREATE TABLE Journal (Application TEXT, DateTime DATETIME, Severity INT, Username TEXT, Description TEXT, Details TEXT);
-- Lookup tables
CREATE TABLE _Titles (Id INT, Label TEXT);
INSERT INTO _Titles VALUES (0, 'pH Calibration'), (1, 'ISE Calibration'), (2, 'ORP Calibration'), (3, 'Cond Calibration'), (4, 'TDS Calibration'), (5, 'SAL Calibration'), (6, 'RES Calibration'), (7, 'DO Calibration'), (8, 'pH Temp Calibration'), (9, 'Cond Temp Calibration'), (10, 'DOM Temp Calibration'), (11, 'DOS Temp Calibration');
CREATE TABLE _JournalTypes (Id INT, Label TEXT);
INSERT INTO _JournalTypes VALUES (0, 'Info'), (1, 'Alert'), (2, 'Error'), (3, 'Debug');
CREATE TABLE _21CFRReasons (Id INT, Label TEXT);
INSERT INTO _21CFRReasons VALUES (1, 'Change Record');
CREATE TABLE _PHBufferSet (Id INT, Label TEXT);
INSERT INTO _PHBufferSet VALUES (0, 'USA'), (1, 'NIST'), (2, 'DIN');
CREATE TABLE _ISEConcRange (Id INT, Label TEXT);
INSERT INTO _ISEConcRange VALUES (0, 'Auto');
CREATE TABLE _ISEUnits (Id INT, Label TEXT);
INSERT INTO _ISEUnits VALUES (0, 'ppm'), (1, 'M'), (2, 'mg/L');
CREATE TABLE _ISEnLin (Id INT, Label TEXT);
INSERT INTO _ISEnLin VALUES (0, 'Off'), (1, 'On');
CREATE TABLE _CONDTempComp (Id INT, Label TEXT);
INSERT INTO _CONDTempComp VALUES (0, 'Linear'), (1, 'nLFn'), (2, 'Off');
CREATE TABLE _CONDTempRef (Id INT, Label TEXT);
INSERT INTO _CONDTempRef VALUES (0, '25 C'), (1, '20 C'), (2, '15 C');
CREATE TABLE _CONDCellType (Id INT, Label TEXT);
INSERT INTO _CONDCellType VALUES (0, 'Standard');
CREATE TABLE _DOBarometerType (Id INT, Label TEXT);
INSERT INTO _DOBarometerType VALUES (0, 'Auto'), (1, 'Manual');
CREATE TABLE _DOCalType (Id INT, Label TEXT);
INSERT INTO _DOCalType VALUES (0, 'Air'), (1, 'Water'), (2, 'Manual');
CREATE TABLE _DOSalinityType (Id INT, Label TEXT);
INSERT INTO _DOSalinityType VALUES (0, 'Auto'), (1, 'Manual');
CREATE TABLE _StirSpeed (Id INT, Label TEXT);
INSERT INTO _StirSpeed VALUES (0, 'Off'), (1, 'Low'), (2, 'Medium'), (3, 'High');
CREATE TABLE _PHResolutionType (Id INT, Label TEXT, LabelEuro TEXT);
INSERT INTO _PHResolutionType VALUES (0, '0.1', '0,1'), (1, '0.01', '0,01'), (2, '0.001', '0,001');
CREATE TABLE _DOResolutionConc (Id INT, Label TEXT, LabelEuro TEXT);
INSERT INTO _DOResolutionConc VALUES (0, '0.1', '0,1'), (1, '0.01', '0,01');
CREATE TABLE _DOResolutionSat (Id INT, Label TEXT, LabelEuro TEXT);
INSERT INTO _DOResolutionSat VALUES (0, '1', '1'), (1, '0.1', '0,1');
