/*
 * Holds the sample browser's filter settings (per-measurement flags, user, folder and meter lists,
 * and the date selection) and persists them through binary serialization. GetObjectData writes
 * each field under a named key, and the private constructor reads the same keys back. The
 * constructor then recomputes the dates from the stored selection type, so a reloaded Today, Day
 * or Week selection is dated at the moment of loading. Save writes the whole object to a stream
 * with BinaryFormatter.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;


using Topos.Security;
using Topos.ToposExceptions;
using Sherpa.DataTierInterface;


namespace WelmeTo.StarData
{
    /// <summary>
    /// Combining [Serializable] with ISerializable makes BinaryFormatter call GetObjectData to save
    /// and the private (SerializationInfo, StreamingContext) constructor to load.
    /// </summary>
    [Serializable()]
    public class SampleBrowserParam : BrowserParam, ISerializable
    {
        /// <summary>
        /// Written as SampleBrowserVersion; the loading constructor reads it but does not act on
        /// it.
        /// </summary>
        int mVersion = 1;
        /// <summary>
        /// Every measurement flag starts true, so a new instance selects all types until they are
        /// cleared.
        /// </summary>
        bool mPh = true;
        bool mIse = true;
        bool mOrp = true;
        bool mMv = true;
        bool mCond = true;
        bool mTds = true;
        bool mSalinity = true;
        bool mRes = true;
        bool mDo = true;
        bool mGetMethod = true;
        bool mGetCalib = true;
        bool mCFR21SamplesOnly;
        ArrayList mUserNames;
        ArrayList mFolderNames;
        ArrayList mMeterNames;
        /// <summary>
        /// The loading constructor recognises TodaySelect, DaySelect, WeekSelect and RangeSelect,
        /// and any other value leaves the loaded dates and counts as they are.
        /// </summary>
        string mDateSelectType;
        int mDaysSelected;
        int mWeeksSelected;
        /// <summary>
        /// GetObjectData does not write this field, so it is null after a save and reload.
        /// </summary>
        string mManualWhereList;

        public SampleBrowserParam()
        {
            mDateSelectType = "TodaySelect";
            mDaysSelected = 1;
            mWeeksSelected = 1;
            mUserNames = new ArrayList();
            mFolderNames = new ArrayList();
            mMeterNames = new ArrayList();

        }

        /// <summary>
        /// Each key read here must be one GetObjectData writes, because a key absent from an older
        /// stream makes GetValue throw SerializationException and the whole load fails.
        /// </summary>
        private SampleBrowserParam(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            //Pull out the stored class version number simply for debugging
            int storedVersion = (int)info.GetValue("SampleBrowserVersion", typeof(int));

            mPh = (bool)info.GetValue("Ph", typeof(bool));
            mIse = (bool)info.GetValue("Ise", typeof(bool));
            mOrp = (bool)info.GetValue("Orp", typeof(bool));
            mMv = (bool)info.GetValue("Mv", typeof(bool));
            mCond = (bool)info.GetValue("Cond", typeof(bool));
            mTds = (bool)info.GetValue("Tds", typeof(bool));
            mSalinity = (bool)info.GetValue("Salinity", typeof(bool));
            mRes = (bool)info.GetValue("Res", typeof(bool));
            mDo = (bool)info.GetValue("Do", typeof(bool));

            mGetMethod = (bool)info.GetValue("GetMethod", typeof(bool));
            mGetCalib = (bool)info.GetValue("GetCalib", typeof(bool));
            mCFR21SamplesOnly = (bool)info.GetValue("CFR21SamplesOnly", typeof(bool));

            // The lists come back exactly as the stream held them, including null if null was
            // saved.
            mUserNames = (ArrayList)info.GetValue("UserNames", typeof(ArrayList));
            mFolderNames = (ArrayList)info.GetValue("FolderNames", typeof(ArrayList));
            mMeterNames = (ArrayList)info.GetValue("MeterNames", typeof(ArrayList));

            mDateSelectType = (string)info.GetValue("DateSelectType", typeof(string));
            mDaysSelected = (int)info.GetValue("DaysSelected", typeof(int));
            mWeeksSelected = (int)info.GetValue("WeeksSelected", typeof(int));

            //For the command, this is a run time based on the encapsulated radio button state
            //To keep the command always up-to-date we check the radio button selection type and update the dates as appropriate

            //Single Date Select
            if (mDateSelectType == @"TodaySelect")
            {
                // TodaySelect resets both counts to 1 and sets both dates to the current moment,
                // so a selection saved one day and reloaded the next reports the reload day.
                DaysSelected = 1;
                WeeksSelected = 1;
                StartDate = System.DateTime.Now;
                EndDate = System.DateTime.Now;
            }
                //Single Day Select 
            else if (mDateSelectType == @"DaySelect")
            {
                // DaySelect keeps the stored DaysSelected, resets only the week count and sets
                // both dates to now.
                WeeksSelected = 1;
                StartDate = System.DateTime.Now;
                EndDate = System.DateTime.Now;
            }
                //Single Week Select select
            else if (mDateSelectType == @"WeekSelect")
            {
                // WeekSelect keeps the stored WeeksSelected, resets the day count and sets both
                // dates to now.
                DaysSelected = 1;
                StartDate = System.DateTime.Now;
                EndDate = System.DateTime.Now;
            }                
                //Date Range Select
            else if (mDateSelectType == @"RangeSelect")
            {
                // RangeSelect resets both counts but leaves StartDate and EndDate as they stand
                // after the base constructor, so a fixed range keeps its dates.
                DaysSelected = 1;
                WeeksSelected = 1;
            }

        }//end deserialization constructor

        //Save the arguments within the params class
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            //Save the BrowserParam Base Vesion
            base.GetObjectData(info, ctxt);

            //Save the class version
            info.AddValue("SampleBrowserVersion", mVersion);

            //Save the class members
            info.AddValue("Ph", mPh);
            info.AddValue("Ise", mIse);
            info.AddValue("Orp", mOrp);
            info.AddValue("Mv", mMv);
            info.AddValue("Cond", mCond);
            info.AddValue("Tds", mTds);
            info.AddValue("Salinity", mSalinity);
            info.AddValue("Res", mRes);
            info.AddValue("Do", mDo);

            info.AddValue("GetMethod", mGetMethod);
            info.AddValue("GetCalib", mGetCalib);
            info.AddValue("CFR21SamplesOnly", mCFR21SamplesOnly);

            // BinaryFormatter serializes these ArrayLists along with their elements, so every
            // element must itself be serializable or Save fails.
            info.AddValue("UserNames", mUserNames);
            info.AddValue("FolderNames", mFolderNames);
            info.AddValue("MeterNames", mMeterNames);

            // These three date fields drive the date recomputation in the loading constructor.
            info.AddValue("DateSelectType", mDateSelectType);
            info.AddValue("DaysSelected", mDaysSelected);
            info.AddValue("WeeksSelected", mWeeksSelected);
        }



        //Date Selections
        public string DateSelectType
        {
            get { return mDateSelectType; }
            set { mDateSelectType = value; }
        }

        public int DaysSelected
        {
            get { return mDaysSelected; }
            set { mDaysSelected = value; }
        }

        public int WeeksSelected
        {
            get { return mWeeksSelected; }
            set { mWeeksSelected = value; }
        }

        /// <summary>
        /// Ph, Cond and Do also decide which temperature calibration tables
        /// CalibTempAccess.GetSessionData loads, with Do selecting both the DO-M and DO-S tables.
        /// </summary>
        public bool Ph
        {
            get  {return mPh; } 
            set  { mPh = value; }
        }

        public bool Ise
        {
            get { return mIse; }
            set { mIse = value; }
        }

        public bool Orp
        {
            get  {return mOrp; }
            set  { mOrp = value; }
        }

        public bool Mv
        {
            get  {return mMv;}
            set { mMv = value;}
        }

        public bool Cond
        {
            get {return mCond;}
            set { mCond = value;}
        }

        public bool Tds
        {
            get { return mTds; }
            set {mTds = value;}
        }

        public bool Salinity
        {
            get {return mSalinity;}
            set {mSalinity = value;}
        }

        public bool Res
        {
            get { return mRes;}
            set { mRes = value;}
        }

        public bool GetMethod
        {
            get { return mGetMethod; }
            set { mGetMethod = value; }
        }

        public bool GetCalib
        {
            get { return mGetCalib; }
            set { mGetCalib = value; }
        }

        public bool Do
        {
            get { return mDo; }
            set { mDo = value; }
        }

        public bool CFR21SamplesOnly
        {
            get { return mCFR21SamplesOnly; }
            set { mCFR21SamplesOnly = value;}
        }

        /// <summary>
        /// These setters store the given list itself, not a copy, so later changes the caller makes
        /// to it show up here.
        /// </summary>
        public ArrayList UserList
        {
            get { return mUserNames; }
            set { mUserNames = value; }
        }

        public ArrayList FolderList
        {
            get { return mFolderNames; }
            set { mFolderNames = value; }
        }

        public ArrayList MeterList
        {
            get { return mMeterNames; }
            set { mMeterNames = value; }
        }

        public string ManualWhereList
        {
            get { return mManualWhereList; }
            set { mManualWhereList = value; }
        }

        //Public method that actually writes the instance of this class to the stream
        public override void Save(Stream stream)
        {
            try
            {
                // Serialization goes through GetObjectData, which also writes the BrowserParam
                // data via base.GetObjectData.
                BinaryFormatter bin = new BinaryFormatter();
                bin.Serialize(stream, this);
            }
            catch (SerializationException e)
            {
                // SerializationException derives from SystemException, so this catch has to stay
                // above the SystemException one or the code does not compile.
                throw new BSTierException("Failed Saving Session Query params", e);
            }
            catch (TargetInvocationException e)
            {
                throw new BSTierException("Failed Saving Session Query params", e);
            }
            catch (SystemException e)
            {
                throw new BSTierException("Failed Saving Session Query Params", e);
            }
        }

    }//end class
}//end namespace
