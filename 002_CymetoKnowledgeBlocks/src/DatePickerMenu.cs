/*
 * Borderless, topmost pop-up that FilterPicker shows below its date button and hides again on the
 * next click. Tab 0 picks a fixed date on a calendar; tab 1 picks a variable date (a
 * VariableTypeEnum) plus or minus days, weeks, months, quarters and years, which
 * DBFilter.CalculateVariableDate adds up. Each user change raises its own event; values set
 * through the properties raise the same events, which FilterPicker ignores while it populates.
 * The calendar has an 8-point font: at the default 8.25 points Mono clips its day numbers.
 */
using System;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class DatePickerMenu : Form
    {
        private VariableTypeEnum _variableType = VariableTypeEnum.CurrentDate;
        private DayOfWeek _firstDayOfWeek;

        #region Properties
        /// <summary>
        /// The calendar's selected day; setting it does not raise FixedDateChanged.
        /// </summary>
        public DateTime FixedDate
        {
            get { return mcFixedDate.SelectionStart; }
            set { mcFixedDate.SetDate(value); }
        }
        /// <summary>
        /// Kept apart from cbVariableType, which FilterPicker clears when no variable is chosen.
        /// </summary>
        public VariableTypeEnum VariableType
        {
            get { return _variableType; }
            set { _variableType = value; }
        }
        /// <summary>
        /// The column's first day of the week, which also starts the calendar's weeks.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                _firstDayOfWeek = value;
                // Day counts from Monday = 0, DayOfWeek from Sunday = 0.
                mcFixedDate.FirstDayOfWeek = (Day)(((int)value + 6) % 7);
            }
        }
        public int PlusMinusDay { get { return (int)nDay.Value; } set { nDay.Value = value; } }
        public int PlusMinusWeek { get { return (int)nWeek.Value; } set { nWeek.Value = value; } }
        public int PlusMinusMonth { get { return (int)nMonth.Value; } set { nMonth.Value = value; } }
        public int PlusMinusQuarter { get { return (int)nQuarter.Value; } set { nQuarter.Value = value; } }
        public int PlusMinusYear { get { return (int)nYear.Value; } set { nYear.Value = value; } }

        public event EventHandler FixedDateChanged;
        public event EventHandler VariableTypeChanged;
        public event EventHandler PlusMinusDayChanged;
        public event EventHandler PlusMinusWeekChanged;
        public event EventHandler PlusMinusMonthChanged;
        public event EventHandler PlusMinusQuarterChanged;
        public event EventHandler PlusMinusYearChanged;
        #endregion

        public DatePickerMenu()
        {
            InitializeComponent();
            // Items follow the order of VariableTypeEnum, so an item's index is its enum value.
            cbVariableType.Items.AddRange(new object[] { "Current date", "First day of week",
                "First day of month", "First day of quarter", "First day of year" });
        }

        public void cbVariableType_SetSelectedIndex(VariableTypeEnum variableType)
        {
            cbVariableType.SelectedIndex = (int)variableType;
        }

        private void cbVariableType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the box (index -1) shows that no variable is chosen and changes nothing.
            if (cbVariableType.SelectedIndex > -1)
            {
                _variableType = (VariableTypeEnum)cbVariableType.SelectedIndex;
                if (VariableTypeChanged != null)
                    VariableTypeChanged(this, EventArgs.Empty);
            }
        }

        private void mcFixedDate_DateSelected(object sender, DateRangeEventArgs e)
        {
            if (FixedDateChanged != null)
                FixedDateChanged(this, EventArgs.Empty);
        }

        private void nDay_ValueChanged(object sender, EventArgs e)
        {
            if (PlusMinusDayChanged != null)
                PlusMinusDayChanged(this, EventArgs.Empty);
        }

        private void nWeek_ValueChanged(object sender, EventArgs e)
        {
            if (PlusMinusWeekChanged != null)
                PlusMinusWeekChanged(this, EventArgs.Empty);
        }

        private void nMonth_ValueChanged(object sender, EventArgs e)
        {
            if (PlusMinusMonthChanged != null)
                PlusMinusMonthChanged(this, EventArgs.Empty);
        }

        private void nQuarter_ValueChanged(object sender, EventArgs e)
        {
            if (PlusMinusQuarterChanged != null)
                PlusMinusQuarterChanged(this, EventArgs.Empty);
        }

        private void nYear_ValueChanged(object sender, EventArgs e)
        {
            if (PlusMinusYearChanged != null)
                PlusMinusYearChanged(this, EventArgs.Empty);
        }
    }
}
