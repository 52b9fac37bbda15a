// The start: a short stand-in for the navigator application that loads the add-in. It does the
// host's part and no more: sessions of each data type with their setup dialogs, and their views
// as MDI children.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Sherpa.SherpaBSTier;
using Sherpa.View;
using Sherpa.View.Chart;
using Topos.DatabaseTypes;
using Topos.SessionTypes;
using Topos.SherpaExceptions;
using Topos.ToposExceptions;
using Topos.TPDBConnection;
using Topos.Utility;
using WelmeTo.StarData;
using WelmeTo.StarView;

namespace NavigatorHost
{
    /// <summary>A session as the host keeps it: its data type, its BSTier and its views.</summary>
    public class HostSession : ISession
    {
        public string DataType { get; set; }
        public BSTier SessionBSTier { get; set; }
        /// <summary>
        /// Holds only the views whose InitializeView succeeded in OpenView. A view the user later
        /// closes stays in the list once disposed, which is why Requery checks IsDisposed before
        /// refreshing.
        /// </summary>
        public List<SherpaView> Views = new List<SherpaView>();
    }

    public class NavigatorForm : Form
    {
        private readonly string mDatabaseFile;
        private readonly IAddInMgr mAddIn = new AddInManager();
        private readonly MenuStrip mMenu = new MenuStrip();
        /// <summary>
        /// Maps each Session and View menu item built by Item to its enabling predicate. The "New
        /// session" submenus are not in it, so they are always enabled. With no active session,
        /// every mapped item is disabled, even those whose predicate is always true.
        /// </summary>
        private readonly Dictionary<ToolStripItem, Func<HostSession, bool>> mEnabled = new Dictionary<ToolStripItem, Func<HostSession, bool>>();

        public NavigatorForm(string databaseFile)
        {
            mDatabaseFile = databaseFile;
            Text = "Star Navigator - " + databaseFile;
            IsMdiContainer = true;
            Size = new System.Drawing.Size(1200, 580);
            ToolStripMenuItem session = new ToolStripMenuItem("Session");
            ToolStripMenuItem newSession = new ToolStripMenuItem("New session");
            ToolStripMenuItem fromQuery = new ToolStripMenuItem("New session from saved query");
            foreach (string type in mAddIn.GetDataTypeList())
            {
                // The loop value is copied into a local so each pair of menu delegates keeps its
                // own data type rather than sharing one loop variable.
                string dataType = type;
                // A null stream means a session with no saved query.
                newSession.DropDownItems.Add(type, null, delegate { Run(() => NewSession(dataType, null)); });
                fromQuery.DropDownItems.Add(type + "...", null, delegate { Run(() => NewSessionFromQuery(dataType)); });
            }
            session.DropDownItems.AddRange(new ToolStripItem[] { newSession, fromQuery,
                Item("Requery", s => s.SessionBSTier.RequeryEnabled, Requery),
                Item("Delete samples...", s => s.SessionBSTier.DeleteEnabled, s => s.SessionBSTier.DataSourceDelete()),
                Item("Test connection", s => s.SessionBSTier.HasAddinConnectionHandler(), TestConnection),
                Item("Save query...", s => s.SessionBSTier.SetupParams != null, SaveQuery) });
            ToolStripMenuItem view = new ToolStripMenuItem("View");
            // ViewItem predicates test the active view, so for example "Chart designer" is enabled
            // only when the active MDI child is a ChartView.
            view.DropDownItems.AddRange(new ToolStripItem[] {
                ViewItem("Save view...", v => true, SaveView),
                Item("Open view...", s => true, OpenView),
                ViewItem("Chart designer", v => v is ChartView, v => ((ChartView)v).DesignerMode = true),
                ViewItem("Standard view", v => v is ChartView, v => ((ChartView)v).DesignerMode = false),
                ViewItem("Print", v => true, v => v.PrintView()) });
            mMenu.Items.AddRange(new ToolStripItem[] { session, view });
            // Run just before either top menu drops down, so item states follow whichever MDI
            // child is active at that moment. The predicate is called only when ActiveSession is
            // not null, so predicates can dereference it.
            EventHandler update = delegate
            {
                foreach (KeyValuePair<ToolStripItem, Func<HostSession, bool>> item in mEnabled)
                    item.Key.Enabled = ActiveSession != null && item.Value(ActiveSession);
            };
            session.DropDownOpening += update;
            view.DropDownOpening += update;
            // Windows Forms appends the list of open MDI children to the View menu.
            mMenu.MdiWindowListItem = view;
            MainMenuStrip = mMenu;
            Controls.Add(mMenu);
        }

