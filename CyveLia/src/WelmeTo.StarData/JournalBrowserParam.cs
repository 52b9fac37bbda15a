/*
 * Holds the journal browser's filter settings on top of BrowserParam: the severity flags, the list
 * of user names, and the date mode with its day and week counts. The dialog reads and writes these
 * through properties. Persistence uses BinaryFormatter with custom ISerializable, so GetObjectData
 * and the private constructor must use matching keys.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Sherpa.DataTierInterface;
using Topos.ToposExceptions;

namespace WelmeTo.StarData
{
	/// <summary>
	/// Summary description for JournalBrowserParam.
	/// </summary>
	[Serializable()]
	public class JournalBrowserParam : BrowserParam, ISerializable
	{
		/// <summary>
		/// Written under the key "SampleBrowserVersion" on every save.
		/// </summary>
		private int mVersion = 1;

		// search options
		private bool mDebug = false;
		private bool mInfo = true;
		private bool mAlert = true;
		private bool mError = true;
		
		// date selection saving
		private string mDateSelectType;
		private int	mDaysSelected;
		private int mWeeksSelected;

		private ArrayList mUserNames;

		/// <summary>
		/// Defaults: the "TodaySelect" mode, 1 day, 1 week, Info, Alert and Error on, Debug off,
		/// and an empty user list.
		/// </summary>
		public JournalBrowserParam() : base()
		{
			// initialize the defaults
			mDateSelectType = "TodaySelect";
			mDaysSelected = 1;
			mWeeksSelected = 1;
			mUserNames = new ArrayList();
		}

		/// <summary>
		/// Called by the formatter when loading; it reads each key that GetObjectData writes. If a
		/// key is absent, GetValue throws SerializationException, so a renamed key breaks reading
		/// saved data.
		/// </summary>
		private JournalBrowserParam(SerializationInfo info, StreamingContext ctxt) : 
			base(info, ctxt) // call base constructor
		{
			int version = (int)info.GetValue("SampleBrowserVersion", typeof(int));
			this.mInfo = (bool)info.GetValue("Info", typeof(bool));
			this.mAlert = (bool)info.GetValue("Alert", typeof(bool));
			this.mError = (bool)info.GetValue("Error", typeof(bool));
			this.mDebug = (bool)info.GetValue("Debug", typeof(bool));
			this.mUserNames = (ArrayList)info.GetValue("UserNames", typeof(ArrayList));
			this.mDateSelectType = (string)info.GetValue("DateSelectType", typeof(string));
			this.mDaysSelected = (int)info.GetValue("DaysSelected", typeof(int));
			this.mWeeksSelected = (int)info.GetValue("WeeksSelected", typeof(int));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			// The base values go in first, so one SerializationInfo carries both the inherited and
			// the journal fields.
			base.GetObjectData(info, ctxt);
			info.AddValue("SampleBrowserVersion", mVersion);
			info.AddValue("Info", mInfo);
			info.AddValue("Alert", mAlert);
			info.AddValue("Error", mError);
			info.AddValue("Debug", mDebug);
			info.AddValue("UserNames", mUserNames);
			info.AddValue("DateSelectType", mDateSelectType);
			info.AddValue("DaysSelected", mDaysSelected);
			info.AddValue("WeeksSelected", mWeeksSelected);
		}

		public string DateSelectType
		{
			get {return mDateSelectType;}
			set {mDateSelectType = value;}
		}
		#region Severity
		public bool InfoSeverity
		{
			get {return mInfo;}
			set {mInfo = value;}
		}

		public bool AlertSeverity
		{
			get {return mAlert;}
			set {mAlert = value;}
		}

		public bool ErrorSeverity
		{
			get {return mError;}
			set {mError = value;}
		}
	
		public bool DebugSeverity
		{
			get {return mDebug;}
			set {mDebug = value;}
		}
		#endregion // Severity
		

		/// <summary>
		/// The getter returns the live list, so the dialog's Clear and Add calls change this object
		/// directly.
		/// </summary>
		public ArrayList UserList
		{
			get {return this.mUserNames;}
			set {mUserNames = value;}
		}

		public int DaysSelected
		{
			get {return this.mDaysSelected;}
			set {mDaysSelected = value;}
		}

		public int WeeksSelected
		{
			get {return this.mWeeksSelected;}
			set {mWeeksSelected = value;}
		}

		/// <summary>
		/// The whole object is serialized into the caller's stream; serialization, invocation and
		/// other system failures are rethrown as BSTierException with the cause kept as the inner
		/// exception.
		/// </summary>
		public override void Save(Stream stream)
		{
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(stream, this);
			}
			catch(SerializationException e)
			{
				throw new BSTierException("Failed Saving Session Query params", e);
			}
			catch(TargetInvocationException e)
			{
				throw new BSTierException("Failed Saving Session Query params", e);
			}
			catch(SystemException e)
			{
				throw new BSTierException("Failed Saving Session Query Params", e);
			}
		}
	}
}
