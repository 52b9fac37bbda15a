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
	/// BSTier for accessing sample manager data
	/// </summary>
	public class BSTSample : BSTier
	{
		/// <summary>
		/// The only field EstablishProvider sets. Every data tier below is taken from it, so all of
		/// them stay null until a provider exists.
		/// </summary>
		private ProviderDravonix mProviderDravonix = null;
		private IGetData mIGetDataSample = null;
		private IDeleteData mIDeleteSample = null;
		private IGetData mIGetDataMethod = null;
		private IGetData mIGetDataCalibration = null;
		private IGetData mIGetDataFolder = null;
		private IGetData mIGetDataUser = null;
		private IGetData mIGetDataMeter = null;
		private IGetData mIGetDataDBVersion = null;
		private IGetData mIGetDataTempCalibration = null;
		private ISetupParams mISetupParams = null;
		private ISetupParams mIDeleteSetupParams = null;
	
		/// <summary>
		/// Requery, append and delete are all enabled for sessions built on this tier.
		/// </summary>
		public BSTSample() : base()
		{
			mRequeryEnable = true;
			mAppendEnable = true;
			mDeleteEnabled = true;	
		}

		/// <summary>
		/// Provider Reference
		/// </summary>
		protected override Provider ProviderRef
		{
			get{return mProviderDravonix;}
		}

		/// <summary>
		/// Connect to the database 
		/// </summary>
		protected override void  EstablishDataTiers()
		{
			// EstablishProvider must run first. Without a provider, every data-tier field keeps
			// its null value.
			if(mProviderDravonix != null)
			{
				mIGetDataDBVersion = mProviderDravonix.GetDataDBVersion();
				
				mIGetDataSample = mProviderDravonix.GetSample();
				// The object GetSample returns must also implement IDeleteData, or this cast
				// throws InvalidCastException. Delete and read therefore share one object.
				mIDeleteSample = (IDeleteData)mIGetDataSample;

				mIGetDataFolder = mProviderDravonix.GetFolder();
				mIGetDataUser = mProviderDravonix.GetDataUser();
				mIGetDataMeter = mProviderDravonix.GetDataMeter();

				mIGetDataMethod = mProviderDravonix.GetMethod();
				mIGetDataCalibration = mProviderDravonix.GetCalibration();
				mIGetDataTempCalibration = mProviderDravonix.GetTempCalibration();
			}
		}

		/// <summary>
		/// Setup params for Sample Operation
		/// </summary>
		/// <returns>The correct parameter object for this operation</returns>
		protected override ISetupParams EstablishSetupParams()
		{
			// A new parameter object with its defaults. It also becomes the session's current
			// params, which GetData and GetBrowserData read.
			SampleBrowserParam browserParam = new SampleBrowserParam();

			// set the return parameter
			mISetupParams = browserParam;
			
			return mISetupParams;
		}

		/// <summary>
		/// Setup params for Sample Operation
		/// </summary>
		/// <returns>The correct parameter object for this operation</returns>
		protected override ISetupParams EstablishSetupParams(Stream stream)
		{
			// get the params out of the stream
			SampleBrowserParam dlrParam = null;

			// Every failure, including a null result, reaches the caller as a BSTierException with
			// the same message, so callers handle only one exception type.
			try
			{
				// get the object
				BinaryFormatter bFormatter = new BinaryFormatter();
				// The stream must hold a serialized SampleBrowserParam. Any other type fails the
				// cast with InvalidCastException, a SystemException that is wrapped below.
				dlrParam = (SampleBrowserParam)bFormatter.Deserialize(stream);
	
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
			// The browse dialog edits the current session params. The delete dialog works on a
			// separate copy.
			SampleBrowserDlg dlgDst = new SampleBrowserDlg(this, mISetupParams);

			return dlgDst;
		}

		/// <summary>
		/// Invoke the delete Setup dialog
		/// </summary>
		protected override IBSTierSetup  InvokeDeleteBSTierSetup()
		{
			// mIDeleteSetupParams is filled only by DataSourceDelete. Before that runs it is null.
			DBMgrBrowserDlg dlgDst = new DBMgrBrowserDlg(this, mIDeleteSetupParams);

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
		/// Delete the current data source.  All dep added
		/// sources will remain intact. 
		/// </summary>
		public override void DataSourceDelete()
		{
			// Blocked after an append or a browser delete. A requery has to run before a delete is
			// accepted.
			if(mAcquisitionType == AcquisitionType.Append || 
				mAcquisitionType == AcquisitionType.BrowserDelete)
				throw new BSTierException("You must complete a requery before delete is allowed on this session.");

			// Set before the params check, so the session counts as a data-source delete even when
			// there are no params to delete with.
			mAcquisitionType = AcquisitionType.DataSourceDelete;

			// If we have a valid Setup Params object, delete the rows as specified in
			// the dialog
			if (mISetupParams != null)
			{
				// Duplicate the stream on a paramobject so we do not modify
				// what is needed for other edits during the session.
				Stream stream = new MemoryStream();
				// Saving and reading back gives a separate params object. The delete dialog can
				// then change it without touching mISetupParams.
				mISetupParams.Save(stream);
				// Rewind so deserialization starts at the first byte Save wrote.
				stream.Seek(0, System.IO.SeekOrigin.Begin);

				
				try
				{
					BinaryFormatter bf = new BinaryFormatter();
					
					//The DravonixCS SampleBrowserParam class moved namespace to avoid possible conflicts.
					//This code allows SampleBrowserParams
					//that were serialized with the old namespace to be deserialized with the new namespace.
					bf.Binder = new FixBrowserParamDeSerialize();

					SampleBrowserParam dlrParam = (SampleBrowserParam)bf.Deserialize(stream);
					if(dlrParam != null)
						mIDeleteSetupParams = dlrParam;
				}
				catch (SerializationException sex)
				{
					throw new BSTierException("Failed duplicating Sample query params for delete operation", sex);
				}
				catch (System.Reflection.TargetInvocationException tiex)
				{
					throw new BSTierException("Failed duplicating Sample query params for delete operation", tiex);
				}
				catch(System.SystemException stex)
				{
					throw new BSTierException("Failed duplicating Sample query params for delete operation", stex);
				}
				finally
				{
					// The memory stream is closed whether or not the copy succeeded.
					stream.Close();
				}

				// Reached only when the copy succeeded, because any failure above throws first.
				InvokeDeleteData();
				
			}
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
				// Only a specified Access ODBC connection is filled from the registry. Every other
				// connection passes through unchanged.
				try
				{
					DBRegistry.InitDBConnFromRegistry(dbCon);
				}
				catch(BSTierException tpe)
				{
					// Only BSTierException is caught and given possible causes. Other exceptions
					// propagate as they are.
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
		/// The Browser data for Sample Based operation is a subset of data that 
		/// helps the users to filter the Sample Data from a particular Folder,
		/// User or Time Range 
		/// </summary>
		public override System.Data.DataSet GetBrowserData()
		{
			// Create the return dataSet
			System.Data.DataSet brSet = new System.Data.DataSet();

			try
			{
				// All five tiers fill one shared DataSet using the current session params. A
				// DataTierException from any of them discards the whole set.
				mIGetDataDBVersion.GetBrowserData(brSet, mISetupParams);
				mIGetDataSample.GetBrowserData(brSet, mISetupParams);
				mIGetDataFolder.GetBrowserData(brSet, mISetupParams);
				mIGetDataUser.GetBrowserData(brSet, mISetupParams);
				mIGetDataMeter.GetBrowserData(brSet, mISetupParams);
	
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
			System.Data.DataSet newDataSet = null;

			// New and AddDataSource start from an empty DataSet. Requery and BrowserDelete refill
			// the existing mDataSet, which must already exist. Any other type, Append included,
			// throws.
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
				// Samples loads first because every relation below names "Samples". mISetupParams
				// must be a SampleBrowserParam, or the cast below throws an unwrapped
				// InvalidCastException.
				mIGetDataSample.GetSessionData(newDataSet, mISetupParams);

				// get the options from the param data
				SampleBrowserParam sp = (SampleBrowserParam)mISetupParams;

				// any parameter options
				if(sp.GetMethod == true)
				{
					mIGetDataMethod.GetSessionData(newDataSet, mISetupParams);

					// now add the relations
					AddRelation(newDataSet, "Samples", "MethodID", "Method", "MethodID", "MethodData", false);
				}
				// Each relation is added under the same flag that makes CalibrationAccess load its
				// table, so both tables exist when the relation is made.
				if(sp.GetCalib == true)
				{
					mIGetDataCalibration.GetSessionData(newDataSet, mISetupParams);

					// now add the relations
					if (sp.Ph == true)
						AddRelation(newDataSet, "Samples", "PH_CalibrationID", "Calibration_PH", "PH_CalibrationID", "CalibrationPHData", false);

					if (sp.Ise == true)
						AddRelation(newDataSet, "Samples", "ISE_CalibrationID", "Calibration_ISE", "ISE_CalibrationID", "CalibrationISEData", false);

					if (sp.Orp == true)
						AddRelation(newDataSet, "Samples", "ORP_CalibrationID", "Calibration_ORP", "ORP_CalibrationID", "Calibration_ORPData", false);

					// Cond, Tds, Salinity and Res all share the one COND calibration table.
					if(sp.Cond == true || sp.Tds == true || sp.Salinity == true || sp.Res == true)
						AddRelation(newDataSet, "Samples", "COND_CalibrationID", "Calibration_COND", "COND_CalibrationID", "Calibration_CONDData", false);

					if (sp.Do == true)
						AddRelation(newDataSet, "Samples", "DO_CalibrationID", "Calibration_DO", "DO_CalibrationID", "Calibration_DOData", false);
				}

				// The GetCalib flag also pulls temperature calibrations. These come from a
				// separate tier and get their own relations.
				if(sp.GetCalib == true)
				{
					mIGetDataTempCalibration.GetSessionData(newDataSet, mISetupParams);

					// now add the relations
					if (sp.Ph == true)
						AddRelation(newDataSet, "Samples", "TempPH_CalibrationID", "Calibration_TempPH", "TempPH_CalibrationID", "CalibrationTempPHData", false);

					if (sp.Cond == true)
						AddRelation(newDataSet, "Samples", "TempCOND_CalibrationID", "Calibration_TempCOND", "TempCOND_CalibrationID", "CalibrationTempCONDData", false);

					if (sp.Do == true)
					{
						// DO has two temperature calibrations, TempDOM and TempDOS, and each is
						// related separately.
						AddRelation(newDataSet, "Samples", "TempDOM_CalibrationID", "Calibration_TempDOM", "TempDOM_CalibrationID", "CalibrationTempDOMData", false);
						AddRelation(newDataSet, "Samples", "TempDOS_CalibrationID", "Calibration_TempDOS", "TempDOS_CalibrationID", "CalibrationTempDOSData", false);
					}
				}
			}
			catch(DataTierException dte)
			{
				throw new BSTierException("Failed getting Session Data", dte);
			}

			return newDataSet;
		}
	
		/// <summary>
		/// Get a lean table (for performance) that the caller can use to 
		/// enumerate all of the data to be deleted
		/// </summary>
		public override DataSet DeleteBrowserData()
		{
			// Create the return dataSet
			System.Data.DataSet brSet = new System.Data.DataSet();

			try
			{
				// Uses the delete copy of the params. Unlike GetBrowserData, it skips the DB
				// version tier.
				mIGetDataSample.GetBrowserData(brSet, mIDeleteSetupParams);
				mIGetDataFolder.GetBrowserData(brSet, mIDeleteSetupParams);
				mIGetDataUser.GetBrowserData(brSet, mIDeleteSetupParams);
				mIGetDataMeter.GetBrowserData(brSet, mIDeleteSetupParams);
			}
			catch(DataTierException chex)
			{
				throw new BSTierException("Failed getting browser Data from data Source", chex);
			}
			return brSet;
		}
		
		/// <summary>
		/// Send the dataset down for delete before datasource
		/// is actually deleted
		/// </summary>
		public override void DeleteData(DataSet dataSet)
		{
			try
			{
				// mIDeleteSample is the same object as mIGetDataSample, cast in
				// EstablishDataTiers.
				mIDeleteSample.DeleteData(dataSet, mIDeleteSetupParams);
			}
			catch(DataTierException chex)
			{
				throw new BSTierException("Failed Deleting Data from Data Source", chex);
			}
		}
			
		/// <summary>
		/// Access ODBC is the only provider type offered.
		/// </summary>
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
			return true;
		}

		/// <summary>
		/// Used to test the connection for the Add-In
		/// </summary>
		public override void TestConnection()
		{
			// The provider must implement ITopos. A failed test comes back as a BSTierException
			// carrying only the message, without the inner exception.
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
