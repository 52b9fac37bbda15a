using System;
using System.Data;
using Topos.Security;
using Topos.JournalMgr;
using Topos.ToposExceptions;
using Topos.TPDataTier;
namespace WelmeTo.StarData {
    /// <summary>
    /// Business Services Layer for CFR21 Entitydataset
    /// </summary>
    public class BSTCFR21 : IRowFill {
        #region GLOBALS
        /// <summary> Mobile Data Provider </summary>
        private Provider mProvider = null;
        /// <summary> Topos 21 CFR Signature record </summary>
        private Topos.Security.CFR21 mCfr21;
        /// <summary> Current UserID </summary>
        private int mUserID;
        /// <summary> CFR21 Signature for current SampleID </summary>
        private int mSampleID;
        /// <summary> ICFR21 entitydataset for saving to database </summary>
        private ICFR21 mICFR21;

        #endregion
        #region METHODS
        /// <summary>Constructor</summary>
        public BSTCFR21(Provider provider, Topos.Security.CFR21 cfr21) {
            mProvider = provider;
            mCfr21 = cfr21;
        }

        #endregion
        #region METHODS
        /// <summary>
        /// Save a 21 Cfr Signature to Topos
        /// </summary>
        /// <param name="sampleID">SampleID for this signature</param>
        /// <param name="userID">UserID for this signature</param>
        /// <returns>ID of inserted record</returns>
        public int SaveCFR21Signature(int sampleID, int userID) {
            // Set these before Add: this object is passed to Add as the IRowFill source, and
            // FillRow reads the IDs from these fields, not from parameters.
            mSampleID = sampleID;
            mUserID = userID;
            int ret = -1;        // record id of new 21 CFR record
            mICFR21 = ((ITopos)mProvider).Get21CFR();
            try {
                ret = mICFR21.Add(this);
            } catch (DataTierException err) {
                Journal.Log(Severity.ERROR, err.Message, "Caught: {0} ", err.InnerException.Message);
                // Only DataTierException is wrapped here, with the provider type added to the
                // message; any other exception from Add passes up unchanged.
                throw new BSTierException("Failed Saving 21 CFR Signature to Database - " + mProvider.ProviderTypeToString, err);
            } // catch (DataTierException err)
            return ret;
        } // public int SaveCFR21Signature(int sampleID, int userID)

        /// <summary>
        /// Fill the given dataRow with a valid 21 CFR Signature record
        /// </summary>
        /// <param name="dataRow">21 CFR Signature DataRow </param>
        public void FillRow(DataRow dataRow) {
            // Values come from the last SaveCFR21Signature call; before any such call both IDs are
            // still 0.
            dataRow["SampleID"] = mSampleID;
            dataRow["UserID"] = mUserID;
            dataRow["DateTime"] = mCfr21.Datestamp;
            dataRow["Reason"] = mCfr21.Reason;
            // The signature's Description is stored in the Comments column.
            dataRow["Comments"] = mCfr21.Description;
        } // public void FillRow(DataRow dataRow)

        #endregion
    } // public class BSTCFR21
} // namespace WelmeTo.StarData
