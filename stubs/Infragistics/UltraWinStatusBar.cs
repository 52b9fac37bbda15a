// Stand-in for the Infragistics status bar and picture box (Infragistics.Win.UltraWinStatusBar,
// Infragistics.Win.UltraWinEditors), which can't be had: plain painted controls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    public enum PanelSizingMode { Default, Spring }
    public enum PanelStyle { Text, Time, Date, ProgressBar }
    public enum Direction { Left, Right }
    public enum MarqueeStyle { Continuous, Bouncing }

    public class MarqueeInfo
    {
        internal Control Owner;
        private bool mIsActive;
        public int Delay { get; set; }
        public Direction MarqueeDirection { get; set; }
        public MarqueeStyle MarqueeStyle { get; set; }
        /// <summary>
        /// Setting IsActive only repaints the bar. Delay, MarqueeDirection and MarqueeStyle are
        /// stored but never read, so nothing scrolls or animates as in the Infragistics marquee.
        /// </summary>
        public bool IsActive { get { return mIsActive; } set { mIsActive = value; if (Owner != null) Owner.Invalidate(); } }
    }

    public class UltraStatusPanel
    {
        public UltraStatusPanel() { MarqueeInfo = new MarqueeInfo(); Text = ""; }
        public string Key { get; set; }
        public string Text { get; set; }
        public PanelSizingMode SizingMode { get; set; }
        public PanelStyle Style { get; set; }
        public MarqueeInfo MarqueeInfo { get; private set; }

        /// <summary>What the panel shows now: its text, the time or date, or its text while active.</summary>
        public string Shown
        {
            get
            {
                if (Style == PanelStyle.Time) return DateTime.Now.ToShortTimeString();
                if (Style == PanelStyle.Date) return DateTime.Now.ToShortDateString();
                if (Style == PanelStyle.ProgressBar) return MarqueeInfo.IsActive ? Text : "";
                return Text;
            }
        }
    }

    public class UltraStatusPanelsCollection : List<UltraStatusPanel>
    {
        internal Control Owner;
        public UltraStatusPanel this[string key] { get { return Find(p => p.Key == key); } }
        public new void AddRange(IEnumerable<UltraStatusPanel> panels)
        {
            foreach (UltraStatusPanel p in panels) { p.MarqueeInfo.Owner = Owner; Add(p); }
        }
    }

    public class UltraStatusBar : Control
    {
        public UltraStatusBar()
        {
            Panels = new UltraStatusPanelsCollection { Owner = this };
            Dock = DockStyle.Bottom;
            Height = 23;
        }

        public UltraStatusPanelsCollection Panels { get; private set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 4;
            foreach (UltraStatusPanel p in Panels)
            {
                e.Graphics.DrawString(p.Shown, Font, SystemBrushes.ControlText, x, 4);
                x += p.SizingMode == PanelSizingMode.Spring ? Math.Max(100, Width - 360) : 120;
            }
        }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraPictureBox : Control
    {
        private object mImage;
        public object Image { get { return mImage; } set { mImage = value; Invalidate(); } }
        /// <summary>
        /// Both colors are stored but not used when painting, so no image color is made transparent
        /// and no shadow is drawn, unlike the Infragistics picture box.
        /// </summary>
        public Color BorderShadowColor { get; set; }
        public Color ImageTransparentColor { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mImage is Image) e.Graphics.DrawImage((Image)mImage, ClientRectangle);
        }
    }
}
