using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Reflection;

using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Sherpa.SherpaBSTier;
using Topos.DatabaseTypes;
using Topos.TPDataTier;
using Topos.TPDBConnection;
using Topos.ToposExceptions;

namespace WelmeTo.StarData
{
	/// <summary>
	/// BSTier for accessing journal data
	/// </summary>
	public class BSTJournal : BSTier
	{
		private ProviderDravonix mProviderDravonix = null;
		private IGetData mIGetDataJournal = null;
		private IGetData mIGetDataUser = null;
		private ISetupParams mISetupParams = null;
	
		/// <summary>
		/// Constructor - allows browser query and append mode
		/// </summary>
		public BSTJournal() : base()
		{
			// Both requery and append are on, so a later acquisition may add to the current
			// journal data instead of replacing it.
			mRequeryEnable = true;
			mAppendEnable = true;
		}

		/// <summary>
		/// Provider Reference
		/// </summary>
		protected override Provider ProviderRef
		{
			get{return mProviderDravonix;}
		}

		/// <summary>
		/// Acquire objects for accessing the database 
		/// </summary>
		protected override void  EstablishDataTiers()
		{
			if(mProviderDravonix != null)
			{
				mIGetDataJournal = mProviderDravonix.GetDataJournal();
				mIGetDataUser = mProviderDravonix.GetDataUser();
			}
		}

		/// <summary>
		/// Setup params for Journal Operation
		/// </summary>
		/// <returns>The correct parameter object for this operation</returns>
		protected override ISetupParams EstablishSetupParams()
		{
			// A fresh JournalBrowserParam with default filters.
			JournalBrowserParam browserParam = new JournalBrowserParam();

			// set the return parameter
			mISetupParams = browserParam;
			
			return mISetupParams;
		}

		/// <summary>
		/// Setup params for Journal Operation
		/// </summary>
		/// <returns>The correct parameter object for this operation</returns>
		protected override ISetupParams EstablishSetupParams(Stream stream)
		{
			// get the params out of the stream
			JournalBrowserParam dlrParam = null;

			try
			{
				// get the object
				BinaryFormatter bFormatter = new BinaryFormatter();
				// The stream must hold a serialized JournalBrowserParam. Any other type raises
				// InvalidCastException, a SystemException, which is wrapped too. A null result is
				// also rejected.
				dlrParam = (JournalBrowserParam)bFormatter.Deserialize(stream);
	
				if(dlrParam != null)
					mISetupParams = dlrParam;
				else
					throw new BSTierException("Failed reading Query Parameters");
			}
			catch (SerializationException sex)
			{
				throw new BSTierException("Failed reading Query Parameters", sex);
			}
			catch (System.Reflection.TargetInvocationException tiex)
			{
				throw new BSTierException("Failed reading Query Parameters", tiex);
			}
			catch(System.SystemException stex)
			{
				throw new BSTierException("Failed reading Query Parameters", stex);
			}
			return mISetupParams;
		}

		/// <summary>
		/// Invoke the Session Setup dialog
		/// </summary>
		protected override IBSTierSetup  InvokeBSTierSetup()
		{
			// The dialog gets mISetupParams as it stands, which is null until one of the
			// EstablishSetupParams overloads has run.
			JournalBrowserDlg dlgDst = new JournalBrowserDlg(this, mISetupParams);

			return dlgDst;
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
				// Only specified-connection Access ODBC sources look up stored credentials in the
				// registry. A lookup failure is rethrown with a hint about the likely cause.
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
		/// Establish the provider - this implies the db connectivitiy
		/// to a particular provider that services the database
		/// </summary>
		public override void EstablishProvider(DBConnection dbCon)
		{
			mProviderDravonix = new ProviderDravonix();

			if(mProviderDravonix == null)
				throw new BSTierException("Failed to get a valid database provider");	
		}

		/// <summary>
		/// Connect to the database and acquire the browser data at this time
		/// The Browser data for Journal operation is a subset of data that 
		/// helps the users to filter the Journal Data from a particular
		/// User or Time Range 
		/// </summary>
		public override System.Data.DataSet GetBrowserData()
		{
			// Create the return dataSet
			System.Data.DataSet brSet = new System.Data.DataSet();
			try
			{
				// Browser data comes only from the journal tier. Any filter set in mISetupParams
				// applies here as well as to the session data.
				mIGetDataJournal.GetBrowserData(brSet, mISetupParams);
	
			}
			catch(DataTierException chex)
			{
				throw new BSTierException("Failed getting Browser Data", chex);
			}
			return brSet;
		}

		/// <summary>
		/// Connect to the database and acquire the data at this time
		/// </summary>
		protected override System.Data.DataSet GetData()
		{
			System.Data.DataSet returnSet = new DataSet();

			try
			{
				mIGetDataJournal.GetSessionData(returnSet, mISetupParams);
			}
			catch(DataTierException chex)
			{
				throw new BSTierException("Failed getting Session Data", chex);
			}

			return returnSet;
		}

		public override ProviderType[] GetProviderList()
		{
			ProviderType[] providerArray = new ProviderType[1];
			// Only Access over ODBC is offered for this tier.
			providerArray[0] = ProviderType.DBOdbcMsAccess;
			return providerArray;
		}		

		/// <summary>
		/// Used to determine if Add-In Session Source needs a Connection String
		/// </summary>
		public override bool HasAddinConnectionHandler()
		{
			return true;
		}

		/// <summary>
		/// Used to test the connection for Journal Browser
		/// </summary>
		public override void TestConnection()
		{
			// This needs EstablishProvider to have run first. A null provider fails here, outside
			// the try, and is not wrapped.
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
	}
}
