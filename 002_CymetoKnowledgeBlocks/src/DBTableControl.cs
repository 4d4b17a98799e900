/*
 * Shows a DBTable as a collapsible block: its caption as the header, a column count inside, and a
 * small button at the right edge that raises AddToLibraryClicked. Setting Table fills and
 * collapses the block; UpdateRowsColsValues later replaces the contents with row and column counts
 * and so needs Table set first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class DBTableControl : UserControl
    {
        private DBTable _table;

        public DBTable Table { get { return _table; }
            set
            {
                // Setting null leaves the display unchanged.
                _table = value;
                PopulateControls();
            }

        }

        public event EventHandler AddToLibraryClicked;

        public DBTableControl()
        {
            InitializeComponent();

            // Make background of buttons transparent
            Bitmap bmp = (Bitmap)addToLibrary.BackgroundImage;
            bmp.MakeTransparent(Color.FromArgb(255, 0, 255));
            addToLibrary.BackgroundImage = (Image)bmp;
        }

        private void PopulateControls()
        {
            if (_table != null)
            {
                expandCollapseContainer.LabelText = _table.TableCaption;
                Label panelLabel = new Label();
                panelLabel.AutoSize = true;
                panelLabel.Margin = new Padding(0);
                panelLabel.Text = _table.NumberOfColumns.ToString() + " Columns";
                expandCollapseContainer.Panel.Controls.Add(panelLabel);
                // The panel is sized to the single label before collapsing.
                expandCollapseContainer.PanelHeight = panelLabel.Height;
                expandCollapseContainer.Collapse();


                // Uses Width at this moment, so the button sits at the right edge of the current
                // size.
                addToLibrary.Location = new Point(this.Width - addToLibrary.Width, 0);
            }

        }

        private void addToLibrary_Click(object sender, EventArgs e)
        {
            if (AddToLibraryClicked != null)
            {
                AddToLibraryClicked.Invoke(this, null);
            }
        }

        public void UpdateRowsColsValues()
        {
            // Disposing a control removes it from its parent's Controls, which is what shrinks
            // Count and ends this loop.
            while (expandCollapseContainer.Panel.Controls.Count > 0)
                expandCollapseContainer.Panel.Controls[0].Dispose();

            Label rowsLabel = new Label();
            rowsLabel.AutoSize = true;
            rowsLabel.Margin = new Padding(0);
            rowsLabel.Text = _table.NumberOfRows.ToString() + " Rows";
            expandCollapseContainer.Panel.Controls.Add(rowsLabel);

            Label columnsLabel = new Label();
            columnsLabel.AutoSize = true;
            columnsLabel.Margin = new Padding(0);
            columnsLabel.Text = _table.NumberOfColumns.ToString() + " Columns";
            expandCollapseContainer.Panel.Controls.Add(columnsLabel); 

            // Sized as the sum of both label heights.
            expandCollapseContainer.PanelHeight = rowsLabel.Height + columnsLabel.Height;
        }


    }
}
