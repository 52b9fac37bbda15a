/*
 * Supplies the business tier for a sample browser limited to samples with 21 CFR signatures, using
 * one Oracle data provider. It overrides BSTier hooks in stages. EstablishProvider creates the
 * provider, EstablishDataTiers takes the data-access objects from it, and
 * EstablishDepSessionObjects loads the current user. GetData and GetBrowserData then fill new
 * DataSets with the stored setup parameters. The data-tier fields are set only when the provider
 * exists, and later methods use them without null checks, so those steps must come first.
 * Signature saving, validation and user details are reached through the ICfr21BSTier members,
 * which GetCfr21BSTier returns only for database storage.
 */
using System;
using System.IO;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

using Topos.Security;
using Topos.DatabaseTypes;
using Topos.SessionTypes;
using Topos.TPDBConnection;
using Topos.TPDataTier;
using Topos.ToposExceptions;
using Topos.Utility;

using Sherpa.DataTierInterface;
using Sherpa.SherpaBSTier;
using Sherpa.BSTierInterface;


namespace WelmeTo.StarData
{
	public class BST21CFR : BSTier, ICfr21BSTier
	{
		private ProviderDravonix mProviderDravonix = null;
		private IGetData mIGetDataSample = null;
		/// <summary>
		/// Set to the same object as mIGetDataSample, cast to its validation interface.
		/// </summary>
		private IValidateData mIValidateData = null;
		private IGetData mIGetDataFolder = null;
		private IGetData mIGetDataUser = null;
		private IGetData mIGetData21CFR = null;
		private ICFR21 mIGetSave21CFR = null;
		private IGetData mIGetDataMeter = null;
		private IGetData mIGetDataDBVersion = null;
		private BSTUser mBstUser = null;

		/// <summary>
		/// Filled by EstablishDepSessionObjects and returned by both UserInfo and Get21CFRUser.
		/// </summary>
		private User mUser = null;
		private int mMaxPasswordAttempts;

		private ISetupParams mISetupParams = null;



        public BST21CFR() : base()
        {
            mRequeryEnable = true;
        }



		protected override Provider ProviderRef
		{
			get { return mProviderDravonix; }
		}

		public User UserInfo
		{
			get { return mUser; }
		}



		protected override ISetupParams EstablishSetupParams()
		{
			SampleBrowserParam	sampleBrowserParam = new SampleBrowserParam();
			// Parameters created here are always limited to 21 CFR samples, like those read from a
			// stream.
			sampleBrowserParam.CFR21SamplesOnly = true;
			mISetupParams = sampleBrowserParam;
			return mISetupParams;
		}

		protected override ISetupParams EstablishSetupParams( Stream stream )
		{
			SampleBrowserParam	sampleBrowserParam = null;
			try
			{
				BinaryFormatter	binaryFormatter = new BinaryFormatter();
				// A stream holding some other type makes this cast throw InvalidCastException,
				// which the SystemException handler wraps in a BSTierException.
				sampleBrowserParam = (SampleBrowserParam)binaryFormatter.Deserialize( stream );
				if( sampleBrowserParam != null )
				{
					// The flag is forced on after reading, so a stream cannot lift the limit to
					// signed samples.
					sampleBrowserParam.CFR21SamplesOnly = true;
					mISetupParams = sampleBrowserParam;
				}
				else
				{
					throw new BSTierException( "Failed reading Query Parameters" );
				}
			}
			catch( SerializationException se )
			{
				throw new BSTierException( "Failed reading Query Parameters", se );
			}
			catch( TargetInvocationException te )
			{
				throw new BSTierException( "Failed reading Query Parameters", te );
			}
			catch( SystemException se )
			{
				throw new BSTierException( "Failed reading Query Parameters", se );
			}
			return mISetupParams;
		}

		protected override void EstablishDataTiers()
		{
			if( mProviderDravonix != null )
			{
				mIGetDataDBVersion	= mProviderDravonix.GetDataDBVersion();
				mIGetDataSample		= mProviderDravonix.GetSample();
				// The cast throws if the sample data object does not also implement IValidateData.
				mIValidateData		= (IValidateData)mIGetDataSample;
				mIGetDataFolder		= mProviderDravonix.GetFolder();
				mIGetDataUser		= mProviderDravonix.GetDataUser();
				mIGetDataMeter		= mProviderDravonix.GetDataMeter();
				mIGetData21CFR		= mProviderDravonix.GetData21CFR();
				mIGetSave21CFR		= mProviderDravonix.Get21CFR();
			}
		}

		protected override void EstablishDepSessionObjects()
		{
			try
			{
				string username = Topos.Utility.Utils.Username;
				mUser = new User( true );
				mBstUser = new BSTUser( mProviderDravonix, null );
				// Loads the account named by Utils.Username into mUser, which was created just
				// before. Any data-tier or system failure becomes a BSTierException.
				mBstUser.LoadUser( mUser, username );
				// A fixed limit, handed to callers through Get21CFRPasswordAttempts.
				mMaxPasswordAttempts = 5;
			}
			catch( DataTierException dte )
			{
				throw new BSTierException( "Failed getting User Data", dte );
			}
			catch (SystemException se)
			{
				throw new BSTierException( "Failed getting User Data", se );
			}
		}

		protected override IBSTierSetup InvokeBSTierSetup()
		{
			SampleBrowserDlg	dlg = new SampleBrowserDlg( this, mISetupParams );
			return dlg;
		}



