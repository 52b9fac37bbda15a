/*
 * Holds the settings of a monitor chart view on top of the chart view settings it extends, and
 * saves them by binary serialization. SaveProp passes the whole object to BinaryFormatter, which
 * calls GetObjectData to write the base fields, then these fields under named keys with a format
 * version. The protected constructor reads them back under the same keys.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;

using Sherpa.View.Chart;
using Topos.SherpaExceptions;

namespace WelmeTo.StarView
{
    #region MonitorViewProp
    [Serializable]
    public class MonitorViewProp : ChartViewProp, ISerializable
    {
        #region Ctor

        public MonitorViewProp()
            : base()
        {
            mMonitorColumns = new ArrayList();
            mMonitorAlias = new ArrayList();
        }

        protected MonitorViewProp(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // The version is read first because it decides which keys exist.
            int version = (int)info.GetValue("MonitorViewVersion", typeof(int));
            mMonitorColumns = (ArrayList)info.GetValue("MonitorColumns", typeof(ArrayList));
            mMonitorAlias = (ArrayList)info.GetValue("MonitorAlias", typeof(ArrayList));
            mTableName = info.GetString("TableName");
            // Version 1 data has no AutoScroll or MaxXAxisRange entries, so for it those fields
            // keep their initializer values, true and 50.
            if (version >= 2)
            {
                mAutoScroll = info.GetBoolean("AutoScroll");
                mMaxXAxisRange = info.GetDouble("MaxXAxisRange");
            }

            // A newer format, such as 3 against the current 2, throws ViewException after the
            // known fields have been read.
            if (version > mVersion)
                throw new ViewException("Invalid MonitorView prop version");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            // The written version comes from mVersion, so adding a key means raising mVersion and
            // adding a matching branch in the constructor.
            info.AddValue("MonitorViewVersion", mVersion);
            info.AddValue("MonitorColumns", mMonitorColumns);
            info.AddValue("MonitorAlias", mMonitorAlias);
            info.AddValue("TableName", mTableName);
            info.AddValue("AutoScroll", mAutoScroll);
            info.AddValue("MaxXAxisRange", mMaxXAxisRange);
        }

        #endregion Ctor

        #region Public Properties
        public ArrayList MonitorColumns
        {
            get { return mMonitorColumns; }
            set { mMonitorColumns = value; }
        }

        public ArrayList MonitorAlias
        {
            get { return mMonitorAlias; }
            set { mMonitorAlias = value; }
        }

        public double MaxXAxisRange
        {
            get { return mMaxXAxisRange; }
            set { mMaxXAxisRange = value; }
         }

        public bool AutoScroll
        {
            get { return mAutoScroll; }
            set { mAutoScroll = value; }
        }

        public string TableName
        {
            get { return mTableName; }
            set { mTableName = value; }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Empties both lists in place and leaves the table name, scroll flag and range unchanged.
        /// </summary>
        public void ResetAll()
        {
            mMonitorColumns.Clear();
            mMonitorAlias.Clear();
        }

        #endregion Public Methods

        #region overrides

        public override void SaveProp(Stream stream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
        }

        #endregion overrides

        #region Private
        /// <summary>
        /// Current format version, written by GetObjectData and compared on load.
        /// </summary>
        int mVersion = 2;

        ArrayList mMonitorColumns;
        ArrayList mMonitorAlias;
        string mTableName;
        bool mAutoScroll = true;
        double mMaxXAxisRange = 50;

        #endregion Private

    }
    #endregion MonitorViewProp
}
