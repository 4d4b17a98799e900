using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// The SQL window: the DAL appends the SQL and parameter values of every query it runs to
    /// MessageBox. Closing it only hides it, so MainForm's SQL button can show it again.
    /// </summary>
    public class MessageForm : Form
    {
        public TextBox MessageBox = new TextBox();

        public MessageForm(string message)
        {
            MessageBox.Dock = DockStyle.Fill;
            MessageBox.Multiline = true;
            MessageBox.ReadOnly = true;
            MessageBox.WordWrap = false;
            MessageBox.ScrollBars = ScrollBars.Both;
            MessageBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            MessageBox.Text = message;
            Controls.Add(MessageBox);

            ClientSize = new Size(640, 480);
            Text = "SQL";
            FormClosing += new FormClosingEventHandler(MessageForm_FormClosing);
        }

        private void MessageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            Hide();
        }
    }
}
