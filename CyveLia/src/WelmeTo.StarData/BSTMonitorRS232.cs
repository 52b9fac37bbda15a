using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using System.Timers;

using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Sherpa.SherpaBSTier;
using Topos.DatabaseTypes;
using Topos.TPDBConnection;
using Topos.ToposExceptions;
using Topos.TPDataTier;
using WelmeTo.Intf;

namespace WelmeTo.StarData
{
	/// <summary>
	/// BSTier for Dependent RS-232 Communications
	/// </summary>
	public class BSTMonitorRS232 : BSTier, IMonitor
	{
		private ProviderDravonix mProviderDravonix = null;
		private ISetupParams mISetupParams = null;
		/// <summary>
		/// Created or adopted by GetData. The timer writes into it, so monitoring must not start
		/// before GetData has run, or OnTimedEvent fails on a null table.
		/// </summary>
		private DataTable mSplTbl;
		private System.Timers.Timer mMonitorSim;
		private Random mRand; 
		private double mFraction;
		private int sampleCount;
		private bool mMonQuant = false;
		public event WelmeTo.Intf.NewDataHandle EventNewData;
		/// <summary>
		/// Starting levels for the simulated readings; each timer tick drifts them from here.
		/// </summary>
		private double mLastValuePH = 9.5;
		private double mLastValueCOND = 250;
		private double mLastValueDO = 85;
		private double mLastValueORP = 1;

		/// <summary>
		/// Constructor
		/// </summary>
		public BSTMonitorRS232() : base()
		{
			mRequeryEnable = true;
			mAppendEnable = false;

			// Using New-Style AddIn SessionViews for io.Net and later hardware
			mIsNewAddInViews = true;
			// Names the assembly that holds the new-style session views for this source.
			mAddInViewAssem = "BrimerelStarNavigatorMobileView";

			mRand = new Random();
			// The timer fires every 5000 ms. A System.Timers.Timer is created disabled, so no
			// readings arrive until StartMonitoring. Elapsed runs on a thread-pool thread, so
			// EventNewData handlers run off the UI thread.
			mMonitorSim = new System.Timers.Timer(5000);
			mMonitorSim.Elapsed+=new ElapsedEventHandler(OnTimedEvent); 
		} 

		/// <summary>
		/// Dispose and disable the internal timer
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if( disposing && mMonitorSim != null )
			{
				mMonitorSim.Enabled = false;
				mMonitorSim.Close();
				mMonitorSim.Dispose();
			}
		}

		/// <summary>
		/// Provider Reference
		/// </summary>
		protected override Provider ProviderRef
		{
			get{return mProviderDravonix;}
		}

		/// <summary>
		/// RS-232 Simulation
		/// This will simulate incoming RS-232 data
		/// </summary>
		/// <param name="sender">timer reference</param>
		/// <param name="e">timer args</param>
		private void OnTimedEvent(Object sender, ElapsedEventArgs e)
		{
			// Adds one simulated multi-meter row per tick. pH loses a random 0 to 0.2 each tick,
			// and Cond gains the same amount. ORP and DO each draw their own amount and fall.
			// Every sixth tick the reported pH is 2 higher than the stored value, which is left
			// unchanged. For example, a stored 8.8 is reported as 10.8.
			decimal val;

			DataRow nr = mSplTbl.NewRow();

			// In quant mode no fields are filled, so the row holds only its auto-increment SplID,
			// yet it is still added and the event still fires.
			if (!mMonQuant)
			{
				// PH
				mFraction=mRand.NextDouble() * 0.2;
				mLastValuePH -= mFraction;
				sampleCount++;
				double tempVal = mLastValuePH;
				if (sampleCount > 5)
				{
					sampleCount = 0;
					tempVal += 2;
				}
					
				val = decimal.Round((decimal)tempVal, 2);				
				nr["ph"] = val.ToString();
				nr["pH_Units"] = "mV";

				// Cond
				mLastValueCOND += mFraction;
				val = decimal.Round((decimal)(mLastValueCOND), 2);				
				nr["Cond"] = val.ToString();
				nr["Cond_Units"] = "uS/cm";

				//ORP
				mFraction=mRand.NextDouble() * 0.2;
				mLastValueORP -= mFraction;
				val = decimal.Round((decimal)(mLastValueORP), 2);				
				nr["ORP"] = val.ToString();
				nr["ORP_Units"] = "RmV";
	
				//DO
				mFraction=mRand.NextDouble() * 0.2;
				mLastValueDO -= mFraction;
				val = decimal.Round((decimal)(mLastValueDO), 2);				
				nr["DO"] = val.ToString();
				nr["DO_Units"] = "%";

				// Uses local time.
				nr["DateTime"] = System.DateTime.Now;
			}
			mSplTbl.Rows.Add(nr);

			// raise the event
			if (EventNewData != null)
				EventNewData();

		}
 
