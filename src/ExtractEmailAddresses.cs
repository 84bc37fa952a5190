using System;
using System.Windows.Forms;

namespace RenbeRix
{
    /// <summary>
    /// This writes the distinct e-mail addresses of the checked nodes to a CSV file in the chosen
    /// folder. ExtractAttachments has the same shape and only keeps its own folder flag.
    /// </summary>
    public class ExtractEmailAddresses : Form
    {
        // Set by Browse once a destination folder is chosen; the main form clears it.
        public static bool m_BoolFolderOpen;
        protected virtual bool FolderOpen { get { return m_BoolFolderOpen; } set { m_BoolFolderOpen = value; } }
        private TextBox textBoxFolder = new TextBox { Name = "textBoxFolder", Left = 12, Top = 14, Width = 320 };

        public ExtractEmailAddresses()
        {
            this.Text = "Extract E-mail Addresses";
            this.ClientSize = new System.Drawing.Size(440, 80);
            Button buttonBrowse = new Button { Name = "buttonBrowse", Text = "Browse", Left = 344, Top = 12 };
            Button buttonExtract = new Button { Name = "buttonExtract", Text = "Extract", Left = 344, Top = 44 };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonExtract.Click += buttonExtract_Click;
            this.Controls.AddRange(new Control[] { textBoxFolder, buttonBrowse, buttonExtract });
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog(this) != DialogResult.OK) return;
                textBoxFolder.Text = fbd.SelectedPath;
                FolderOpen = true;
            }
            catch (Exception) { }
        }

        private void buttonExtract_Click(object sender, EventArgs e)
        {
            try
            {
                if (!FolderOpen)
                {
                    MessageBox.Show(this, "Please select a destination folder.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                Kernel_Email_Converter main = (Kernel_Email_Converter)this.Owner;
                int nCount = main.funToExtract(textBoxFolder.Text);
                MessageBox.Show(this, nCount + (main.m_Choosed == "Email" ? " e-mail addresses saved." : " attachments saved."), CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
            }
            catch (Exception) { }
        }
    }
}
