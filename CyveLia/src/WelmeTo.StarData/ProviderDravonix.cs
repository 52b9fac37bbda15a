/*
 * Encrypts and decrypts text with Rijndael for its ProviderAccess base, and hands out data-access
 * objects bound to the inherited Connection. Encrypt and Decrypt both assemble a 32-byte key and a
 * 16-byte IV by copying slices of mKeyTable, using offsets and lengths taken from character pairs
 * of rs1. Both methods mark the end of the plain text with mSalt, so Decrypt can cut away whatever
 * follows it. Each getter returns a new accessor while Connection is set and null otherwise, and
 * all but GetDataDBVersion copy IsCriticalEncryption into the accessor's
 * RestrictConnectionErrorMsg.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Data.Common; 

using Sherpa.DataTierInterface;
using Topos.TPDataTier;
using Topos.ToposExceptions;

namespace WelmeTo.StarData
{
    public class ProviderDravonix : ProviderAccess, ITopos
    {
        /// <summary>
        /// This value is appended to the text before encryption and searched for after decryption.
        /// Decrypt cuts at its first occurrence, so text that itself contains this value comes back
        /// shortened.
        /// </summary>
        const String mSalt = "SALT_PLACEHOLDER";
        /// <summary>
        /// Holds the last IGetData a getter built, and each such call replaces it.
        /// </summary>
        private IGetData iGetData;
        /// <summary>
        /// ASCII encoding turns every character outside 0–127 into '?', so such text does not
        /// survive a round trip.
        /// </summary>
        private ASCIIEncoding mTextConverter;
        /// <summary>
        /// One instance serves both directions, and each call builds a fresh transform from it with
        /// the assembled key and IV.
        /// </summary>
        private RijndaelManaged mRijndael;

        //Key table placeholder, the real table is supplied at deployment
        byte[] mKeyTable = new byte[96];
            
        //default constructor
        public ProviderDravonix()
        {
            mTextConverter = new ASCIIEncoding();
            mRijndael = new RijndaelManaged();
        }
        
        //provides encryption algorithm for any XML header data
        protected override byte[] Encrypt(string originalText)
        {
            string rs1 = "";
            byte[] keyObf = new byte[32];
            byte[] ivObf = new byte[16];

            byte[] crypted;
            CryptoStream enCoder = null;

            int j = 0;
            int k = 0;

            try
            {
                //Spin the IV table to unobfuscate, each time through pull out the start index and length from the properties
                for (int i = 0; i < 8; i += 2)
                {
                    // Four (offset, length) pairs fill keyObf from position 0 onward, with j
                    // tracking where the next slice lands. A slice reaching past either array
                    // makes BlockCopy throw ArgumentException, which is reported as
                    // BSTierException.
                    k = rs1[i + 1];
                    Buffer.BlockCopy(mKeyTable, rs1[i], keyObf, j, k);
                    j += k;
                }
                //Reset the vars and spin the IV table
                j = 0;
                k = 0;
                for (int i = 8; i < 14; i += 2)
                {
                    // Three pairs fill the 16-byte IV the same way. Decrypt repeats both loops, so
                    // a change made in only one method makes decryption produce different bytes.
                    k = rs1[i + 1];
                    Buffer.BlockCopy(mKeyTable, rs1[i], ivObf, j, k);
                    j += k;
                }

                ICryptoTransform encryptor =
                    mRijndael.CreateEncryptor(keyObf, ivObf);

                // Free the temporaries
                keyObf = null;
                ivObf = null;

                // Create the streams used for encryption.
                System.IO.MemoryStream myMemStream = new System.IO.MemoryStream();
                // Writing through a CryptoStream into a MemoryStream yields CBC ciphertext with
                // PKCS7 padding, the RijndaelManaged defaults, always a multiple of 16 bytes long.
                enCoder = new CryptoStream(myMemStream, encryptor, CryptoStreamMode.Write);
                //append Key word to input text
                byte[] tracker = mTextConverter.GetBytes(originalText + mSalt);
                enCoder.Write(tracker, 0, tracker.Length);

                if (enCoder != null)
                {
                    // Closing flushes the final padded block into myMemStream, and calling ToArray
                    // before this would miss it. Setting enCoder to null stops the finally block
                    // from closing it a second time.
                    enCoder.Close();
                    enCoder = null;
                }

                // Return the Memory Stream in a byte array
                crypted = myMemStream.ToArray();
            }
            catch (SystemException e)
            {
                throw new BSTierException("Encrption Error while attempting to Encrypt Connection parameters", e);
            }
            finally
            {
                // enCoder is still non-null here only when an exception interrupted the try before
                // the normal close.
                if (enCoder != null)
                {
                    enCoder.Close();
                }
            }

            return crypted;
        }

        //provides decryption algorithm for any XML header data
        protected override string Decrypt(byte[] encrypted)
        {
            // A null input decrypts to an empty string instead of throwing.
            if (encrypted == null)
            {
                return "";
            }

            string rs1 = "";
            byte[] keyObf = new byte[32];
            byte[] ivObf = new byte[16];
            string input;
          
            CryptoStream deCoder = null;

            int j = 0;
            int k = 0;

            try
            {
                //Spin the IV table to unobfuscate, each time through pull out the start index and length from the properties
                for (int i = 0; i < 8; i += 2)
                {
                    k = rs1[i + 1];
                    Buffer.BlockCopy(mKeyTable, rs1[i], keyObf, j, k);
                    j += k;
                }
                //Reset the vars and spin the IV table
                j = 0;
                k = 0;
                for (int i = 8; i < 14; i += 2)
                {
                    k = rs1[i + 1];
                    Buffer.BlockCopy(mKeyTable, rs1[i], ivObf, j, k);
                    j += k;
                }


                ICryptoTransform decryptor =
                mRijndael.CreateDecryptor(keyObf, ivObf);

                // Free the temporaries
                keyObf = null;
                ivObf = null;

                // Create the streams used for decryption.
                System.IO.MemoryStream myMemStream = new System.IO.MemoryStream(encrypted);
                deCoder = new CryptoStream(myMemStream, decryptor, CryptoStreamMode.Read);

                // Plain text is never longer than its padded ciphertext, so a buffer of
                // encrypted.Length is large enough, and any bytes the decryptor does not write
                // stay zero.
                byte[] decryptedBytes = new byte[encrypted.Length];
                deCoder.Read(decryptedBytes, 0, encrypted.Length);

                //Close the Crypto Stream
                if (deCoder != null)
                {
                    deCoder.Close();
                    deCoder = null;
                }

                // For example, if text plus mSalt is 20 bytes, the ciphertext is 32 bytes and the
                // buffer holds those 20 bytes followed by 12 zeros. Remove then cuts from the
                // salt's index to the end, dropping both the salt and the zeros. If the salt is
                // missing, IndexOf returns -1, Remove throws ArgumentOutOfRangeException and it
                // surfaces as BSTierException.
                input = mTextConverter.GetString(decryptedBytes);
                //mark of original text length by "key" word
                int keyindex = input.IndexOf(mSalt, 0, input.Length);
                //remove junk result
                input = input.Remove(keyindex, input.Length - keyindex);

            }
            catch (SystemException e)
            {
                throw new BSTierException("Encrption Error while attempting to Encrypt Connection parameters", e);
            }
            finally
            {
                if (deCoder != null)
                {
                    deCoder.Close();
                }
            }

            return input;


        }

        /// <summary>
        /// Every call builds a new accessor, so callers get distinct objects rather than a shared
        /// cached one.
        /// </summary>
        public IGetData GetSample()
        {

            if (Connection != null)
            {
                iGetData = new SampleAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetFolder()
        {

            if (Connection != null)
            {
                iGetData = new FolderAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetDataUser()
        {

            if (Connection != null)
            {
                iGetData = new UserDataAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetMethod()
        {

            if (Connection != null)
            {
                iGetData = new MethodAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetDataDBVersion()
        {
             if (Connection != null)
            {
                // Unlike the other getters, this one returns its accessor without setting
                // RestrictConnectionErrorMsg.
                return new DBVersionAccess(Connection);
            }
            return null;
        }

        public IGetData GetCalibration()
        {

            if (Connection != null)
            {
                iGetData = new CalibrationAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetTempCalibration()
        {

            if (Connection != null)
            {
                // CalibTempAccess rejects GetBrowserData with a DataTierException and loads its
                // tables only through GetSessionData.
                iGetData = new CalibTempAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetDataMeter()
        {

            if (Connection != null)
            {
                iGetData = new MeterAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetData21CFR()
        {

            if (Connection != null)
            {
                iGetData = new CFR21DataAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public IGetData GetDataJournal()
        {

            if (Connection != null)
            {
                iGetData = new JournalDataAccess(Connection);
                iGetData.RestrictConnectionErrorMsg = IsCriticalEncryption;
                return iGetData;
            }
            return null;
        }

        public ICFR21 Get21CFR()
        {
            if (Connection != null)
            {
                ICFR21 cfr21;

                cfr21 = new CFR21Access(Connection);
                cfr21.RestrictConnectionErrorMsg = IsCriticalEncryption;

                return cfr21;
            }
            return null;
        }

        public IJournal GetJournal()
        {
            if (Connection != null)
            {
                IJournal journal;

                journal = new JournalAccess(Connection);
                journal.RestrictConnectionErrorMsg = IsCriticalEncryption;

                return journal;
            }
            return null;
        }

        /// <summary>
        /// BSTUser.FindAdd and LoadUser obtain their IUser here, and a null Connection makes this
        /// return null.
        /// </summary>
        public IUser GetUser()
        {
   
            if (Connection != null)
            {
                IUser user;

                user = new UserAccess(Connection);
                user.RestrictConnectionErrorMsg = IsCriticalEncryption;

                return user;
            }
            return null;
        }

        public IGenPurpose GetGenPurpose()
        {
            if (Connection != null)
            {
                IGenPurpose genPurpose;

                genPurpose = new GenPurposeAccess(Connection);
                genPurpose.RestrictConnectionErrorMsg = IsCriticalEncryption;

                return genPurpose;
            }
            return null;
        }

    }//end class ProviderDravonix
}//end namespace