		protected override System.Data.DataSet GetData()
		{
			DataSet	dataSet = new DataSet();
			try
			{
				// Samples load first and signatures second, so both tables exist before
				// AddRelation joins Samples.SampleID to 21CFR_Signature.SampleID as
				// "21CFRSignatureData".
				mIGetDataSample.GetSessionData( dataSet, mISetupParams );
				mIGetData21CFR.GetSessionData( dataSet, mISetupParams );
				AddRelation
				(
					dataSet,
					"Samples",
					"SampleID",
					"21CFR_Signature",
					"SampleID",
					"21CFRSignatureData",
					false
				);
			}
			catch( DataTierException dte )
			{
				throw new BSTierException( "Failed getting Session Data", dte );
			}
			return dataSet;
		}



		public override void EstablishConParam( DBConnection dbCon )
		{
			// If this is a DAT file to DB conversion, get Server Connection
			// Information from the Registry
			if( dbCon.ConnectionHandler == SourceHandler.FILE
				&& dbCon.ProvType == ProviderType.ORACLE )
			{
				try
				{
					DBRegistry.InitDBConnFromRegistry( dbCon );
				}
                catch (BSTierException bte)
				{
                    throw new BSTierException("Failed to establish database connection parameters", "Possible Causes: Invalid Client selection for this Template or the Database Connection info needs to be supplied by the Instrument Application", bte);
				}
			}
		}


		public override void EstablishProvider( DBConnection dbCon )
		{
			// Obtain Database Provider Object.
			mProviderDravonix = new ProviderDravonix();
			if( mProviderDravonix == null )
			{
				throw new BSTierException( "Failed to get a valid database provider" );
			}
		}


		public void Save21CFRData( Topos.Security.CFR21 cfr21, int sampleID )
		{
			// -1 marks a failed lookup or save, both here and in the values that FindAdd and
			// SaveCFR21Signature return.
			int signatureKeyID = -1;
			int userKeyID = -1;

			try
			{
				// Get the user Key ID
				userKeyID = mBstUser.FindAdd( cfr21.UserName );
				if( userKeyID == -1 )
					throw new BSTierException( "Failed to Save or find User information" );

				// Save the 21 CFR Signature
				BSTCFR21 bstCFR21 = new BSTCFR21( mProviderDravonix, cfr21 );
				// The signature row is tied to both the sample and the user key found above.
				signatureKeyID = bstCFR21.SaveCFR21Signature( sampleID, userKeyID );
				if( signatureKeyID == -1 )
					throw new BSTierException( "Failed Saving 21 CFR signature to database" );

				// Update local data with new signature
				CFR21DataAccess cfr21Data = (CFR21DataAccess)mIGetData21CFR;
				// Appends the saved signature to the base-tier mDataSet so the loaded data shows
				// it. The cast needs the 21 CFR data tier to be a CFR21DataAccess.
				cfr21Data.AppendNewRecord( mDataSet, signatureKeyID );
			}
			catch( DataTierException dte )
			{
				throw new BSTierException( "Failed Saving 21 CFR signature to database", dte );
			}
			catch( SystemException se )
			{
				throw new BSTierException( "Failed Saving 21 CFR signature to database", se );
			}
		}

		public override ICfr21BSTier GetCfr21BSTier()
		{
			ICfr21BSTier cfr21Tier = null;
			// Signatures are allowed only when the original storage is a database. Otherwise the
			// call throws instead of returning null.
			if( BSTierInfoRef.OriginalStorageType == StorageType.DATABASE )
			{
				cfr21Tier = this;
			}
			else
			{
				throw new BSTierException( "You can not add 21 CFR signatures while disconnected from the database" );
			}
			return cfr21Tier;
		}

		public User Get21CFRUser()
		{
			return mUser;
		}
		public int Get21CFRPasswordAttempts()
		{
			return mMaxPasswordAttempts;
		}

		public bool Validate21CFRData( int sampleID )
		{
			bool validated = false;
			try
			{
				// The answer comes from the sample data tier for this one sample ID. Only
				// DataTierException is wrapped here.
				validated = mIValidateData.ValidateData( sampleID );
			}
			catch( DataTierException dte )
			{
				throw new BSTierException( "Failed Validating 21 CFR data", dte );
			}
			return validated;
		}



		public override System.Data.DataSet GetBrowserData()
		{
			DataSet	dataSet = new DataSet();
			try
			{
				// Version, sample, folder, user and meter data are added in turn to one DataSet. A
				// failure partway through throws, and the DataSet is not returned.
				mIGetDataDBVersion.GetBrowserData( dataSet, mISetupParams );
				mIGetDataSample.GetBrowserData( dataSet, mISetupParams );
				mIGetDataFolder.GetBrowserData( dataSet, mISetupParams );
				mIGetDataUser.GetBrowserData( dataSet, mISetupParams );
				mIGetDataMeter.GetBrowserData( dataSet, mISetupParams );
			}
			catch( DataTierException dte )
			{
				throw new BSTierException( "Failed getting Browser Data", dte );
			}
			return dataSet;
		}

		public override ProviderType[] GetProviderList()
		{
			// Oracle is the only provider this tier offers.
			ProviderType[] providerList = new ProviderType[1];
			providerList[ 0 ] = ProviderType.ORACLE;
			return providerList;
		}

		public override bool HasAddinConnectionHandler()
		{
			return true;
		}

		public override void TestConnection()
		{
			// The cast to ITopos happens outside the try, so a failure here is not turned into a
			// BSTierException.
			IGenPurpose igenPurpose = ((ITopos)mProviderDravonix).GetGenPurpose();
			try
			{
				igenPurpose.TestConnection();
			}
			catch( DataTierException dte )
			{
				// Only the message of the data-tier error is passed on. The inner exception is not
				// attached.
				throw new BSTierException( dte.Message );
			}
		}
	}
}
