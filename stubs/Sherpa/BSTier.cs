// Stand-in for the host's session engine and its interfaces (Sherpa.SherpaBSTier,
// Sherpa.BSTierInterface, Sherpa.DataTierInterface): the navigator application is not ours.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using Sherpa.BSTierInterface;
using Topos.DatabaseTypes;
using Topos.Security;
using Topos.ToposExceptions;
using Topos.TPDataTier;
using Topos.TPDBConnection;

namespace Sherpa.BSTierInterface
{
    public interface ISetupParams { void Save(Stream stream); }

    /// <summary>A session's setup screen: RunSetup shows it and answers whether the user went on.</summary>
    public interface IBSTierSetup { bool RunSetup(); }

    public interface ICfr21BSTier
    {
        void Save21CFRData(CFR21 cfr21, int sampleID);
        User Get21CFRUser();
        int Get21CFRPasswordAttempts();
        bool Validate21CFRData(int sampleID);
    }
}

namespace Sherpa.DataTierInterface
{
    public interface IGetData
    {
        bool RestrictConnectionErrorMsg { set; }
        void GetBrowserData(DataSet dataSet, ISetupParams brParam);
        void GetSessionData(DataSet dataSet, ISetupParams brParam);
    }

    public interface IDeleteData
    {
        void DeleteBrowser(DataSet dataSet, ISetupParams brParam);
        void DeleteData(DataSet dataSet, ISetupParams brParam);
    }

    /// <summary>A session's query: its date span, the database version and a manual selection of sample IDs.</summary>
    [Serializable]
    public abstract class BrowserParam : ISetupParams, ISerializable
    {
        protected BrowserParam()
        {
            StartDate = DateTime.Today;
            EndDate = DateTime.Today.AddDays(1).AddSeconds(-1);
            SampleIDs = new ArrayList();
        }

        protected BrowserParam(SerializationInfo info, StreamingContext ctxt)
        {
            StartDate = info.GetDateTime("StartDate");
            EndDate = info.GetDateTime("EndDate");
            DBVersion = info.GetInt32("DBVersion");
            SampleIDs = (ArrayList)info.GetValue("SampleIDs", typeof(ArrayList));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("StartDate", StartDate);
            info.AddValue("EndDate", EndDate);
            info.AddValue("DBVersion", DBVersion);
            info.AddValue("SampleIDs", SampleIDs);
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int DBVersion { get; set; }
        public ArrayList SampleIDs { get; set; }
        public abstract void Save(Stream stream);
    }
}

namespace Sherpa.SherpaBSTier
{
    public enum AcquisitionType { New, AddDataSource, Append, Requery, BrowserDelete, DataSourceDelete }

    /// <summary>What the host knows of a session: its data type, the add-in and where it was stored.</summary>
    public class BSTierInfo
    {
        public string DataTypeName { get; set; }
        public string AddInName { get; set; }
        public StorageType OriginalStorageType { get; set; }
    }

    public interface IAddInMgr
    {
        BSTier GetBSTier(BSTierInfo bsTierInfo);
        ArrayList GetDataTypeList();
        byte[] GetWhat();
    }

    /// <summary>
    /// The host's session engine. The host calls EstablishSession, runs the setup from SessionSetup,
    /// then AcquireData; Requery is AcquireData(Requery) on the same DataSet.
    /// </summary>
    public abstract class BSTier
    {
        protected bool mRequeryEnable;
        protected bool mAppendEnable;
        protected bool mDeleteEnabled;
        protected bool mIsNewAddInViews;
        protected string mAddInViewAssem;
        protected AcquisitionType mAcquisitionType = AcquisitionType.New;
        protected DataSet mDataSet;
        private BSTierInfo mBSTierInfo;
        private ISetupParams mSetupParams;

        public BSTierInfo BSTierInfoRef { get { return mBSTierInfo; } }
        public ISetupParams SetupParams { get { return mSetupParams; } }
        public DataSet SessionData { get { return mDataSet; } }
        public bool RequeryEnabled { get { return mRequeryEnable; } }
        public bool DeleteEnabled { get { return mDeleteEnabled; } }

        /// <summary>Connects the session and establishes its query, new or read from a saved stream.</summary>
        public void EstablishSession(BSTierInfo info, DBConnection dbCon, Stream savedParams)
        {
            mBSTierInfo = info;
            bool connect = HasAddinConnectionHandler();
            if (connect) EstablishConParam(dbCon);
            EstablishProvider(dbCon);
            if (connect) ProviderRef.Connect(dbCon);
            EstablishDataTiers();
            mSetupParams = savedParams == null ? EstablishSetupParams() : EstablishSetupParams(savedParams);
            EstablishDepSessionObjects();
        }

        public IBSTierSetup SessionSetup() { return InvokeBSTierSetup(); }

        public DataSet AcquireData(AcquisitionType type)
        {
            mAcquisitionType = type;
            if (type == AcquisitionType.Requery && mDataSet != null) mDataSet.Clear();
            mDataSet = GetData();
            return mDataSet;
        }

        protected abstract Provider ProviderRef { get; }
        protected abstract void EstablishDataTiers();
        protected abstract ISetupParams EstablishSetupParams();
        protected abstract ISetupParams EstablishSetupParams(Stream stream);
        protected abstract IBSTierSetup InvokeBSTierSetup();
        protected virtual IBSTierSetup InvokeDeleteBSTierSetup() { return null; }
        protected abstract void EstablishDepSessionObjects();
        protected abstract DataSet GetData();
        public abstract void EstablishConParam(DBConnection dbCon);
        public abstract void EstablishProvider(DBConnection dbCon);
        public abstract DataSet GetBrowserData();
        public abstract ProviderType[] GetProviderList();
        public abstract bool HasAddinConnectionHandler();
        public abstract void TestConnection();

        public virtual void DataSourceDelete() { throw new BSTierException("Delete is not supported by this session"); }
        public virtual DataSet DeleteBrowserData() { return null; }
        public virtual void DeleteData(DataSet dataSet) { }
        public virtual object GetDepSessionObject() { return null; }

        public virtual ICfr21BSTier GetCfr21BSTier()
        {
            throw new BSTierException("This session does not support 21 CFR signatures");
        }

        /// <summary>Runs the delete setup; the session then holds the data left after it.</summary>
        protected void InvokeDeleteData()
        {
            IBSTierSetup setup = InvokeDeleteBSTierSetup();
            if (setup != null) setup.RunSetup();
            mAcquisitionType = AcquisitionType.BrowserDelete;
        }

        /// <summary>Relates two tables where both tables and both columns exist, else does nothing.</summary>
        protected void AddRelation(DataSet dataSet, string parentTable, string parentColumn,
            string childTable, string childColumn, string relationName, bool createConstraints)
        {
            DataTable parent = dataSet.Tables[parentTable];
            DataTable child = dataSet.Tables[childTable];
            if (parent == null || child == null || !parent.Columns.Contains(parentColumn)
                || !child.Columns.Contains(childColumn) || dataSet.Relations.Contains(relationName))
                return;
            dataSet.Relations.Add(relationName, parent.Columns[parentColumn], child.Columns[childColumn], createConstraints);
        }
    }
}
