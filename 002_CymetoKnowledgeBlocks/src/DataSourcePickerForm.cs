/*
 * Hosts the data-source picker in a tool window, optionally giving it a library, and hides the
 * window instead of closing it when the user closes it.
 */
using System;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class DataSourcePickerForm : Form
    {
        public DataSourcePickerForm()
        {
            InitializeComponent();
        }

        public DataSourcePickerForm(DBLibrary library)
        {
            InitializeComponent();
            dataSourcePicker.Library = library;
        }

        private void DataSourcePicker_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as application exit, let the close go ahead.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            // Cancelling keeps the form and its picker undisposed, so the same instance can be
            // shown again.
            e.Cancel = true;
            this.Hide();
        }

        private void dataSourcePicker_Load(object sender, EventArgs e)
        {

        }
    }
}
