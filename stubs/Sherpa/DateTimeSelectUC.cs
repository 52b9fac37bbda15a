// Stand-in for the host's date span selector (Sherpa.SherpaBSTier.DateTimeSelectUC):
// today, the last N days, the last N weeks or a date range.
using System;
using System.Windows.Forms;

namespace Sherpa.SherpaBSTier
{
    public class DateTimeSelectUC : UserControl
    {
        public delegate void ChangeEventHandler(object sender, EventArgs e);
        public event ChangeEventHandler mChangeEvent;

        private readonly RadioButton rbToday = new RadioButton();
        private readonly RadioButton rbDays = new RadioButton();
        private readonly RadioButton rbWeeks = new RadioButton();
        private readonly RadioButton rbRange = new RadioButton();
        private readonly NumericUpDown nudDays = new NumericUpDown();
        private readonly NumericUpDown nudWeeks = new NumericUpDown();
        private readonly DateTimePicker dtpStart = new DateTimePicker();
        private readonly DateTimePicker dtpEnd = new DateTimePicker();

        public DateTimeSelectUC()
        {
            rbToday.Text = "Today";
            rbDays.Text = "Last days";
            rbWeeks.Text = "Last weeks";
            rbRange.Text = "From - To";
            rbToday.Checked = true;
            nudDays.Minimum = nudWeeks.Minimum = 1;
            nudDays.Maximum = nudWeeks.Maximum = 9999;
            Control[] rows = { rbToday, rbDays, nudDays, rbWeeks, nudWeeks, rbRange, dtpStart, dtpEnd };
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].SetBounds(8, 8 + 26 * i, 180, 22);
                Controls.Add(rows[i]);
            }
            EventHandler changed = delegate { if (mChangeEvent != null) mChangeEvent(this, EventArgs.Empty); };
            foreach (RadioButton rb in new[] { rbToday, rbDays, rbWeeks, rbRange }) rb.CheckedChanged += changed;
            nudDays.ValueChanged += changed;
            nudWeeks.ValueChanged += changed;
            dtpStart.ValueChanged += changed;
            dtpEnd.ValueChanged += changed;
        }

        /// <summary>Shows a saved choice.</summary>
        public void InitializeUC(string selectType, int days, int weeks, DateTime start, DateTime end)
        {
            rbDays.Checked = selectType == "DaySelect";
            rbWeeks.Checked = selectType == "WeekSelect";
            rbRange.Checked = selectType == "RangeSelect";
            rbToday.Checked = !(rbDays.Checked || rbWeeks.Checked || rbRange.Checked);
            nudDays.Value = Math.Max(1, days);
            nudWeeks.Value = Math.Max(1, weeks);
            dtpStart.Value = start;
            dtpEnd.Value = end;
        }

        /// <summary>The chosen span in whole days; false when a range ends before it starts.</summary>
        public bool GetSelections(out string selectType, out int days, out int weeks, out DateTime start, out DateTime end)
        {
            days = (int)nudDays.Value;
            weeks = (int)nudWeeks.Value;
            DateTime today = DateTime.Today;
            start = today;
            end = today;
            if (rbDays.Checked) { selectType = "DaySelect"; start = today.AddDays(1 - days); }
            else if (rbWeeks.Checked) { selectType = "WeekSelect"; start = today.AddDays(1 - 7 * weeks); }
            else if (rbRange.Checked) { selectType = "RangeSelect"; start = dtpStart.Value.Date; end = dtpEnd.Value.Date; }
            else selectType = "TodaySelect";
            end = end.AddDays(1).AddSeconds(-1);
            return end >= start;
        }
    }
}
