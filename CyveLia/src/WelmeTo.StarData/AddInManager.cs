using System;
using System.Collections;
using Sherpa.SherpaBSTier;
using Topos.SherpaExceptions;

namespace WelmeTo.StarData
{
	/// <summary>
	/// Class for handling add ins to the topos family of instruments
	/// </summary>
	public class AddInManager: IAddInMgr
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AddInManager()
		{
		}

		#region IAddInMgr Members

		/// <summary>
		/// Get a <c>BSTier</c> from the Add in
		/// </summary>
		/// <param name="bsTierInfo">Information describing the Business Rules tier</param>
		/// <returns><c>BSTier</c></returns>
        public BSTier GetBSTier(BSTierInfo bsTierInfo)
        {
            BSTier bst = null;

            // Names are compared case-sensitively using the current culture, so "sample" is
            // rejected, and a null DataTypeName throws NullReferenceException before any branch
            // runs.
            if (bsTierInfo.DataTypeName.CompareTo("Sample") == 0)
            {
                // this instance created by this add-in 
                bst = new BSTSample();
            }
            else if (bsTierInfo.DataTypeName.CompareTo("21CFR") == 0)
            {
                // this instance created by this add-in 
                bst = new BST21CFR();
            }
            else if (bsTierInfo.DataTypeName.CompareTo("Journal") == 0)
            {
                // this instance created by this add-in 
                bst = new BSTJournal();
            }
            else if (bsTierInfo.DataTypeName.CompareTo("Monitor") == 0)
            {
                // this instance created by this add-in 
                bst = new BSTMonitorRS232();
            }
            else
            {
                string message = string.Format("Data Type '{0}' could not be found in Add-In '{1}' ",
                    bsTierInfo.DataTypeName, bsTierInfo.AddInName);
                // Unknown names throw here instead of falling through, so this method never
                // returns null.
                throw new AddInException(message);
            }
            return bst;
        }

		/// <summary>
		/// Get a list of the types supported by the Add in
		/// </summary>
		/// <returns>list of types</returns>
		public ArrayList GetDataTypeList()
		{
			// These strings must match the names GetBSTier accepts, so a type added in one place
			// must also be added in the other.
			ArrayList types = new ArrayList();
			types.Add("Sample");
            types.Add("21CFR");
            types.Add("Journal");
            types.Add("Monitor");
			return types;
		}

        public byte[] GetWhat()
        {
            // placeholder key
            return new byte[64];
            }
		#endregion
	}
}
