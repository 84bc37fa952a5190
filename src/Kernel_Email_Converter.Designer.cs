namespace RenbeRix
{
    partial class Kernel_Email_Converter
    {
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.buttonAddFolder = new System.Windows.Forms.ToolStripButton();
            this.buttonAddFiles = new System.Windows.Forms.ToolStripButton();
            this.buttonEmail = new System.Windows.Forms.ToolStripButton();
            this.buttonAttachment = new System.Windows.Forms.ToolStripButton();
            this.buttonExport = new System.Windows.Forms.ToolStripButton();
            this.buttonBuyPremium = new System.Windows.Forms.ToolStripButton();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            //
            // toolStrip1
            //
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.buttonAddFolder, this.buttonAddFiles, this.buttonEmail,
                this.buttonAttachment, this.buttonExport, this.buttonBuyPremium });
            this.toolStrip1.Name = "toolStrip1";
            this.buttonAddFolder.Text = "Add Folder";
            this.buttonAddFolder.Click += new System.EventHandler(this.buttonAddFolder_Click);
            this.buttonAddFiles.Text = "Add Files";
            this.buttonAddFiles.Click += new System.EventHandler(this.buttonAddFiles_Click);
            this.buttonEmail.Text = "Extract E-mail Addresses";
            this.buttonEmail.Click += new System.EventHandler(this.buttonEmail_Click);
            this.buttonAttachment.Text = "Extract Attachments";
            this.buttonAttachment.Click += new System.EventHandler(this.buttonAttachment_Click);
            this.buttonExport.Text = "Export to PST";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            this.buttonBuyPremium.Text = "Buy Premium";
            this.buttonBuyPremium.Click += new System.EventHandler(this.buttonBuyPremium_Click);
            //
            // treeView1
            //
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.HideSelection = false;
            this.treeView1.Width = 260;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            //
            // dataGridView1
            //
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.Add("From", "From");
            this.dataGridView1.Columns.Add("Subject", "Subject");
            this.dataGridView1.Columns.Add("Date", "Date");
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            //
            // Kernel_Email_Converter
            //
            this.ClientSize = new System.Drawing.Size(900, 560);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "Kernel_Email_Converter";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.ToolStripButton buttonAddFolder;
        internal System.Windows.Forms.ToolStripButton buttonAddFiles;
        internal System.Windows.Forms.ToolStripButton buttonEmail;
        internal System.Windows.Forms.ToolStripButton buttonAttachment;
        internal System.Windows.Forms.ToolStripButton buttonExport;
        internal System.Windows.Forms.ToolStripButton buttonBuyPremium;
        internal System.Windows.Forms.TreeView treeView1;
        internal System.Windows.Forms.DataGridView dataGridView1;
    }
}
