/*
 * Runs the main editing window. Toolbar clicks go to one shared KnowledgeBlocksDocument (doc),
 * which reads and writes the canvas, library and print panels that InitForm hands it. New, open,
 * close and the save prompts all pass through AskToSaveChanges, which returns Cancel to abort,
 * while Save and SaveAs write the file and feed a most-recently-used list kept in user settings
 * and shown under the Open button. The remaining handlers toggle canvas settings, change zoom and
 * z-order, enable buttons from the selection or clipboard, and refresh result blocks. When isTrial
 * is true, opening, saving and printing are refused with a message.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks.Properties;

namespace Cymeto.KnowledgeBlocks
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds the form without loading any file.
        /// </summary>
        public MainForm()
        {
            InitForm();
        }

        /// <summary>
        /// Sets up the form like the default constructor, then loads fileName; unlike the Open
        /// button, the path is not added to the recent-files list.
        /// </summary>
        public MainForm(string fileName)
        {
            InitForm();

            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to open documents!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            doc.OpenKnowledgeControlDocument(fileName);
            Text = doc.FileName;
        }

        /// <summary>
        /// Both constructors call this first, because every handler relies on doc and the helper
        /// forms it creates; libraryDesigner and dsPicker must exist before doc is given panels
        /// taken from them.
        /// </summary>
        void InitForm()
        {
            InitializeComponent();

            // Stops the splitter from shrinking the properties pane below 270 pixels.
            splitContainer1.Panel2MinSize = 270;
            SetKnowledgeBlockPropertiesControlWidth();

            aboutForm = new AboutKB();

            // These events drive the enabled state of the copy, paste, delete and z-order buttons.
            knowledgeControlPanel.AfterSelectedCymetoControlsChanged += KnowledgeControlPanelAfterSelectedCymetoControlsChanged;
            knowledgeControlPanel.BlocksCopiedToClipboard += KnowledgeControlPanelBlocksCopiedToClipboard;

            libraryDesigner = new LibraryDesignerForm();
            dsPicker = new DataSourcePickerForm();
            messageForm = new MessageForm("");

            // Tells the properties control which canvas it edits.
            knowledgeBlockPropertiesControl1.ParentPanel = knowledgeControlPanel;

            // doc holds references to every panel it loads into, saves from or prints, so open,
            // save and print all run through it.
            doc = new KnowledgeBlocksDocument();
            doc.KnowledgePanel = knowledgeControlPanel;
            doc.LibraryPanel = libraryDesigner.libraryDesignerPanel1;
            doc.LibraryPrintPanel = libraryDesigner.libraryDesignerPanel1.PrintPanel;
            doc.KnowledgePrintPanel = knowledgeControlPanel.PrintPanel;
            doc.LibraryControl = libraryControl;
            doc.DataSourcePicker = dsPicker.dataSourcePicker;
            doc.MessageForm = messageForm;

            // The toolbar check marks copy the canvas's starting values, so both begin checked
            // because the designer sets Snap and ShowGrid to true.
            snapButton.Checked = knowledgeControlPanel.Snap;
            gridButton.Checked = knowledgeControlPanel.ShowGrid;

            splitContainer1.Panel2.Resize += Panel2_Resize;
            // Stays disabled until a node whose Tag is a DBTable is selected in the library tree.
            deleteDataSource.Enabled = false;
            deleteDataSource.ToolTipText = "Delete datasource";

            libraryControl.LibraryTree.AfterSelect += LibraryTree_AfterSelect;
            FormClosing += MainForm_FormClosing;

            UpdateMRUList();
        }

        /// <summary>
        /// Rebuilds the Open drop-down from the stored list: with three stored paths it ends as
        /// "Open...", a separator, then the three paths in stored order, and a second call removes
        /// those four items before adding them again.
        /// </summary>
        private void UpdateMRUList()
        {
            StringCollection MRU = UserSettings.Default.MRU;

            // Index 0 is the fixed "Open..." item, so only the separator and path items are
            // removed, each with its click handler detached first.
            while (openButton.DropDownItems.Count > 1)
            {
                openButton.DropDownItems[openButton.DropDownItems.Count - 1].Click -= openMRUButton_Click;
                openButton.DropDownItems.RemoveAt(openButton.DropDownItems.Count - 1);
            }

            if (MRU != null && MRU.Count > 0)
            {
                ToolStripSeparator separator = new ToolStripSeparator();
                openButton.DropDownItems.Add(separator);

                for (int n = 0; n < MRU.Count; n++)
                {
                    var mi = new ToolStripMenuItem(MRU[n]);
                    mi.Click += openMRUButton_Click;
                    openButton.DropDownItems.Add(mi);
                }
            }
        }

        /// <summary>
        /// Puts fileName at the front of the stored list, then saves the settings and rebuilds the
        /// menu; a path already present (exact string match) is left where it is and nothing is
        /// saved or rebuilt.
        /// </summary>
        private void AddFileToMRUList(string fileName)
        {
            StringCollection MRU = UserSettings.Default.MRU;

            // Null when no list has been stored yet; the new collection is written back to the
            // settings below.
            if (MRU == null)
            {
                MRU = new StringCollection();
            }

            if (!MRU.Contains(fileName))
            {
                MRU.Insert(0, fileName);

                // Caps the list at ten: with ten entries, inserting gives eleven and RemoveAt(10)
                // drops the oldest.
                while (MRU.Count > 10)
                {
                    MRU.RemoveAt(10);
                }

                UserSettings.Default.MRU = MRU;
                UserSettings.Default.Save();

                UpdateMRUList();
            }
        }

        private void newButton_ButtonClick(object sender, EventArgs e)
        {
            NewDocument(false);
        }

        private void newUsingCurrentLibraryMenuItem_Click(object sender, EventArgs e)
        {
            NewDocument(true);
        }

        /// <summary>
        /// drs starts as Yes, so with nothing unsaved the new document is created without a prompt;
        /// Cancel from the prompt or from the save dialog keeps the current document.
        /// </summary>
        private void NewDocument(bool usingCurrentLibrary)
        {
            var drs = DialogResult.Yes;

            if (!doc.ChangesSaved)
            {
                drs = AskToSaveChanges();
            }

            if (drs != DialogResult.Cancel)
            {
                doc.NewKnowledgeControlDocument(usingCurrentLibrary);
            }

            Text = doc.FileName;
        }

        /// <summary>
        /// When isTrial is false, unsaved changes are offered for saving and Cancel keeps the
        /// window open via e.Cancel, returning before any connection is closed; in trial mode there
        /// is no prompt.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var drs = DialogResult.Yes;

            if (!isTrial)
            {
                if (!doc.ChangesSaved)
                {
                    drs = AskToSaveChanges();
                }

                if (drs == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Closes the connection of each data-access object the document holds before the form
            // goes away.
            for (int n = 0; n < doc.Dals.Count; n++)
            {
                doc.Dals[n].CloseConnection();
            }
        }

        /// <summary>
        /// Returns No to discard, Cancel to abort, or for Yes the result of Save: OK after
        /// overwriting a known file, otherwise the save dialog's own result, so cancelling the Save
        /// As dialog also returns Cancel and callers then abort.
        /// </summary>
        private DialogResult AskToSaveChanges()
        {
            var dr = MessageBox.Show("Save changes to document " + doc.FileName + "?", "Save changes...",
                                     MessageBoxButtons.YesNoCancel,
                                     MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if (dr == DialogResult.Yes)
            {
                dr = Save();
            }

            return dr;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to save documents!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            Save();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to save documents!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            SaveAs();
        }

        /// <summary>
        /// A document that already has a file on disk is overwritten in place; any other goes
        /// through SaveAs so the user picks a path.
        /// </summary>
        private DialogResult Save()
        {
            if (doc.SavedToDisk)
            {
                doc.SaveKnowledgeControlDocument(doc.FileName);
                AddFileToMRUList(doc.FileName);

                return DialogResult.OK;
            }
            else
            {
                return SaveAs();
            }
        }

        /// <summary>
        /// The dialog is prefilled with the current name; on OK the title and the recent-files list
        /// take doc.FileName after the save, not the dialog path.
        /// </summary>
        private DialogResult SaveAs()
        {
            saveFileDialog.FileName = doc.FileName;
            var dr = saveFileDialog.ShowDialog();

            if (dr == DialogResult.OK)
            {
                doc.SaveKnowledgeControlDocument(saveFileDialog.FileName);
                Text = doc.FileName;
                AddFileToMRUList(doc.FileName);
            }

            return dr;
        }

        /// <summary>
        /// The file dialog only opens after the save prompt is passed; cancelling the file dialog
        /// leaves the current document loaded.
        /// </summary>
        private void openButton_Click(object sender, EventArgs e)
        {
            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to open documents!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            var drs = DialogResult.Yes;

            if (!doc.ChangesSaved)
            {
                drs = AskToSaveChanges();
            }

            if (drs != DialogResult.Cancel)
            {
                var dr = openFileDialog.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    doc.OpenKnowledgeControlDocument(openFileDialog.FileName);
                    Text = doc.FileName;
                    AddFileToMRUList(doc.FileName);
                }
            }
        }

        /// <summary>
        /// sender is one of the recent-file items, whose Text holds the stored path; the list order
        /// is not changed by opening from it.
        /// </summary>
        private void openMRUButton_Click(object sender, EventArgs e)
        {
            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to open documents!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            var drs = DialogResult.Yes;

            if (!doc.ChangesSaved)
            {
                drs = AskToSaveChanges();
            }

            if (drs != DialogResult.Cancel)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)sender;
                doc.OpenKnowledgeControlDocument(mi.Text);
                Text = doc.FileName;
            }
        }

        private void copyButton_Click(object sender, EventArgs e)
        {
            knowledgeControlPanel.CopySelectedBlocksToClipboard();
        }

        private void pasteButton_Click(object sender, EventArgs e)
        {
            knowledgeControlPanel.PasteFromClipboard();
        }

        /// <summary>
        /// After deleting blocks, the delete-datasource button is re-evaluated from the library
        /// tree: enabled only when the selected node's Tag is exactly a DBTable, so a subclass does
        /// not count.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            knowledgeControlPanel.DeleteSelectedBlocks();

            if (libraryControl.LibraryTree.SelectedNode == null)
            {
                deleteDataSource.Enabled = false;
                return;
            }

            if (libraryControl.LibraryTree.SelectedNode.Tag.GetType() == typeof(DBTable))
            {
                deleteDataSource.Enabled = true;
            }
            else
            {
                deleteDataSource.Enabled = false;
            }
        }

        /// <summary>
        /// Flips snapping, keeps the check mark in step and repaints the form.
        /// </summary>
        private void snapButton_Click(object sender, EventArgs e)
        {
            knowledgeControlPanel.Snap = !knowledgeControlPanel.Snap;
            snapButton.Checked = knowledgeControlPanel.Snap;
            Invalidate();
        }

        /// <summary>
        /// The grid is drawn by the canvas, so the canvas itself is repainted.
        /// </summary>
        private void gridButton_Click(object sender, EventArgs e)
        {
            knowledgeControlPanel.ShowGrid = !knowledgeControlPanel.ShowGrid;
            gridButton.Checked = knowledgeControlPanel.ShowGrid;
            knowledgeControlPanel.Invalidate();
        }

        /// <summary>
        /// Walks the selection from last to first; each selected item must be a KnowledgeControl or
        /// the cast throws.
        /// </summary>
        private void frontButton_Click(object sender, EventArgs e)
        {
            for (int n = knowledgeControlPanel.SelectedCymetoControls.Count - 1; n >= 0; n--)
            {
                ((KnowledgeControl)knowledgeControlPanel.SelectedCymetoControls[n]).MoveForward();
            }
        }

        /// <summary>
        /// Walks the selection from first to last, the opposite direction to moving forward.
        /// </summary>
        private void backButton_Click(object sender, EventArgs e)
        {
            for (int n = 0; n < knowledgeControlPanel.SelectedCymetoControls.Count; n++)
            {
                ((KnowledgeControl)knowledgeControlPanel.SelectedCymetoControls[n]).MoveBack();
            }
        }

        /// <summary>
        /// First to last, like moving back; the send-to-back handler below walks last to first.
        /// </summary>
        private void toFrontButton_Click(object sender, EventArgs e)
        {
            for (int n = 0; n < knowledgeControlPanel.SelectedCymetoControls.Count; n++)
            {
                ((KnowledgeControl)knowledgeControlPanel.SelectedCymetoControls[n]).BringToFront();
            }
        }

        private void toBackButton_Click(object sender, EventArgs e)
        {
            for (int n = knowledgeControlPanel.SelectedCymetoControls.Count - 1; n >= 0; n--)
            {
                ((KnowledgeControl)knowledgeControlPanel.SelectedCymetoControls[n]).SendToBack();
            }
        }

        /// <summary>
        /// Reuses the one message window given to doc in InitForm, showing it if hidden and raising
        /// it either way.
        /// </summary>
        private void showHideSQLForm_Click(object sender, EventArgs e)
        {
            if (!messageForm.Visible)
                messageForm.Show();
            messageForm.BringToFront();
        }

        /// <summary>
        /// Opens the canvas print panel's printer dialog and prints only when it returns OK.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to print documents!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            DialogResult dr = knowledgeControlPanel.PrintPanel.printDialog.ShowDialog();

            if (dr == DialogResult.OK)
            {
                knowledgeControlPanel.PrintPanel.Print();
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to preview documents!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            knowledgeControlPanel.PrintPanel.printPreviewDialog.ShowDialog();
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (isTrial)
            {
                MessageBox.Show("You are using a trial version. Buy registered version to edit page settings!", "Trial version", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            knowledgeControlPanel.PrintPanel.ShowPageSetupDialog();
        }

        /// <summary>
        /// Every key except digits and backspace is suppressed, including '%' and '.', so typed
        /// zoom values are whole numbers; Enter is also suppressed but still applies the value, so
        /// "150" plus Enter becomes "150%" and scale 1.5.
        /// </summary>
        private void comboBoxScaleFactor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b')
            {
                e.Handled = true;
            }

            if (e.KeyChar == '\r')
            {
                if (!comboBoxScaleFactor.Text.EndsWith("%") && comboBoxScaleFactor.Text != "fit to screen")
                {
                    comboBoxScaleFactor.Text = comboBoxScaleFactor.Text + "%";
                }

                ChangeScaleFactor();
            }
        }

        /// <summary>
        /// Applies the same normalisation as pressing Enter: appends "%" unless present or the text
        /// is "fit to screen", then changes the zoom.
        /// </summary>
        private void comboBoxScaleFactorLostFocus(object sender, EventArgs e)
        {
            if (!comboBoxScaleFactor.Text.EndsWith("%") && comboBoxScaleFactor.Text != "fit to screen")
            {
                comboBoxScaleFactor.Text = comboBoxScaleFactor.Text + "%";
            }

            ChangeScaleFactor();
        }

        private void comboBoxScaleFactor_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeScaleFactor();
        }

        /// <summary>
        /// "fit to screen" asks the canvas to fit with a factor of 1; otherwise the percentage
        /// becomes a fraction, so "200%" gives 2 and "25%" gives 0.25, and text that is empty after
        /// removing "%" leaves the zoom unchanged.
        /// </summary>
        private void ChangeScaleFactor()
        {
            try
            {
                if (comboBoxScaleFactor.Text != "fit to screen")
                {
                    string sp = comboBoxScaleFactor.Text.Replace("%", "");
                    if (sp.Trim().Length == 0)
                    {
                        return;
                    }
                    // Convert.ToDecimal parses with the current culture and throws FormatException
                    // on non-numeric text, which the catch below throws on.
                    float scaleFactor = (float)Convert.ToDecimal(sp) / 100;
                    knowledgeControlPanel.ChangeScaleFactor(false, scaleFactor);
                }
                else
                {
                    knowledgeControlPanel.ChangeScaleFactor(true, 1);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The single picker instance is shown modeless; if it is already visible nothing happens.
        /// </summary>
        private void addDataSource_Click(object sender, EventArgs e)
        {
            if (!dsPicker.Visible)
            {
                dsPicker.Show();
            }
        }

        /// <summary>
        /// Removes the table tagged on the selected library node from the document library; the
        /// button is only enabled while such a node is selected.
        /// </summary>
        private void deleteDataSource_Click(object sender, EventArgs e)
        {
            doc.Library.Tables.Remove((DBTable)libraryControl.LibraryTree.SelectedNode.Tag);
            deleteDataSource.Enabled = false;
        }

        /// <summary>
        /// Collapses or restores the library pane; the next handler does the same for the
        /// properties pane.
        /// </summary>
        private void toolShowHideLibrary_Click(object sender, EventArgs e)
        {
            splitContainer.Panel1Collapsed = !splitContainer.Panel1Collapsed;
        }

        private void toolShowHideProperties_Click(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
        }

        /// <summary>
        /// Enables deletion only when the newly selected node's Tag is exactly a DBTable.
        /// </summary>
        private void LibraryTree_AfterSelect(object sender, EventArgs e)
        {
            if (libraryControl.LibraryTree.SelectedNode.Tag.GetType() == typeof(DBTable))
            {
                deleteDataSource.Enabled = true;
            }
            else
            {
                deleteDataSource.Enabled = false;
            }
        }

        private void Panel2_Resize(object sender, EventArgs e)
        {
            SetKnowledgeBlockPropertiesControlWidth();
        }

        /// <summary>
        /// When the properties control is taller than its auto-scrolling pane, a vertical scrollbar
        /// appears, so 17 pixels are left for it: a 300-pixel pane gives a 283-pixel control,
        /// otherwise the control takes the full width.
        /// </summary>
        private void SetKnowledgeBlockPropertiesControlWidth()
        {
            if (knowledgeBlockPropertiesControl1.Height > splitContainer1.Panel2.Height)
            {
                knowledgeBlockPropertiesControl1.Width = splitContainer1.Panel2.Width - 17;
            }
            else
            {
                knowledgeBlockPropertiesControl1.Width = splitContainer1.Panel2.Width;
            }
        }

        /// <summary>
        /// Enables paste only when the clipboard now holds a CymetoControlCollection.
        /// </summary>
        private void KnowledgeControlPanelBlocksCopiedToClipboard(object sender, EventArgs e)
        {
            IDataObject iData = Clipboard.GetDataObject();
            if (iData.GetDataPresent(typeof(CymetoControlCollection)))
            {
                pasteButton.Enabled = true;
            }
            else
            {
                pasteButton.Enabled = false;
            }
        }

        /// <summary>
        /// The six selection-dependent buttons switch together: all on with one or more selected
        /// blocks, all off with none; paste is not affected.
        /// </summary>
        private void KnowledgeControlPanelAfterSelectedCymetoControlsChanged(object sender, EventArgs e)
        {
            if (knowledgeControlPanel.SelectedCymetoControls.Count > 0)
            {
                copyButton.Enabled = true;
                deleteButton.Enabled = true;
                frontButton.Enabled = true;
                backButton.Enabled = true;
                toFrontButton.Enabled = true;
                toBackButton.Enabled = true;
            }
            else
            {
                copyButton.Enabled = false;
                deleteButton.Enabled = false;
                frontButton.Enabled = false;
                backButton.Enabled = false;
                toFrontButton.Enabled = false;
                toBackButton.Enabled = false;
            }
        }

        private void libraryDesignerButton_Click(object sender, EventArgs e)
        {
            if (!libraryDesigner.Visible)
            {
                libraryDesigner.Show();
            }
        }

        /// <summary>
        /// Refreshes only blocks whose exact type is one of the three aggregate or parallel-set
        /// types; others are skipped.
        /// </summary>
        private void updateResults_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            string errors = "";

            for (int n = 0; n < knowledgeControlPanel.CymetoControls.Count; n++)
            {
                if (knowledgeControlPanel.CymetoControls[n].GetType() == typeof(AggregateSummaryControl))
                {
                    try
                    {
                        ((AggregateSummaryControl)(knowledgeControlPanel.CymetoControls[n])).UpdateResults();
                    }
                    catch (Exception ex)
                    {
                        // A failing block does not stop the loop; its message is appended, with no
                        // separator, and all messages are shown in one box at the end.
                        errors += ex.Message;
                    }
                }
                else if (knowledgeControlPanel.CymetoControls[n].GetType() == typeof(AggregateDetailControl))
                {
                    try
                    {
                        ((AggregateDetailControl)(knowledgeControlPanel.CymetoControls[n])).UpdateResults();
                    }
                    catch (Exception ex)
                    {
                        errors += ex.Message;
                    }
                }
                else if (knowledgeControlPanel.CymetoControls[n].GetType() == typeof(ParallelSetControl))
                {
                    try
                    {
                        ((ParallelSetControl)(knowledgeControlPanel.CymetoControls[n])).UpdateResults();
                    }
                    catch (Exception ex)
                    {
                        errors += ex.Message;
                    }
                }
            }

            Cursor.Current = Cursors.Default;

            if (errors.Length > 0)
            {
                MessageBox.Show(errors, "Error!");
            }
        }

        /// <summary>
        /// Reuses the single about window created in InitForm rather than opening a new one.
        /// </summary>
        private void about_Click(object sender, EventArgs e)
        {
            if (!aboutForm.Visible)
            {
                aboutForm.Show();
            }
        }
    }
}
