/*
 * Builds a two-part control: a flat 16-pixel caption button docked at the top, and a top-down,
 * non-wrapping flow panel that fills the rest as the body. The expanded state lives in _expanded,
 * and SetExpanded is the one place that changes it. It hides or shows the body, resizes the
 * control to the caption alone or to caption plus PanelHeight, updates the caption image and
 * raises ExpandCollapseChanged. Clicking the caption toggles the state only when
 * AllowExpandCollapse is set, while Collapse works regardless.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// A captioned panel; clicking the 16-pixel caption expands or collapses the body below it,
    /// which stacks its controls top-down.
    /// </summary>
    public class ExpandCollapseContainer : UserControl
    {
        private Button _caption = new Button();
        private FlowLayoutPanel _panel = new FlowLayoutPanel();
        private bool _allowExpandCollapse;
        /// <summary>
        /// Starts expanded, so setting PanelHeight before any collapse resizes the control at once.
        /// </summary>
        private bool _expanded = true;
        private int _panelHeight;

        public event EventHandler ExpandCollapseChanged;

        public ExpandCollapseContainer()
        {
            _caption.Dock = DockStyle.Top;
            _caption.Height = 16;
            _caption.FlatStyle = FlatStyle.Flat;
            _caption.FlatAppearance.BorderSize = 0;
            _caption.Padding = new Padding(0);
            _caption.TabStop = false;
            _caption.TextAlign = ContentAlignment.MiddleLeft;
            _caption.ImageAlign = ContentAlignment.MiddleLeft;
            _caption.TextImageRelation = TextImageRelation.ImageBeforeText;
            _caption.Click += new EventHandler(Caption_Click);

            _panel.Dock = DockStyle.Fill;
            _panel.FlowDirection = FlowDirection.TopDown;
            _panel.WrapContents = false;

            // The fill-docked body is added before the caption so that the caption docks first and
            // takes the top 16 pixels, leaving the body the space below it.
            Controls.Add(_panel);
            Controls.Add(_caption);
        }

        public bool AllowExpandCollapse
        {
            get { return _allowExpandCollapse; }
            set
            {
                _allowExpandCollapse = value;
                SetCaptionImage();
            }
        }

        public string LabelText
        {
            get { return _caption.Text; }
            set { _caption.Text = value; }
        }

        /// <summary>
        /// The body that callers fill.
        /// </summary>
        public FlowLayoutPanel Panel
        {
            get { return _panel; }
        }

        /// <summary>
        /// Height of the body when expanded; the control is this plus the caption's height.
        /// </summary>
        public int PanelHeight
        {
            get { return _panelHeight; }
            set
            {
                _panelHeight = value;
                // While collapsed, the value is only stored and is applied on the next expand; for
                // example, 100 gives a height of 116 expanded and 16 collapsed.
                if (_expanded)
                    Height = _caption.Height + value;
            }
        }

        /// <summary>
        /// When AutoSize: as wide as the caption or the body's controls, as high as the caption and the expanded body.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int width = Math.Max(_caption.GetPreferredSize(Size.Empty).Width, _panel.GetPreferredSize(Size.Empty).Width);
            // proposedSize is not used, and a collapsed control asks only for the caption's
            // height.
            return new Size(width, _expanded ? _caption.Height + _panelHeight : _caption.Height);
        }

        public void Collapse()
        {
            SetExpanded(false);
        }

        private void SetExpanded(bool expanded)
        {
            _expanded = expanded;
            _panel.Visible = expanded;
            Height = expanded ? _caption.Height + _panelHeight : _caption.Height;
            SetCaptionImage();
            // Raised on every call, even when the state did not change, such as Collapse on a
            // control that is already collapsed.
            if (ExpandCollapseChanged != null)
                ExpandCollapseChanged(this, EventArgs.Empty);
        }

        private void SetCaptionImage()
        {
            if (!_allowExpandCollapse)
                _caption.Image = null;
            else
                _caption.Image = _expanded ? Properties.Resources.Collapse : Properties.Resources.Expand;
        }

        private void Caption_Click(object sender, EventArgs e)
        {
            if (_allowExpandCollapse)
                SetExpanded(!_expanded);
        }
    }
}
