// Stand-in for the Infragistics tab control family (Infragistics.Win, .UltraWinTabs, .UltraWinTabControl),
// which can't be had: a plain Windows Forms TabControl with a tab per UltraTab.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum UIElementButtonStyle { Default, Flat }
}

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabOrientation { Default, TopLeft, BottomLeft, LeftTop }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; private set; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    /// <summary>The panel that a tab shows.</summary>
    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }
    }

    public class UltraTabSharedControlsPage : Panel
    {
        /// <summary>
        /// Kept hidden and never added to any tab, so its controls do not appear on every tab as
        /// they do in the Infragistics control.
        /// </summary>
        public UltraTabSharedControlsPage() { Visible = false; }
    }

    public class UltraTab
    {
        private UltraTabPageControl mPage;
        internal readonly TabPage mTabPage = new TabPage();

        public string Text { get { return mTabPage.Text; } set { mTabPage.Text = value; } }

        public UltraTabPageControl TabPage
        {
            get { return mPage; }
            set { mPage = value; mPage.Tab = this; }
        }
    }

    public class UltraTabsCollection
    {
        private readonly UltraTabControl mOwner;
        private readonly List<UltraTab> mTabs = new List<UltraTab>();

        internal UltraTabsCollection(UltraTabControl owner) { mOwner = owner; }

        public int Count { get { return mTabs.Count; } }
        public UltraTab this[int index] { get { return mTabs[index]; } }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab tab in tabs)
            {
                mTabs.Add(tab);
                if (tab.TabPage != null)
                {
                    tab.TabPage.Dock = DockStyle.Fill;
                    tab.mTabPage.Controls.Add(tab.TabPage);
                }
                mOwner.mTabControl.TabPages.Add(tab.mTabPage);
            }
        }

        public void Remove(UltraTab tab)
        {
            mTabs.Remove(tab);
            mOwner.mTabControl.TabPages.Remove(tab.mTabPage);
        }
    }

    public class UltraTabControl : Panel, ISupportInitialize
    {
        internal readonly TabControl mTabControl = new TabControl();

        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
            mTabControl.Dock = DockStyle.Fill;
            Controls.Add(mTabControl);
            mTabControl.SelectedIndexChanged += delegate
            {
                if (SelectedTabChanged != null && mTabControl.SelectedIndex >= 0)
                    SelectedTabChanged(this, new SelectedTabChangedEventArgs(Tabs[mTabControl.SelectedIndex]));
            };
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public UltraTabsCollection Tabs { get; private set; }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }
        /// <summary>
        /// TabButtonStyle and TabOrientation are stored but never applied, so tabs always draw in
        /// the plain TabControl's default place and style.
        /// </summary>
        public UIElementButtonStyle TabButtonStyle { get; set; }
        public Infragistics.Win.UltraWinTabs.TabOrientation TabOrientation { get; set; }

        /// <summary>
        /// Both are empty here, whereas the Infragistics control defers its layout between
        /// BeginInit and EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
