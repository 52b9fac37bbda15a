namespace WelmeTo.Intf
{
    /// <summary>
    /// Raised by a monitor each time a new reading has been added to its session table.
    /// </summary>
    public delegate void NewDataHandle();

    /// <summary>
    /// A live monitor that a session hands to its views as its dependent session object.
    /// </summary>
    public interface IMonitor
    {
        /// <summary>
        /// Handlers run on whichever thread produced the reading, so they may not be on the UI
        /// thread.
        /// </summary>
        event NewDataHandle EventNewData;
        /// <summary>
        /// Both return the running state after the call.
        /// </summary>
        bool StartMonitoring();
        bool StopMonitoring();
        bool MonitorStatus();
        void MonitorDispose();
        bool CommRS232Status();
    }
}
