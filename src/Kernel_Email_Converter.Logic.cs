using Aspose.Email.Storage.Pst;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RenbeRix
{
    public partial class Kernel_Email_Converter : Form
    {
        // Every checked node and the checked roots of the last handler, read by the dialogs.
        public List<TreeNode> m_List;
        public List<TreeNode> m_ListRoot;
        // "Email" or "Attachment": what the shared extraction routine extracts.
        public string m_Choosed;
        public PersonalStorage m_PS;

        // The bytes used by the paid edition and by the free edition, one line each.
        private static string m_UsageFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RenbeRix", "usage.dat");

        public Kernel_Email_Converter()
        {
            InitializeComponent();
            this.Text = CForLaunchUp.m_Universal_Name;
            funToUpdateLicenseValues();
            funToUpdateLicenseValuesFree();
        }

        private void buttonAddFolder_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog(this) == DialogResult.OK) funToAddFolder(fbd.SelectedPath);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This adds a "Folder" root for the folder, with a child node for each subfolder at any
        /// depth. Each node's Tag is its folder's path.
        /// </summary>
        internal void funToAddFolder(string strPath)
        {
            TreeNode node = treeView1.Nodes.Add("Folder", Path.GetFileName(strPath.TrimEnd(Path.DirectorySeparatorChar)));
            node.Tag = strPath;
            funToAddSubFolders(node);
        }

        private void funToAddSubFolders(TreeNode node)
        {
            foreach (string strDir in Directory.GetDirectories((string)node.Tag))
            {
                TreeNode child = node.Nodes.Add(Path.GetFileName(strDir));
                child.Tag = strDir;
                funToAddSubFolders(child);
            }
        }

        private void buttonAddFiles_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog { Multiselect = true, Filter = "EML and MBOX files (*.eml;*.mbox)|*.eml;*.mbox" };
                if (ofd.ShowDialog(this) == DialogResult.OK) funToAddFiles(ofd.FileNames);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The .eml files go under one "File" root whose Tag holds their paths; each other file
        /// (.mbox) gets an "MBOX" root whose Tag is its path.
        /// </summary>
        internal void funToAddFiles(string[] files)
        {
            string[] emlFiles = files.Where(f => f.EndsWith(".eml", StringComparison.OrdinalIgnoreCase)).ToArray();
            if (emlFiles.Length > 0) treeView1.Nodes.Add("File", "File").Tag = emlFiles;
            foreach (string strFile in files.Except(emlFiles)) treeView1.Nodes.Add("MBOX", Path.GetFileName(strFile)).Tag = strFile;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                dataGridView1.Rows.Clear();
                foreach (string strFile in funToGetEmlFiles(e.Node))
                {
                    MimeMessage message = MimeMessage.Load(strFile);
                    int i = dataGridView1.Rows.Add(message.From.ToString(), message.Subject, message.Date.ToString());
                    dataGridView1.Rows[i].Tag = strFile;
                }
            }
            catch (Exception) { }
        }

        private void buttonBuyPremium_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.vendor-site.example/eml-to-pst/");
            }
            catch (Exception) { }
        }

        public void FindCheckedNodes(List<TreeNode> list, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked) list.Add(node);
                FindCheckedNodes(list, node.Nodes);
            }
        }

        public void FindCheckedNodesMboxFile(List<TreeNode> list, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes) if (node.Checked && node.Name == "MBOX") list.Add(node);
        }

        public void FindRootNodesForFile(List<TreeNode> list, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes) if (node.Name == "File") list.Add(node);
        }

        public void FindRootNodesForMBOX(List<TreeNode> list, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes) if (node.Name == "MBOX") list.Add(node);
        }

        public void FindRootNodesForSize(List<TreeNode> list, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes) list.Add(node);
        }

        public void FindRootNodesForSizeSend(List<TreeNode> list, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes) if (node.Name == "Folder") list.Add(node);
        }

        public void FindCheckedRootNodesFile(List<TreeNode> dest, List<TreeNode> source)
        {
            foreach (TreeNode node in source) if (node.Checked) dest.Add(node);
        }

        /// <summary>
        /// The bytes of the checked nodes: a "Folder" root counts every .eml file below it, a
        /// "File" root its files and an "MBOX" root its file.
        /// </summary>
        public long FindCheckedRootNodesSize(List<TreeNode> list)
        {
            long lSize = 0;
            foreach (TreeNode node in list)
            {
                if (!node.Checked) continue;
                string[] files = node.Name == "Folder" ? Directory.GetFiles((string)node.Tag, "*.eml", SearchOption.AllDirectories)
                    : node.Name == "File" ? (string[])node.Tag : new[] { (string)node.Tag };
                foreach (string strFile in files) lSize += new FileInfo(strFile).Length;
            }
            return lSize;
        }

        /// <summary>
        /// The .eml files of a node: a "File" root's own files, none for an "MBOX" root, and for a
        /// folder node the .eml files directly in its folder.
        /// </summary>
        public string[] funToGetEmlFiles(TreeNode node)
        {
            if (node.Name == "File") return (string[])node.Tag;
            if (node.Name == "MBOX") return new string[0];
            return Directory.GetFiles((string)node.Tag, "*.eml");
        }

        /// <summary>
        /// The messages of a node: every message of an "MBOX" root's file, else those of its .eml
        /// files.
        /// </summary>
        public IEnumerable<MimeMessage> funToReadMessages(TreeNode node)
        {
            if (node.Name == "MBOX")
            {
                using (FileStream stream = File.OpenRead((string)node.Tag))
                {
                    MimeParser parser = new MimeParser(stream, MimeFormat.Mbox);
                    while (!parser.IsEndOfStream) yield return parser.ParseMessage();
                }
            }
            foreach (string strFile in funToGetEmlFiles(node)) yield return MimeMessage.Load(strFile);
        }

        /// <summary>
        /// The extraction that both dialogs run on every message of m_List. For "Email" it writes
        /// each distinct From, To, Cc and Bcc address once to EmailAddresses.csv; otherwise it saves
        /// every attachment, numbering a repeated file name. It returns how many it saved.
        /// </summary>
        public int funToExtract(string strFolder)
        {
            int nCount = 0;
            HashSet<string> addresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            StringBuilder csv = new StringBuilder("Name,Email\r\n");
            Func<string, string> quote = s => "\"" + s.Replace("\"", "\"\"") + "\"";
            foreach (TreeNode node in m_List)
            {
                foreach (MimeMessage message in funToReadMessages(node))
                {
                    if (m_Choosed == "Email")
                    {
                        foreach (MailboxAddress mailbox in message.From.Mailboxes.Concat(message.To.Mailboxes).Concat(message.Cc.Mailboxes).Concat(message.Bcc.Mailboxes))
                        {
                            if (addresses.Add(mailbox.Address)) csv.Append(quote(mailbox.Name ?? "") + "," + quote(mailbox.Address) + "\r\n");
                        }
                        continue;
                    }
                    foreach (MimePart part in message.Attachments.OfType<MimePart>())
                    {
                        string strName = Path.GetFileName(part.FileName ?? "attachment");
                        string strPath = Path.Combine(strFolder, strName);
                        for (int i = 1; File.Exists(strPath); i++)
                            strPath = Path.Combine(strFolder, Path.GetFileNameWithoutExtension(strName) + " (" + i + ")" + Path.GetExtension(strName));
                        using (FileStream stream = File.Create(strPath)) part.Content.DecodeTo(stream);
                        nCount++;
                    }
                }
            }
            if (m_Choosed == "Email")
            {
                File.WriteAllText(Path.Combine(strFolder, "EmailAddresses.csv"), csv.ToString());
                nCount = addresses.Count;
            }
            funToAddLicenseConsumption();
            return nCount;
        }

        private static string[] funToReadUsage()
        {
            return File.Exists(m_UsageFile) ? File.ReadAllLines(m_UsageFile) : new[] { "0", "0" };
        }

        public void funToUpdateLicenseValues()
        {
            try { CForLaunchUp.m_UsedSize = long.Parse(funToReadUsage()[0]); }
            catch (Exception) { }
        }

        public void funToUpdateLicenseValuesFree()
        {
            try { CForLaunchUp.m_UsedSizeFree = long.Parse(funToReadUsage()[1]); }
            catch (Exception) { }
        }

        /// <summary>
        /// After a finished run, the bytes of the checked roots in m_ListRoot are added to the
        /// running edition's counter and saved to the usage file.
        /// </summary>
        public void funToAddLicenseConsumption()
        {
            try
            {
                funToUpdateLicenseValues();
                funToUpdateLicenseValuesFree();
                long lSize = FindCheckedRootNodesSize(m_ListRoot);
                if (!CForLaunchUp.m_bFreeVersion && !CForLaunchUp.m_bExpiredVersion) CForLaunchUp.m_UsedSize += lSize;
                else CForLaunchUp.m_UsedSizeFree += lSize;
                Directory.CreateDirectory(Path.GetDirectoryName(m_UsageFile));
                File.WriteAllLines(m_UsageFile, new[] { CForLaunchUp.m_UsedSize.ToString(), CForLaunchUp.m_UsedSizeFree.ToString() });
            }
            catch (Exception) { }
        }
    }
}
