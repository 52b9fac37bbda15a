// Stand-in for the vendor's Topos utilities (Topos.Utility, Topos.JournalMgr, Topos.SessionTypes).
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Topos.Utility
{
    public static class Utils
    {
        /// <summary>The operating system's user.</summary>
        public static string Username { get { return Environment.UserName; } }

        public static bool HashesMatch(byte[] first, byte[] second)
        {
            return first != null && second != null && first.SequenceEqual(second);
        }
    }

    public static class ExceptionMessageBox
    {
        public static void Show(string title, Exception e) { Show(title, null, e); }

        public static void Show(string title, string details, Exception e)
        {
            string text = details == null ? e.Message : details + Environment.NewLine + e.Message;
            if (e.InnerException != null) text += Environment.NewLine + e.InnerException.Message;
            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace Topos.JournalMgr
{
    public enum Severity { INFO, ALERT, ERROR, SEVERE }

    /// <summary>The host's journal: one line a call, written to the trace.</summary>
    public static class Journal
    {
        public static void Log(Severity severity, string format, params object[] args)
        {
            Trace.WriteLine(severity + ": " + string.Format(format, args));
        }

        public static void Log(Severity severity, string message, string detailsFormat, params object[] args)
        {
            Trace.WriteLine(severity + ": " + message + " " + string.Format(detailsFormat, args));
        }
    }
}

namespace Topos.SessionTypes
{
    /// <summary>Why a view is (re)initialized; NEW_SESSION and NewData are a new session's first load.</summary>
    public enum ViewDataState { NEW_SESSION = 0, NewData = 0, RefreshData, INTERVAL, Closed, Restored }
}