        private SherpaView ActiveView { get { return ActiveMdiChild as SherpaView; } }
        /// <summary>
        /// Null when the active MDI child is not a SherpaView. The cast relies on the view having
        /// been built with a HostSession, as every view opened by this form is.
        /// </summary>
        private HostSession ActiveSession { get { return ActiveView == null ? null : (HostSession)ActiveView.Session; } }

        private ToolStripItem Item(string text, Func<HostSession, bool> enabled, Action<HostSession> action)
        {
            // ActiveSession is read when the item is clicked, not when the menu is built.
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, delegate { Run(() => action(ActiveSession)); });
            mEnabled.Add(item, enabled);
            return item;
        }

        private ToolStripItem ViewItem(string text, Func<SherpaView, bool> enabled, Action<SherpaView> action)
        {
            // Adapts a view predicate and action to a session item. The session argument is
            // ignored and ActiveView is read at call time; it is not null whenever the update
            // handler calls the predicate, because ActiveSession is then not null.
            return Item(text, s => enabled(ActiveView), s => action(ActiveView));
        }

        /// <summary>Errors the add-in raises are shown, not a crash.</summary>
        private static void Run(Action action)
        {
            // Only these three exception types become message boxes; any other exception passes
            // out of the menu's click handler.
            try { action(); }
            catch (BSTierException e) { ExceptionMessageBox.Show("Session error", e.Details, e); }
            catch (ViewException e) { ExceptionMessageBox.Show("View error", e); }
            catch (AddInException e) { ExceptionMessageBox.Show("Add-in error", e); }
        }

        /// <summary>The host flow: establish the session, run its setup, get its data and open its views.</summary>
        public HostSession NewSession(string dataType, Stream savedQuery)
        {
            BSTierInfo info = new BSTierInfo { DataTypeName = dataType, AddInName = "CyveLia", OriginalStorageType = StorageType.DATABASE };
            HostSession session = new HostSession { DataType = dataType, SessionBSTier = mAddIn.GetBSTier(info) };
            BSTier bst = session.SessionBSTier;
            // A connection to the command-line database file, through the ODBC Access provider, is
            // built only when the add-in has a connection handler; otherwise null is passed.
            DBConnection con = bst.HasAddinConnectionHandler()
                ? new DBConnection(SourceHandler.SpecifiedDBConnection, ProviderType.DBOdbcMsAccess, mDatabaseFile) : null;
            bst.EstablishSession(info, con, savedQuery);
            // If setup is declined, null is returned and no data is acquired or view opened,
            // although the BSTier has already been established.
            if (!bst.SessionSetup().RunSetup()) return null;
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            // All views of one session share the single DataSet acquired above. "Sample" opens
            // five views, the other three types one each, and any other type opens none but still
            // returns the session.
            if (dataType == "Sample")
            {
                OpenView(session, new StarNavigatorSamplesView(new SherpaViewProp(), session), ds);
                OpenView(session, new NavigatorPHCalibChartView(new SherpaViewProp(), session), ds);
                OpenView(session, new NavigatorISECalibChartView(new SherpaViewProp(), session), ds);
                OpenView(session, new NavigatorDOCalibChartView(new SherpaViewProp(), session), ds);
                OpenView(session, new NavigatorCondCalibChartView(new SherpaViewProp(), session), ds);
            }
            else if (dataType == "21CFR")
                OpenView(session, new StarNavigatorCFR21View(new SherpaViewProp(), session), ds);
            else if (dataType == "Journal")
                OpenView(session, new StarNavigatorJournalView(new SherpaViewProp(), session), ds);
            else if (dataType == "Monitor")
                OpenView(session, new MonitorView(new MonitorViewProp { TableName = "Samples" }, session), ds);
            return session;
        }

