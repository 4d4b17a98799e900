/*
 * Wraps a multi-line text box as the editor for one text value that an owner can set and read
 * back. Values pushed in through SelectedText or MultipleTextSelected are written under the
 * _populatingControls guard, so only the user's typing raises SelectedTextChanged.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Cymeto.KnowledgeBlocks
{
    public partial class JoinPicker : UserControl
    {
        /// <summary>
        /// Becomes true only after the user edits the box; setting SelectedText never sets it.
        /// </summary>
        private bool _textSet;
        private bool _multipleTextSelected;
        private string _text;
        private bool _populatingControls;

        public bool TextSet
        {
            get { return _textSet; }
        }
        public bool MultipleTextSelected
        {
            get { return _multipleTextSelected; }
            // Setting true blanks the box without raising SelectedTextChanged but leaves _text as
            // it was; setting false changes nothing on screen.
            set
            {
                _multipleTextSelected = value;
                if (value)
                {
                    _populatingControls = true;
                    tbText.Text = "";
                    _populatingControls = false;
                }
            }
        }
        public string SelectedText
        {
            get { return _text; }
            set
            {
                _text = value;
                PopulateControls();
            }
        }
        public event EventHandler SelectedTextChanged;

        public JoinPicker()
        {
            InitializeComponent();
        }
        private void PopulateControls()
        {
            _populatingControls = true;
            tbText.Text = _text;
            _populatingControls = false;
        }
        private void tbText_TextChanged(object sender, EventArgs e)
        {
            if (!_populatingControls)
            {
                // A user edit that leaves the text equal to _text raises nothing; a real edit also
                // clears the mixed-selection flag.
                if (_text != tbText.Text)
                {
                    _text = tbText.Text;
                    _textSet = true;
                    _multipleTextSelected = false;
                    if (SelectedTextChanged != null)
                        SelectedTextChanged(this, null);
                }
            }
        }
    }
}
