using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using Infragistics.Win.UltraWinGrid;
using Topos.SessionTypes;
using Sherpa.View.Research;
using Sherpa.View;

namespace WelmeTo.StarView
{
    /// <summary>
    /// Summary description for StarNavigatorSamplesView.
    /// </summary>
    public class StarNavigatorSamplesView : ResearchView
    {
        /// <summary>
        /// Name of the parent table whose rows this view shows; it matches the "Samples" table the
        /// data tiers build.
        /// </summary>
        private const string mParentTable = "Samples";
        private System.ComponentModel.IContainer components;

        public StarNavigatorSamplesView()
        {

            InitializeComponent();
        }

        public StarNavigatorSamplesView(SherpaViewProp prop, ISession iSess)
            : base(prop, iSess)
        {

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// After the base view has built the grid, this tints the first column of child bands by
        /// instrument family, then restyles bands below the root by their header caption.
        /// </summary>
        public override void InitializeView(DataSet dataSet, ViewDataState dataInit)
        {
            base.InitializeView(dataSet, dataInit);
           
            for (int i = 0; i < Grid.Rows.Count; i++)
            {
                //Do the hierarchy of calibrations
                if (Grid.Rows[i].ChildBands != null)
                {
                    // The colour is set on the band's column appearance, not on one cell, so it
                    // covers every row of that band. If several parent rows share a band, the last
                    // one checked decides the colour.
                    foreach (UltraGridChildBand childBand in Grid.Rows[i].ChildBands)
                    {
                        // The count check guards Rows[0]. A child band with no rows keeps its
                        // default colour.
                        if (childBand.Rows.Count > 0)
                        {
                            // Matching is exact and case-sensitive on the first cell of the band's
                            // first row. The three groups list different names, so at most one of
                            // them applies to a band.
                            if (childBand.Rows[0].Cells[0].Value.ToString() == "pH Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "ISE Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "ORP Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "pH Temp Calibration")
                            {
                                childBand.Band.Columns[0].CellAppearance.BackColor = System.Drawing.Color.FromArgb(194, 205, 225);  //cell color based on instrument
                            }
                        }
                        if (childBand.Rows.Count > 0)
                        {
                            if (childBand.Rows[0].Cells[0].Value.ToString() == "Cond Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "TDS Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "SAL Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "RES Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "Cond Temp Calibration")
                            {
                                childBand.Band.Columns[0].CellAppearance.BackColor = System.Drawing.Color.FromArgb(239, 200, 105);  //cell color based on instrument
                            }
                        }
                        if (childBand.Rows.Count > 0)
                        {
                            if (childBand.Rows[0].Cells[0].Value.ToString() == "DO Calibration" || childBand.Rows[0].Cells[0].Value.ToString() == "DOM Temp Calibration"|| childBand.Rows[0].Cells[0].Value.ToString() == "DOS Temp Calibration")
                            {
                                childBand.Band.Columns[0].CellAppearance.BackColor = System.Drawing.Color.FromArgb(220, 202, 102);  //(220, 202, 102) cell color based on instrument
                            }
                        }
                    }
                }
            }
            // Starts at 1 so the root band is never restyled.
            for (int i = 1; i < Grid.DisplayLayout.Bands.Count; i++)
            {             
                {
                    // This runs after the row loop, so a "Method Name" tint replaces any
                    // instrument tint on the same band. It depends only on the caption, so bands
                    // with no rows are also styled.
                    if (Grid.DisplayLayout.Bands[i].Columns[0].Header.Caption == "Method Name")
                    {
                        Grid.DisplayLayout.Bands[i].Columns[0].CellAppearance.BackColor = System.Drawing.Color.FromArgb(239, 169, 35);  //cell color based on instrument
                    }
                    if (Grid.DisplayLayout.Bands[i].Columns[0].Header.Caption == "Label")
                    {
                        // Only the header text is blanked; the column itself stays visible.
                        Grid.DisplayLayout.Bands[i].Columns[0].Header.Caption = "";
                    }
                }
            }
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFR21ResearchView));
            this.SuspendLayout();
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1284, 868);
            this.Name = "StarResearchView";
            this.ResumeLayout(false);

        }
        #endregion
    }

}