		/// <summary>
		/// Derived class can fill AlertColumn as required
		/// <param name="row">Current Data Row</param>
		/// <param name="splTbl">Sample Table</param>
		/// <param name="dtSeries">Description of alert series to use</param>
		/// </summary>
		private void FillAlertColumn(DataRow row, DataTable splTbl, DataTable dtSeries)
		{
			// Each series row holds: [1] a column index, offset by 1 to step past SplID (1 becomes
			// column 2); [2] "0" for a high limit, anything else for a low one; [3] the limit.
			// Only the first alert sticks, because later checks run only while Alert is DBNull.
			try
			{
				double amount;
				if (dtSeries != null)
				{
					double limit;
					int col;
					bool selection;
					string name;
					foreach (DataRow dr in dtSeries.Rows)
					{
						// Column is detector removed from GID as required
						col = Convert.ToInt32(dr[1]) + 1;  
						selection = ((string)dr[2] == "0");
						limit = Convert.ToDouble(dr[3]);
						name = splTbl.Columns[col].ColumnName;

						if (row["Alert"] == System.DBNull.Value)
						{
							amount = Convert.ToDouble(row[col]);
							if (selection && amount > limit)
							{
								row["Alert"] = "High " + name;
							}
							else if (!selection && amount < limit)
							{
								row["Alert"] = "Low " + name;
							}
						}
					}
				}
				else
				{
					// Default alarm checking on the reading column
					amount = Convert.ToDouble(row["READING"]);
					// With no series, only READING is checked: above 90.25 is high, below 83 is
					// low, and values in between leave Alert untouched. Any conversion error is
					// swallowed, leaving Alert as it was.
					if (amount > 90.25)
					{
						row["Alert"] = "High Reading";
					}
					else if (amount < 83)
					{
						row["Alert"] = "Low Reading";
					}
				}
			}
			catch
			{
			}
		}
				
		/// <summary>
		/// Connect to the database 
		/// </summary>
		protected override void EstablishDataTiers()
		{

		}

		protected override IBSTierSetup InvokeBSTierSetup()
		{
			// The setup dialog is given no parameter object.
			MonitorDlg monDlg = new MonitorDlg(null);
			return monDlg;
		}
		/// <summary>
		/// Establish Dependant Session Objects that the UI can use
		/// </summary>
		protected override void EstablishDepSessionObjects()
		{
			//none
		}

		/// <summary>
		/// Connect to the database 
		/// </summary>
		public override void EstablishConParam(DBConnection dbCon)
		{
			// If Connection Handler is specific then try to retrieve 'login-less' credentials
			if(dbCon.ConnectionHandler == SourceHandler.SpecifiedDBConnection &&
				dbCon.ProvType == ProviderType.DBOdbcMsAccess)
			{
				try
				{
					DBRegistry.InitDBConnFromRegistry(dbCon);
				}
				catch(BSTierException tpe)
				{
					throw new BSTierException("Failed to establish database connection parameters", "Possible Causes: Invalid Client selection for this Template or the Database Connection info needs to be supplied by the Instrument Application", tpe);  
				}				
			}
		}
		/// <summary>
		/// Setup params for Monitoring Operation
		/// </summary>
		/// <returns>The correct parameter object for this operation</returns>
		protected override ISetupParams EstablishSetupParams()
		{
			// Monitoring has no query parameters, so both overloads return null and the stream is
			// not read.
			mISetupParams =  null;
			return mISetupParams;
		}