        private void OpenView(HostSession session, SherpaView view, DataSet ds)
        {
            // The view becomes an MDI child and is shown before its data is loaded. It is added to
            // Views only after InitializeView returns, so Requery never touches a view that
            // failed.
            view.MdiParent = this;
            view.Show();
            try
            {
                view.InitializeView(ds, ViewDataState.NewData);
                session.Views.Add(view);
            }
            catch (Exception e)
            {
                // A view that fails to load is closed and reported; the session's other views stay.
                view.Close();
                ExceptionMessageBox.Show(view.Text, e);
            }
        }

        private void Requery(HostSession session)
        {
            // If setup is declined on a requery, the existing views keep their current data.
            if (!session.SessionBSTier.SessionSetup().RunSetup()) return;
            DataSet ds = session.SessionBSTier.AcquireData(AcquisitionType.Requery);
            // Every live view of the session is refreshed from the one requeried DataSet, with
            // RefreshData instead of NewData.
            foreach (SherpaView view in session.Views)
                if (!view.IsDisposed) view.InitializeView(ds, ViewDataState.RefreshData);
        }

        private static void TestConnection(HostSession session)
        {
            session.SessionBSTier.TestConnection();
            // Shown only when TestConnection returns without throwing.
            MessageBox.Show("The connection to the database works.", "Test connection");
        }

        private static string AskFile(FileDialog dlg, string filter)
        {
            dlg.Filter = filter;
            // Null means the dialog was cancelled; every caller then does nothing.
            return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
        }

        private static void SaveQuery(HostSession session)
        {
            string file = AskFile(new SaveFileDialog(), "Query (*.query)|*.query");
            // The menu predicate enables this item only when SetupParams is not null.
            if (file != null)
                using (Stream stream = File.Create(file)) session.SessionBSTier.SetupParams.Save(stream);
        }

        private void NewSessionFromQuery(string dataType)
        {
            string file = AskFile(new OpenFileDialog(), "Query (*.query)|*.query");
            if (file != null)
                using (Stream stream = File.OpenRead(file)) NewSession(dataType, stream);
        }

        /// <summary>A saved view: the view's class, then what SaveView writes.</summary>
        private static void SaveView(SherpaView view)
        {
            string file = AskFile(new SaveFileDialog(), "View (*.view)|*.view");
            if (file == null) return;
            using (Stream stream = File.Create(file))
            {
                // BinaryWriter writes the type name length-prefixed, matching
                // BinaryReader.ReadString in OpenView, which then reads the rest of the stream as
                // a BinaryFormatter-serialized SherpaViewProp.
                new BinaryWriter(stream).Write(view.GetType().FullName);
                view.SaveView(stream);
            }
        }

        /// <summary>Builds the saved view again from its prop, on the active session.</summary>
        private void OpenView(HostSession session)
        {
            string file = AskFile(new OpenFileDialog(), "View (*.view)|*.view");
            if (file == null) return;
            using (Stream stream = File.OpenRead(file))
            {
                // The class name is looked up only in the assembly that holds MonitorView.
                Type type = typeof(MonitorView).Assembly.GetType(new BinaryReader(stream).ReadString());
                SherpaViewProp prop = (SherpaViewProp)new BinaryFormatter().Deserialize(stream);
                // The view class must have a constructor taking the prop and the session. The
                // rebuilt view gets the session's current SessionData instead of a new
                // acquisition, and goes through the same OpenView as views made by NewSession.
                OpenView(session, (SherpaView)Activator.CreateInstance(type, prop, session), session.SessionBSTier.SessionData);
            }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            // Exactly one argument, the database file path, is required; otherwise usage is
            // printed and the program exits without a window.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono NavigatorHost.exe <database file>");
                return;
            }
            Application.EnableVisualStyles();
            Application.Run(new NavigatorForm(args[0]));
        }
    }
}
