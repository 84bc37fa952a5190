/*
 * Writes every message of the nodes the main form has collected in m_List into one storage file at
 * the path in the text box, using each node's text as the folder name. The form must be shown with
 * the main converter form as its Owner, since Export reads the node list and the reader from it.
 * Browse only fills the text box. Export checks the path, writes, closes the storage, records the
 * usage and reports the count.
 */
using Aspose.Email.Storage.Pst;
using MimeKit;
using System;
using System.Windows.Forms;

namespace RenbeRix
{
    /// <summary>
    /// This exports every message of the checked nodes into a PST file, under a folder named after
    /// each node.
    /// </summary>
    public class ExportFileDialogMain : Form
    {
        private TextBox textBoxPath = new TextBox { Name = "textBoxPath", Left = 12, Top = 14, Width = 320 };

        public ExportFileDialogMain()
        {
            this.Text = "Export to PST";
            this.ClientSize = new System.Drawing.Size(440, 80);
            Button buttonBrowse = new Button { Name = "buttonBrowse", Text = "Browse", Left = 344, Top = 12 };
            Button buttonExport = new Button { Name = "buttonExport", Text = "Export", Left = 344, Top = 44 };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonExport.Click += buttonExport_Click;
            this.Controls.AddRange(new Control[] { textBoxPath, buttonBrowse, buttonExport });
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog { Filter = "PST files (*.pst)|*.pst", DefaultExt = "pst" };
                if (sfd.ShowDialog(this) == DialogResult.OK) textBoxPath.Text = sfd.FileName;
            }
            catch (Exception) { }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxPath.Text.Trim() == "")
                {
                    MessageBox.Show(this, "Please choose the PST file to export to.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Owner must be the converter form; otherwise the cast or the m_PS access throws,
                // and the catch below ends the click with no message.
                Kernel_Email_Converter main = (Kernel_Email_Converter)this.Owner;
                int nCount = 0;
                // The file is created before any message is read, so an empty m_List still leaves
                // an empty file.
                main.m_PS = PersonalStorage.Create(textBoxPath.Text);
                foreach (TreeNode node in main.m_List)
                {
                    // A folder node yields only the .eml files directly in its folder, and each
                    // checked subfolder is its own entry in m_List, so a file is not read twice.
                    // An MBOX node is streamed message by message from its file.
                    foreach (MimeMessage message in main.funToReadMessages(node))
                    {
                        main.m_PS.AddMessage(node.Text, message);
                        nCount++;
                    }
                }
                // Closed before the usage is recorded, so the usage is saved only after a run that
                // got this far.
                main.m_PS.Dispose();
                main.funToAddLicenseConsumption();
                MessageBox.Show(this, nCount + " messages exported.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
            }
            catch (Exception) { }
        }
    }
}
