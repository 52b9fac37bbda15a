using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Sherpa.SherpaBSTier;
using Topos.DatabaseTypes;
using Topos.SherpaExceptions;
using Topos.ToposExceptions;
using WelmeTo.Intf;
using WelmeTo.StarData;
using Xunit;

namespace StarNavigatorMobile.Tests
{
    public class DataTierTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own database file and
        /// the UPDATEs and INSERTs of one test never reach another.
        /// </summary>
        private readonly string mFile = TestDatabase.Create();

        /// <summary>
        /// The values are sorted, so the assertions don't depend on the order the query returns
        /// rows in.
        /// </summary>
        private static string[] Names(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void AddInOffersABSTierForEachDataTypeAndRefusesAnUnknownOne()
        {
            AddInManager mgr = new AddInManager();
            // The data types come back in this order, and each name gives its own BSTier class. An
            // unknown data type throws AddInException rather than returning null.
            Assert.Equal(new[] { "Sample", "21CFR", "Journal", "Monitor" }, mgr.GetDataTypeList().Cast<string>());
            Assert.IsType<BSTSample>(mgr.GetBSTier(new BSTierInfo { DataTypeName = "Sample" }));
            Assert.IsType<BST21CFR>(mgr.GetBSTier(new BSTierInfo { DataTypeName = "21CFR" }));
            Assert.IsType<BSTJournal>(mgr.GetBSTier(new BSTierInfo { DataTypeName = "Journal" }));
            Assert.IsType<BSTMonitorRS232>(mgr.GetBSTier(new BSTierInfo { DataTypeName = "Monitor" }));
            Assert.Throws<AddInException>(() => mgr.GetBSTier(new BSTierInfo { DataTypeName = "Spectra", AddInName = "CyveLia" }));
        }

        [Fact]
        public void SampleBrowserReadsTheDateRangeWithItsListsAndFilters()
        {
            BSTier bst = TestDatabase.Session("Sample", mFile);
            SampleBrowserParam param = (SampleBrowserParam)bst.SetupParams;
            DataSet browse = bst.GetBrowserData();
            Assert.Equal(7, param.DBVersion);
            Assert.Equal(new[] { "S1", "S2" }, Names(browse.Tables["Samples"], "SampleName"));
            Assert.Equal(new[] { "Lake", "River" }, Names(browse.Tables["Folder"], "Name"));
            Assert.Equal(new[] { "anna", "bob" }, Names(browse.Tables["Users"], "UserName"));
            Assert.Equal(new[] { "X100", "Y200" }, Names(browse.Tables["Meters"], "SerialNumber"));

            // With the pH, Cond and DO flags all off, only S2 is still returned.
            param.Ph = param.Cond = param.Do = false;
            Assert.Equal(new[] { "S2" }, Names(bst.GetBrowserData().Tables["Samples"], "SampleName"));
            param.Ph = true;
            param.FolderList.Add("River");
            Assert.Equal(new[] { "S1" }, Names(bst.GetBrowserData().Tables["Samples"], "SampleName"));
            // Clearing a list drops that filter. An empty list means no restriction, not no rows.
            param.FolderList.Clear();
            param.UserList.Add("bob");
            Assert.Equal(new[] { "S2" }, Names(bst.GetBrowserData().Tables["Samples"], "SampleName"));
            param.UserList.Clear();
            param.MeterList.Add("X100");
            Assert.Equal(new[] { "S1" }, Names(bst.GetBrowserData().Tables["Samples"], "SampleName"));
        }

        [Fact]
        public void SampleSessionReadsSamplesWithMethodAndCalibrationsAndRequeryDoesNotDuplicate()
        {
            // Sample 2 gets a DO calibration id with no matching row. The acquire must still
            // succeed and leave its DO_CalibrationID as DBNull, as checked below.
            TestDatabase.Execute(mFile, "UPDATE MeasurementLog SET DO_CalibrationID = -1 WHERE SampleID = 2");
            BSTier bst = TestDatabase.Session("Sample", mFile);
            bst.GetBrowserData();
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            Assert.Equal(new[] { "S1", "S2" }, Names(ds.Tables["Samples"], "SampleName"));
            Assert.Single(ds.Tables["Method"].Rows);
            Assert.Equal("USA", ds.Tables["Method"].Rows[0]["PH_BufferSet"]);
            DataRow s1 = ds.Tables["Samples"].Select("SampleName = 'S1'")[0];
            Assert.Equal("pH Calibration", s1.GetChildRows("CalibrationPHData").Single()["Label"]);
            Assert.Equal(20, s1.GetChildRows("Calibration_CONDData").Single()["COND_CalibrationID"]);
            Assert.Equal(40, s1.GetChildRows("Calibration_DOData").Single()["DO_CalibrationID"]);
            Assert.Single(s1.GetChildRows("MethodData"));
            Assert.Single(ds.Tables["Calibration_TempPH"].Rows);
            Assert.Equal(50, ds.Tables["Samples"].Select("SampleName = 'S2'")[0].GetChildRows("CalibrationISEData").Single()["ISE_CalibrationID"]);
            Assert.Equal(DBNull.Value, ds.Tables["Samples"].Select("SampleName = 'S2'")[0]["DO_CalibrationID"]);

            // Requery refills the same DataSet. The counts after it (2 samples, 1 pH calibration)
            // show rows are replaced, not appended.
            Assert.Same(ds, bst.AcquireData(AcquisitionType.Requery));
            Assert.Equal(2, ds.Tables["Samples"].Rows.Count);
            Assert.Single(ds.Tables["Calibration_PH"].Rows);

            SampleBrowserParam param = (SampleBrowserParam)bst.SetupParams;
            // A non-empty SampleIDs list limits the acquire to those samples, so S1 and S2 drop
            // out.
            param.SampleIDs.Add(3);
            param.StartDate = TestDatabase.Today.AddDays(-30);
            DataSet manual = bst.AcquireData(AcquisitionType.New);
            Assert.Equal(new[] { "S3" }, Names(manual.Tables["Samples"], "SampleName"));
            // S3 carries its own pH calibration (11), not S1's (10).
            Assert.Equal(11, manual.Tables["Samples"].Rows[0].GetChildRows("CalibrationPHData").Single()["PH_CalibrationID"]);
        }

        [Fact]
        public void CalibrationAutoDetectFlagsBeyondTheCalibratedPointsAreCleared()
        {
            // The pH point-3 and DO point-2 auto-detect flags are set on every row. Those beyond a
            // calibration's point count must come back as DBNull. Calibration 10 also loses its
            // NumPoints, so the acquire has to handle a calibration with no count.
            TestDatabase.Execute(mFile, "UPDATE Calibration_PH SET NumPoints = NULL WHERE PH_CalibrationID = 10; UPDATE Calibration_PH SET P3_AutoDetect = 1;"
                + " UPDATE Calibration_DO SET P2_AutoDetect = 1");
            BSTier bst = TestDatabase.Session("Sample", mFile);
            SampleBrowserParam param = (SampleBrowserParam)bst.SetupParams;
            param.SampleIDs.Add(1);
            param.SampleIDs.Add(3);
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            Assert.Equal(DBNull.Value, ds.Tables["Calibration_DO"].Rows[0]["P2_AutoDetect"]);
            Assert.Equal(DBNull.Value, ds.Tables["Calibration_PH"].Select("PH_CalibrationID = 11")[0]["P3_AutoDetect"]);
        }

        [Fact]
        public void QueryParametersAreSavedAndReadBack()
        {
            BSTier sample = TestDatabase.Session("Sample", mFile);
            SampleBrowserParam sp = (SampleBrowserParam)sample.SetupParams;
            sp.DateSelectType = "RangeSelect";
            sp.StartDate = new DateTime(2026, 1, 2);
            sp.Ise = false;
            sp.UserList.Add("bob");
            MemoryStream saved = new MemoryStream();
            sp.Save(saved);
            // Save leaves the stream at its end, so it is rewound before the session reads it.
            saved.Position = 0;
            SampleBrowserParam read = (SampleBrowserParam)TestDatabase.Session("Sample", mFile, saved).SetupParams;
            Assert.Equal(new DateTime(2026, 1, 2), read.StartDate);
            Assert.False(read.Ise);
            Assert.Equal("bob", read.UserList[0]);

            // A query saved by the old assembly reads back through the delete's binder.
            string name = typeof(SampleBrowserParam).Assembly.FullName;
            string old = name.Replace("CyveLia", "BrimerelStarNavigatorData");
            byte[] bytes = saved.ToArray();
            // The formatter stores a string as a length byte followed by its characters. The name
            // is therefore matched with its prefix, which fits in one byte only while the name is
            // under 128 characters.
            byte[] from = new[] { (byte)name.Length }.Concat(Encoding.ASCII.GetBytes(name)).ToArray();
            byte[] to = new[] { (byte)old.Length }.Concat(Encoding.ASCII.GetBytes(old)).ToArray();
            // First throws if the name is not in the stream. Only the first occurrence is
            // replaced.
            int at = Enumerable.Range(0, bytes.Length - from.Length).First(i => bytes.Skip(i).Take(from.Length).SequenceEqual(from));
            byte[] oldBytes = bytes.Take(at).Concat(to).Concat(bytes.Skip(at + from.Length)).ToArray();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new FixBrowserParamDeSerialize();
            // Deserialize succeeds only if the binder resolves the changed assembly name. Ise
            // being false shows the saved value came through.
            Assert.False(((SampleBrowserParam)bf.Deserialize(new MemoryStream(oldBytes))).Ise);

            BSTier journal = TestDatabase.Session("Journal", mFile);
            JournalBrowserParam jp = (JournalBrowserParam)journal.SetupParams;
            jp.ErrorSeverity = false;
            jp.UserList.Add("anna");
            saved = new MemoryStream();
            jp.Save(saved);
            saved.Position = 0;
            JournalBrowserParam jread = (JournalBrowserParam)TestDatabase.Session("Journal", mFile, saved).SetupParams;
            Assert.False(jread.ErrorSeverity);
            Assert.Equal("anna", jread.UserList[0]);
        }

        [Fact]
        public void Cfr21SessionSignsAndValidatesSamples()
        {
            // Sample 1 already has one signature, so after one more save the table holds two.
            TestDatabase.Execute(mFile, "INSERT INTO [21CFR_Signature] (SampleID, UserID, DateTime, Reason, Comments) VALUES (1, 1, @Today1, 1, 'first')");
            BST21CFR bst = (BST21CFR)TestDatabase.Session("21CFR", mFile);
            Assert.Equal(Environment.UserName, bst.Get21CFRUser().Username);
            Assert.True(bst.Get21CFRUser().Initialized);
            // Exactly one Users row for the operating system user shows that getting the 21 CFR
            // user adds it once, not on every call.
            Assert.Equal(1L, TestDatabase.Scalar(mFile, "SELECT COUNT(*) FROM Users WHERE UserName = '" + Environment.UserName + "'"));

            DataSet ds = bst.AcquireData(AcquisitionType.New);
            Assert.Equal(new[] { "S1" }, Names(ds.Tables["Samples"], "SampleName"));
            Assert.Same(bst, bst.GetCfr21BSTier());
            bst.Save21CFRData(new Topos.Security.CFR21(true, bst.Get21CFRUser()) { Reason = Topos.Security.CFR21Reason.ChangeRecord, Description = "checked" }, 1);
            Assert.Equal(new[] { "checked", "first" }, Names(ds.Tables["21CFR_Signature"], "Comments"));
            Assert.Equal(2, ds.Tables["Samples"].Rows[0].GetChildRows("21CFRSignatureData").Length);

            // Validation checks the sample's current values, so renaming it after signing makes
            // the check fail.
            Assert.True(bst.Validate21CFRData(1));
            TestDatabase.Execute(mFile, "UPDATE MeasurementLog SET SampleName = 'S1x' WHERE SampleID = 1");
            Assert.False(bst.Validate21CFRData(1));

            // Both a file-storage 21CFR session and a Sample session refuse GetCfr21BSTier with
            // BSTierException.
            Assert.Throws<BSTierException>(() => TestDatabase.Session("21CFR", mFile, null, StorageType.FILE).GetCfr21BSTier());
            Assert.Throws<BSTierException>(() => TestDatabase.Session("Sample", mFile).GetCfr21BSTier());
        }

        [Fact]
        public void JournalSessionFiltersByDateSeverityAndUser()
        {
            BSTier bst = TestDatabase.Session("Journal", mFile);
            DataSet browse = bst.GetBrowserData();
            Assert.Equal(new[] { "anna", "bob" }, Names(browse.Tables["Users"], "Username"));
            Assert.Equal(new[] { "Low battery", "Meter lost", "Started" }, Names(bst.AcquireData(AcquisitionType.New).Tables["Journal"], "Description"));

            JournalBrowserParam param = (JournalBrowserParam)bst.SetupParams;
            // Turning off the error severity drops "Meter lost" and keeps the other severities.
            param.ErrorSeverity = false;
            DataTable journal = bst.AcquireData(AcquisitionType.New).Tables["Journal"];
            Assert.Equal(new[] { "Low battery", "Started" }, Names(journal, "Description"));
            Assert.Equal(new[] { "Alert", "Info" }, Names(journal, "Severity"));
            param.ErrorSeverity = true;
            // The user filter and the severity filter apply together.
            param.UserList.Add("bob");
            Assert.Equal(new[] { "Meter lost" }, Names(bst.AcquireData(AcquisitionType.New).Tables["Journal"], "Description"));
        }

        [Fact]
        public void MonitorDeliversReadingsWhileStarted()
        {
            BSTier bst = TestDatabase.Session("Monitor", null);
            DataTable samples = bst.AcquireData(AcquisitionType.New).Tables["Samples"];
            IMonitor monitor = (IMonitor)bst.GetDepSessionObject();
            ManualResetEvent arrived = new ManualResetEvent(false);
            monitor.EventNewData += () => arrived.Set();
            Assert.True(monitor.StartMonitoring());
            // The test waits up to 15 seconds for the first reading. After the stop, both calls
            // report false.
            Assert.True(arrived.WaitOne(15000));
            Assert.False(monitor.StopMonitoring());
            Assert.False(monitor.MonitorStatus());
            DataRow reading = samples.Rows[0];
            Assert.Equal("uS/cm", reading["Cond_Units"]);
            Assert.IsType<DateTime>(reading["DateTime"]);
            // pH arrives as text in the current culture's number format. Parse throws, and so
            // fails the test, if it is not.
            double.Parse((string)reading["ph"], System.Globalization.CultureInfo.CurrentCulture);
        }

        [Fact]
        public void TestConnectionOnAMissingDatabaseIsABSTierException()
        {
            // A missing file surfaces as BSTierException. The second call, on the real file, must
            // not throw.
            Assert.Throws<BSTierException>(() => TestDatabase.Session("Sample", mFile + ".missing").TestConnection());
            TestDatabase.Session("Sample", mFile).TestConnection();
        }
    }
}