		/// <summary>
		/// Setup params for Monitoring Operation
		/// </summary>
		/// <returns>The correct parameter object for this operation</returns>
		protected override ISetupParams EstablishSetupParams(Stream stream)
		{
			mISetupParams =  null;
			return mISetupParams;
		}

	
		/// <summary>
		/// Get the data from the database Source
		/// </summary>
		protected override System.Data.DataSet GetData()
		{
			System.Data.DataSet newDataSet = null;

			// New and AddDataSource start an empty set. Requery and BrowserDelete reuse the
			// current mDataSet, which must exist. Any other kind throws.
			if(mAcquisitionType == AcquisitionType.New || mAcquisitionType == AcquisitionType.AddDataSource)
				newDataSet = new DataSet();
			else if(mAcquisitionType == AcquisitionType.Requery || mAcquisitionType == AcquisitionType.BrowserDelete)
			{
				if(mDataSet != null)
					newDataSet = mDataSet;
				else
					throw new BSTierException("Invalid or unsupported Data acquisition request for current Session");
			}
			else
				throw new BSTierException("Invalid or unsupported Data acquisition request for current Session");

			try
			{
				// create Samples DT and table if it does not exist
				// references existing dataset if it has a Samples table already
				if (newDataSet.Tables.Contains("Samples"))
				{
					// When Samples already exists, the table and timer settings are kept. mSplTbl
					// is taken from mDataSet only if it is not yet set.
					if (mSplTbl == null)
							mSplTbl = mDataSet.Tables["Samples"];
				}
				else
				{
					// Create our own in-memory table for delivery
					mSplTbl = new DataTable("Samples");

					// Add the table to the DataSet
					newDataSet.Tables.Add(mSplTbl);

					// SplID starts at 1 and steps by 1, so the timer's rows are numbered 1, 2, 3
					// and so on.
					DataColumn splCol = new DataColumn("SplID", 
														typeof(System.Int32));
					splCol.AutoIncrement = true;
					splCol.AutoIncrementStep = 1;
					splCol.AutoIncrementSeed = 1;
					mSplTbl.Columns.Add(splCol); 
			
					// These column names must match what OnTimedEvent writes; a missing column
					// makes the indexer throw on the timer thread.
					if (mMonQuant)
					{
						// Create Sample columns
						mSplTbl.Columns.Add("SAMPLE", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("nm", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("Abs", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("ppm", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("DateTime", System.Type.GetType("System.DateTime"));
						mSplTbl.Columns.Add("Cell", System.Type.GetType("System.String"));
					}
					else  // Multi-meter
					{
						// Create Sample columns
						mSplTbl.Columns.Add("ph", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("pH_Units", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("Cond", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("Cond_Units", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("ORP", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("ORP_Units", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("DO", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("DO_Units", System.Type.GetType("System.String"));
						mSplTbl.Columns.Add("DateTime", System.Type.GetType("System.DateTime"));
					}
					
					// Make the timer periodic
					mMonitorSim.AutoReset = true;
					// Alert is created as a string column. FillAlertColumn treats DBNull in it as
					// having no alert yet.
					if (!mSplTbl.Columns.Contains("Alert"))
						mSplTbl.Columns.Add("Alert");
				}
			}
			catch(DataTierException chex)
			{
				throw new BSTierException("Failed getting Session Data", chex);
			}
				
			return newDataSet;
		}

		/// <summary>
		/// Establish the provider - this implies the db connectivity
		/// to a particular provider that services the database
		/// </summary>
		public override void EstablishProvider(DBConnection dbCon)
		{
			mProviderDravonix = new ProviderDravonix();

			if(mProviderDravonix == null)
				throw new BSTierException("Failed to get a valid database provider");
		}

		/// <summary>
		/// Not used - returns null
		/// </summary>
		public override System.Data.DataSet GetBrowserData()
		{
			return null;
		}

		public override ProviderType[] GetProviderList()
		{
			ProviderType[] providerArray = new ProviderType[1];
			providerArray[0] = ProviderType.DBOdbcMsAccess;
			return providerArray;
		}		

		/// <summary>
		/// Used to determine if Add-In Session Source needs a Connection String
		/// </summary>
		public override bool HasAddinConnectionHandler()
		{
			// This source needs no connection string.
			return false;
		}

		/// <summary>
		/// Used to test the connection for the Add-In
		/// </summary>
		public override void TestConnection()
		{
			IGenPurpose ig = ((ITopos)mProviderDravonix).GetGenPurpose();

			try
			{
				ig.TestConnection();
			}
			catch(DataTierException dte)
			{
				throw new BSTierException(dte.Message);
			}
		}
	
		/// <summary>
		/// Used to get a reference to an object that the Session Views
		/// need to access as IMonitor
		/// </summary>
		public override object GetDepSessionObject()
		{
			// Session views receive this same instance and use it as their IMonitor.
			return this;
		}

		// Monitor Interface implementation
		public bool StartMonitoring()
		{
			mMonitorSim.Enabled = true;
			// Returns the state after the change, so true means monitoring is running.
			return mMonitorSim.Enabled;
		}
		public bool StopMonitoring()
		{
			mMonitorSim.Enabled = false;
			return mMonitorSim.Enabled;
		}

		public bool MonitorStatus()
		{
			return mMonitorSim.Enabled;
		}

		public void MonitorDispose()
		{
			Dispose(true);
		}

		// io.Net hardware does not need comm monitoring
		public bool CommRS232Status()
		{
			// Always true; no comm-line state is tracked.
			return true;
		}

	}
}
