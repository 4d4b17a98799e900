/*
 * Builds the about dialog in code: a top-down flow panel with the logo resource, the product name
 * and version, and an OK button. The OK button and closes the user starts only hide the form, so
 * one instance can be reused. Other close reasons let it close normally.
 */
using System;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// The about box: the product's logo, name and version. Closing it only hides it, so
    /// MainForm's About button can show it again.
    /// </summary>
    public class AboutKB : Form
    {
        public AboutKB()
        {
            FlowLayoutPanel flow = new FlowLayoutPanel();
            flow.FlowDirection = FlowDirection.TopDown;
            flow.AutoSize = true;
            flow.Padding = new Padding(10);

            PictureBox logo = new PictureBox();
            logo.Image = Properties.Resources.KnowledgeBlocksLogo;
            logo.SizeMode = PictureBoxSizeMode.AutoSize;
            flow.Controls.Add(logo);

            Label product = new Label();
            product.AutoSize = true;
            // Application reads the name and version from the entry assembly's attributes.
            product.Text = Application.ProductName + " " + Application.ProductVersion;
            flow.Controls.Add(product);

            Button ok = new Button();
            ok.Text = "OK";
            ok.Click += new EventHandler(ok_Click);
            flow.Controls.Add(ok);
            // Pressing Enter clicks OK, which hides the form.
            AcceptButton = ok;

            Controls.Add(flow);
            // The form grows or shrinks to fit the flow panel, which sizes itself to its contents.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "About " + Application.ProductName;
            FormClosing += new FormClosingEventHandler(AboutKB_FormClosing);
        }

        private void ok_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void AboutKB_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes for other reasons, such as application exit, are not cancelled, so shutdown
            // is not blocked.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            Hide();
        }
    }
}
