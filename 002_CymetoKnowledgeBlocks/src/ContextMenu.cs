/*
 * Provides a borderless, top-most floating form for editing the blocks selected on a
 * KnowledgeControlPanel. It stacks collapsible sections: commands, appearance, filter, join,
 * aggregate summary, aggregate grid and parallel set. On a selection change, or on the next
 * activation if the change arrived while hidden, it runs GetSelectedBlockTypes, SetEnabled,
 * LayoutControls and PopulateControls in that order. Picker events flow back through SetFilter,
 * SetJoin and the aggregate handlers, which write to or refresh the selected blocks. The user
 * drags a grip button to move the form and drags edge strips, painted with a gradient, to resize
 * its width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// Holds no copy of the selection: every query reads _parentPanel.SelectedCymetoControls again,
    /// so the type flags and section states are only as fresh as the last refresh.
    /// </summary>
    public class ContextMenu : Form
    {
        /// <summary>
        /// Describes the first selected filter and, for each property, whether the other selected
        /// filters disagree with it. GetFilter fills it, and PopulateControls copies it into the
        /// filter picker.
        /// </summary>
        public struct FilterSetting
        {
            /// <summary>
            /// This is the Filter of the control at index 0. GetFilter compares every other
            /// selected filter against it.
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
        /// Holds the text of the first selected join and whether any other selected join has
        /// different text. GetJoin fills it.
        /// </summary>
        public struct JoinSetting
        {
            public string selectedText;
            public bool multipleTextSelected;
        }

        /// <summary>
        /// Owning panel. It supplies the selection, Snap, ShowGrid and Library, and it carries out
        /// copy, paste and delete.
        /// </summary>
        private KnowledgeControlPanel _parentPanel;
        /// <summary>
        /// GetSelectedBlockTypes sets these five flags. Each is true when at least one selected
        /// control has exactly that type, and the Selected...Only properties below combine them.
        /// </summary>
        private bool _filterInSelection;
        private bool _joinInSelection;
        private bool _aggregateSummaryInSelection;
        private bool _aggregateGridInSelection;
        private bool _parallelSetInSelection;

        /// <summary>
        /// Gates the copy, delete and z-order buttons and the appearance section. It is false for
        /// an empty selection.
        /// </summary>
        private bool SelectedAnyKnowledgeBlocks
        {
            get
            {
                if (_parentPanel.SelectedCymetoControls.Count > 0) return true;
                return false;
            }
        }

        /// <summary>
        /// True when no filter is selected and at least one join, aggregate summary, aggregate grid
        /// or parallel set block is.
        /// </summary>
        private bool SelectedJoinAndAggregateOnly
        {
            get
            {
                if (!_filterInSelection && (_joinInSelection || _aggregateSummaryInSelection || _aggregateGridInSelection || _parallelSetInSelection)) return true;
                return false;
            }
        }

        /// <summary>
        /// Each Selected...Only property requires its own flag and rejects the other four. For
        /// example, two filters plus a join make SelectedFilterOnly false, so the filter section is
        /// hidden.
        /// </summary>
        private bool SelectedFilterOnly
        {
            get
            {
                if (_filterInSelection && !_joinInSelection && !_aggregateSummaryInSelection && !_aggregateGridInSelection && !_parallelSetInSelection) return true;
                return false;
            }
        }

        private bool SelectedJoinOnly
        {
            get
            {
                if (!_filterInSelection && _joinInSelection && !_aggregateSummaryInSelection && !_aggregateGridInSelection && !_parallelSetInSelection) return true;
                return false;
            }
        }

        private bool SelectedAggregateSummaryOnly
        {
            get
            {
                if (!_filterInSelection && !_joinInSelection && _aggregateSummaryInSelection && !_aggregateGridInSelection && !_parallelSetInSelection) return true;
                return false;
            }
        }

        private bool SelectedAggregateGridOnly
        {
            get
            {
                if (!_filterInSelection && !_joinInSelection && !_aggregateSummaryInSelection && _aggregateGridInSelection && !_parallelSetInSelection) return true;
                return false;
            }
        }

        private bool SelectedParallelSetOnly
        {
            get
            {
                if (!_filterInSelection && !_joinInSelection && !_aggregateSummaryInSelection && !_aggregateGridInSelection && _parallelSetInSelection) return true;
                return false;
            }
        }

        /// <summary>
        /// _movingForm is true between MouseDown and MouseUp on the move grip. _moved becomes true
        /// on the first drag, nothing in this class clears it, and Moved exposes it.
        /// </summary>
        private bool _movingForm;
        private bool _moved;
        /// <summary>
        /// The grip-relative point where the drag started. It is subtracted during the drag so the
        /// form moves by the cursor's displacement.
        /// </summary>
        private Point _mouseLocationOffset;

        /// <summary>
        /// Expanded state of each designer-built section. Each is toggled by its header button or
        /// label, and LayoutControls reads it to show or hide the body and to choose the Collapse
        /// or Expand image.
        /// </summary>
        private bool _1_CommandsVisible = true;
        private bool _2_AppearanceVisible = true;
        private bool _3_FilterVisible = true;
        private bool _4_JoinVisible = true;
        private bool _5_AggregateVisible = true;

        /// <summary>
        /// SetEnabled sets these from the selection. LayoutControls hides a disabled section
        /// completely, header included, rather than greying it out.
        /// </summary>
        private bool _2_AppearanceEnabled = true;
        private bool _3_FilterEnabled = true;
        private bool _4_JoinEnabled = true;
        private bool _5_AggregateEnabled = true;
        private bool _6_AggregateGridEnabled = true;
        private bool _7_ParallelSetEnabled = true;

        /// <summary>
        /// Resize strips along the left and right edges. SetRegions rebuilds them after every size
        /// change, the mouse handlers hit-test them, and OnPaint fills them.
        /// </summary>
        private bool _resizingLeft;
        private Region _resizeLeft = new Region();
        private bool _resizingRight;
        private Region _resizeRight = new Region();

        /// <summary>
        /// Also the left inset of every section. Doubled, it is the width SetControlsWidth
        /// subtracts from the form width.
        /// </summary>
        private int _resizeWidth = 5;
        private Color _resizeRegionColor = Color.Orange;
        /// <summary>
        /// Back colours that show whether the Snap and ShowGrid toggles are on.
        /// </summary>
        private Color _pressedButtonBackColor = Color.Orange;
        private Color _unPressedButtonBackColor = Color.White;

        /// <summary>
        /// These two pickers are created here rather than by the designer. The constructor places
        /// them inside the panels of the expand/collapse containers.
        /// </summary>
        private AggregateGridPicker _6_AggregateGridPicker = new AggregateGridPicker();
        private ParallelSetPicker _7_ParallelSetPicker = new ParallelSetPicker();

        /// <summary>
        /// Passed to the aggregate, grid and parallel set pickers in the constructor.
        /// </summary>
        public CymetoControlCollection SelectedCymetoControls
        {
            get
            {
                return _parentPanel.SelectedCymetoControls;
            }
        }

        /// <summary>
        /// Tells callers whether the user has dragged the form by its grip since it was created.
        /// </summary>
        public bool Moved
        {
            get
            {
                return _moved;
            }
        }

        /// <summary>
        /// Set to true only while SetEnabled runs. SetFilter and SetJoin return without writing
        /// anything while it is true.
        /// </summary>
        private bool _settingValues = false;
        /// <summary>
        /// Cleared when the selection changes. It becomes true only after a full refresh, which
        /// lets ContextMenu_Activated skip redundant refreshes.
        /// </summary>
        private bool _initComplete = false;

        /// <summary>
        /// InitializeComponent must run first, because every later line uses designer-created
        /// controls. The panel's selection-change event then keeps this form in step with the
        /// canvas.
        /// </summary>
        public ContextMenu(KnowledgeControlPanel parentPanel)
        {
            _parentPanel = parentPanel;

            InitializeComponent();

            Activated += new EventHandler(ContextMenu_Activated);
            _parentPanel.AfterSelectedCymetoControlsChanged += new EventHandler(AfterSelectedCymetoControlsChanged);

            // Must follow InitializeComponent, because it edits the bitmaps the designer assigned
            // to the buttons.
            SetBitmapTransparency();

            _2_AppearancePicker.BlocksPanel = parentPanel;

            // Gives the aggregate picker access to the selection.
            _5_AggregatePicker.SelectedCymetoControls = this.SelectedCymetoControls;

            // The picker is sized to the container's width and PanelHeight (184 in the designer).
            // _6_AggregateGrid_Resize repeats this whenever the container resizes.
            _6_AggregateGridPicker.Margin = new Padding(0);
            _6_AggregateGrid.Panel.Padding = new Padding(0);
            _6_AggregateGrid.Panel.Controls.Add(_6_AggregateGridPicker);
            _6_AggregateGridPicker.Width = _6_AggregateGrid.Width;
            _6_AggregateGridPicker.Height = _6_AggregateGrid.PanelHeight;
            _6_AggregateGridPicker.SelectedCymetoControls = SelectedCymetoControls;
            _6_AggregateGridPicker.SelectedGridChanged += new EventHandler(_6_AggregateGridPicker_SelectedGridChanged);
            _6_AggregateGridPicker.QueryUpdateRequested += new EventHandler(_6_AggregateGridPicker_QueryUpdateRequested);

            // Same setup as the grid picker, for the parallel set container.
            _7_ParallelSetPicker.Margin = new Padding(0);
            _7_ParallelSet.Panel.Padding = new Padding(0);
            _7_ParallelSet.Panel.Controls.Add(_7_ParallelSetPicker);
            _7_ParallelSetPicker.Width = _7_ParallelSet.Width;
            _7_ParallelSetPicker.Height = _7_ParallelSet.PanelHeight;
            _7_ParallelSetPicker.SelectedCymetoControls = SelectedCymetoControls;
            _7_ParallelSetPicker.SelectedParallelSetChanged += new EventHandler(_7_ParallelSetPicker_SelectedParallelSetChanged);
            _7_ParallelSetPicker.QueryUpdateRequested += new EventHandler(_7_ParallelSetPicker_QueryUpdateRequested);
        }

        /// <summary>
        /// Paints the two resize strips after the normal background. Each strip's region bounds
        /// become a rectangular path, and that path shapes a gradient brush.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(_resizeLeft.GetBounds(e.Graphics));
            PathGradientBrush brush = GetPathGradientBrush(_resizeRegionColor, path);
            e.Graphics.FillRegion(brush, _resizeLeft);

            path = new GraphicsPath();
            path.AddRectangle(_resizeRight.GetBounds(e.Graphics));
            brush = GetPathGradientBrush(_resizeRegionColor, path);
            e.Graphics.FillRegion(brush, _resizeRight);
            brush.Dispose();
        }

        /// <summary>
        /// The gradient runs from a white centre to the given colour at the edges. The centre sits
        /// a tenth of the width and a twentieth of the height in from the top-left. Example: a 5 x
        /// 400 strip at x 0 gets its centre at (0.5, 20), so each strip is brightest near its top.
        /// </summary>
        private PathGradientBrush GetPathGradientBrush(Color color, GraphicsPath path)
        {
            PathGradientBrush b = new PathGradientBrush(path);
            b.CenterColor = Color.White;
            b.CenterPoint = new PointF(
                path.GetBounds().X + path.GetBounds().Width / 10,
                path.GetBounds().Y + path.GetBounds().Height / 20);
            b.SurroundColors = new Color[] { color };
            return b;
        }

        /// <summary>
        /// _initComplete is cleared first. If the form is hidden, the refresh is deferred to the
        /// next Activated. If it is visible, the refresh runs now. The order matters: the type
        /// flags feed SetEnabled, the enabled flags feed LayoutControls, and PopulateControls reads
        /// only sections whose conditions hold.
        /// </summary>
        private void AfterSelectedCymetoControlsChanged(object sender, EventArgs e)
        {
            _initComplete = false;
            if (this.Visible)
            {
                GetSelectedBlockTypes();

                this.SetEnabled();
                LayoutControls();
                PopulateControls();

                _initComplete = true;
            }
        }

        /// <summary>
        /// Runs the deferred refresh once per selection change. It re-reads Snap and ShowGrid from
        /// the panel on every activation, so the toggle colours match the panel.
        /// </summary>
        private void ContextMenu_Activated(object sender, EventArgs e)
        {
            if (!_initComplete)
            {
                GetSelectedBlockTypes();
                this.SetEnabled();
                LayoutControls();
                PopulateControls();

                _initComplete = true;
            }

            SetSnapButtonBackColor();
            SetShowGridBackColor();
        }

        /// <summary>
        /// Shows the pressed colour when the panel has snapping on, and white otherwise.
        /// </summary>
        private void SetSnapButtonBackColor()
        {
            if (_parentPanel.Snap) this._1_C_Snap.BackColor = _pressedButtonBackColor;
            else this._1_C_Snap.BackColor = _unPressedButtonBackColor;
        }

        private void SetShowGridBackColor()
        {
            if (_parentPanel.ShowGrid) this._1_C_ShowGrid.BackColor = _pressedButtonBackColor;
            else this._1_C_ShowGrid.BackColor = _unPressedButtonBackColor;
        }

        /// <summary>
        /// Makes the pure magenta pixels (255, 0, 255) transparent in each button bitmap, then
        /// reassigns the image to its button. The cast requires every one of these images to be a
        /// Bitmap.
        /// </summary>
        private void SetBitmapTransparency()
        {
            Bitmap image = (Bitmap)_0_Close.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _0_Close.Image = image;

            image = (Bitmap)_0_Move.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _0_Move.Image = image;

            image = (Bitmap)_1_C_Copy.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_Copy.Image = image;

            image = (Bitmap)_1_C_Paste.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_Paste.Image = image;

            image = (Bitmap)_1_C_Delete.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_Delete.Image = image;

            image = (Bitmap)_1_C_Snap.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_Snap.Image = image;

            image = (Bitmap)_1_C_ShowGrid.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_ShowGrid.Image = image;

            image = (Bitmap)_1_C_MoveForward.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_MoveForward.Image = image;

            image = (Bitmap)_1_C_MoveBack.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_MoveBack.Image = image;

            image = (Bitmap)_1_C_BringToFront.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_BringToFront.Image = image;

            image = (Bitmap)_1_C_SendToBack.Image;
            image.MakeTransparent(Color.FromArgb(255, 0, 255));
            _1_C_SendToBack.Image = image;

        }

        /// <summary>
        /// Resets all five flags before scanning, so an empty selection leaves them all false. The
        /// check uses exact GetType equality, so a subclass of one of these controls sets no flag.
        /// continue skips the remaining checks once a type has matched.
        /// </summary>
        private void GetSelectedBlockTypes()
        {
            _filterInSelection = false;
            _joinInSelection = false;
            _aggregateSummaryInSelection = false;
            _aggregateGridInSelection = false;
            _parallelSetInSelection = false;

            for (int i = 0; i < this._parentPanel.SelectedCymetoControls.Count; i++)
            {
                if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(FilterControl))
                {
                    _filterInSelection = true;
                    continue;
                }

                if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(JoinControl))
                {
                    _joinInSelection = true;
                    continue;
                }

                if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(AggregateSummaryControl))
                {
                    _aggregateSummaryInSelection = true;
                    continue;
                }

                if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(AggregateDetailControl))
                {
                    _aggregateGridInSelection = true;
                    continue;
                }

                if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(ParallelSetControl))
                {
                    _parallelSetInSelection = true;
                    continue;
                }

            }
        }

        /// <summary>
        /// Stacks the sections top to bottom with a running top offset starting at 1 and a left
        /// edge at _resizeWidth. Each enabled section adds its header height, plus its body height
        /// when expanded. With designer sizes: 1 + close row 11 + commands header 16 + commands
        /// body 22 = 50, where the appearance header starts.
        /// </summary>
        private void LayoutControls()
        {
            // Layout is suspended while dozens of Left, Top and Visible changes are made. It
            // resumes once at the end.
            this.SuspendLayout();

            int top = +1;

            int left = this._resizeWidth;

            _0_Close.Left = left;
            _0_Close.Top = top;

            // The grip starts just right of the close button. Set_0_Move_Location later slides it
            // along the top bar.
            _0_Move.Left = _0_Close.Right;
            _0_Move.Top = top;

            top += _0_Close.Height;

            _1_ButtonCommands.Left = left;
            _1_ButtonCommands.Top = top;

            _1_LabelCommands.Left = _1_ButtonCommands.Right;
            _1_LabelCommands.Top = top;

            // The header row is always shown for the commands section. Only its body collapses.
            top += _1_ButtonCommands.Height;

            if (_1_CommandsVisible)
            {
                _1_Commands.Left = left;
                _1_Commands.Top = top;
                _1_Commands.Visible = true;

                _1_ButtonCommands.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;

                top += _1_Commands.Height;
            }
            else
            {
                _1_Commands.Visible = false;

                _1_ButtonCommands.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Expand;
            }

            // Unlike the commands section, a disabled appearance section is hidden completely, and
            // top does not advance.
            if (_2_AppearanceEnabled)
            {
                _2_ButtonAppearance.Visible = true;
                _2_LabelAppearance.Visible = true;

                _2_ButtonAppearance.Left = left;
                _2_ButtonAppearance.Top = top;

                _2_LabelAppearance.Left = _2_ButtonAppearance.Right;
                _2_LabelAppearance.Top = top;

                top += _2_ButtonAppearance.Height;

                if (_2_AppearanceVisible)
                {
                    _2_Appearance.Left = left;
                    _2_Appearance.Top = top;
                    _2_Appearance.Visible = true;

                    _2_ButtonAppearance.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;

                    top += _2_Appearance.Height;
                }
                else
                {
                    _2_Appearance.Visible = false;

                    _2_ButtonAppearance.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Expand;
                }
            }
            else
            {
                _2_ButtonAppearance.Visible = false;
                _2_LabelAppearance.Visible = false;
                _2_Appearance.Visible = false;
            }

            if (_3_FilterEnabled)
            {
                _3_ButtonFilter.Visible = true;
                _3_LabelFilter.Visible = true;

                _3_ButtonFilter.Left = left;
                _3_ButtonFilter.Top = top;

                _3_LabelFilter.Left = _3_ButtonFilter.Right;
                _3_LabelFilter.Top = top;

                top += _3_ButtonFilter.Height;

                if (_3_FilterVisible)
                {
                    _3_Filter.Left = left;
                    _3_Filter.Top = top;
                    _3_Filter.Visible = true;

                    _3_ButtonFilter.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;

                    top += _3_Filter.Height;
                }
                else
                {
                    _3_Filter.Visible = false;

                    _3_ButtonFilter.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Expand;
                }
            }
            else
            {
                _3_ButtonFilter.Visible = false;
                _3_LabelFilter.Visible = false;
                _3_Filter.Visible = false;
            }

            if (_4_JoinEnabled)
            {
                _4_ButtonJoin.Visible = true;
                _4_LabelJoin.Visible = true;

                _4_ButtonJoin.Left = left;
                _4_ButtonJoin.Top = top;

                _4_LabelJoin.Left = _4_ButtonJoin.Right;
                _4_LabelJoin.Top = top;

                top += _4_ButtonJoin.Height;

                if (_4_JoinVisible)
                {
                    _4_Join.Left = left;
                    _4_Join.Top = top;
                    _4_Join.Visible = true;

                    _4_ButtonJoin.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;

                    top += _4_Join.Height;
                }
                else
                {
                    _4_Join.Visible = false;

                    _4_ButtonJoin.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Expand;
                }
            }
            else
            {
                _4_ButtonJoin.Visible = false;
                _4_LabelJoin.Visible = false;
                _4_Join.Visible = false;
            }

            if (_5_AggregateEnabled)
            {
                _5_ButtonAggregate.Visible = true;
                _5_LabelAggregate.Visible = true;

                _5_ButtonAggregate.Left = left;
                _5_ButtonAggregate.Top = top;

                _5_LabelAggregate.Left = _5_ButtonAggregate.Right;
                _5_LabelAggregate.Top = top;

                top += _5_ButtonAggregate.Height;

                if (_5_AggregateVisible)
                {
                    _5_Aggregate.Left = left;
                    _5_Aggregate.Top = top;
                    _5_Aggregate.Visible = true;

                    _5_ButtonAggregate.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;

                    top += _5_Aggregate.Height;
                }
                else
                {
                    _5_Aggregate.Visible = false;

                    _5_ButtonAggregate.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Expand;
                }
            }
            else
            {
                _5_ButtonAggregate.Visible = false;
                _5_LabelAggregate.Visible = false;
                _5_Aggregate.Visible = false;
            }

            // Sections 6 and 7 are ExpandCollapseContainers with no expanded flag kept here. Their
            // current Height is added as is, and their ExpandCollapseChanged handlers rerun this
            // layout.
            if (_6_AggregateGridEnabled)
            {
                _6_AggregateGrid.Visible = true;

                _6_AggregateGrid.Left = left;
                _6_AggregateGrid.Top = top;

                top += _6_AggregateGrid.Height;
            }
            else _6_AggregateGrid.Visible = false;

            if (_7_ParallelSetEnabled)
            {
                _7_ParallelSet.Visible = true;

                _7_ParallelSet.Left = left;
                _7_ParallelSet.Top = top;

                top += _7_ParallelSet.Height;
            }
            else _7_ParallelSet.Visible = false;

            // The form height follows the stack, with one extra pixel to mirror the starting
            // offset of 1.
            this.Height = top + 1;

            // Checks only the primary screen's right edge, and Top is left unchanged. Example:
            // screen right 1920, width 300, left 1700 gives 2000 > 1920, so the new left is 1920 -
            // 300 - 10 = 1610.
            if ((this.Width + this.Left) > Screen.PrimaryScreen.Bounds.Right)
            {
                this.Location = new Point(Screen.PrimaryScreen.Bounds.Right - this.Width - 10, this.Top);
            }

            // Widths and regions are set after the final height and location, because SetRegions
            // uses Height. Refresh then repaints the resize strips.
            SetControlsWidth();

            SetRegions();

            this.ResumeLayout(true);
            this.Refresh();
        }

        /// <summary>
        /// Each body fills the width between the two strips. Each label also leaves room for its
        /// header button. Example: width 292 gives bodies 282 wide and labels 282 - 16 = 266, so a
        /// label starting at 21 ends at 287, the inner edge of the right strip.
        /// </summary>
        private void SetControlsWidth()
        {
            int controlsIndentation = _resizeWidth * 2;
            _1_Commands.Width = this.Width - (controlsIndentation);
            _1_LabelCommands.Width = this.Width - _1_ButtonCommands.Width - (controlsIndentation);

            _2_Appearance.Width = this.Width - (controlsIndentation);
            _2_LabelAppearance.Width = this.Width - _2_ButtonAppearance.Width - (controlsIndentation);

            _3_Filter.Width = this.Width - (controlsIndentation);
            _3_LabelFilter.Width = this.Width - _3_ButtonFilter.Width - (controlsIndentation);

            _4_Join.Width = this.Width - (controlsIndentation);
            _4_LabelJoin.Width = this.Width - _4_ButtonJoin.Width - (controlsIndentation);

            _5_Aggregate.Width = this.Width - (controlsIndentation);
            _5_LabelAggregate.Width = this.Width - _5_ButtonAggregate.Width - (controlsIndentation);

            _6_AggregateGrid.Width = this.Width - (controlsIndentation);

            _7_ParallelSet.Width = this.Width - (controlsIndentation);
        }

        /// <summary>
        /// Both strips span the full height. Example: width 292 puts the left strip at x 0 to 5 and
        /// the right strip at x 287 to 292.
        /// </summary>
        private void SetRegions()
        {
            _resizeLeft.MakeEmpty();
            _resizeLeft.Union(new Rectangle(0, 0, _resizeWidth, this.Height));

            _resizeRight.MakeEmpty();
            _resizeRight.Union(new Rectangle(this.Width - _resizeWidth, 0, _resizeWidth, this.Height));
        }

        /// <summary>
        /// The filter and join sections accept several blocks of their single type. The aggregate,
        /// grid and parallel set sections also require exactly one selected control, because their
        /// getters and handlers act only on index 0.
        /// </summary>
        private void SetEnabled()
        {
            _settingValues = true;

            if (this.SelectedAnyKnowledgeBlocks)
            {
                _1_C_Copy.Enabled = true;
                _1_C_Delete.Enabled = true;

                _1_C_BringToFront.Enabled = true;
                _1_C_SendToBack.Enabled = true;
                _1_C_MoveForward.Enabled = true;
                _1_C_MoveBack.Enabled = true;
            }
            else
            {
                _1_C_Copy.Enabled = false;
                _1_C_Delete.Enabled = false;

                _1_C_BringToFront.Enabled = false;
                _1_C_SendToBack.Enabled = false;
                _1_C_MoveForward.Enabled = false;
                _1_C_MoveBack.Enabled = false;
            }

            if (this.SelectedAnyKnowledgeBlocks) _2_AppearanceEnabled = true;
            else _2_AppearanceEnabled = false;

            if (this.SelectedFilterOnly) _3_FilterEnabled = true;
            else _3_FilterEnabled = false;

            if (this.SelectedJoinOnly) _4_JoinEnabled = true;
            else _4_JoinEnabled = false;

            // Count must be 1 here and in the next two checks. With two aggregate summaries
            // selected, the section is hidden.
            if (this.SelectedAggregateSummaryOnly && this._parentPanel.SelectedCymetoControls.Count == 1) _5_AggregateEnabled = true;
            else _5_AggregateEnabled = false;

            if (this.SelectedAggregateGridOnly && this._parentPanel.SelectedCymetoControls.Count == 1) _6_AggregateGridEnabled = true;
            else _6_AggregateGridEnabled = false;

            if (this.SelectedParallelSetOnly && this._parentPanel.SelectedCymetoControls.Count == 1) _7_ParallelSetEnabled = true;
            else _7_ParallelSetEnabled = false;

            // LayoutControls runs here as well, so a call from _1_C_Copy_Click alone still applies
            // the new enabled flags.
            LayoutControls();

            // Paste depends on what the clipboard holds, not on the selection. The check is
            // repeated on every call so that a copy made from this form enables Paste at once.
            IDataObject data = Clipboard.GetDataObject();
            if (data != null && data.GetDataPresent(typeof(CymetoControlCollection)))
            {
                _1_C_Paste.Enabled = true;
            }
            else
            {
                _1_C_Paste.Enabled = false;
            }
            _settingValues = false;
        }

        /// <summary>
        /// Loads current values into the pickers of enabled sections, using the same conditions as
        /// SetEnabled. This guarantees that the casts on index 0 meet the expected block type.
        /// </summary>
        private void PopulateControls()
        {
            if (this.SelectedAnyKnowledgeBlocks)
            {
                // The appearance picker reads its values itself through the BlocksPanel given in
                // the constructor.
                _2_AppearancePicker.GetValues();
            }

            if (this.SelectedFilterOnly)
            {
                FilterSetting filterSetting = this.GetFilter();

                // The first filter becomes the picker's reference value. The Multiple... copies
                // that follow are bracketed by SuspendFilterChangedEvent and tell the picker which
                // properties differ among the selected filters.
                _3_FilterPicker.SelectedFilter = filterSetting.selectedFilter;
                _3_FilterPicker.SuspendFilterChangedEvent = true;

                _3_FilterPicker.MultipleCompareTypeSelected = filterSetting.multipleCompareTypeSelected;
                _3_FilterPicker.MultipleCalculatedDateSelected = filterSetting.multipleCalculatedDateSelected;
                _3_FilterPicker.MultipleColumnSelected = filterSetting.multipleColumnSelected;
                _3_FilterPicker.MultipleDataTypeSelected = filterSetting.multipleDataTypeSelected;
                _3_FilterPicker.MultipleOperationSelected = filterSetting.multipleOperationSelected;
                _3_FilterPicker.MultipleTextSelected = filterSetting.multipleTextSelected;
                _3_FilterPicker.MultipleCompareValueSelected = filterSetting.multipleCompareValueSelected;
                _3_FilterPicker.MultipleColumn2Selected = filterSetting.multipleColumn2Selected;
                _3_FilterPicker.MultipleVariableTypeSelected = filterSetting.multipleVariableTypeSelected;
                _3_FilterPicker.MultiplePlusMinusDaySelected = filterSetting.multiplePlusMinusDaySelected;
                _3_FilterPicker.MultiplePlusMinusWeekSelected = filterSetting.multiplePlusMinusWeekSelected;
                _3_FilterPicker.MultiplePlusMinusMonthSelected = filterSetting.multiplePlusMinusMonthSelected;
                _3_FilterPicker.MultiplePlusMinusQuarterSelected = filterSetting.multiplePlusMinusQuarterSelected;
                _3_FilterPicker.MultiplePlusMinusYearSelected = filterSetting.multiplePlusMinusYearSelected;

                _3_FilterPicker.SuspendFilterChangedEvent = false;
            }

            if (this.SelectedJoinOnly)
            {
                // Gives the join picker the first join's text and whether the selected joins
                // disagree.
                JoinSetting joinSetting = this.GetJoin();

                _4_JoinPicker.SelectedText = joinSetting.selectedText;
                _4_JoinPicker.MultipleTextSelected = joinSetting.multipleTextSelected;
            }

            // The picker receives the block's DBAggregateSummary and the panel's Library.
            if (this.SelectedAggregateSummaryOnly && this._parentPanel.SelectedCymetoControls.Count == 1)
            {
                _5_AggregatePicker.SelectedAggregate = this.GetAggregate();
                _5_AggregatePicker.Library = _parentPanel.Library;
            }

            if (this.SelectedAggregateGridOnly && this._parentPanel.SelectedCymetoControls.Count == 1)
            {
                _6_AggregateGridPicker.SelectedGrid = this.GetAggregateGrid();
                _6_AggregateGridPicker.Library = _parentPanel.Library;
            }

            if (this.SelectedParallelSetOnly && this._parentPanel.SelectedCymetoControls.Count == 1)
            {
                _7_ParallelSetPicker.SelectedParallelSet = this.GetParallelSet();
                _7_ParallelSetPicker.Library = _parentPanel.Library;
            }
        }

        /// <summary>
        /// Centres the grip on the cursor's x position, clamped between the close button's right
        /// edge and the inner edge of the right strip. Example: width 292 and grip 11 give a range
        /// of 16 to 276. A cursor at x 200 places the grip at 195; a cursor at x 3 gives -2, which
        /// is raised to 16.
        /// </summary>
        private void Set_0_Move_Location()
        {
            System.Drawing.Point ptMouse = this.PointToClient(Control.MousePosition);
            this._0_Move.Location = new Point(Math.Min(Math.Max((ptMouse.X - (this._0_Move.Width / 2)), this._0_Close.Right), this.Width - _resizeWidth - this._0_Move.Width), this._0_Move.Top);
        }

        /// <summary>
        /// Over a strip, the horizontal resize cursor is shown. In the top band as tall as the
        /// grip, the grip follows the cursor. Resizing happens only while a drag started on a strip
        /// is active.
        /// </summary>
        private void CymetoContextMenu_MouseMove(object sender, MouseEventArgs e)
        {
            if (_resizeLeft.IsVisible(e.Location) ||
                _resizeRight.IsVisible(e.Location))
            {
                Cursor.Current = Cursors.SizeWE;
            }
            else if (e.Y >= 0 && e.Y <= _0_Move.Height)
            {
                Set_0_Move_Location();
            }

            // e.Location is relative to the form. Dragging left gives a negative X, which widens
            // the form and moves its left edge by X. Example: width 300 and X = -20 give width 320
            // and left - 20, keeping the right edge fixed. If the result is below MinimumSize, the
            // form stops at the minimum and the left edge moves only by the spare width. Example:
            // width 260 and X = 30 give 230 < 250, so width becomes 250 and left moves by 10.
            if (_resizingLeft)
            {
                int width = this.Width - e.Location.X;
                if (width >= this.MinimumSize.Width)
                {
                    this.Width = width;
                    this.Location = new Point(
                        this.Location.X + e.Location.X, this.Location.Y);
                }
                else
                {
                    int dif = this.Width - this.MinimumSize.Width;
                    this.Width = this.MinimumSize.Width;
                    this.Location = new Point(
                        this.Location.X + dif, this.Location.Y);
                }

                // Shifts the grip by -X so it stays at the same screen position while the left
                // edge moves. It is never placed left of the close button.
                _0_Move.Left = Math.Max(_0_Close.Right, _0_Move.Left - e.Location.X);

                SetControlsWidth();
                SetRegions();

                this.Refresh();
            }

            // The new width is simply the cursor's x position, since width + (X - width) = X. The
            // grip is then pulled back inside the narrower form if needed.
            if (_resizingRight)
            {
                int dif = e.Location.X - this.Width;
                this.Width = this.Width + dif;

                _0_Move.Left = Math.Min(_0_Move.Left, (this.Width - _resizeWidth - _0_Move.Width));

                SetControlsWidth();
                SetRegions();

                this.Refresh();
            }
        }

        /// <summary>
        /// The left strip is tested first. A press outside both strips starts no resize.
        /// </summary>
        private void CymetoContextMenu_MouseDown(object sender, MouseEventArgs e)
        {
            if (_resizeLeft.IsVisible(e.Location))
            {
                _resizingLeft = true;
            }
            else
            {
                if (_resizeRight.IsVisible(e.Location))
                {
                    _resizingRight = true;
                }
            }
        }

        /// <summary>
        /// Any release over the form ends both resize modes. WinForms captures the mouse on button
        /// press, so the release reaches this form even when the cursor has left it.
        /// </summary>
        private void CymetoContextMenu_MouseUp(object sender, MouseEventArgs e)
        {
            _resizingLeft = false;
            _resizingRight = false;
        }

        /// <summary>
        /// The header button and the header label both call this. LayoutControls then recomputes
        /// the positions and the form height.
        /// </summary>
        private void _1_Commands_Click(object sender, EventArgs e)
        {
            _1_CommandsVisible = !_1_CommandsVisible;
            LayoutControls();
        }

        private void _1_C_Copy_Click(object sender, EventArgs e)
        {
            // SetEnabled runs after copying, so Paste becomes enabled for the new clipboard
            // content.
            _parentPanel.CopySelectedBlocksToClipboard();
            SetEnabled();
        }

        private void _1_C_Paste_Click(object sender, EventArgs e)
        {
            _parentPanel.PasteFromClipboard();
        }

        private void _1_C_Delete_Click(object sender, EventArgs e)
        {
            _parentPanel.DeleteSelectedBlocks();
        }

        private void _1_C_Snap_Click(object sender, EventArgs e)
        {
            // Flips the panel's snapping setting and updates the button colour to match.
            _parentPanel.Snap = !_parentPanel.Snap;
            SetSnapButtonBackColor();
        }

        private void _1_C_ShowGrid_Click(object sender, EventArgs e)
        {
            // The panel is invalidated so the grid lines are drawn or removed at once.
            _parentPanel.ShowGrid = !_parentPanel.ShowGrid;
            _parentPanel.Invalidate();
            SetShowGridBackColor();
        }

        /// <summary>
        /// Walks the selection from last to first, while MoveBack walks it from first to last. The
        /// loop direction decides which selected block's z-order changes first. Every selected item
        /// is cast to KnowledgeControl.
        /// </summary>
        private void _1_C_MoveForward_Click(object sender, EventArgs e)
        {
            for (int i = _parentPanel.SelectedCymetoControls.Count - 1; i >= 0; i--)
            {
                ((KnowledgeControl)_parentPanel.SelectedCymetoControls[i]).MoveForward();
            }
        }

        private void _1_C_MoveBack_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                ((KnowledgeControl)_parentPanel.SelectedCymetoControls[i]).MoveBack();
            }
        }

        /// <summary>
        /// Walks first to last, while SendToBack walks last to first.
        /// </summary>
        private void _1_C_BringToFront_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                ((KnowledgeControl)_parentPanel.SelectedCymetoControls[i]).BringToFront();
            }
        }

        private void _1_C_SendToBack_Click(object sender, EventArgs e)
        {
            for (int i = _parentPanel.SelectedCymetoControls.Count - 1; i >= 0; i--)
            {
                ((KnowledgeControl)_parentPanel.SelectedCymetoControls[i]).SendToBack();
            }
        }

        /// <summary>
        /// Only hides the form. Its state, its subscriptions and the deferred-refresh logic remain
        /// for the next time it is shown.
        /// </summary>
        private void _0_Close_MouseClick(object sender, MouseEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Records the press point in grip coordinates. _0_Move_MouseMove subtracts it.
        /// </summary>
        private void _0_Move_MouseDown(object sender, MouseEventArgs e)
        {
            _movingForm = true;
            _mouseLocationOffset = e.Location;
        }

        /// <summary>
        /// e.Location is relative to the grip, but it is converted with the form's PointToScreen.
        /// After subtracting the press point, the grip's own offset cancels out. The form therefore
        /// moves by how far the cursor has moved within the grip. Example: pressed at (5, 5),
        /// cursor now at (12, 8), so the form shifts by (7, 3).
        /// </summary>
        private void _0_Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (_movingForm)
            {
                Point ptMouse = this.PointToScreen(e.Location);
                ptMouse = new Point(ptMouse.X - _mouseLocationOffset.X, ptMouse.Y - _mouseLocationOffset.Y);
                this.Location = ptMouse;
                _moved = true;
            }
            else
            {
                // When no drag is in progress, hovering slides the grip along the top bar.
                Set_0_Move_Location();
            }
        }

        private void _0_Move_MouseUp(object sender, MouseEventArgs e)
        {
            _movingForm = false;
        }

        private void _2_Appearance_Click(object sender, EventArgs e)
        {
            _2_AppearanceVisible = !_2_AppearanceVisible;
            LayoutControls();
        }

        private void _3_Filter_Click(object sender, EventArgs e)
        {
            _3_FilterVisible = !_3_FilterVisible;
            LayoutControls();
        }

        /// <summary>
        /// Called only when SelectedFilterOnly holds, so every selected control is cast to
        /// FilterControl and index 0 exists. The first loop compares each other filter with the
        /// first on compare type, table and column, column type, operation and text.
        /// </summary>
        private FilterSetting GetFilter()
        {
            // The explicit false values match the struct's defaults.
            FilterSetting filterSetting = new FilterSetting();
            filterSetting.multipleCompareTypeSelected = false;
            filterSetting.multipleCalculatedDateSelected = false;
            filterSetting.multipleColumnSelected = false;
            filterSetting.multipleDataTypeSelected = false;
            filterSetting.multipleOperationSelected = false;
            filterSetting.multipleTextSelected = false;
            filterSetting.multipleCompareValueSelected = false;
            filterSetting.multipleColumn2Selected = false;
            filterSetting.multipleVariableTypeSelected = false;
            filterSetting.multiplePlusMinusDaySelected = false;
            filterSetting.multiplePlusMinusWeekSelected = false;
            filterSetting.multiplePlusMinusMonthSelected = false;
            filterSetting.multiplePlusMinusQuarterSelected = false;
            filterSetting.multiplePlusMinusYearSelected = false;

            filterSetting.selectedFilter = ((FilterControl)_parentPanel.SelectedCymetoControls[0]).Filter;

            for (int controlIndex = 1; controlIndex < _parentPanel.SelectedCymetoControls.Count; controlIndex++)
            {
                DBFilter filter = ((FilterControl)_parentPanel.SelectedCymetoControls[controlIndex]).Filter;

                if (filterSetting.selectedFilter.CompareType != filter.CompareType)
                    filterSetting.multipleCompareTypeSelected = true;

                if (filterSetting.selectedFilter.Table != filter.Table || filterSetting.selectedFilter.Column != filter.Column)
                    filterSetting.multipleColumnSelected = true;

                // Column type is compared separately, so two different columns of the same type
                // set the column flag but not the data-type flag.
                if (filterSetting.selectedFilter.Column.ColumnType != filter.Column.ColumnType)
                    filterSetting.multipleDataTypeSelected = true;

                if (filterSetting.selectedFilter.OP != filter.OP)
                    filterSetting.multipleOperationSelected = true;

                if (filterSetting.selectedFilter.TextWithTags != filter.TextWithTags)
                    filterSetting.multipleTextSelected = true;
            }

            // Compare values are compared only among filters whose CompareType is Value. The
            // reference is the first such filter, not index 0. If no filter compares to a value,
            // the flag stays false.
            bool setCompareValue = false;
            object compareValue = new object();
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                DBFilter filter = ((FilterControl)_parentPanel.SelectedCymetoControls[i]).Filter;

                if (filter.CompareType == FilterCompareTypeEnum.Value)
                {
                    if (!setCompareValue)
                    {
                        compareValue = filter.CompareValue;
                        setCompareValue = true;
                    }
                    else
                    {
                        if (compareValue != filter.CompareValue) filterSetting.multipleCompareValueSelected = true;
                    }
                }
            }

            // Column2 is compared only among filters that compare against another column, with the
            // first such filter as the reference.
            bool setColumn2 = false;
            DBColumn column2 = new DBColumn();
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                DBFilter filter = ((FilterControl)_parentPanel.SelectedCymetoControls[i]).Filter;

                if (filter.CompareType == FilterCompareTypeEnum.Column)
                {
                    if (!setColumn2)
                    {
                        column2 = filter.Column2;
                        setColumn2 = true;
                    }
                    else
                    {
                        if (column2 != filter.Column2) filterSetting.multipleColumn2Selected = true;
                    }
                }
            }

            // Date properties are compared only among filters that compare to a value on a Date
            // column. The first such filter is the reference.
            bool setDateProperties = false;
            DBFilter dateFilter = new DBFilter();
            for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
            {
                DBFilter filter = ((FilterControl)_parentPanel.SelectedCymetoControls[i]).Filter;

                if (filter.CompareType == FilterCompareTypeEnum.Value && filter.Column.ColumnType == ValueTypeEnum.Date)
                {
                    if (!setDateProperties)
                    {
                        dateFilter = filter;
                        setDateProperties = true;
                    }
                    else
                    {
                        if (dateFilter.CalculatedDate != filter.CalculatedDate) filterSetting.multipleCalculatedDateSelected = true;
                        if (dateFilter.VariableType != filter.VariableType) filterSetting.multipleVariableTypeSelected = true;
                        if (dateFilter.PlusMinusDay != filter.PlusMinusDay) filterSetting.multiplePlusMinusDaySelected = true;
                        if (dateFilter.PlusMinusWeek != filter.PlusMinusWeek) filterSetting.multiplePlusMinusWeekSelected = true;
                        if (dateFilter.PlusMinusMonth != filter.PlusMinusMonth) filterSetting.multiplePlusMinusMonthSelected = true;
                        if (dateFilter.PlusMinusQuarter != filter.PlusMinusQuarter) filterSetting.multiplePlusMinusQuarterSelected = true;
                        if (dateFilter.PlusMinusYear != filter.PlusMinusYear) filterSetting.multiplePlusMinusYearSelected = true;
                    }
                }
            }

            return filterSetting;
        }

        /// <summary>
        /// Writes back only the properties the picker has marked with its ...Set flags. A value
        /// that differs across the selection stays untouched on each filter unless the user changed
        /// it. Nothing is written while _settingValues is true.
        /// </summary>
        private void SetFilter()
        {
            if (!this._settingValues)
            {
                for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
                {
                    if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(FilterControl))
                    {
                        DBFilter filter = new DBFilter();
                        FilterControl filterControl = (FilterControl)_parentPanel.SelectedCymetoControls[i];
                        filter = filterControl.Filter;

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

                        // Runs after all the copies, so it sees the updated compare type and date
                        // settings. Only filters that compare to a calculated date value have
                        // CompareValue regenerated.
                        if (filter.CompareType == FilterCompareTypeEnum.Value && filter.CalculatedDate)
                        {
                            filter.CompareValue = filter.CalculateVariableDate();
                        }

                        // The modified filter is assigned back through the control's Filter
                        // property.
                        filterControl.Filter = filter;
                    }
                }
                // All ...Set flags are cleared after the loop, so the next change event applies
                // only properties changed since then.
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
        /// The only caller of SetFilter. It runs whenever the filter picker raises
        /// SelectedFilterChanged.
        /// </summary>
        private void _3_FilterPicker_SelectedFilterChanged(object sender, EventArgs e)
        {
            SetFilter();
        }

        private void _4_Join_Click(object sender, EventArgs e)
        {
            _4_JoinVisible = !_4_JoinVisible;
            LayoutControls();
        }

        /// <summary>
        /// Same pattern as GetFilter for a single value. Index 0 is the reference, and any other
        /// join with different text sets the flag.
        /// </summary>
        private JoinSetting GetJoin()
        {
            JoinSetting joinSetting = new JoinSetting();
            joinSetting.multipleTextSelected = false;
            joinSetting.selectedText = ((JoinControl)_parentPanel.SelectedCymetoControls[0]).Text;

            for (int controlIndex = 1; controlIndex < _parentPanel.SelectedCymetoControls.Count; controlIndex++)
            {
                string text = ((JoinControl)_parentPanel.SelectedCymetoControls[controlIndex]).Text;

                if (joinSetting.selectedText != text)
                    joinSetting.multipleTextSelected = true;
            }

            return joinSetting;
        }

        /// <summary>
        /// Writes the picker's text to every selected join, but only when the picker reports
        /// TextSet. It is skipped while _settingValues is true.
        /// </summary>
        private void SetJoin()
        {
            if (!this._settingValues)
            {
                for (int i = 0; i < _parentPanel.SelectedCymetoControls.Count; i++)
                {
                    if (_parentPanel.SelectedCymetoControls[i].GetType() == typeof(JoinControl))
                    {
                        JoinControl filter = (JoinControl)_parentPanel.SelectedCymetoControls[i];

                        if (_4_JoinPicker.TextSet)
                        {
                            filter.Text = _4_JoinPicker.SelectedText;
                        }
                    }
                }
            }
        }

        private void _4_JoinPicker_SelectedTextChanged(object sender, EventArgs e)
        {
            SetJoin();
        }

        private void _5_Aggregate_Click(object sender, EventArgs e)
        {
            _5_AggregateVisible = !_5_AggregateVisible;
            LayoutControls();
        }

        /// <summary>
        /// Valid only while exactly one aggregate summary is selected, as SetEnabled and
        /// PopulateControls require.
        /// </summary>
        private DBAggregateSummary GetAggregate()
        {
            return ((AggregateSummaryControl)_parentPanel.SelectedCymetoControls[0]).Aggregate;
        }

        /// <summary>
        /// Copies nothing back. It only invalidates the block's container so the block is redrawn.
        /// </summary>
        private void SetAggregate()
        {
            ((AggregateSummaryControl)_parentPanel.SelectedCymetoControls[0]).Parent.Invalidate();
        }

        private void UpdateAggregateResults()
        {
            ((AggregateSummaryControl)_parentPanel.SelectedCymetoControls[0]).UpdateResults();
        }

        /// <summary>
        /// Passes the picker's request to the single selected block, which recomputes its results.
        /// </summary>
        private void _5_AggregatePicker_QueryUpdateRequested(object sender, EventArgs e)
        {
            UpdateAggregateResults();
        }

        private void _5_AggregatePicker_SelectedAggregateChanged(object sender, EventArgs e)
        {
            SetAggregate();
        }

        private Grid GetAggregateGrid()
        {
            return ((AggregateDetailControl)_parentPanel.SelectedCymetoControls[0]).Grid;
        }

        /// <summary>
        /// Reruns the layout, so the sections below and the form height follow the container's new
        /// Height.
        /// </summary>
        private void _6_AggregateGrid_ExpandCollapseChanged(object sender, EventArgs e)
        {
            LayoutControls();
        }

        /// <summary>
        /// Keeps the picker filling the container's panel whenever the container resizes.
        /// </summary>
        private void _6_AggregateGrid_Resize(object sender, EventArgs e)
        {
            this._6_AggregateGridPicker.Width = this._6_AggregateGrid.Width;
            this._6_AggregateGridPicker.Height = this._6_AggregateGrid.PanelHeight;
        }

        private void SetAggregateGrid()
        {
            ((AggregateDetailControl)_parentPanel.SelectedCymetoControls[0]).Parent.Invalidate();
        }

        /// <summary>
        /// Only repaints the selected block's container, as SetAggregate does.
        /// </summary>
        private void _6_AggregateGridPicker_SelectedGridChanged(object sender, EventArgs e)
        {
            SetAggregateGrid();
        }

        /// <summary>
        /// Index 0 is the single aggregate-grid block that SetEnabled required before this section
        /// was shown.
        /// </summary>
        private void _6_AggregateGridPicker_QueryUpdateRequested(object sender, EventArgs e)
        {
            ((AggregateDetailControl)_parentPanel.SelectedCymetoControls[0]).UpdateResults();
        }

        /// <summary>
        /// Valid only while exactly one parallel set block is selected.
        /// </summary>
        private ParallelSet GetParallelSet()
        {
            return ((ParallelSetControl)_parentPanel.SelectedCymetoControls[0]).ParallelSet;
        }

        /// <summary>
        /// Keeps the parallel set picker the same size as its container's panel.
        /// </summary>
        private void _7_ParallelSet_Resize(object sender, EventArgs e)
        {
            this._7_ParallelSetPicker.Width = this._7_ParallelSet.Width;
            this._7_ParallelSetPicker.Height = this._7_ParallelSet.PanelHeight;
        }

        /// <summary>
        /// As with the grid container, the form is laid out again when this section expands or
        /// collapses.
        /// </summary>
        private void _7_ParallelSet_ExpandCollapseChanged(object sender, EventArgs e)
        {
            LayoutControls();
        }

        private void SetParallelSet()
        {
            ((ParallelSetControl)_parentPanel.SelectedCymetoControls[0]).Parent.Invalidate();
        }

        /// <summary>
        /// Only repaints the block's container. The picker holds the ParallelSet it was given.
        /// </summary>
        private void _7_ParallelSetPicker_SelectedParallelSetChanged(object sender, EventArgs e)
        {
            SetParallelSet();
        }

        /// <summary>
        /// Asks the single selected parallel set block to recompute its results.
        /// </summary>
        private void _7_ParallelSetPicker_QueryUpdateRequested(object sender, EventArgs e)
        {
            ((ParallelSetControl)_parentPanel.SelectedCymetoControls[0]).UpdateResults();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the ToolTip created with it in InitializeComponent. Child controls
            // are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-created controls. The number prefix in each name matches the section order
        /// LayoutControls uses.
        /// </summary>
        private IContainer components = null;
        private Label _1_LabelCommands;
        private Button _1_C_Copy;
        private Button _1_C_Paste;
        private Button _1_C_Delete;
        private ToolTip toolTip;
        private Label _2_LabelAppearance;
        private Panel _1_Commands;
        private Button _2_ButtonAppearance;
        private Button _1_ButtonCommands;
        private Button _0_Close;
        private Button _0_Move;
        private Panel _2_Appearance;
        private Button _1_C_Snap;
        private Button _3_ButtonFilter;
        private Label _3_LabelFilter;
        private Panel _3_Filter;
        private FilterPicker _3_FilterPicker;
        private Button _1_C_MoveForward;
        private Button _1_C_SendToBack;
        private Button _1_C_BringToFront;
        private Button _1_C_MoveBack;
        private Button _4_ButtonJoin;
        private Label _4_LabelJoin;
        private Panel _4_Join;
        private JoinPicker _4_JoinPicker;
        private Button _5_ButtonAggregate;
        private Label _5_LabelAggregate;
        private Panel _5_Aggregate;
        private AggregatePicker _5_AggregatePicker;
        private Button _1_C_ShowGrid;
        public KnowledgeBlockAppearancePicker _2_AppearancePicker;
        private ExpandCollapseContainer _6_AggregateGrid;
        private ExpandCollapseContainer _7_ParallelSet;

        /// <summary>
        /// Designer locations and the 292 x 1062 client size are provisional. LayoutControls
        /// repositions every section and recomputes the height at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._1_LabelCommands = new Label();
            this.toolTip = new ToolTip(this.components);
            this._0_Move = new Button();
            this._0_Close = new Button();
            this._1_C_ShowGrid = new Button();
            this._1_C_SendToBack = new Button();
            this._1_C_BringToFront = new Button();
            this._1_C_MoveBack = new Button();
            this._1_C_MoveForward = new Button();
            this._1_C_Snap = new Button();
            this._1_C_Delete = new Button();
            this._1_C_Paste = new Button();
            this._1_C_Copy = new Button();
            this._2_LabelAppearance = new Label();
            this._1_Commands = new Panel();
            this._2_Appearance = new Panel();
            this._2_AppearancePicker = new KnowledgeBlockAppearancePicker();
            this._3_LabelFilter = new Label();
            this._3_Filter = new Panel();
            this._3_FilterPicker = new FilterPicker();
            this._4_LabelJoin = new Label();
            this._4_Join = new Panel();
            this._4_JoinPicker = new JoinPicker();
            this._5_LabelAggregate = new Label();
            this._5_Aggregate = new Panel();
            this._5_AggregatePicker = new AggregatePicker();
            this._5_ButtonAggregate = new Button();
            this._4_ButtonJoin = new Button();
            this._3_ButtonFilter = new Button();
            this._1_ButtonCommands = new Button();
            this._2_ButtonAppearance = new Button();
            this._6_AggregateGrid = new ExpandCollapseContainer();
            this._7_ParallelSet = new ExpandCollapseContainer();
            this._1_Commands.SuspendLayout();
            this._2_Appearance.SuspendLayout();
            this._3_Filter.SuspendLayout();
            this._4_Join.SuspendLayout();
            this._5_Aggregate.SuspendLayout();
            this.SuspendLayout();
            // 
            // _1_LabelCommands
            // 
            this._1_LabelCommands.AutoEllipsis = true;
            this._1_LabelCommands.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._1_LabelCommands.Location = new Point(18, 27);
            this._1_LabelCommands.Margin = new Padding(0);
            this._1_LabelCommands.Name = "_1_LabelCommands";
            this._1_LabelCommands.Size = new Size(78, 16);
            this._1_LabelCommands.TabIndex = 1;
            this._1_LabelCommands.Text = "Edit";
            this._1_LabelCommands.Click += new EventHandler(this._1_Commands_Click);
            // 
            // _0_Move
            // 
            this._0_Move.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._0_Move.FlatAppearance.BorderSize = 0;
            this._0_Move.FlatStyle = FlatStyle.Flat;
            this._0_Move.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Move;
            this._0_Move.Location = new Point(21, 8);
            this._0_Move.Name = "_0_Move";
            this._0_Move.Size = new Size(11, 11);
            this._0_Move.TabIndex = 10;
            this.toolTip.SetToolTip(this._0_Move, "Move");
            this._0_Move.UseVisualStyleBackColor = true;
            this._0_Move.MouseMove += new MouseEventHandler(this._0_Move_MouseMove);
            this._0_Move.MouseDown += new MouseEventHandler(this._0_Move_MouseDown);
            this._0_Move.MouseUp += new MouseEventHandler(this._0_Move_MouseUp);
            // 
            // _0_Close
            // 
            this._0_Close.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._0_Close.FlatAppearance.BorderSize = 0;
            this._0_Close.FlatStyle = FlatStyle.Flat;
            this._0_Close.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Close;
            this._0_Close.Location = new Point(4, 8);
            this._0_Close.Name = "_0_Close";
            this._0_Close.Size = new Size(11, 11);
            this._0_Close.TabIndex = 9;
            this.toolTip.SetToolTip(this._0_Close, "Close");
            this._0_Close.UseVisualStyleBackColor = true;
            this._0_Close.MouseClick += new MouseEventHandler(this._0_Close_MouseClick);
            // 
            // _1_C_ShowGrid
            // 
            this._1_C_ShowGrid.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_ShowGrid.BackgroundImageLayout = ImageLayout.Stretch;
            this._1_C_ShowGrid.FlatAppearance.BorderSize = 0;
            this._1_C_ShowGrid.FlatStyle = FlatStyle.Flat;
            this._1_C_ShowGrid.Image = Cymeto.KnowledgeBlocks.Properties.Resources.ShowGridlines;
            this._1_C_ShowGrid.Location = new Point(84, 4);
            this._1_C_ShowGrid.Margin = new Padding(2);
            this._1_C_ShowGrid.Name = "_1_C_ShowGrid";
            this._1_C_ShowGrid.Size = new Size(16, 16);
            this._1_C_ShowGrid.TabIndex = 8;
            this.toolTip.SetToolTip(this._1_C_ShowGrid, "Show grid lines");
            this._1_C_ShowGrid.UseVisualStyleBackColor = true;
            this._1_C_ShowGrid.Click += new EventHandler(this._1_C_ShowGrid_Click);
            // 
            // _1_C_SendToBack
            // 
            this._1_C_SendToBack.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_SendToBack.BackgroundImageLayout = ImageLayout.Stretch;
            this._1_C_SendToBack.FlatAppearance.BorderSize = 0;
            this._1_C_SendToBack.FlatStyle = FlatStyle.Flat;
            this._1_C_SendToBack.Image = Cymeto.KnowledgeBlocks.Properties.Resources.SendToBack;
            this._1_C_SendToBack.Location = new Point(164, 4);
            this._1_C_SendToBack.Margin = new Padding(2);
            this._1_C_SendToBack.Name = "_1_C_SendToBack";
            this._1_C_SendToBack.Size = new Size(16, 16);
            this._1_C_SendToBack.TabIndex = 7;
            this.toolTip.SetToolTip(this._1_C_SendToBack, "Send to back");
            this._1_C_SendToBack.UseVisualStyleBackColor = true;
            this._1_C_SendToBack.Click += new EventHandler(this._1_C_SendToBack_Click);
            // 
            // _1_C_BringToFront
            // 
            this._1_C_BringToFront.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_BringToFront.BackgroundImageLayout = ImageLayout.Stretch;
            this._1_C_BringToFront.FlatAppearance.BorderSize = 0;
            this._1_C_BringToFront.FlatStyle = FlatStyle.Flat;
            this._1_C_BringToFront.Image = Cymeto.KnowledgeBlocks.Properties.Resources.BringToFront;
            this._1_C_BringToFront.Location = new Point(144, 4);
            this._1_C_BringToFront.Margin = new Padding(2);
            this._1_C_BringToFront.Name = "_1_C_BringToFront";
            this._1_C_BringToFront.Size = new Size(16, 16);
            this._1_C_BringToFront.TabIndex = 6;
            this.toolTip.SetToolTip(this._1_C_BringToFront, "Bring to front");
            this._1_C_BringToFront.UseVisualStyleBackColor = true;
            this._1_C_BringToFront.Click += new EventHandler(this._1_C_BringToFront_Click);
            // 
            // _1_C_MoveBack
            // 
            this._1_C_MoveBack.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_MoveBack.BackgroundImageLayout = ImageLayout.Stretch;
            this._1_C_MoveBack.FlatAppearance.BorderSize = 0;
            this._1_C_MoveBack.FlatStyle = FlatStyle.Flat;
            this._1_C_MoveBack.Image = Cymeto.KnowledgeBlocks.Properties.Resources.SendBackward;
            this._1_C_MoveBack.Location = new Point(124, 4);
            this._1_C_MoveBack.Margin = new Padding(2);
            this._1_C_MoveBack.Name = "_1_C_MoveBack";
            this._1_C_MoveBack.Size = new Size(16, 16);
            this._1_C_MoveBack.TabIndex = 5;
            this.toolTip.SetToolTip(this._1_C_MoveBack, "Move back");
            this._1_C_MoveBack.UseVisualStyleBackColor = true;
            this._1_C_MoveBack.Click += new EventHandler(this._1_C_MoveBack_Click);
            // 
            // _1_C_MoveForward
            // 
            this._1_C_MoveForward.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_MoveForward.BackgroundImageLayout = ImageLayout.Stretch;
            this._1_C_MoveForward.FlatAppearance.BorderSize = 0;
            this._1_C_MoveForward.FlatStyle = FlatStyle.Flat;
            this._1_C_MoveForward.Image = Cymeto.KnowledgeBlocks.Properties.Resources.BringForward;
            this._1_C_MoveForward.Location = new Point(104, 4);
            this._1_C_MoveForward.Margin = new Padding(2);
            this._1_C_MoveForward.Name = "_1_C_MoveForward";
            this._1_C_MoveForward.Size = new Size(16, 16);
            this._1_C_MoveForward.TabIndex = 4;
            this.toolTip.SetToolTip(this._1_C_MoveForward, "Move forward");
            this._1_C_MoveForward.UseVisualStyleBackColor = true;
            this._1_C_MoveForward.Click += new EventHandler(this._1_C_MoveForward_Click);
            // 
            // _1_C_Snap
            // 
            this._1_C_Snap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_Snap.BackgroundImageLayout = ImageLayout.Stretch;
            this._1_C_Snap.FlatAppearance.BorderSize = 0;
            this._1_C_Snap.FlatStyle = FlatStyle.Flat;
            this._1_C_Snap.Image = Cymeto.KnowledgeBlocks.Properties.Resources.AlignToGrid;
            this._1_C_Snap.Location = new Point(64, 4);
            this._1_C_Snap.Margin = new Padding(2);
            this._1_C_Snap.Name = "_1_C_Snap";
            this._1_C_Snap.Size = new Size(16, 16);
            this._1_C_Snap.TabIndex = 3;
            this.toolTip.SetToolTip(this._1_C_Snap, "Snap to grid");
            this._1_C_Snap.UseVisualStyleBackColor = true;
            this._1_C_Snap.Click += new EventHandler(this._1_C_Snap_Click);
            // 
            // _1_C_Delete
            // 
            this._1_C_Delete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_Delete.FlatAppearance.BorderSize = 0;
            this._1_C_Delete.FlatStyle = FlatStyle.Flat;
            this._1_C_Delete.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Delete;
            this._1_C_Delete.Location = new Point(44, 4);
            this._1_C_Delete.Margin = new Padding(2);
            this._1_C_Delete.Name = "_1_C_Delete";
            this._1_C_Delete.Size = new Size(16, 16);
            this._1_C_Delete.TabIndex = 2;
            this.toolTip.SetToolTip(this._1_C_Delete, "Delete knowledge blocks");
            this._1_C_Delete.UseVisualStyleBackColor = true;
            this._1_C_Delete.Click += new EventHandler(this._1_C_Delete_Click);
            // 
            // _1_C_Paste
            // 
            this._1_C_Paste.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_Paste.FlatAppearance.BorderSize = 0;
            this._1_C_Paste.FlatStyle = FlatStyle.Flat;
            this._1_C_Paste.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Paste;
            this._1_C_Paste.Location = new Point(24, 4);
            this._1_C_Paste.Margin = new Padding(2);
            this._1_C_Paste.Name = "_1_C_Paste";
            this._1_C_Paste.Size = new Size(16, 16);
            this._1_C_Paste.TabIndex = 1;
            this.toolTip.SetToolTip(this._1_C_Paste, "Paste knowledge blocks");
            this._1_C_Paste.UseVisualStyleBackColor = true;
            this._1_C_Paste.Click += new EventHandler(this._1_C_Paste_Click);
            // 
            // _1_C_Copy
            // 
            this._1_C_Copy.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_C_Copy.BackgroundImageLayout = ImageLayout.Stretch;
            this._1_C_Copy.FlatAppearance.BorderSize = 0;
            this._1_C_Copy.FlatStyle = FlatStyle.Flat;
            this._1_C_Copy.Image = Cymeto.KnowledgeBlocks.Properties.Resources.Copy;
            this._1_C_Copy.Location = new Point(4, 4);
            this._1_C_Copy.Margin = new Padding(2);
            this._1_C_Copy.Name = "_1_C_Copy";
            this._1_C_Copy.Size = new Size(16, 16);
            this._1_C_Copy.TabIndex = 0;
            this.toolTip.SetToolTip(this._1_C_Copy, "Copy knowledge blocks");
            this._1_C_Copy.UseVisualStyleBackColor = true;
            this._1_C_Copy.Click += new EventHandler(this._1_C_Copy_Click);
            // 
            // _2_LabelAppearance
            // 
            this._2_LabelAppearance.AutoEllipsis = true;
            this._2_LabelAppearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._2_LabelAppearance.Location = new Point(18, 59);
            this._2_LabelAppearance.Margin = new Padding(0);
            this._2_LabelAppearance.Name = "_2_LabelAppearance";
            this._2_LabelAppearance.Size = new Size(78, 16);
            this._2_LabelAppearance.TabIndex = 4;
            this._2_LabelAppearance.Text = "Appearance";
            this._2_LabelAppearance.Click += new EventHandler(this._2_Appearance_Click);
            // 
            // _1_Commands
            // 
            this._1_Commands.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._1_Commands.Controls.Add(this._1_C_ShowGrid);
            this._1_Commands.Controls.Add(this._1_C_SendToBack);
            this._1_Commands.Controls.Add(this._1_C_BringToFront);
            this._1_Commands.Controls.Add(this._1_C_MoveBack);
            this._1_Commands.Controls.Add(this._1_C_MoveForward);
            this._1_Commands.Controls.Add(this._1_C_Snap);
            this._1_Commands.Controls.Add(this._1_C_Delete);
            this._1_Commands.Controls.Add(this._1_C_Paste);
            this._1_Commands.Controls.Add(this._1_C_Copy);
            this._1_Commands.Location = new Point(2, 39);
            this._1_Commands.Name = "_1_Commands";
            this._1_Commands.Size = new Size(263, 22);
            this._1_Commands.TabIndex = 6;
            // 
            // _2_Appearance
            // 
            this._2_Appearance.Controls.Add(this._2_AppearancePicker);
            this._2_Appearance.Cursor = Cursors.IBeam;
            this._2_Appearance.Location = new Point(4, 78);
            this._2_Appearance.Margin = new Padding(0);
            this._2_Appearance.Name = "_2_Appearance";
            this._2_Appearance.Size = new Size(278, 250);
            this._2_Appearance.TabIndex = 5;
            // 
            // _2_AppearancePicker
            // 
            this._2_AppearancePicker.BlockActive = true;
            this._2_AppearancePicker.BlocksPanel = null;
            this._2_AppearancePicker.Dock = DockStyle.Fill;
            this._2_AppearancePicker.Enabled = false;
            this._2_AppearancePicker.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._2_AppearancePicker.Location = new Point(0, 0);
            this._2_AppearancePicker.Margin = new Padding(0);
            this._2_AppearancePicker.MinimumSize = new Size(250, 250);
            this._2_AppearancePicker.Name = "_2_AppearancePicker";
            this._2_AppearancePicker.SettingColorProperty = BlockPropertiesEnum.none;
            this._2_AppearancePicker.Size = new Size(278, 250);
            this._2_AppearancePicker.TabIndex = 0;
            this._2_AppearancePicker.Text = "knowledgeBlockAppearancePicker1";
            this._2_AppearancePicker.TextActive = false;
            // 
            // _3_LabelFilter
            // 
            this._3_LabelFilter.AutoEllipsis = true;
            this._3_LabelFilter.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._3_LabelFilter.Location = new Point(18, 328);
            this._3_LabelFilter.Margin = new Padding(0);
            this._3_LabelFilter.Name = "_3_LabelFilter";
            this._3_LabelFilter.Size = new Size(78, 16);
            this._3_LabelFilter.TabIndex = 11;
            this._3_LabelFilter.Text = "Filter";
            this._3_LabelFilter.Click += new EventHandler(this._3_Filter_Click);
            // 
            // _3_Filter
            // 
            this._3_Filter.Controls.Add(this._3_FilterPicker);
            this._3_Filter.Location = new Point(8, 348);
            this._3_Filter.Name = "_3_Filter";
            this._3_Filter.Size = new Size(274, 122);
            this._3_Filter.TabIndex = 13;
            // 
            // _3_FilterPicker
            // 
            this._3_FilterPicker.AutoSize = true;
            this._3_FilterPicker.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._3_FilterPicker.CalculatedDateSet = false;
            this._3_FilterPicker.Column2Set = false;
            this._3_FilterPicker.CompareTypeSet = false;
            this._3_FilterPicker.CompareValueSet = false;
            this._3_FilterPicker.Dock = DockStyle.Fill;
            this._3_FilterPicker.Location = new Point(0, 0);
            this._3_FilterPicker.MultipleCalculatedDateSelected = false;
            this._3_FilterPicker.MultipleColumn2Selected = false;
            this._3_FilterPicker.MultipleColumnSelected = false;
            this._3_FilterPicker.MultipleCompareTypeSelected = false;
            this._3_FilterPicker.MultipleCompareValueSelected = false;
            this._3_FilterPicker.MultipleDataTypeSelected = false;
            this._3_FilterPicker.MultipleOperationSelected = false;
            this._3_FilterPicker.MultiplePlusMinusDaySelected = false;
            this._3_FilterPicker.MultiplePlusMinusMonthSelected = false;
            this._3_FilterPicker.MultiplePlusMinusQuarterSelected = false;
            this._3_FilterPicker.MultiplePlusMinusWeekSelected = false;
            this._3_FilterPicker.MultiplePlusMinusYearSelected = false;
            this._3_FilterPicker.MultipleTextSelected = false;
            this._3_FilterPicker.MultipleVariableTypeSelected = false;
            this._3_FilterPicker.Name = "_3_FilterPicker";
            this._3_FilterPicker.OperationSet = false;
            this._3_FilterPicker.PlusMinusDaySet = false;
            this._3_FilterPicker.PlusMinusMonthSet = false;
            this._3_FilterPicker.PlusMinusQuarterSet = false;
            this._3_FilterPicker.PlusMinusWeekSet = false;
            this._3_FilterPicker.PlusMinusYearSet = false;
            this._3_FilterPicker.SelectedFilter = null;
            this._3_FilterPicker.Size = new Size(274, 122);
            this._3_FilterPicker.TabIndex = 0;
            this._3_FilterPicker.TextSet = false;
            this._3_FilterPicker.VariableTypeSet = false;
            this._3_FilterPicker.SelectedFilterChanged += new EventHandler(this._3_FilterPicker_SelectedFilterChanged);
            // 
            // _4_LabelJoin
            // 
            this._4_LabelJoin.AutoEllipsis = true;
            this._4_LabelJoin.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._4_LabelJoin.Location = new Point(24, 473);
            this._4_LabelJoin.Margin = new Padding(0);
            this._4_LabelJoin.Name = "_4_LabelJoin";
            this._4_LabelJoin.Size = new Size(78, 16);
            this._4_LabelJoin.TabIndex = 14;
            this._4_LabelJoin.Text = "Join";
            this._4_LabelJoin.Click += new EventHandler(this._4_Join_Click);
            // 
            // _4_Join
            // 
            this._4_Join.Controls.Add(this._4_JoinPicker);
            this._4_Join.Location = new Point(8, 492);
            this._4_Join.Name = "_4_Join";
            this._4_Join.Size = new Size(274, 122);
            this._4_Join.TabIndex = 16;
            // 
            // _4_JoinPicker
            // 
            this._4_JoinPicker.Dock = DockStyle.Fill;
            this._4_JoinPicker.Location = new Point(0, 0);
            this._4_JoinPicker.MultipleTextSelected = false;
            this._4_JoinPicker.Name = "_4_JoinPicker";
            this._4_JoinPicker.SelectedText = null;
            this._4_JoinPicker.Size = new Size(274, 122);
            this._4_JoinPicker.TabIndex = 0;
            this._4_JoinPicker.SelectedTextChanged += new EventHandler(this._4_JoinPicker_SelectedTextChanged);
            // 
            // _5_LabelAggregate
            // 
            this._5_LabelAggregate.AutoEllipsis = true;
            this._5_LabelAggregate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._5_LabelAggregate.Location = new Point(23, 617);
            this._5_LabelAggregate.Margin = new Padding(0);
            this._5_LabelAggregate.Name = "_5_LabelAggregate";
            this._5_LabelAggregate.Size = new Size(119, 16);
            this._5_LabelAggregate.TabIndex = 17;
            this._5_LabelAggregate.Text = "Aggregate summary";
            this._5_LabelAggregate.Click += new EventHandler(this._5_Aggregate_Click);
            // 
            // _5_Aggregate
            // 
            this._5_Aggregate.Controls.Add(this._5_AggregatePicker);
            this._5_Aggregate.Location = new Point(10, 636);
            this._5_Aggregate.Name = "_5_Aggregate";
            this._5_Aggregate.Size = new Size(274, 211);
            this._5_Aggregate.TabIndex = 19;
            // 
            // _5_AggregatePicker
            // 
            this._5_AggregatePicker.BackColor = Color.LightSkyBlue;
            this._5_AggregatePicker.Dock = DockStyle.Fill;
            this._5_AggregatePicker.Library = null;
            this._5_AggregatePicker.Location = new Point(0, 0);
            this._5_AggregatePicker.Name = "_5_AggregatePicker";
            this._5_AggregatePicker.SelectedAggregate = null;
            this._5_AggregatePicker.Size = new Size(274, 211);
            this._5_AggregatePicker.TabIndex = 0;
            this._5_AggregatePicker.SelectedAggregateChanged += new EventHandler(this._5_AggregatePicker_SelectedAggregateChanged);
            this._5_AggregatePicker.QueryUpdateRequested += new EventHandler(this._5_AggregatePicker_QueryUpdateRequested);
            // 
            // _5_ButtonAggregate
            // 
            this._5_ButtonAggregate.BackgroundImage = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;
            this._5_ButtonAggregate.FlatAppearance.BorderSize = 0;
            this._5_ButtonAggregate.FlatStyle = FlatStyle.Flat;
            this._5_ButtonAggregate.Location = new Point(7, 617);
            this._5_ButtonAggregate.Margin = new Padding(0);
            this._5_ButtonAggregate.Name = "_5_ButtonAggregate";
            this._5_ButtonAggregate.Size = new Size(16, 16);
            this._5_ButtonAggregate.TabIndex = 18;
            this._5_ButtonAggregate.UseVisualStyleBackColor = true;
            this._5_ButtonAggregate.Click += new EventHandler(this._5_Aggregate_Click);
            // 
            // _4_ButtonJoin
            // 
            this._4_ButtonJoin.BackgroundImage = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;
            this._4_ButtonJoin.FlatAppearance.BorderSize = 0;
            this._4_ButtonJoin.FlatStyle = FlatStyle.Flat;
            this._4_ButtonJoin.Location = new Point(8, 473);
            this._4_ButtonJoin.Margin = new Padding(0);
            this._4_ButtonJoin.Name = "_4_ButtonJoin";
            this._4_ButtonJoin.Size = new Size(16, 16);
            this._4_ButtonJoin.TabIndex = 15;
            this._4_ButtonJoin.UseVisualStyleBackColor = true;
            this._4_ButtonJoin.Click += new EventHandler(this._4_Join_Click);
            // 
            // _3_ButtonFilter
            // 
            this._3_ButtonFilter.BackgroundImage = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;
            this._3_ButtonFilter.FlatAppearance.BorderSize = 0;
            this._3_ButtonFilter.FlatStyle = FlatStyle.Flat;
            this._3_ButtonFilter.Location = new Point(2, 328);
            this._3_ButtonFilter.Margin = new Padding(0);
            this._3_ButtonFilter.Name = "_3_ButtonFilter";
            this._3_ButtonFilter.Size = new Size(16, 16);
            this._3_ButtonFilter.TabIndex = 12;
            this._3_ButtonFilter.UseVisualStyleBackColor = true;
            this._3_ButtonFilter.Click += new EventHandler(this._3_Filter_Click);
            // 
            // _1_ButtonCommands
            // 
            this._1_ButtonCommands.BackgroundImage = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;
            this._1_ButtonCommands.FlatAppearance.BorderSize = 0;
            this._1_ButtonCommands.FlatStyle = FlatStyle.Flat;
            this._1_ButtonCommands.Location = new Point(2, 27);
            this._1_ButtonCommands.Margin = new Padding(0);
            this._1_ButtonCommands.Name = "_1_ButtonCommands";
            this._1_ButtonCommands.Size = new Size(16, 16);
            this._1_ButtonCommands.TabIndex = 8;
            this._1_ButtonCommands.UseVisualStyleBackColor = true;
            this._1_ButtonCommands.Click += new EventHandler(this._1_Commands_Click);
            // 
            // _2_ButtonAppearance
            // 
            this._2_ButtonAppearance.BackgroundImage = Cymeto.KnowledgeBlocks.Properties.Resources.Collapse;
            this._2_ButtonAppearance.FlatAppearance.BorderSize = 0;
            this._2_ButtonAppearance.FlatStyle = FlatStyle.Flat;
            this._2_ButtonAppearance.Location = new Point(2, 59);
            this._2_ButtonAppearance.Margin = new Padding(0);
            this._2_ButtonAppearance.Name = "_2_ButtonAppearance";
            this._2_ButtonAppearance.Size = new Size(16, 16);
            this._2_ButtonAppearance.TabIndex = 7;
            this._2_ButtonAppearance.UseVisualStyleBackColor = true;
            this._2_ButtonAppearance.Click += new EventHandler(this._2_Appearance_Click);
            // 
            // _6_AggregateGrid
            // 
            this._6_AggregateGrid.AllowExpandCollapse = true;
            this._6_AggregateGrid.BackColor = SystemColors.Control;
            this._6_AggregateGrid.LabelText = "Aggregate detail";
            this._6_AggregateGrid.Location = new Point(10, 854);
            this._6_AggregateGrid.Margin = new Padding(0);
            this._6_AggregateGrid.Name = "_6_AggregateGrid";
            this._6_AggregateGrid.PanelHeight = 184;
            this._6_AggregateGrid.Size = new Size(274, 200);
            this._6_AggregateGrid.TabIndex = 20;
            this._6_AggregateGrid.ExpandCollapseChanged += new EventHandler(this._6_AggregateGrid_ExpandCollapseChanged);
            this._6_AggregateGrid.Resize += new EventHandler(this._6_AggregateGrid_Resize);
            // 
            // _7_ParallelSet
            // 
            this._7_ParallelSet.AllowExpandCollapse = true;
            this._7_ParallelSet.BackColor = SystemColors.Control;
            this._7_ParallelSet.LabelText = "Parallel Set";
            this._7_ParallelSet.Location = new Point(10, 954);
            this._7_ParallelSet.Margin = new Padding(0);
            this._7_ParallelSet.Name = "_7_ParallelSet";
            this._7_ParallelSet.PanelHeight = 184;
            this._7_ParallelSet.Size = new Size(274, 200);
            this._7_ParallelSet.TabIndex = 21;
            this._7_ParallelSet.ExpandCollapseChanged += new EventHandler(this._7_ParallelSet_ExpandCollapseChanged);
            this._7_ParallelSet.Resize += new EventHandler(this._7_ParallelSet_Resize);
            // 
            // ContextMenu
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.BackColor = Color.White;
            this.ClientSize = new Size(292, 1062);
            this.Controls.Add(this._7_ParallelSet);
            this.Controls.Add(this._6_AggregateGrid);
            this.Controls.Add(this._5_Aggregate);
            this.Controls.Add(this._5_ButtonAggregate);
            this.Controls.Add(this._5_LabelAggregate);
            this.Controls.Add(this._4_Join);
            this.Controls.Add(this._4_ButtonJoin);
            this.Controls.Add(this._4_LabelJoin);
            this.Controls.Add(this._3_Filter);
            this.Controls.Add(this._3_ButtonFilter);
            this.Controls.Add(this._3_LabelFilter);
            this.Controls.Add(this._0_Move);
            this.Controls.Add(this._0_Close);
            this.Controls.Add(this._1_ButtonCommands);
            this.Controls.Add(this._2_ButtonAppearance);
            this.Controls.Add(this._1_Commands);
            this.Controls.Add(this._2_Appearance);
            this.Controls.Add(this._2_LabelAppearance);
            this.Controls.Add(this._1_LabelCommands);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MinimumSize = new Size(250, 0);
            this.Name = "ContextMenu";
            this.Padding = new Padding(5);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ContextMenu";
            this.TopMost = true;
            this.MouseUp += new MouseEventHandler(this.CymetoContextMenu_MouseUp);
            this.Activated += new EventHandler(this.ContextMenu_Activated);
            this.MouseDown += new MouseEventHandler(this.CymetoContextMenu_MouseDown);
            this.MouseMove += new MouseEventHandler(this.CymetoContextMenu_MouseMove);
            this._1_Commands.ResumeLayout(false);
            this._2_Appearance.ResumeLayout(false);
            this._3_Filter.ResumeLayout(false);
            this._3_Filter.PerformLayout();
            this._4_Join.ResumeLayout(false);
            this._5_Aggregate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
