/*
 * Shows one database filter in a small form and writes each user edit straight back into it.
 * Assigning SelectedFilter fills every control while the _populatingControls guard is up, so the
 * change handlers ignore those programmatic updates. LayoutControls then shows only the value
 * editor that fits the compare type and column type. On a user edit, a handler checks the guard,
 * stores the new value in the filter, marks the matching ...Set flag, clears the matching
 * Multiple...Selected flag and raises SelectedFilterChanged. A separate DatePickerMenu window
 * supplies fixed or calculated dates, and the column's distinct values are loaded only when the
 * list is first dropped down.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// A host can set the Multiple...Selected properties to blank fields it shows as mixed, and
	/// afterwards read the ...Set properties to learn which fields the user actually changed.
	/// </summary>
	public class FilterPicker : UserControl
	{
		#region Initialize
		private System.ComponentModel.IContainer components;
		private Label lColumnName;
		private TextBox tbText;
		private ComboBox cbOperation;
		private MaskedTextBox tbStringValue;
		private ToolTip toolTipValue;
		private ComboBox cbBoolValue;
		/// <summary>
		/// The date menu is its own window and is never added to Controls, so Dispose releases it
		/// separately. It is created once with the control and reused for every filter.
		/// </summary>
		private DatePickerMenu _datePicker = new DatePickerMenu();
		private Button bExpColDatePickerMenu;
		private ComboBox cbCompareType;
		private Label lCompareTo;
		private ComboBox cbIndexedValues;
		private ContextMenuStrip cmColumn2;
		private Button bColumn2;
		/// <summary>
		/// Each ...Set flag is reset to false by PopulateControls and turns true only when a
		/// handler writes that field into the filter. _calculatedDateSet is not in
		/// PopulateControls' reset list, so it keeps its value when a new filter is loaded.
		/// </summary>
		private bool _compareTypeSet = false;
		private bool _calculatedDateSet = false;
		private bool _operationSet = false;
		private bool _compareValueSet = false;
		private bool _column2Set = false;
		private bool _variableTypeSet = false;
		private bool _plusMinusDaySet = false;
		private bool _plusMinusWeekSet = false;
		private bool _plusMinusMonthSet = false;
		private bool _plusMinusQuarterSet = false;
		private bool _plusMinusYearSet = false;
		private bool _textSet = false;

		/// <summary>
		/// These flags mark fields shown blank because the filters differ. A handler clears its
		/// flag once the user sets that field, and CalculateCompareValue does nothing while any
		/// date-part flag is still set.
		/// </summary>
		private bool _multipleColumnSelected;
		private bool _multipleColumn2Selected;
		private bool _multipleDataTypeSelected;
		private bool _multipleOperationSelected;
		private bool _multipleCompareValueSelected;
		private bool _multipleTextSelected;
		private bool _multipleCompareTypeSelected;
		private bool _multipleCalculatedDateSelected;
		private bool _multipleVariableTypeSelected;
		private bool _multiplePlusMinusDaySelected;
		private bool _multiplePlusMinusWeekSelected;
		private bool _multiplePlusMinusMonthSelected;
		private bool _multiplePlusMinusQuarterSelected;
		private bool _multiplePlusMinusYearSelected;


		/// <summary>
		/// The filter being edited. When it is null, LayoutControls leaves every child control
		/// hidden.
		/// </summary>
		private DBFilter _selectedFilter;
		/// <summary>
		/// True while controls are filled from code. Every handler checks it, so programmatic
		/// changes neither write back into the filter nor raise SelectedFilterChanged.
		/// </summary>
		private Boolean _populatingControls = false;

		/// <summary>
		/// Tracks whether the date menu window is showing, so the expand button acts as a toggle.
		/// </summary>
		private bool _dateMenuExpanded = false;

		/// <summary>
		/// Stays false until the distinct values for the current column are loaded.
		/// PopulateControls resets it, so the next drop-down queries the newly loaded column.
		/// </summary>
		private bool _indexedValuesPopulated = false;

		/// <summary>
		/// Cleans up all resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing && (_datePicker != null))
			{
				_datePicker.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.cbOperation = new System.Windows.Forms.ComboBox();
            this.lColumnName = new System.Windows.Forms.Label();
            this.tbText = new System.Windows.Forms.TextBox();
            this.tbStringValue = new System.Windows.Forms.MaskedTextBox();
            this.toolTipValue = new System.Windows.Forms.ToolTip(this.components);
            this.cbBoolValue = new System.Windows.Forms.ComboBox();
            this.bExpColDatePickerMenu = new System.Windows.Forms.Button();
            this.cbCompareType = new System.Windows.Forms.ComboBox();
            this.lCompareTo = new System.Windows.Forms.Label();
            this.cbIndexedValues = new System.Windows.Forms.ComboBox();
            this.cmColumn2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.bColumn2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbOperation
            // 
            this.cbOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOperation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbOperation.FormattingEnabled = true;
            this.cbOperation.Location = new System.Drawing.Point(77, 21);
            this.cbOperation.Name = "cbOperation";
            this.cbOperation.Size = new System.Drawing.Size(71, 21);
            this.cbOperation.TabIndex = 2;
            this.cbOperation.SelectedIndexChanged += new System.EventHandler(this.cbOperation_SelectedIndexChanged);
            // 
            // lColumnName
            // 
            this.lColumnName.AutoSize = true;
            this.lColumnName.Location = new System.Drawing.Point(0, 24);
            this.lColumnName.Margin = new System.Windows.Forms.Padding(0);
            this.lColumnName.Name = "lColumnName";
            this.lColumnName.Size = new System.Drawing.Size(72, 13);
            this.lColumnName.TabIndex = 4;
            this.lColumnName.Text = "lColumnName";
            this.lColumnName.SizeChanged += new System.EventHandler(this.lColumnName_SizeChanged);
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(0, 42);
            this.tbText.Multiline = true;
            this.tbText.Name = "tbText";
            this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbText.Size = new System.Drawing.Size(307, 99);
            this.tbText.TabIndex = 5;
            this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // tbStringValue
            // 
            this.tbStringValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbStringValue.Culture = new System.Globalization.CultureInfo("");
            this.tbStringValue.Location = new System.Drawing.Point(163, 24);
            this.tbStringValue.Name = "tbStringValue";
            this.tbStringValue.Size = new System.Drawing.Size(29, 13);
            this.tbStringValue.TabIndex = 6;
            this.tbStringValue.ValidatingType = typeof(System.DateTime);
            this.tbStringValue.Validating += new System.ComponentModel.CancelEventHandler(this.ValueValidating);
            this.tbStringValue.TextChanged += new System.EventHandler(this.tbStringValue_TextChanged);
            // 
            // cbBoolValue
            // 
            this.cbBoolValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoolValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbBoolValue.FormattingEnabled = true;
            this.cbBoolValue.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cbBoolValue.Location = new System.Drawing.Point(161, 21);
            this.cbBoolValue.Margin = new System.Windows.Forms.Padding(0);
            this.cbBoolValue.Name = "cbBoolValue";
            this.cbBoolValue.Size = new System.Drawing.Size(37, 21);
            this.cbBoolValue.TabIndex = 7;
            this.cbBoolValue.SelectedIndexChanged += new System.EventHandler(this.cbBoolValue_SelectedIndexChanged);
            // 
            // bExpColDatePickerMenu
            // 
            this.bExpColDatePickerMenu.FlatAppearance.BorderSize = 0;
            this.bExpColDatePickerMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bExpColDatePickerMenu.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Expand;
            this.bExpColDatePickerMenu.Location = new System.Drawing.Point(286, 21);
            this.bExpColDatePickerMenu.Name = "bExpColDatePickerMenu";
            this.bExpColDatePickerMenu.Size = new System.Drawing.Size(21, 20);
            this.bExpColDatePickerMenu.TabIndex = 8;
            this.bExpColDatePickerMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.bExpColDatePickerMenu.UseVisualStyleBackColor = true;
            this.bExpColDatePickerMenu.Click += new System.EventHandler(this.bExpColDatePickerMenu_Click);
            // 
            // cbCompareType
            // 
            this.cbCompareType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompareType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbCompareType.FormattingEnabled = true;
            this.cbCompareType.Location = new System.Drawing.Point(77, 0);
            this.cbCompareType.Name = "cbCompareType";
            this.cbCompareType.Size = new System.Drawing.Size(230, 21);
            this.cbCompareType.TabIndex = 9;
            this.cbCompareType.SelectedIndexChanged += new System.EventHandler(this.cbCompareType_SelectedIndexChanged);
            // 
            // lCompareTo
            // 
            this.lCompareTo.AutoSize = true;
            this.lCompareTo.Location = new System.Drawing.Point(0, 3);
            this.lCompareTo.Name = "lCompareTo";
            this.lCompareTo.Size = new System.Drawing.Size(67, 13);
            this.lCompareTo.TabIndex = 10;
            this.lCompareTo.Text = "Compare to: ";
            // 
            // cbIndexedValues
            // 
            this.cbIndexedValues.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbIndexedValues.FormattingEnabled = true;
            this.cbIndexedValues.Location = new System.Drawing.Point(201, 21);
            this.cbIndexedValues.Name = "cbIndexedValues";
            this.cbIndexedValues.Size = new System.Drawing.Size(30, 21);
            this.cbIndexedValues.TabIndex = 11;
            this.cbIndexedValues.Validating += new System.ComponentModel.CancelEventHandler(this.ValueValidating);
            this.cbIndexedValues.SelectedIndexChanged += new System.EventHandler(this.cbIndexedValues_SelectedIndexChanged);
            this.cbIndexedValues.Validated += new System.EventHandler(this.cbIndexedValues_Validated);
            this.cbIndexedValues.DropDown += new System.EventHandler(this.cbIndexedValues_DropDown);
            // 
            // cmColumn2
            // 
            this.cmColumn2.Name = "cmColumn2";
            this.cmColumn2.Size = new System.Drawing.Size(61, 4);
            // 
            // bColumn2
            // 
            this.bColumn2.BackColor = System.Drawing.Color.White;
            this.bColumn2.FlatAppearance.BorderSize = 0;
            this.bColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bColumn2.Location = new System.Drawing.Point(236, 21);
            this.bColumn2.Name = "bColumn2";
            this.bColumn2.Size = new System.Drawing.Size(32, 21);
            this.bColumn2.TabIndex = 14;
            this.bColumn2.Text = "...";
            this.bColumn2.UseVisualStyleBackColor = false;
            this.bColumn2.Click += new System.EventHandler(this.bColumn2_Click);
            // 
            // FilterPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.bColumn2);
            this.Controls.Add(this.cbIndexedValues);
            this.Controls.Add(this.lCompareTo);
            this.Controls.Add(this.cbCompareType);
            this.Controls.Add(this.bExpColDatePickerMenu);
            this.Controls.Add(this.cbBoolValue);
            this.Controls.Add(this.tbStringValue);
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.lColumnName);
            this.Controls.Add(this.cbOperation);
            this.Name = "FilterPicker";
            this.Size = new System.Drawing.Size(312, 144);
            this.Resize += new System.EventHandler(this.FilterPicker_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets whether or not CompareType has been set
		/// </summary>
		public Boolean CompareTypeSet
		{
			// Read-only reporting in practice: PopulateControls sets this to false and a user edit
			// of the field sets it to true. The same holds for the other ...Set properties below.
			set
			{
				_compareTypeSet = value;
			}
			get
			{
				return _compareTypeSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not CalculatedDate has been set
		/// </summary>
		public Boolean CalculatedDateSet
		{
			set
			{
				_calculatedDateSet = value;
			}
			get
			{
				return _calculatedDateSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not Operation has been set
		/// </summary>
		public Boolean OperationSet
		{
			set
			{
				_operationSet = value;
			}
			get
			{
				return _operationSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not CompareValue has been set
		/// </summary>
		public Boolean CompareValueSet
		{
			set
			{
				_compareValueSet = value;
			}
			get
			{
				return _compareValueSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not Column2 has been set
		/// </summary>
		public Boolean Column2Set
		{
			set
			{
				_column2Set = value;
			}
			get
			{
				return _column2Set;
			}
		}

		/// <summary>
		/// Gets or sets whether or not VariableType has been set
		/// </summary>
		public Boolean VariableTypeSet
		{
			set
			{
				_variableTypeSet = value;
			}
			get
			{
				return _variableTypeSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusDay has been set
		/// </summary>
		public Boolean PlusMinusDaySet
		{
			set
			{
				_plusMinusDaySet = value;
			}
			get
			{
				return _plusMinusDaySet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusWeek has been set
		/// </summary>
		public Boolean PlusMinusWeekSet
		{
			set
			{
				_plusMinusWeekSet = value;
			}
			get
			{
				return _plusMinusWeekSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusMonth has been set
		/// </summary>
		public Boolean PlusMinusMonthSet
		{
			set
			{
				_plusMinusMonthSet = value;
			}
			get
			{
				return _plusMinusMonthSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusQuarter has been set
		/// </summary>
		public Boolean PlusMinusQuarterSet
		{
			set
			{
				_plusMinusQuarterSet = value;
			}
			get
			{
				return _plusMinusQuarterSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusYear has been set
		/// </summary>
		public Boolean PlusMinusYearSet
		{
			set
			{
				_plusMinusYearSet = value;
			}
			get
			{
				return _plusMinusYearSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not Text has been set
		/// </summary>
		public Boolean TextSet
		{
			set
			{
				_textSet = value;
			}
			get
			{
				return _textSet;
			}
		}

		/// <summary>
		/// Gets or sets whether or not CompareType is selected for multiple filters
		/// </summary>
		public Boolean MultipleCompareTypeSelected
		{
			set
			{
				// Setting true blanks the box by selecting index -1. Setting false restores
				// nothing, so the box stays blank until the filter is repopulated.
				_multipleCompareTypeSelected = value;
				if (value == true)
				{
					cbCompareType.SelectedIndex = -1;
				}
			}
			get
			{
				return _multipleCompareTypeSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not CalculatedDate is selected for multiple filters
		/// </summary>
		public Boolean MultipleCalculatedDateSelected
		{
			set
			{
				// This clears the date menu's variable-type selection, the same action
				// MultipleVariableTypeSelected performs.
				_multipleCalculatedDateSelected = value;
				if (value == true)
				{
					_datePicker.cbVariableType.SelectedIndex = -1;
				}
			}
			get
			{
				return _multipleCalculatedDateSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not Column is selected for multiple filters
		/// </summary>
		public Boolean MultipleColumnSelected
		{
			set
			{
				// Only true changes the label. False keeps this caption until PopulateColumnLabel
				// runs again.
				_multipleColumnSelected = value;
				if (value == true)
				{
					lColumnName.Text = "Multiple Columns Selected:";
				}
			}
			get
			{
				return _multipleColumnSelected;
			}
		}


		/// <summary>
		/// Gets or sets whether or not Column2 is selected for multiple filters
		/// </summary>
		public Boolean MultipleColumn2Selected
		{
			set
			{
				_multipleColumn2Selected = value;
			}
			get
			{
				return _multipleColumn2Selected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not DataType is selected for multiple filters
		/// </summary>
		public Boolean MultipleDataTypeSelected
		{
			set
			{
				// Unlike the other flags, this one disables the whole control, so mixed data types
				// cannot be edited at all.
				_multipleDataTypeSelected = value;
				if (value == true)
				{
					this.Enabled = false;
				}
				else
				{
					this.Enabled = true;
				}
			}
			get
			{
				return _multipleDataTypeSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not Text is selected for multiple filters
		/// </summary>
		public Boolean MultipleTextSelected
		{
			set
			{
				// Blanking tbText fires tbText_TextChanged. Unless the guard is raised through
				// SuspendFilterChangedEvent, that handler treats the empty text as a user edit.
				_multipleTextSelected = value;
				if (value == true)
				{
					tbText.Text = "";
				}
			}
			get
			{
				return _multipleTextSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not Operation is selected for multiple filters
		/// </summary>
		public Boolean MultipleOperationSelected
		{
			set
			{
				// cbOperation_SelectedIndexChanged ignores index -1, so blanking the box never
				// touches the filter's OP.
				_multipleOperationSelected = value;
				if (value == true)
				{
					cbOperation.SelectedIndex = -1;
				}
			}
			get
			{
				return _multipleOperationSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not Filter Value is selected for multiple filters
		/// </summary>
		public Boolean MultipleCompareValueSelected
		{
			set
			{
				// Blanking tbStringValue runs tbCompareValueChanged through TextChanged. The guard
				// and the column-type conversion decide whether the empty text is stored.
				_multipleCompareValueSelected = value;
				if (value == true)
				{
					tbStringValue.Text = "";
				}
			}
			get
			{
				return _multipleCompareValueSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not VariableType is selected for multiple filters
		/// </summary>
		public Boolean MultipleVariableTypeSelected
		{
			set
			{
				_multipleVariableTypeSelected = value;
				if (value == true)
				{
					_datePicker.cbVariableType.SelectedIndex = -1;
				}
			}
			get
			{
				return _multipleVariableTypeSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusDay is selected for multiple filters
		/// </summary>
		public Boolean MultiplePlusMinusDaySelected
		{
			set
			{
				// Zero is only a blank display here, and the week, month, quarter and year
				// properties below follow the same pattern. While any of these flags is true,
				// CalculateCompareValue skips recalculation.
				_multiplePlusMinusDaySelected = value;
				if (value == true)
				{
					_datePicker.nDay.Value = 0;
				}
			}
			get
			{
				return _multiplePlusMinusDaySelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusWeek is selected for multiple filters
		/// </summary>
		public Boolean MultiplePlusMinusWeekSelected
		{
			set
			{
				_multiplePlusMinusWeekSelected = value;
				if (value == true)
				{
					_datePicker.nWeek.Value = 0;
				}
			}
			get
			{
				return _multiplePlusMinusWeekSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusMonth is selected for multiple filters
		/// </summary>
		public Boolean MultiplePlusMinusMonthSelected
		{
			set
			{
				_multiplePlusMinusMonthSelected = value;
				if (value == true)
				{
					if (value == true)
					{
						_datePicker.nMonth.Value = 0;
					}
				}
			}
			get
			{
				return _multiplePlusMinusMonthSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusQuarter is selected for multiple filters
		/// </summary>
		public Boolean MultiplePlusMinusQuarterSelected
		{
			set
			{
				_multiplePlusMinusQuarterSelected = value;
				if (value == true)
				{
					_datePicker.nQuarter.Value = 0;
				}
			}
			get
			{
				return _multiplePlusMinusQuarterSelected;
			}
		}

		/// <summary>
		/// Gets or sets whether or not PlusMinusYear is selected for multiple filters
		/// </summary>
		public Boolean MultiplePlusMinusYearSelected
		{
			set
			{
				_multiplePlusMinusYearSelected = value;
				if (value == true)
				{
					_datePicker.nYear.Value = 0;
				}
			}
			get
			{
				return _multiplePlusMinusYearSelected;
			}
		}

		/// <summary>
		/// Gets or sets the filter shown and edited by the control
		/// </summary>
		public DBFilter SelectedFilter
		{
			set
			{
				// The controls are repopulated on every assignment, even of the same instance.
				// Reassigning the current filter therefore refreshes the display and clears the
				// ...Set flags.
				if (_selectedFilter != value)
				{
					_selectedFilter = value;
				}
				PopulateControls();
			}
			get
			{
				return _selectedFilter;
			}
		}

		/// <summary>
		/// Sets whether or not controls are updating from record
		/// </summary>
		public Boolean SuspendFilterChangedEvent
		{
			set
			{
				// This is a write-only switch for the same guard that PopulateControls uses. Any
				// later SelectedFilter assignment ends with the guard false again, so suppression
				// has to be set after loading the filter.
				_populatingControls = value;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// This event is raised when the selected filter is changed
		/// </summary>
		public event EventHandler SelectedFilterChanged;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the FilterPicker class.
		/// </summary>
		public FilterPicker()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Add items to the comparetypes combobox
			cbCompareType.Items.Add(FilterCompareTypeEnum.Value);
			// The items are boxed enum values, so PopulateCompareType can find them with IndexOf
			// and handlers can cast SelectedItem straight back.
			cbCompareType.Items.Add(FilterCompareTypeEnum.Column);

			// With no filter loaded yet, this hides every child control.
			LayoutControls();

			// Each date menu event is routed to a handler below that copies the changed part into
			// the filter.
			_datePicker.FixedDateChanged += new EventHandler(_datePicker_FixedDateChanged);
			_datePicker.VariableTypeChanged += new EventHandler(_datePicker_VariableTypeChanged);
			_datePicker.PlusMinusDayChanged += new EventHandler(_datePicker_PlusMinusDayChanged);
			_datePicker.PlusMinusWeekChanged += new EventHandler(_datePicker_PlusMinusWeekChanged);
			_datePicker.PlusMinusMonthChanged += new EventHandler(_datePicker_PlusMinusMonthChanged);
			_datePicker.PlusMinusQuarterChanged += new EventHandler(_datePicker_PlusMinusQuarterChanged);
			_datePicker.PlusMinusYearChanged += new EventHandler(_datePicker_PlusMinusYearChanged);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Lays out two rows: compare type across the top, then the column label, the operation and
		/// one value editor filling the rest of the width, with tbText taking the remaining height.
		/// Example with designer sizes and a width of 312: cbCompareType starts at lCompareTo.Right
		/// 67 and gets width 245. For a hand-typed date column, cbOperation ends at 72 + 71 = 143,
		/// leaving tbStringValue 312 - 143 - 21 = 148 and placing the expand button at 291.
		/// </summary>
		private void LayoutControls()
		{
			int currentTop = 0;

			// Everything is hidden first, so only the editor chosen for the current case ends up
			// visible.
			this.SuspendLayout();
			//Hide all the controls
			//1st row
			lCompareTo.Visible = false;
			cbCompareType.Visible = false;
			//2nd row
			lColumnName.Visible = false;
			cbOperation.Visible = false;
			tbStringValue.Visible = false;
			cbBoolValue.Visible = false;
			cbIndexedValues.Visible = false;
			bExpColDatePickerMenu.Visible = false;
			bColumn2.Visible = false;
			tbText.Visible = false;

			if (_selectedFilter != null)
			{
				// 1st row
				lCompareTo.Visible = true;
				cbCompareType.Visible = true;
				cbCompareType.Left = lCompareTo.Right;
				cbCompareType.Width = this.Width - cbCompareType.Left;

				// 2nd row
				lColumnName.Visible = true;
				cbOperation.Visible = true;
				cbOperation.Left = lColumnName.Right;
				// Value compares pick an editor by column type, and Column compares show the
				// second-column button instead.
				switch (_selectedFilter.CompareType)
				{
					case FilterCompareTypeEnum.Value:
						switch (_selectedFilter.Column.ColumnType)
						{
							// Date columns reserve the expand button's width on the right, whether
							// values come from the list or are typed.
							case ValueTypeEnum.Date:
								if (_selectedFilter.Column.UseListOfValues)
								{
									cbIndexedValues.Visible = true;
									cbIndexedValues.Left = cbOperation.Right;
									cbIndexedValues.Width = this.Width - cbIndexedValues.Left - this.bExpColDatePickerMenu.Width;

									bExpColDatePickerMenu.Visible = true;
									bExpColDatePickerMenu.Left = cbIndexedValues.Right;
								}
								else
								{
									tbStringValue.Visible = true;
									tbStringValue.Left = cbOperation.Right;
									tbStringValue.Width = this.Width - tbStringValue.Left - this.bExpColDatePickerMenu.Width;

									bExpColDatePickerMenu.Visible = true;
									bExpColDatePickerMenu.Left = tbStringValue.Right;
								}
								break;
							// Booleans use the fixed True/False drop-down, which has no date
							// button and no list of values.
							case ValueTypeEnum.Boolean:
								cbBoolValue.Visible = true;
								cbBoolValue.Left = cbOperation.Right;
								cbBoolValue.Width = this.Width - cbBoolValue.Left;
								break;
							default:
								if (_selectedFilter.Column.UseListOfValues)
								{
									cbIndexedValues.Visible = true;
									cbIndexedValues.Left = cbOperation.Right;
									cbIndexedValues.Width = this.Width - cbIndexedValues.Left;
								}
								else
								{
									tbStringValue.Visible = true;
									tbStringValue.Left = cbOperation.Right;
									tbStringValue.Width = this.Width - tbStringValue.Left;
								}
								break;
						}
						break;

					// A column-to-column compare needs only the button that opens the
					// second-column menu.
					case FilterCompareTypeEnum.Column:
						bColumn2.Visible = true;
						bColumn2.Left = cbOperation.Right;
						bColumn2.Width = this.Width - bColumn2.Left;
						break;

				}
				currentTop += Math.Max(lColumnName.Height, cbOperation.Height);

				tbText.Visible = true;
				tbText.Width = this.Width;
				// tbText keeps its designer Top of 42, so at the designer height of 144 it gets
				// 102 pixels.
				tbText.Height = this.Height - tbText.Top;
			}
			this.ResumeLayout(true);
		}

		private void PopulateControls()
		{
			// The guard goes up before any control is touched, because setting Text or
			// SelectedIndex fires the same handlers a user edit does. Layout runs last so that
			// widths follow the new label text.
			_populatingControls = true;
			_compareTypeSet = false;
			_operationSet = false;
			_compareValueSet = false;
			_column2Set = false;
			_variableTypeSet = false;
			_plusMinusDaySet = false;
			_plusMinusWeekSet = false;
			_plusMinusMonthSet = false;
			_plusMinusQuarterSet = false;
			_plusMinusYearSet = false;
			_textSet = false;
			if (_selectedFilter != null)
			{
				PopulateCompareType();
				PopulateColumnLabel();
				PopulateOperation();
				PopulateTextBox();
				PopulateValueField();
				PopulateDatePickerMenu();
				PopulateColumn2();
				cbIndexedValues.Text = _selectedFilter.CompareString;
				// The value list is left unloaded so that it is queried for this filter's column
				// on its next drop-down.
				_indexedValuesPopulated = false;
				LayoutControls();
			}
			else
			{
				// Label for table.column selection
				lColumnName.Text = "";
			}
			_populatingControls = false;
		}



		private void PopulateCompareType()
		{
			// IndexOf matches boxed enums by value. A compare type not in the list gives -1 and an
			// empty box.
			cbCompareType.SelectedIndex = cbCompareType.Items.IndexOf(_selectedFilter.CompareType);
		}

		private void PopulateColumnLabel()
		{
			// The trailing space separates the auto-sized label from the operation box, which is
			// placed at the label's right edge.
			lColumnName.Text = _selectedFilter.Column.ToString() + " ";
		}

		private void PopulateOperation()
		{
			//Population column filter operations
			OperationTypeEnum[] opArray = _selectedFilter.Column.AllowedOperations;
			// The list is rebuilt from the column's allowed operations as display strings. The
			// current OP is selected by its string, which gives -1 if the column does not allow
			// it.
			cbOperation.Items.Clear();
			for (int i = 0; i < opArray.Length; i++)
			{
				cbOperation.Items.Add(_selectedFilter.OperationToString(opArray[i]));
			}
			cbOperation.SelectedIndex = cbOperation.Items.IndexOf(_selectedFilter.OperationToString(_selectedFilter.OP));
		}

		private void PopulateTextBox()
		{
			tbText.Text = _selectedFilter.TextWithTags;
		}

		private void PopulateValueField()
		{
			// ValidatingType is set to match the column type. Date columns show CompareString
			// rather than CompareValue.ToString(). Boolean columns fill cbBoolValue and need
			// CompareValue to be a bool, or the cast throws.
			switch (_selectedFilter.Column.ColumnType)
			{
				case ValueTypeEnum.Text:
					tbStringValue.Text = _selectedFilter.CompareValue.ToString();
					tbStringValue.ValidatingType = typeof(string);
					break;
				case ValueTypeEnum.Date:
					tbStringValue.Text = _selectedFilter.CompareString;
					tbStringValue.ValidatingType = typeof(DateTime);
					break;
				case ValueTypeEnum.Integer:
					tbStringValue.Text = _selectedFilter.CompareValue.ToString();
					tbStringValue.ValidatingType = typeof(Int64);
					break;
				case ValueTypeEnum.Decimal:
					tbStringValue.Text = _selectedFilter.CompareValue.ToString();
					tbStringValue.ValidatingType = typeof(decimal);
					break;
				case ValueTypeEnum.Boolean:
					cbBoolValue.Text = ((Boolean)_selectedFilter.CompareValue).ToString();
					break;
				case ValueTypeEnum.CannotDisplay:
					tbStringValue.Text = _selectedFilter.CompareValue.ToString();
					tbStringValue.ValidatingType = typeof(string);
					break;
				default:
					tbStringValue.Text = _selectedFilter.CompareValue.ToString();
					tbStringValue.ValidatingType = typeof(string);
					break;
			}
		}

		private void PopulateDatePickerMenu()
		{
			// Only date columns use the menu, and CompareValue must hold a DateTime here or the
			// cast throws. A calculated date selects its variable type and a fixed date clears
			// that selection. Tab 0 is shown for Value compares and tab 1 otherwise.
			if (_selectedFilter.Column.ColumnType == ValueTypeEnum.Date)
			{
				_datePicker.FixedDate = (DateTime)_selectedFilter.CompareValue;
				_datePicker.VariableType = _selectedFilter.VariableType;
				_datePicker.FirstDayOfWeek = _selectedFilter.Column.DateTimeFormatInfo.FirstDayOfWeek;
				if (_selectedFilter.CalculatedDate)
				{
					_datePicker.cbVariableType_SetSelectedIndex(_selectedFilter.VariableType);
				}
				else
				{
					_datePicker.cbVariableType.SelectedIndex = -1;
				}
				_datePicker.PlusMinusDay = _selectedFilter.PlusMinusDay;
				_datePicker.PlusMinusWeek = _selectedFilter.PlusMinusWeek;
				_datePicker.PlusMinusMonth = _selectedFilter.PlusMinusMonth;
				_datePicker.PlusMinusQuarter = _selectedFilter.PlusMinusQuarter;
				_datePicker.PlusMinusYear = _selectedFilter.PlusMinusYear;
				//hide fixed or variable depending on the compareType
				if (_selectedFilter.CompareType == FilterCompareTypeEnum.Value)
				{
					_datePicker.tcFixedVariable.SelectedIndex = 0;
				}
				else
				{
					_datePicker.tcFixedVariable.SelectedIndex = 1;
				}
			}
		}

		/// <summary>
		/// Get a list of columns and tables to include in the column2 contextmenu
		/// </summary>
		private void PopulateColumn2()
		{
			// Get the related tables of the column's table
			DBTableCollection tables = _selectedFilter.Column.Table.GetRelatedTables();
			// The menu is rebuilt for each filter, with one submenu per related table. Each column
			// item carries its DBColumn in Tag so that Column2Selected can read it back. The
			// button shows the current second column's caption, or "..." when there is none.
			cmColumn2.Items.Clear();
			bColumn2.Text = _selectedFilter.Column2 != null ? _selectedFilter.Column2.ColumnCaption : "...";
			//
			// Adding a menu per table with an item per column
			//
			for (int iTable = 0; iTable < tables.Count; iTable++)
			{
				ToolStripMenuItem parent = new ToolStripMenuItem(tables[iTable].TableCaption);
				cmColumn2.Items.Add(parent);

				for (int iColumn = 0; iColumn < tables[iTable].Columns.Count; iColumn++)
				{
					ToolStripMenuItem mnuBlockField = new ToolStripMenuItem(tables[iTable].Columns[iColumn].ColumnCaption);
					mnuBlockField.Tag = tables[iTable].Columns[iColumn];
					mnuBlockField.Click += Column2Selected;
					parent.DropDownItems.Add(mnuBlockField);
				}
			}
		}

		private void PopulateIndexedValues()
		{
			// Loads the column's distinct values, taking only the first column of the result and
			// skipping DBNull rows. Any failure restores the cursor, clears
			// _indexedValuesPopulated so the next drop-down retries, and shows the message.
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (_selectedFilter.Column.UseListOfValues == true)
				{
					DataTable distinctTable = _selectedFilter.Column.GetColumnDistinctValues();
					cbIndexedValues.Items.Clear();
					for (int iRow = 0; iRow < distinctTable.Rows.Count; iRow++)
					{
						if (distinctTable.Rows[iRow][0].GetType() != typeof(DBNull))
						{
							cbIndexedValues.Items.Add(distinctTable.Rows[iRow][0]);
						}
					}
					// Puts the filter's compare text back into the box after the item list has
					// been rebuilt.
					cbIndexedValues.Text = _selectedFilter.CompareString;
				}

				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				_indexedValuesPopulated = false;
				MessageBox.Show(ex.Message, "Error!");
			}
		}
		#endregion

		#region Control Event Handlers
		private void lColumnName_SizeChanged(object sender, EventArgs e)
		{
			// The label auto-sizes to the column name, so a new name moves the operation box and
			// everything after it.
			LayoutControls();
		}

		private void FilterPicker_Resize(object sender, EventArgs e)
		{
			LayoutControls();
		}

		private void bExpColDatePickerMenu_Click(object sender, EventArgs e)
		{
			// Opens the menu below the expand button in screen coordinates, pulled back inside the
			// primary screen. Example: a button at screen X 1800 with a picker width of 300 on a
			// screen 1920 wide gives 2100 > 1920, so left becomes 1620.
			if (_dateMenuExpanded)
			{
				_datePicker.Hide();
				_dateMenuExpanded = false;
			}
			else
			{
				Point absoluteLocation = this.PointToScreen(new Point(bExpColDatePickerMenu.Location.X,
					bExpColDatePickerMenu.Bottom));
				int left = absoluteLocation.X;
				int top = absoluteLocation.Y;
				if ((left + _datePicker.Width) > Screen.PrimaryScreen.Bounds.Width)
				{
					left = Screen.PrimaryScreen.Bounds.Width - _datePicker.Width;
				}
				if ((top + _datePicker.Height) > Screen.PrimaryScreen.Bounds.Height)
				{
					top = Screen.PrimaryScreen.Bounds.Height - _datePicker.Height;
				}
				_datePicker.StartPosition = FormStartPosition.Manual;
				_datePicker.Location = new Point(left, top);
				_datePicker.Show();
				_dateMenuExpanded = true;
			}
		}

		private void Column2Selected(object sender, System.EventArgs e)
		{
			// Picks made during population and picks of the column already set are both ignored,
			// so repeating a selection raises no event.
			if (_populatingControls == false)
			{
				ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
				DBColumn columnTag = (DBColumn)menuItem.Tag;
				if (_selectedFilter.Column2 != columnTag)
				{
					_selectedFilter.Column2 = columnTag;
					_column2Set = true;
					_multipleColumn2Selected = false;
					bColumn2.Text = columnTag.ColumnCaption;
					if (this.SelectedFilterChanged != null)
					{
						SelectedFilterChanged(this, null);
					}
				}
			}
		}


		private void cbCompareType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing the compare type swaps the visible value editor, so layout runs before
			// listeners are told. SelectedItem must be non-null for the cast.
			if (_populatingControls == false && _selectedFilter.CompareType != (FilterCompareTypeEnum)cbCompareType.SelectedItem)
			{
				_selectedFilter.CompareType = (FilterCompareTypeEnum)cbCompareType.SelectedItem;
				_compareTypeSet = true;
				_multipleCompareTypeSelected = false;
				LayoutControls();
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
			}
		}

		private void cbOperation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_populatingControls == false && cbOperation.SelectedIndex > -1)
			{
				OperationTypeEnum opEnum = _selectedFilter.OperationFromString(cbOperation.SelectedItem.ToString());
				// The check on the multiple flag commits the operation even when it equals the
				// loaded OP, as long as the box was shown blank for mixed filters.
				if (opEnum != _selectedFilter.OP || _multipleOperationSelected == true)
				{
					_selectedFilter.OP = opEnum;
					_operationSet = true;
					_multipleOperationSelected = false;
					if (this.SelectedFilterChanged != null)
					{
						SelectedFilterChanged(this, null);
					}
				}
			}
		}

		private void tbText_TextChanged(object sender, System.EventArgs e)
		{
			// The raw text is stored as typed, tags included. The comparison avoids raising an
			// event when the text is set back to the same value.
			if (_populatingControls == false && _selectedFilter.TextWithTags != tbText.Text)
			{
				_selectedFilter.TextWithTags = tbText.Text;
				_textSet = true;
				_multipleTextSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
			}
		}

		private void cbBoolValue_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The items are the strings True and False, which Convert.ToBoolean parses.
			// CompareValue must already be a bool for the comparison cast to work.
			if (_populatingControls == false && (Boolean)_selectedFilter.CompareValue != Convert.ToBoolean(cbBoolValue.SelectedItem))
			{
				_selectedFilter.CompareValue = Convert.ToBoolean(cbBoolValue.SelectedItem);
				_compareValueSet = true;
				_multipleCompareValueSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
			}
		}

		private void cbIndexedValues_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// A pick from the distinct-value list is a fixed value, so a date column leaves
				// calculated mode.
				if (_populatingControls == false && _selectedFilter.CompareValue != cbIndexedValues.SelectedItem)
				{
					_selectedFilter.CompareValue = cbIndexedValues.SelectedItem;
					_compareValueSet = true;
					_multipleCompareValueSelected = false;
					if (_selectedFilter.Column.ColumnType == ValueTypeEnum.Date)
					{
						_selectedFilter.CalculatedDate = false;
						_calculatedDateSet = true;
						_multipleCalculatedDateSelected = false;
					}
					if (this.SelectedFilterChanged != null)
					{
						SelectedFilterChanged(this, null);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private void cbIndexedValues_Validated(object sender, EventArgs e)
		{
			try
			{
				// Runs only after validation passes, and handles text typed into the list box that
				// matches no item (SelectedIndex -1). That text is stored in the filter as a
				// string.
				if (_populatingControls == false && _selectedFilter != null && cbIndexedValues.SelectedIndex == -1 && _selectedFilter.CompareValue != (object)cbIndexedValues.Text)
				{
					_selectedFilter.CompareValue = cbIndexedValues.Text;
					_compareValueSet = true;
					_multipleCompareValueSelected = false;
					if (_selectedFilter.Column.ColumnType == ValueTypeEnum.Date)
					{
						_selectedFilter.CalculatedDate = false;
						_calculatedDateSet = true;
						_multipleCalculatedDateSelected = false;
					}
					if (this.SelectedFilterChanged != null)
					{
						SelectedFilterChanged(this, null);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		#region DatePickerMenu Event Handlers
		private void _datePicker_FixedDateChanged(object sender, EventArgs e)
		{
			// Setting tbStringValue.Text re-enters tbCompareValueChanged, but
			// CompareValue.ToString() already equals that text, so no second event is raised. The
			// list box text is mirrored only for indexed columns that are neither primary nor
			// unique.
			if (_populatingControls == false)
			{
				if (_selectedFilter.CompareValue.ToString() != _datePicker.FixedDate.ToString())
				{
					_selectedFilter.CompareValue = _datePicker.FixedDate;
					tbStringValue.Text = _datePicker.FixedDate.ToString();
					if (_selectedFilter.Column.ColumnIndexed && !_selectedFilter.Column.ColumnPrimary && !_selectedFilter.Column.ColumnUnique)
					{
						cbIndexedValues.Text = _datePicker.FixedDate.ToString();
					}
					_compareValueSet = true;
					_multipleCompareValueSelected = false;
					if (_selectedFilter.Column.ColumnType == ValueTypeEnum.Date)
					{
						_selectedFilter.CalculatedDate = false;
						_calculatedDateSet = true;
						_multipleCalculatedDateSelected = false;
					}
					if (this.SelectedFilterChanged != null)
					{
						SelectedFilterChanged(this, null);
					}
				}
			}
		}

		private void _datePicker_VariableTypeChanged(object sender, EventArgs e)
		{
			// Choosing a variable type forces a Value compare in calculated mode. The combo update
			// re-enters cbCompareType_SelectedIndexChanged, which finds the filter already at
			// Value and does nothing. Listeners are notified before CalculateCompareValue writes
			// the new date.
			if (_populatingControls == false)
			{
				_selectedFilter.VariableType = _datePicker.VariableType;
				_variableTypeSet = true;
				_multipleVariableTypeSelected = false;
				_selectedFilter.CompareType = FilterCompareTypeEnum.Value;
				_selectedFilter.CalculatedDate = true;
				cbCompareType.SelectedIndex = cbCompareType.Items.IndexOf(FilterCompareTypeEnum.Value);
				LayoutControls();
				_compareTypeSet = true;
				_multipleCompareTypeSelected = false;
				_selectedFilter.CalculatedDate = true;
				_calculatedDateSet = true;
				_multipleCalculatedDateSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
				CalculateCompareValue();
			}
		}

		private void _datePicker_PlusMinusDayChanged(object sender, EventArgs e)
		{
			// Every plus-minus handler follows one pattern: store only real changes, switch to
			// calculated mode, notify listeners, then recompute the date. The week, month, quarter
			// and year handlers below differ only in which field they touch.
			if (_populatingControls == false && _selectedFilter.PlusMinusDay != _datePicker.PlusMinusDay)
			{
				_selectedFilter.PlusMinusDay = _datePicker.PlusMinusDay;
				_plusMinusDaySet = true;
				_multiplePlusMinusDaySelected = false;
				_selectedFilter.CalculatedDate = true;
				_calculatedDateSet = true;
				_multipleCalculatedDateSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
				CalculateCompareValue();
			}
		}

		private void _datePicker_PlusMinusWeekChanged(object sender, EventArgs e)
		{
			if (_populatingControls == false && _selectedFilter.PlusMinusWeek != _datePicker.PlusMinusWeek)
			{
				_selectedFilter.PlusMinusWeek = _datePicker.PlusMinusWeek;
				_plusMinusWeekSet = true;
				_multiplePlusMinusWeekSelected = false;
				_selectedFilter.CalculatedDate = true;
				_calculatedDateSet = true;
				_multipleCalculatedDateSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
				CalculateCompareValue();
			}
		}

		private void _datePicker_PlusMinusMonthChanged(object sender, EventArgs e)
		{
			if (_populatingControls == false && _selectedFilter.PlusMinusMonth != _datePicker.PlusMinusMonth)
			{
				_selectedFilter.PlusMinusMonth = _datePicker.PlusMinusMonth;
				_plusMinusMonthSet = true;
				_multiplePlusMinusMonthSelected = false;
				_selectedFilter.CalculatedDate = true;
				_calculatedDateSet = true;
				_multipleCalculatedDateSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
				CalculateCompareValue();
			}
		}

		private void _datePicker_PlusMinusQuarterChanged(object sender, EventArgs e)
		{
			if (_populatingControls == false && _selectedFilter.PlusMinusQuarter != _datePicker.PlusMinusQuarter)
			{
				_selectedFilter.PlusMinusQuarter = _datePicker.PlusMinusQuarter;
				_plusMinusQuarterSet = true;
				_multiplePlusMinusQuarterSelected = false;
				_selectedFilter.CalculatedDate = true;
				_calculatedDateSet = true;
				_multipleCalculatedDateSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
				CalculateCompareValue();
			}
		}

		private void _datePicker_PlusMinusYearChanged(object sender, EventArgs e)
		{
			if (_populatingControls == false && _selectedFilter.PlusMinusYear != _datePicker.PlusMinusYear)
			{
				_selectedFilter.PlusMinusYear = _datePicker.PlusMinusYear;
				_plusMinusYearSet = true;
				_multiplePlusMinusYearSelected = false;
				_selectedFilter.CalculatedDate = true;
				_calculatedDateSet = true;
				_multipleCalculatedDateSelected = false;
				if (this.SelectedFilterChanged != null)
				{
					SelectedFilterChanged(this, null);
				}
				CalculateCompareValue();
			}
		}

		private void CalculateCompareValue()
		{
			// Recomputes only when no date part is blank for mixed filters, because blank parts
			// show zero rather than real values. Writing tbStringValue.Text re-enters
			// tbCompareValueChanged with matching text, so no extra event follows.
			if (_multipleVariableTypeSelected == false &&
				_multiplePlusMinusDaySelected == false &&
				_multiplePlusMinusWeekSelected == false &&
				_multiplePlusMinusMonthSelected == false &&
				_multiplePlusMinusQuarterSelected == false &&
				_multiplePlusMinusYearSelected == false)
			{
				_selectedFilter.CompareValue = _selectedFilter.CalculateVariableDate();
				tbStringValue.Text = _selectedFilter.CompareValue.ToString();
				if (_selectedFilter.Column.UseListOfValues)
				{
					cbIndexedValues.Text = _selectedFilter.CompareValue.ToString();
				}
			}
		}
		#endregion

		private void ValueValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Setting Cancel keeps focus in the control while its text does not convert to the
			// column type. With no filter loaded, nothing is checked.
			e.Cancel = _selectedFilter != null && !tbCompareValueChanged(sender);
		}

		private Boolean tbCompareValueChanged(object sender)
		{
			// The Convert calls only test parsing; their results are discarded and any exception
			// means the text is invalid. Example: on an Integer column, "12a" throws
			// FormatException, so false is returned. Column types not listed in the switch pass
			// unchecked.
			try
			{
				switch (_selectedFilter.Column.ColumnType)
				{
					case ValueTypeEnum.Text:
						Convert.ToString(((Control)sender).Text);
						break;
					case ValueTypeEnum.Date:
						Convert.ToDateTime(((Control)sender).Text);
						break;
					case ValueTypeEnum.Integer:
						Convert.ToInt64(((Control)sender).Text);
						break;
					case ValueTypeEnum.Decimal:
						Convert.ToDouble(((Control)sender).Text);
						break;
					case ValueTypeEnum.Boolean:
						Convert.ToBoolean(((Control)sender).Text);
						break;
				}
				// Only the masked text box commits here, and it stores the text as a string rather
				// than the converted value. The list box is only checked, and commits in
				// cbIndexedValues_Validated.
				if (sender.GetType() == typeof(MaskedTextBox) && _populatingControls == false && _selectedFilter.CompareValue.ToString() != tbStringValue.Text)
				{
					_selectedFilter.CompareValue = tbStringValue.Text;
					_compareValueSet = true;
					_multipleCompareValueSelected = false;
					if (_selectedFilter.Column.ColumnType == ValueTypeEnum.Date)
					{
						_selectedFilter.CalculatedDate = false;
						_calculatedDateSet = true;
						_multipleCalculatedDateSelected = false;
					}
					if (this.SelectedFilterChanged != null)
					{
						SelectedFilterChanged(this, null);
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void bColumn2_Click(object sender, EventArgs e)
		{
			// Opens the second-column menu just below the button's bottom-left corner.
			cmColumn2.Show(bColumn2, new Point(0, bColumn2.Height));
		}

		private void tbStringValue_TextChanged(object sender, EventArgs e)
		{
			// Runs on every keystroke, so valid text reaches the filter at once. The return value
			// is ignored here, and only Validating acts on a failure.
			tbCompareValueChanged(sender);
		}

		private void cbIndexedValues_DropDown(object sender, EventArgs e)
		{
			try
			{
				if (_indexedValuesPopulated == false)
				{
					// The flag is set before loading so the query runs once per loaded filter. A
					// failure clears it again so the next drop-down retries.
					_indexedValuesPopulated = true;
					PopulateIndexedValues();
				}
			}
			catch (Exception)
			{
				_indexedValuesPopulated = false;
			}
		}
		#endregion
	}
}
