/*
 * Finds or creates a user record through the provider's IUser accessor, then copies the stored row
 * into a User object. FindAdd looks the name up and, when Find returns -1, adds a row by passing
 * this object as the IRowFill, so FillRow supplies the row values. LoadUser calls FindAdd first,
 * which means loading an unknown user creates it, and then reads the row back by the returned id.
 * FillRow depends on FindAdd or LoadUser having stored the username first.
 */
using System;
using System.Data;
using Topos.Security;
using Topos.ToposExceptions;
using Topos.TPDataTier;
using Topos.JournalMgr;

namespace WelmeTo.StarData
{

    /// <summary>
    /// Return the User row from the Database for the specified SQL query
    /// This class has been moved to BST and StarData because when new users are added 
    /// Specific Rights and Options need to be added
    /// </summary>
    public class BSTUser : IRowFill 
    {
        private Provider mProvider;
        private User mUser;
        /// <summary>
        /// Set by FindAdd and LoadUser and read by FillRow, which throws NullReferenceException on
        /// its Length if neither ran first.
        /// </summary>
        private string mUsername;
        IUser iUser;

        /// <summary>
        /// user may be null, and FillRow then writes default values instead of its fields.
        /// </summary>
        public BSTUser(Provider provider, User user)
        {
            mProvider = provider;
            mUser = user;
        }

        //Member methods
        public int FindAdd(string username)
        {
            int retVal = -1;

            mUsername = username;
            iUser = ((ITopos)mProvider).GetUser();
            try
            {
                // A result of -1 counts as "not found" and triggers the add; any other value is
                // taken as the user's id.
                retVal = iUser.Find(mUsername);
                
                if (retVal == -1)
                {
                    // Add receives this object as its IRowFill, which is what FillRow below
                    // implements.
                    retVal = iUser.Add(this);
                }
            }
            catch (DataTierException e)
            {
                Journal.Log(Severity.SEVERE, e.Message, "Caught: {0} ", e.InnerException.Message);
                // Only DataTierException is translated here; other exceptions from Find or Add
                // pass through unchanged.
                throw new BSTierException("Failed Saving User to Database - " + mProvider.ProviderTypeToString, e);
            }

            return retVal;
        }

        public void LoadUser(User user, string username)
        {
            mUsername = username;
            iUser = ((ITopos)mProvider).GetUser();
            //Go an retrieve the User object from the database as a dataRow
            try
            {
                int retVal;
                DataRow dataRow = null;
                // Because this goes through FindAdd, a username absent from the database is added
                // before it is loaded.
                retVal = FindAdd(mUsername);
                if (retVal != -1)
                {
                    dataRow = iUser.LoadUser (retVal);
                    if (dataRow != null)
                    {
                        // These direct casts need every listed column to hold a non-null value of
                        // the matching type, because a DBNull makes the cast throw
                        // InvalidCastException, which this catch does not handle.
                        user.Username = (string)dataRow["UserName"];
                        user.FullName = (string)dataRow["FullName"];
                        user.CreateDate = (DateTime)dataRow["DateCreated"];
                        user.ModifyDate = (DateTime)dataRow["ModifyDate"];
                        user.Active = (bool)dataRow["Active"];
                        user.CFRCompliantUser = (bool)dataRow["CFR21Rights"];
                        user.Initialized = true;
                    }
                    else
                    {
                        throw new BSTierException("Failed Loading User - " + mUsername);
                    }
                }
                else
                {
                    throw new BSTierException("Failed finding / adding User - " + mUsername);
                }
                
            }
            catch (DataTierException e)
            {
                Journal.Log(Severity.SEVERE, e.Message, "Caught: {0} ", e.InnerException.Message);
                throw new BSTierException("Failed Saving User to Database - " + mProvider.ProviderTypeToString, e);
            }

        }

        //IRowFill methods
        public void FillRow(DataRow dataRow)
        {
            DataColumnCollection dataCols = dataRow.Table.Columns;
            String printedname;

            //Checking against field size in DB 
            int nameLength = mUsername.Length;
            // Both name columns are capped at 40 characters. A 45-character username keeps its
            // first 40 and logs an INFO entry, while one of exactly 40 is stored whole.
            int fieldLength = 40;

            if (nameLength <= fieldLength)
            {
                dataRow["UserName"] = mUsername;
            }
            else
            {
                printedname = mUsername.Substring(0, fieldLength);
                dataRow["UserName"] = printedname;
                Journal.Log(Severity.INFO, "User Username exceeded Database field size of - {0} and has been truncated", fieldLength);
            }
 
            // With no User supplied, the row gets an empty full name, is active, lacks CFR21
            // rights and has all five option rights set true, and the early return skips the
            // truncation below.
            if (mUser == null)
            {
                // If passed null, just set some defaults
                dataRow["FullName"] = "";
                dataRow["Active"] = true;
                dataRow["CFR21Rights"] = false;
                dataRow["Option1Rights"] = true;
                dataRow["Option2Rights"] = true;
                dataRow["Option3Rights"] = true;
                dataRow["Option4Rights"] = true;
                dataRow["Option5Rights"] = true;
                return;
            }

            // When a User is supplied, the option right columns are not written. FullName set here
            // is overwritten by the truncation step, and a null FullName throws at its Length.
            dataRow["FullName"] = mUser.FullName;
            dataRow["Active"] = mUser.Active;
            dataRow["CFR21Rights"] = mUser.CFRCompliantUser;
            
            //Checking against field size in DB 
            nameLength = mUser.FullName.Length;
            fieldLength = 40;

            if (nameLength <= fieldLength)
            {
                dataRow["FullName"] = mUser.FullName;
            }
            else
            {
                printedname = mUser.FullName.Substring(0, fieldLength);
                dataRow["FullName"] = printedname;
                Journal.Log(Severity.INFO, "User FullName exceeded Database field size of - {0} and has been truncated", fieldLength);
            }
        }
    } //end class
} //end namespace
