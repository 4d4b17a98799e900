/*
 * Presents a stack of collapsible property sections for the blocks selected in a
 * KnowledgeControlPanel and writes edits made in those sections back to those blocks. Assigning
 * ParentPanel calls SetParentPanel, which places one picker inside each section and subscribes to
 * the panel's selection-changed event and to the pickers' change and update-request events. On a
 * selection change while visible, the control classifies the selected blocks by exact type,
 * decides which sections apply, shows or hides them, and loads the pickers with the selection's
 * current values, flagging attributes on which several selected blocks disagree. Picker events
 * flow the other way: filter and join edits are copied onto every selected block of that type,
 * while aggregate summary, aggregate detail and parallel set events act on the first selected
 * block, which is the only one whenever those sections are shown. ParentPanel must be assigned
 * before any member that reads the selection runs.
 */
namespace Cymeto.KnowledgeBlocks
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Encapsulates functionality to support a generalized properties control.
    /// </summary>
    public class KnowledgeBlockPropertiesControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Designer container that Dispose releases in the managed pass; InitializeComponent never
        /// assigns it, so it can be null, which Dispose checks before use.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Six collapsible sections docked to the top in the order Appearance, Filter, Join,
        /// Aggregate summary, Aggregate detail, Parallel set. Each section's designer height is its
        /// PanelHeight plus 16 (280 + 16 = 296 for Appearance, 134 + 16 = 150 for Join). The
        /// designer Y positions 0, 296, 466, 616, 916 and 1216 are running totals of those heights,
        /// ending at the 1516 given as this control's height. InitializeComponent adds them to
        /// Controls in reverse, so that with Dock Top the Appearance section ends up uppermost.
        /// </summary>
        private ExpandCollapseContainer _2_Appearance;
        /// <summary>
        /// Holds the filter picker; shown only when the selection contains filter blocks and none
        /// of the join, aggregate summary, aggregate detail or parallel set types.
        /// </summary>
        private ExpandCollapseContainer _3_Filter;
        /// <summary>
        /// Holds the join picker; shown only when join blocks are the only one of the five tracked
        /// types in the selection.
        /// </summary>
        private ExpandCollapseContainer _4_Join;
        /// <summary>
        /// Holds the aggregate picker; like the aggregate detail and parallel set sections, it is
        /// shown only when exactly one block is selected and that block is of the matching type.
        /// </summary>
        private ExpandCollapseContainer _5_AggregateSummary;
        private ExpandCollapseContainer _6_AggregateGrid;
        private ExpandCollapseContainer _7_ParallelSet;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only in the managed pass, when disposing is true;
            // the base call still runs in both cases so the UserControl can release its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _7_ParallelSet = new ExpandCollapseContainer();
            _6_AggregateGrid = new ExpandCollapseContainer();
            _5_AggregateSummary = new ExpandCollapseContainer();
            _4_Join = new ExpandCollapseContainer();
            _3_Filter = new ExpandCollapseContainer();
            _2_Appearance = new ExpandCollapseContainer();
            SuspendLayout();
            // 
            // _7_ParallelSet
            // 
            _7_ParallelSet.AllowExpandCollapse = true;
            _7_ParallelSet.BackColor = SystemColors.Control;
            _7_ParallelSet.Dock = DockStyle.Top;
            _7_ParallelSet.LabelText = "Parallel set";
            _7_ParallelSet.Location = new System.Drawing.Point(0, 1216);
            _7_ParallelSet.Margin = new Padding(0);
            _7_ParallelSet.Name = "_7_ParallelSet";
            _7_ParallelSet.PanelHeight = 284;
            _7_ParallelSet.Size = new System.Drawing.Size(321, 300);
            _7_ParallelSet.TabIndex = 5;
            // 
            // _6_AggregateGrid
            // 
            _6_AggregateGrid.AllowExpandCollapse = true;
            _6_AggregateGrid.BackColor = SystemColors.Control;
            _6_AggregateGrid.Dock = DockStyle.Top;
            _6_AggregateGrid.LabelText = "Aggregate detail";
            _6_AggregateGrid.Location = new System.Drawing.Point(0, 916);
            _6_AggregateGrid.Margin = new Padding(0);
            _6_AggregateGrid.Name = "_6_AggregateGrid";
            _6_AggregateGrid.PanelHeight = 284;
            _6_AggregateGrid.Size = new System.Drawing.Size(321, 300);
            _6_AggregateGrid.TabIndex = 4;
            // 
            // _5_AggregateSummary
            // 
            _5_AggregateSummary.AllowExpandCollapse = true;
            _5_AggregateSummary.BackColor = SystemColors.Control;
            _5_AggregateSummary.Dock = DockStyle.Top;
            _5_AggregateSummary.LabelText = "Aggregate summary";
            _5_AggregateSummary.Location = new System.Drawing.Point(0, 616);
            _5_AggregateSummary.Margin = new Padding(0);
            _5_AggregateSummary.Name = "_5_AggregateSummary";
            _5_AggregateSummary.PanelHeight = 284;
            _5_AggregateSummary.Size = new System.Drawing.Size(321, 300);
            _5_AggregateSummary.TabIndex = 3;
            // 
            // _4_Join
            // 
            _4_Join.AllowExpandCollapse = true;
            _4_Join.BackColor = SystemColors.Control;
            _4_Join.Dock = DockStyle.Top;
            _4_Join.LabelText = "Join";
            _4_Join.Location = new System.Drawing.Point(0, 466);
            _4_Join.Margin = new Padding(0);
            _4_Join.Name = "_4_Join";
            _4_Join.PanelHeight = 134;
            _4_Join.Size = new System.Drawing.Size(321, 150);
            _4_Join.TabIndex = 2;
            // 
            // _3_Filter
            // 
            _3_Filter.AllowExpandCollapse = true;
            _3_Filter.BackColor = SystemColors.Control;
            _3_Filter.Dock = DockStyle.Top;
            _3_Filter.LabelText = "Filter";
            _3_Filter.Location = new System.Drawing.Point(0, 296);
            _3_Filter.Margin = new Padding(0);
            _3_Filter.Name = "_3_Filter";
            _3_Filter.PanelHeight = 154;
            _3_Filter.Size = new System.Drawing.Size(321, 170);
            _3_Filter.TabIndex = 1;
            // 
            // _2_Appearance
            // 
            _2_Appearance.AllowExpandCollapse = true;
            _2_Appearance.AutoSize = true;
            _2_Appearance.BackColor = SystemColors.Control;
            _2_Appearance.Dock = DockStyle.Top;
            _2_Appearance.LabelText = "Appearance";
            _2_Appearance.Location = new System.Drawing.Point(0, 0);
            _2_Appearance.Margin = new Padding(0);
            _2_Appearance.Name = "_2_Appearance";
            _2_Appearance.PanelHeight = 280;
            _2_Appearance.Size = new System.Drawing.Size(321, 296);
            _2_Appearance.TabIndex = 0;
            // 
            // KnowledgeBlockPropertiesControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            Controls.Add(_7_ParallelSet);
            Controls.Add(_6_AggregateGrid);
            Controls.Add(_5_AggregateSummary);
            Controls.Add(_4_Join);
            Controls.Add(_3_Filter);
            Controls.Add(_2_Appearance);
            Name = "KnowledgeBlockPropertiesControl";
            Size = new System.Drawing.Size(321, 1516);
            SizeChanged += new System.EventHandler(KnowledgeBlockPropertiesControl_SizeChanged);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        /// <summary>
        /// Panel whose selection drives this control; null until ParentPanel is assigned, and every
        /// member that reads the selection dereferences it without a null check.
        /// </summary>
        private KnowledgeControlPanel _parentPanel;
        public KnowledgeControlPanel ParentPanel
        {
            get { return _parentPanel; }
            // The field is stored before SetParentPanel runs because SetParentPanel reads
            // _parentPanel. Assigning null only clears the field: handlers attached for an earlier
            // panel stay attached, and assigning the same panel again attaches them a second time.
            set
            {
                _parentPanel = value;
                if (value != null)
                {
                    SetParentPanel();
                }
            }
        }

        /// <summary>
        /// Each section has a picker created along with this control and an enabled flag that
        /// SetEnabled computes and LayoutControls reads to show or hide the section. All six flags
        /// start false, so the constructor's LayoutControls call hides every section until the
        /// first visible selection change.
        /// </summary>
        private KnowledgeBlockAppearancePicker _2_AppearancePicker = new KnowledgeBlockAppearancePicker();
        private bool _2_AppearanceEnabled = false;

        private FilterPicker _3_FilterPicker = new FilterPicker();
        private bool _3_FilterEnabled = false;

        private JoinPicker _4_JoinPicker = new JoinPicker();
        private bool _4_JoinEnabled = false;

        private AggregatePicker _5_AggregatePicker = new AggregatePicker();
        private bool _5_AggregateEnabled = false;

        private AggregateGridPicker _6_AggregateGridPicker = new AggregateGridPicker();
        private bool _6_AggregateGridEnabled = false;

        private ParallelSetPicker _7_ParallelSetPicker = new ParallelSetPicker();
        private bool _7_ParallelSetEnabled = false;

        /// <summary>
        /// True when at least one block of any type is selected; this alone enables the Appearance
        /// section. It throws NullReferenceException if ParentPanel has not been set.
        /// </summary>
        private bool SelectedAnyKnowledgeBlocks
        {
            get
            {
                if (_parentPanel.SelectedCymetoControls.Count > 0) { return true; }
                else { return false; }
            }
        }

        // Selection criteria
        private bool _filterInSelection = false;
        /// <summary>
        /// These five flags are rebuilt by GetSelectedBlockTypes on each visible selection change
        /// and feed the Selected...Only properties; a selected block of any other type sets none of
        /// them.
        /// </summary>
        private bool _joinInSelection = false;
        private bool _aggregateSummaryInSelection = false;
        private bool _aggregateGridInSelection = false;
        private bool _parallelSetInSelection = false;

        /// <summary>
        /// True when no filter block is selected and at least one of the other four types is. For
        /// example, a join plus an aggregate summary gives true, while adding one filter block
        /// makes it false.
        /// </summary>
        private bool SelectedJoinAndAggregateOnly
        {
            get
            {
                if (!_filterInSelection
                    && (_joinInSelection || _aggregateSummaryInSelection || _aggregateGridInSelection || _parallelSetInSelection))
                { return true; }
                else { return false; }
            }
        }

        /// <summary>
        /// Each ...Only property is true when its own flag is the only one of the five that is set.
        /// Blocks of types outside the five do not count, so a filter block selected together with
        /// such a block still yields SelectedFilterOnly.
        /// </summary>
        private bool SelectedFilterOnly
        {
            get
            {
                if (_filterInSelection
                    && !_joinInSelection
                    && !_aggregateSummaryInSelection
                    && !_aggregateGridInSelection
                    && !_parallelSetInSelection) { return true; }
                else { return false; }
            }
        }

        private bool SelectedJoinOnly
        {
            get
            {
                if (_joinInSelection
                    && !_filterInSelection
                    && !_aggregateSummaryInSelection
                    && !_aggregateGridInSelection
                    && !_parallelSetInSelection){ return true; }
                else { return false; }
            }
        }

        /// <summary>
        /// For the three aggregate-like types this check is combined with a selection count of
        /// exactly one in SetEnabled and PopulateControls, so selecting two aggregate summary
        /// blocks enables only Appearance.
        /// </summary>
        private bool SelectedAggregateSummaryOnly
        {
            get
            {
                if (!_joinInSelection
                    && !_filterInSelection
                    && _aggregateSummaryInSelection
                    && !_aggregateGridInSelection
                    && !_parallelSetInSelection) { return true; }
                else { return false; }
            }
        }

        private bool SelectedAggregateGridOnly
        {
            get
            {
                if (!_joinInSelection
                    && !_filterInSelection
                    && !_aggregateSummaryInSelection
                    && _aggregateGridInSelection
                    && !_parallelSetInSelection) { return true; }
                else { return false; }
            }
        }

        private bool SelectedParallelSetOnly
        {
            get
            {
                if (!_joinInSelection
                    && !_filterInSelection
                    && !_aggregateSummaryInSelection
                    && !_aggregateGridInSelection
                    && _parallelSetInSelection) { return true; }
                else { return false; }
            }
        }

        /// <summary>
        /// Whether we are setting values (avoids circular triggers).
        /// </summary>
        private bool _settingValues = false;

        /// <summary>
        /// Status of whether initialization of the form is complete.
        /// </summary>
        private bool _initComplete = false;


        /// <summary>
        /// Passes straight through to the panel's collection, so it also needs ParentPanel set;
        /// SetParentPanel hands this collection to the aggregate, grid and parallel set pickers.
        /// </summary>
        public CymetoControlCollection SelectedCymetoControls
        {
            get { return _parentPanel.SelectedCymetoControls; }
        }

        /// <summary>
        /// Constructor which initializes the component.
        /// </summary>
        public KnowledgeBlockPropertiesControl()
        {
            // Builds the six sections, then LayoutControls hides all of them because every enabled
            // flag is still false. The pickers are not placed into the sections until ParentPanel
            // is assigned.
            InitializeComponent();
            
            LayoutControls();
        }

        /// <summary>
        /// Sets the parent panel which contains the diagram.
        /// </summary>
        public void SetParentPanel()
        {
            // This subscription is what makes the control follow the panel's selection. Each
            // further call adds another subscription and adds the pickers again, so every refresh
            // and picker handler would then run once per call.
            _parentPanel.AfterSelectedCymetoControlsChanged +=
                new System.EventHandler(AfterSelectedCymetoControlsChanged);

            // Appearance
            _2_AppearancePicker.BlocksPanel = _parentPanel;
            _2_AppearancePicker.Margin = new Padding(0);
            _2_Appearance.Panel.Padding = new Padding(0);
            // Each picker is added to its section's inner panel with zero margin and padding, then
            // sized to the section's width and PanelHeight so it fills the expandable area.
            // SetControlsWidth later keeps the widths in step, but not the heights.
            _2_Appearance.Panel.Controls.Add(_2_AppearancePicker);

            _2_AppearancePicker.Width = _2_Appearance.Width;
            _2_AppearancePicker.Height = _2_Appearance.PanelHeight;
 
            // Filter
            _3_FilterPicker.Margin = new Padding(0);
            _3_Filter.Panel.Padding = new Padding(0);
            _3_Filter.Panel.Controls.Add(_3_FilterPicker);

            _3_FilterPicker.Width = _3_Filter.Width;
            _3_FilterPicker.Height = _3_Filter.PanelHeight;

            // Filter edits come back through SelectedFilterChanged and are copied to every
            // selected filter block by SetFilter.
            _3_FilterPicker.SelectedFilterChanged +=
                new System.EventHandler(_3_FilterPicker_SelectedFilterChanged);

            // Join
            _4_JoinPicker.Margin = new Padding(0);
            _4_Join.Panel.Padding = new Padding(0);
            _4_Join.Panel.Controls.Add(_4_JoinPicker);

            _4_JoinPicker.Width = _4_Join.Width;
            _4_JoinPicker.Height = _4_Join.PanelHeight;

            // Join edits come back through SelectedTextChanged and are applied by SetJoin.
            _4_JoinPicker.SelectedTextChanged +=
                new System.EventHandler(_4_JoinPicker_SelectedTextChanged);

            // Aggregate
            _5_AggregatePicker.Margin = new Padding(0);
            _5_AggregateSummary.Panel.Padding = new Padding(0);
            _5_AggregateSummary.Panel.Controls.Add(_5_AggregatePicker);

            _5_AggregatePicker.Width = _5_AggregateSummary.Width;
            _5_AggregatePicker.Height = _5_AggregateSummary.PanelHeight;

            // Unlike the filter and join pickers, which receive values only through
            // PopulateControls, the aggregate, grid and parallel set pickers are given the panel's
            // selection collection directly.
            _5_AggregatePicker.SelectedCymetoControls = SelectedCymetoControls;

            _5_AggregatePicker.SelectedAggregateChanged +=
                new System.EventHandler(_5_AggregatePicker_SelectedAggregateChanged);
            // QueryUpdateRequested has the selected aggregate summary block recompute its results,
            // whereas SelectedAggregateChanged only repaints that block's container.
            _5_AggregatePicker.QueryUpdateRequested +=
                new System.EventHandler(_5_AggregatePicker_QueryUpdateRequested);

            // Aggregate grid
            _6_AggregateGridPicker.Margin = new Padding(0);
            _6_AggregateGrid.Panel.Padding = new Padding(0);
            _6_AggregateGrid.Panel.Controls.Add(_6_AggregateGridPicker);

            _6_AggregateGridPicker.Width = _6_AggregateGrid.Width;
            _6_AggregateGridPicker.Height = _6_AggregateGrid.PanelHeight;

            _6_AggregateGridPicker.SelectedCymetoControls = SelectedCymetoControls;

            _6_AggregateGridPicker.SelectedGridChanged +=
                new System.EventHandler(_6_AggregateGridPicker_SelectedGridChanged);
            // Same pairing for the aggregate detail block: a grid change repaints its container,
            // and an update request recomputes its results.
            _6_AggregateGridPicker.QueryUpdateRequested +=
                new System.EventHandler(_6_AggregateGridPicker_QueryUpdateRequested);

            // Parallel set
            _7_ParallelSetPicker.Margin = new Padding(0);
            _7_ParallelSet.Panel.Padding = new Padding(0);
            _7_ParallelSet.Panel.Controls.Add(_7_ParallelSetPicker);

            _7_ParallelSetPicker.Width = _7_ParallelSet.Width;
            _7_ParallelSetPicker.Height = _7_ParallelSet.PanelHeight;

            _7_ParallelSetPicker.SelectedCymetoControls = SelectedCymetoControls;

            _7_ParallelSetPicker.SelectedParallelSetChanged +=
                new System.EventHandler(_7_ParallelSetPicker_SelectedParallelSetChanged);
            // A parallel set change goes to SetParallelSet, while an update request makes the
            // selected parallel set block recompute its results.
            _7_ParallelSetPicker.QueryUpdateRequested +=
                new System.EventHandler(_7_ParallelSetPicker_QueryUpdateRequested);
        }

        /// <summary>
        /// Handles a change in the panel's set of selected controls.
        /// </summary>
        private void AfterSelectedCymetoControlsChanged(object sender, EventArgs e)
        {
            // Cleared first so that it is true only after a complete refresh has finished while
            // this control was visible. When the control is hidden, nothing is recomputed: section
            // flags, visibility and picker values keep whatever the last visible refresh left.
            _initComplete = false;
            if (Visible)
            {
                // Order matters here. Classification feeds SetEnabled, whose flags LayoutControls
                // uses to show sections, and PopulateControls then loads only the sections that
                // apply. SetEnabled also calls LayoutControls itself, so layout runs twice per
                // refresh.
                GetSelectedBlockTypes();
                SetEnabled();
                LayoutControls();
                PopulateControls();
                _initComplete = true;
            }
        }

        /// <summary>
        /// Determines which block types are in the current selection.
        /// </summary>
        private void GetSelectedBlockTypes()
        {
            // Reset first so that a type which has left the selection no longer counts; an empty
            // selection leaves all five flags false. Matching uses exact runtime types through
            // GetType(), so for example a subclass of FilterControl sets no flag.
            _filterInSelection = false;
            _joinInSelection = false;
            _aggregateSummaryInSelection = false;
            _aggregateGridInSelection = false;
            _parallelSetInSelection = false;

            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(FilterControl))
                {
                    _filterInSelection = true;
                }
                else if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(JoinControl))
                {
                    _joinInSelection = true;
                }
                else if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(AggregateSummaryControl))
                {
                    _aggregateSummaryInSelection = true;
                }
                else if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(AggregateDetailControl))
                {
                    _aggregateGridInSelection = true;
                }
                else if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(ParallelSetControl))
                {
                    _parallelSetInSelection = true;
                }
            }
        }

        /// <summary>
        /// Shows or hides the various pickers.
        /// </summary>
        private void LayoutControls()
        {
            // Layout is suspended while the six Visible values change and then resumed with an
            // immediate layout pass. Invisible docked controls take no space, so the visible
            // sections close the gaps in one step.
            this.SuspendLayout();

            int top = 1;

            // Each section's visibility mirrors its enabled flag, and the visible ones stack
            // directly under one another in their docking order.
            if (_2_AppearanceEnabled)
            {
                _2_Appearance.Visible = true;
            }
            else
            {
                _2_Appearance.Visible = false;
            }

            if (_3_FilterEnabled)
            {
                _3_Filter.Visible = true;
            }
            else
            {
                _3_Filter.Visible = false;
            }

            if (_4_JoinEnabled)
            {
                _4_Join.Visible = true;
            }
            else
            {
                _4_Join.Visible = false;
            }

            if (_5_AggregateEnabled)
            {
                _5_AggregateSummary.Visible = true;
            }
            else
            {
                _5_AggregateSummary.Visible = false;
            }

            if (_6_AggregateGridEnabled)
            {
                _6_AggregateGrid.Visible = true;
            }
            else
            {
                _6_AggregateGrid.Visible = false;
            }

            if (_7_ParallelSetEnabled)
            {
                _7_ParallelSet.Visible = true;
            }
            else
            {
                _7_ParallelSet.Visible = false;
            }

            // top stays at 1, so this always assigns a Height of 2 before layout resumes with
            // AutoSize, which InitializeComponent turns on.
            Height = top + 1;

            // Widths are copied again after the visibility changes so that each picker matches its
            // section.
            SetControlsWidth();
        
            this.ResumeLayout(true);

            // Refresh repaints this control and its children at once rather than waiting for the
            // next paint message.
            this.Refresh();
        }

        /// <summary>
        /// Ensures all controls are filling the space horizontally.
        /// </summary>
        private void SetControlsWidth()
        {
            // Only widths are copied; heights stay as set in SetParentPanel. This runs on every
            // size change of this control and after each layout.
            _2_AppearancePicker.Width = _2_Appearance.Width;
            _3_FilterPicker.Width = _3_Filter.Width;
            _4_JoinPicker.Width = _4_Join.Width;
            _5_AggregatePicker.Width = _5_AggregateSummary.Width;
            _6_AggregateGridPicker.Width = _6_AggregateGrid.Width;
            _7_ParallelSetPicker.Width = _7_ParallelSet.Width;
        }

        /// <summary>
        /// Sets which pickers are enabled.
        /// </summary>
        private void SetEnabled()
        {
            // _settingValues is true only while this method runs, and during that time SetFilter
            // and SetJoin skip writing to the blocks. It is false again before PopulateControls
            // runs.
            _settingValues = true;

            // Appearance applies to any non-empty selection. Filter and join need a selection
            // containing only that type among the five, in any count. Aggregate summary, aggregate
            // detail and parallel set need exactly one selected block of that type. For example,
            // two join blocks enable Appearance and Join, while a join plus a filter block enables
            // Appearance only.
            if (SelectedAnyKnowledgeBlocks) { _2_AppearanceEnabled = true; }
            else { _2_AppearanceEnabled = false; }

            if (SelectedFilterOnly) { _3_FilterEnabled = true; }
            else { _3_FilterEnabled = false; }

            if (SelectedJoinOnly) { _4_JoinEnabled = true; }
            else { _4_JoinEnabled = false; }

            if (SelectedAggregateSummaryOnly
                && _parentPanel.SelectedCymetoControls.Count == 1)
            { _5_AggregateEnabled = true; }
            else { _5_AggregateEnabled = false; }

            if (SelectedAggregateGridOnly
                && _parentPanel.SelectedCymetoControls.Count == 1)
            { _6_AggregateGridEnabled = true; }
            else { _6_AggregateGridEnabled = false; }

            if (SelectedParallelSetOnly
                && _parentPanel.SelectedCymetoControls.Count == 1)
            { _7_ParallelSetEnabled = true; }
            else { _7_ParallelSetEnabled = false; }

            // Applies the new flags to section visibility straight away.
            LayoutControls();

            _settingValues = false;
        }

        /// <summary>
        /// Initializes the properties controls.
        /// </summary>
        private void PopulateControls()
        {
            // Each section is loaded under the same condition SetEnabled used to show it, so
            // pickers in hidden sections are left untouched. The appearance picker is asked to
            // GetValues, having received the panel in SetParentPanel.
            if (SelectedAnyKnowledgeBlocks)
            {
                _2_AppearancePicker.GetValues();
            }

            if (SelectedFilterOnly)
            {
                // The filter picker shows the first selected block's filter, plus the Multiple...
                // flags that mark which attributes disagree across the selection. Those flags are
                // assigned between setting SuspendFilterChangedEvent to true and back to false,
                // while SelectedFilter itself is assigned before the suspension.
                FilterSetting filter = GetFilter();
                _3_FilterPicker.SelectedFilter = filter.selectedFilter;
                _3_FilterPicker.SuspendFilterChangedEvent = true;
                _3_FilterPicker.MultipleCompareTypeSelected = filter.multipleCompareTypeSelected;
                _3_FilterPicker.MultipleCalculatedDateSelected = filter.multipleCalculatedDateSelected;
                _3_FilterPicker.MultipleColumnSelected = filter.multipleColumnSelected;
                _3_FilterPicker.MultipleDataTypeSelected = filter.multipleDataTypeSelected;
                _3_FilterPicker.MultipleOperationSelected = filter.multipleOperationSelected;
                _3_FilterPicker.MultipleTextSelected = filter.multipleTextSelected;
                _3_FilterPicker.MultipleCompareValueSelected = filter.multipleCompareValueSelected;
                _3_FilterPicker.MultipleColumn2Selected = filter.multipleColumn2Selected;
                _3_FilterPicker.MultipleVariableTypeSelected = filter.multipleVariableTypeSelected;
                _3_FilterPicker.MultiplePlusMinusDaySelected = filter.multiplePlusMinusDaySelected;
                _3_FilterPicker.MultiplePlusMinusWeekSelected = filter.multiplePlusMinusWeekSelected;
                _3_FilterPicker.MultiplePlusMinusMonthSelected = filter.multiplePlusMinusMonthSelected;
                _3_FilterPicker.MultiplePlusMinusQuarterSelected = filter.multiplePlusMinusQuarterSelected;
                _3_FilterPicker.MultiplePlusMinusYearSelected = filter.multiplePlusMinusYearSelected;
                _3_FilterPicker.SuspendFilterChangedEvent = false;
            }

            if (SelectedJoinOnly)
            {
                // The join picker shows the first block's text, together with whether any other
                // selected join block has different text.
                JoinSetting join = GetJoin();
                _4_JoinPicker.SelectedText = join.selectedText;
                _4_JoinPicker.MultipleTextSelected = join.multipleTextSelected;
            }

            if (SelectedAggregateSummaryOnly
                && _parentPanel.SelectedCymetoControls.Count == 1)
            {
                // Exactly one block is selected here, so index 0 is that block; its aggregate and
                // the panel's Library are handed to the picker.
                _5_AggregatePicker.SelectedAggregate = GetAggregate();
                _5_AggregatePicker.Library = _parentPanel.Library;
            }

            if (SelectedAggregateGridOnly
                && _parentPanel.SelectedCymetoControls.Count == 1)
            {
                // As above, for the single selected aggregate detail block and its grid.
                _6_AggregateGridPicker.SelectedGrid = GetAggregateGrid();
                _6_AggregateGridPicker.Library = _parentPanel.Library;
            }

            if (SelectedParallelSetOnly
                && _parentPanel.SelectedCymetoControls.Count == 1)
            {
                _7_ParallelSetPicker.SelectedParallelSet = GetParallelSet();
                _7_ParallelSetPicker.Library = _parentPanel.Library;
            }
        }

        /// <summary>
        /// Ensures all controls are filling the space horizontally.
        /// </summary>
        private void KnowledgeBlockPropertiesControl_SizeChanged(object sender, EventArgs e)
        {
            // Keeps picker widths in step with their sections whenever this control is resized.
            SetControlsWidth();
        }

        #region Filter
        /// <summary>
        /// Builds up filter attribute values from one or more filter controls.
        /// <returns>Filter based on one or more filter controls.</returns>
        /// </summary>
        private FilterSetting GetFilter()
        {
            // All fourteen flags start false and are set only on a mismatch, so a single selected
            // filter block yields a setting with no flags. Each later block is compared with the
            // first block rather than pairwise, so any block differing from the first sets the
            // flag. Every selected control is cast to FilterControl, which requires every selected
            // item to be one.
            FilterSetting setting = new FilterSetting();
            setting.multipleCompareTypeSelected = false;
            setting.multipleCalculatedDateSelected = false;
            setting.multipleColumnSelected = false;
            setting.multipleDataTypeSelected = false;
            setting.multipleOperationSelected = false;
            setting.multipleTextSelected = false;
            setting.multipleCompareValueSelected = false;
            setting.multipleColumn2Selected = false;
            setting.multipleVariableTypeSelected = false;
            setting.multiplePlusMinusDaySelected = false;
            setting.multiplePlusMinusWeekSelected = false;
            setting.multiplePlusMinusMonthSelected = false;
            setting.multiplePlusMinusQuarterSelected = false;
            setting.multiplePlusMinusYearSelected = false;

            setting.selectedFilter = ((FilterControl)_parentPanel.SelectedCymetoControls[0]).Filter;
            for (int i = 1; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                DBFilter selectedFilter = ((FilterControl)_parentPanel.SelectedCymetoControls[i]).Filter;
                if (setting.selectedFilter.CompareType != selectedFilter.CompareType)
                {
                    setting.multipleCompareTypeSelected = true;
                }
                // A different table or a different column both count as a different column choice.
                if (setting.selectedFilter.Table != selectedFilter.Table
                    || setting.selectedFilter.Column != selectedFilter.Column)
                {
                    setting.multipleColumnSelected = true;
                }
                // The data type is compared separately, so two different columns of the same
                // ColumnType set the column flag but not the data type flag.
                if (setting.selectedFilter.Column.ColumnType != selectedFilter.Column.ColumnType)
                {
                    setting.multipleDataTypeSelected = true;
                }
                if (setting.selectedFilter.OP != selectedFilter.OP)
                {
                    setting.multipleOperationSelected = true;
                }
                if (setting.selectedFilter.TextWithTags != selectedFilter.TextWithTags)
                {
                    setting.multipleTextSelected = true;
                }
            }

            // Compare values are checked only among filters that compare against a value;
            // column-comparing filters are skipped, and the first value-comparing filter supplies
            // the reference. For example, values 5, 5 and 7 set the flag, and a single
            // value-comparing filter never does. The placeholder object is replaced before any
            // comparison happens.
            bool first = false;
            object firstCompareValue = new object();
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                DBFilter selectedFilter = ((FilterControl)_parentPanel.SelectedCymetoControls[i]).Filter;
                // Evaluate if compare value should select multiple
                if (selectedFilter.CompareType == FilterCompareTypeEnum.Value)
                {
                    if (!first)
                    {
                        firstCompareValue = selectedFilter.CompareValue;
                        first = true;
                    }
                    else
                    {
                        // object.Equals treats two null values as equal and calls the value's own
                        // Equals otherwise, so boxed numbers with equal values match.
                        if (!object.Equals(firstCompareValue, selectedFilter.CompareValue))
                        {
                            setting.multipleCompareValueSelected = true;
                        }
                    }
                }
            }

            // The same first-as-reference pattern applies to Column2, but only among filters that
            // compare against another column.
            bool firstColumn = false;
            DBColumn firstColumn2 = new DBColumn();
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                DBFilter selectedFilter = ((FilterControl)_parentPanel.SelectedCymetoControls[i]).Filter;
                // Evaluate if compare column should select multiple
                if (selectedFilter.CompareType == FilterCompareTypeEnum.Column)
                {
                    if (!firstColumn)
                    {
                        firstColumn2 = selectedFilter.Column2;
                        firstColumn = true;
                    }
                    else
                    {
                        if (firstColumn2 != selectedFilter.Column2)
                        {
                            setting.multipleColumn2Selected = true;
                        }
                    }
                }
            }

            // Calculated-date settings are compared only among filters that compare a date column
            // against a value. Each of the seven date attributes gets its own flag, checked
            // against the first such filter.
            bool firstDateBlock = false;
            DBFilter firstDateFilter = new DBFilter();
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                DBFilter selectedFilter = ((FilterControl)_parentPanel.SelectedCymetoControls[i]).Filter;
                // Evaluate if a calculated date should select multiple
                if (selectedFilter.CompareType == FilterCompareTypeEnum.Value
                    && selectedFilter.Column.ColumnType == ValueTypeEnum.Date)
                {
                    if (!firstDateBlock)
                    {
                        firstDateFilter = selectedFilter;
                        firstDateBlock = true;
                    }
                    else // Lots of variations to evaluate
                    {
                        if (firstDateFilter.CalculatedDate != selectedFilter.CalculatedDate)
                        {
                            setting.multipleCalculatedDateSelected = true;
                        }
                        if (firstDateFilter.VariableType != selectedFilter.VariableType)
                        {
                            setting.multipleVariableTypeSelected = true;
                        }
                        if (firstDateFilter.PlusMinusDay != selectedFilter.PlusMinusDay)
                        {
                            setting.multiplePlusMinusDaySelected = true;
                        }
                        if (firstDateFilter.PlusMinusWeek != selectedFilter.PlusMinusWeek)
                        {
                            setting.multiplePlusMinusWeekSelected = true;
                        }
                        if (firstDateFilter.PlusMinusMonth != selectedFilter.PlusMinusMonth)
                        {
                            setting.multiplePlusMinusMonthSelected = true;
                        }
                        if (firstDateFilter.PlusMinusQuarter != selectedFilter.PlusMinusQuarter)
                        {
                            setting.multiplePlusMinusQuarterSelected = true;
                        }
                        if (firstDateFilter.PlusMinusYear != selectedFilter.PlusMinusYear)
                        {
                            setting.multiplePlusMinusYearSelected = true;
                        }
                    }
                }
            }

            return setting;
        }

        /// <summary>
        /// Applies the filter picker's new settings to the selected filter controls.
        /// </summary>
        private void SetFilter()
        {
            // Skipped while SetEnabled runs. Otherwise each selected FilterControl receives only
            // the attributes whose ...Set flag the picker reports, so attributes the user did not
            // touch keep their per-block values even when the selection disagreed on them. Blocks
            // of other types in the selection are skipped.
            if (!_settingValues)
            {
                for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
                {
                    if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(FilterControl))
                    {
                        DBFilter filter = new DBFilter();
                        FilterControl fc = (FilterControl)_parentPanel.SelectedCymetoControls[i];
                        // The block's current filter is edited and then assigned back through
                        // fc.Filter below; the DBFilter created on the previous line is replaced
                        // before it is ever used.
                        filter = fc.Filter;

                        if (_3_FilterPicker.CompareTypeSet)
                        {
                            filter.CompareType = _3_FilterPicker.SelectedFilter.CompareType;
                        }

                        if (_3_FilterPicker.CalculatedDateSet)
                        {
                            filter.CalculatedDate = _3_FilterPicker.SelectedFilter.CalculatedDate;
                        }

                        if (_3_FilterPicker.OperationSet)
                        {
                            filter.OP = _3_FilterPicker.SelectedFilter.OP;
                        }

                        if (_3_FilterPicker.CompareValueSet)
                        {
                            filter.CompareValue = _3_FilterPicker.SelectedFilter.CompareValue;
                        }

                        if (_3_FilterPicker.TextSet)
                        {
                            filter.TextWithTags = _3_FilterPicker.SelectedFilter.TextWithTags;
                        }

                        if (_3_FilterPicker.Column2Set)
                        {
                            filter.Column2 = _3_FilterPicker.SelectedFilter.Column2;
                        }

                        if (_3_FilterPicker.VariableTypeSet)
                        {
                            filter.VariableType = _3_FilterPicker.SelectedFilter.VariableType;
                        }

                        if (_3_FilterPicker.PlusMinusDaySet)
                        {
                            filter.PlusMinusDay = _3_FilterPicker.SelectedFilter.PlusMinusDay;
                        }

                        if (_3_FilterPicker.PlusMinusWeekSet)
                        {
                            filter.PlusMinusWeek = _3_FilterPicker.SelectedFilter.PlusMinusWeek;
                        }

                        if (_3_FilterPicker.PlusMinusMonthSet)
                        {
                            filter.PlusMinusMonth = _3_FilterPicker.SelectedFilter.PlusMinusMonth;
                        }

                        if (_3_FilterPicker.PlusMinusQuarterSet)
                        {
                            filter.PlusMinusQuarter = _3_FilterPicker.SelectedFilter.PlusMinusQuarter;
                        }

                        if (_3_FilterPicker.PlusMinusYearSet)
                        {
                            filter.PlusMinusYear = _3_FilterPicker.SelectedFilter.PlusMinusYear;
                        }

                        // Set the calculated date value based on the current date
                        if (filter.CompareType == FilterCompareTypeEnum.Value && filter.CalculatedDate)
                        {
                            filter.CompareValue = filter.CalculateVariableDate();
                        }

                        fc.Filter = filter;
                    }
                }
                // All ...Set flags are cleared after every block has been updated, so the next
                // change event applies only what changed since then. They are cleared even when no
                // filter block was selected.
                _3_FilterPicker.CompareTypeSet = false;
                _3_FilterPicker.CalculatedDateSet = false;
                _3_FilterPicker.OperationSet = false;
                _3_FilterPicker.CompareValueSet = false;
                _3_FilterPicker.TextSet = false;
                _3_FilterPicker.Column2Set = false;
                _3_FilterPicker.VariableTypeSet = false;
                _3_FilterPicker.PlusMinusDaySet = false;
                _3_FilterPicker.PlusMinusWeekSet = false;
                _3_FilterPicker.PlusMinusMonthSet = false;
                _3_FilterPicker.PlusMinusQuarterSet = false;
                _3_FilterPicker.PlusMinusYearSet = false;
            }
        }

        /// <summary>
        /// Handles a change in the selected filter.
        /// </summary>
        private void _3_FilterPicker_SelectedFilterChanged(object sender, EventArgs e)
        {
            SetFilter();
        }
        #endregion Filter

        #region Join
        /// <summary>
        /// Builds up join attribute values from one or more join controls.
        /// <returns>Join based on one or more join controls.</returns>
        /// </summary>
        private JoinSetting GetJoin()
        {
            // The struct is declared without new, so both fields must be assigned before it is
            // returned. The flag starts false, and each later join block's Text is compared with
            // the first block's text.
            JoinSetting j;
            j.multipleTextSelected = false;

            j.selectedText = ((JoinControl)_parentPanel.SelectedCymetoControls[0]).Text;
            for (int i = 1; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                string selectedText = ((JoinControl)_parentPanel.SelectedCymetoControls[i]).Text;
                if (j.selectedText != selectedText)
                {
                    j.multipleTextSelected = true;
                }
            }

            return j;
        }

        /// <summary>
        /// Applies the join picker's new text to the selected join controls.
        /// </summary>
        private void SetJoin()
        {
            // Skipped while SetEnabled runs. Otherwise every selected JoinControl receives the
            // picker's text, but only when the picker reports TextSet.
            if (!_settingValues)
            {
                for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
                {
                    if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(JoinControl))
                    {
                        JoinControl sc = (JoinControl)_parentPanel.SelectedCymetoControls[i];

                        if (_4_JoinPicker.TextSet)
                        {
                            sc.Text = _4_JoinPicker.SelectedText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a change in the selected join.
        /// </summary>
        private void _4_JoinPicker_SelectedTextChanged(object sender, EventArgs e)
        {
            SetJoin();
        }
        #endregion Join

        #region Aggregate
        /// <summary>
        /// Returns the aggregate.
        /// </summary>
        /// <returns>DBAggregateSummary</returns>
        private DBAggregateSummary GetAggregate()
        {
            // Index 0 is the selected block, since the aggregate section is enabled only for a
            // selection of exactly one aggregate summary block.
            return ((AggregateSummaryControl)_parentPanel.SelectedCymetoControls[0]).Aggregate;
        }

        /// <summary>
        /// Redraws the selected aggregate summary control's container.
        /// </summary>
        private void SetAggregate()
        {
            ((AggregateSummaryControl)_parentPanel.SelectedCymetoControls[0]).Parent.Invalidate();
        }

        /// <summary>
        /// Updates the aggregate results.
        /// </summary>
        private void UpdateAggregateResults()
        {
            ((AggregateSummaryControl)_parentPanel.SelectedCymetoControls[0]).UpdateResults();
        }

        /// <summary>
        /// Handles an event request for an aggregate summary result update and executes it.
        /// </summary>
        private void _5_AggregatePicker_QueryUpdateRequested(object sender, EventArgs e)
        {
            // Asks the first selected aggregate summary block to UpdateResults.
            UpdateAggregateResults();
        }

        /// <summary>
        /// Handles a change in the selected aggregate.
        /// </summary>
        private void _5_AggregatePicker_SelectedAggregateChanged(object sender, EventArgs e)
        {
            // SetAggregate invalidates the parent of the first selected aggregate summary block so
            // its container repaints with the edited aggregate.
            SetAggregate();
        }
        #endregion

        #region Aggregate Grid
        /// <summary>
        /// Returns the aggregate grid.
        /// </summary>
        /// <returns>Grid</returns>
        private Grid GetAggregateGrid()
        {
            // Index 0 is the single selected aggregate detail block whenever its section is shown.
            return ((AggregateDetailControl)_parentPanel.SelectedCymetoControls[0]).Grid;
        }

        /// <summary>
        /// Handles an expand or collapse event for the aggregate grid section.
        /// </summary>
        private void _6_AggregateGrid_ExpandCollapseChanged(object sender, EventArgs e)
        {
            // Runs the full layout again when this section expands or collapses.
            LayoutControls();
        }

        /// <summary>
        /// Handles a resize event for the aggregate grid section.
        /// </summary>
        private void _6_AggregateGrid_Resize(object sender, EventArgs e)
        {
            // Fits the picker to the section's width and expandable height after a resize.
            _6_AggregateGridPicker.Width = _6_AggregateGrid.Width;
            _6_AggregateGridPicker.Height = _6_AggregateGrid.PanelHeight;
        }

        /// <summary>
        /// Redraws the selected aggregate detail control's container.
        /// </summary>
        private void SetAggregateGrid()
        {
            ((AggregateDetailControl)_parentPanel.SelectedCymetoControls[0]).Parent.Invalidate();
        }

        /// <summary>
        /// Handles a change in the selected grid.
        /// </summary>
        private void _6_AggregateGridPicker_SelectedGridChanged(object sender, EventArgs e)
        {
            // Repaints the container of the first selected aggregate detail block.
            SetAggregateGrid();
        }

        /// <summary>
        /// Handles an event request for an aggregate detail result update and executes it.
        /// </summary>
        private void _6_AggregateGridPicker_QueryUpdateRequested(object sender, EventArgs e)
        {
            ((AggregateDetailControl)_parentPanel.SelectedCymetoControls[0]).UpdateResults();
        }
        #endregion

        #region Parallel Set
        /// <summary>
        /// Returns the parallel set.
        /// </summary>
        /// <returns>ParallelSet</returns>
        private ParallelSet GetParallelSet()
        {
            // Index 0 is the single selected parallel set block whenever its section is shown.
            return ((ParallelSetControl)_parentPanel.SelectedCymetoControls[0]).ParallelSet;
        }

        /// <summary>
        /// Handles a resize event for the parallel set section.
        /// </summary>
        private void _7_ParallelSet_Resize(object sender, EventArgs e)
        {
            // Fits the picker to the section's width and expandable height after a resize.
            _7_ParallelSetPicker.Width = _7_ParallelSet.Width;
            _7_ParallelSetPicker.Height = _7_ParallelSet.PanelHeight;
        }

        /// <summary>
        /// Handles an expand or collapse event for the parallel set section.
        /// </summary>
        private void _7_ParallelSet_ExpandCollapseChanged(object sender, EventArgs e)
        {
            // Runs the full layout again when this section expands or collapses.
            LayoutControls();
        }

        /// <summary>
        /// Sets the selected parallel set control.
        /// </summary>
        private void SetParallelSet()
        {
        }

        /// <summary>
        /// Handles a change in the selected parallel set.
        /// </summary>
        private void _7_ParallelSetPicker_SelectedParallelSetChanged(object sender, EventArgs e)
        {
            SetParallelSet();
        }

        /// <summary>
        /// Handles an event request for a parallel set result update and executes it.
        /// </summary>
        private void _7_ParallelSetPicker_QueryUpdateRequested(object sender, EventArgs e)
        {
            ((ParallelSetControl)_parentPanel.SelectedCymetoControls[0]).UpdateResults();
        }
        #endregion

        /// <summary>
        /// Communicates a filter's settings to another class.
        /// </summary>
        public struct FilterSetting
        {
            /// <summary>
            /// Carries the first selected block's filter, plus one flag per attribute that is true
            /// when some other selected filter block disagrees with it. GetFilter fills it and
            /// PopulateControls copies it into the filter picker.
            /// </summary>
            public DBFilter selectedFilter;
            public bool multipleCompareTypeSelected;
            public bool multipleCalculatedDateSelected;
            public bool multipleColumnSelected;
            public bool multipleDataTypeSelected;
            public bool multipleOperationSelected;
            public bool multipleTextSelected;
            public bool multipleCompareValueSelected;
            public bool multipleColumn2Selected;
            public bool multipleVariableTypeSelected;
            public bool multiplePlusMinusDaySelected;
            public bool multiplePlusMinusWeekSelected;
            public bool multiplePlusMinusMonthSelected;
            public bool multiplePlusMinusQuarterSelected;
            public bool multiplePlusMinusYearSelected;
        }

        /// <summary>
        /// Communicates a join's settings to another class.
        /// </summary>
        public struct JoinSetting
        {
            /// <summary>
            /// Holds the first selected join block's text and whether any other selected join
            /// block's text differs from it.
            /// </summary>
            public string selectedText;
            public bool multipleTextSelected;
        }
    }
}
