/*
 * Drives the main form end to end with xUnit. Each test builds a fresh form over temporary .eml
 * and mbox files, checks tree nodes, presses toolbar buttons and reads back the CSV, attachment,
 * export and usage files. The Drive helper answers the dialogs and message boxes these buttons
 * open by polling open forms from a UI timer, so each test runs as one synchronous call. All tests
 * share static edition, quota and filter state and one usage file, so they run one at a time and
 * each constructor resets that state.
 */
using RenbeRix;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class KernelEmailConverterTests : IDisposable
{
    static readonly string m_Config = Path.Combine(Path.GetTempPath(), "renberix-tests-config");
    static readonly string m_Usage = Path.Combine(m_Config, "RenbeRix", "usage.dat");
    /// <summary>
    /// Runs before the first test instance, so before Kernel_Email_Converter's static usage path is
    /// computed once for the process; set any later, the path would already be fixed.
    /// </summary>
    static KernelEmailConverterTests()
    {
        // The usage file goes to a folder of the tests' own, not the user's application data.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_Config);
    }

    /// <summary>
    /// A new random folder per test instance, removed recursively in Dispose.
    /// </summary>
    readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    readonly Kernel_Email_Converter m_Form;

    public KernelEmailConverterTests()
    {
        // Each test starts as a new free-edition install: nothing used yet.
        File.Delete(m_Usage);
        // Static state survives from the previous test, so the free edition and a zero paid quota
        // are set again.
        CForLaunchUp.m_bFreeVersion = true;
        CForLaunchUp.m_nTotalSize = 0;
        // With the usage file deleted, the constructor reads "0","0" and so sets both used
        // counters back to 0.
        m_Form = new Kernel_Email_Converter();
        // Shown so the form has a handle for the timer, BeginInvoke and the dialogs it owns.
        m_Form.Show();
    }

    public void Dispose()
    {
        m_Form.Dispose();
        Directory.Delete(m_Dir, true);
    }

    /// <summary>
    /// Builds a multipart/mixed message with a fixed 2026 date. The attachment part is added only
    /// when a name is given, and its body is the subject, so a.eml's report.txt holds "A". A "\n"
    /// inside to adds further headers such as Cc.
    /// </summary>
    static string Eml(string from, string to, string subject, string attachment = "")
    {
        return "From: " + from + "\nTo: " + to + "\nSubject: " + subject + "\nDate: Mon, 01 Jun 2026 10:00:00 +0000\n" +
            "MIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"b\"\n\n--b\nContent-Type: text/plain\n\nHello\n" +
            (attachment == "" ? "" : "--b\nContent-Type: text/plain\nContent-Disposition: attachment; filename=\"" + attachment + "\"\n\n" + subject + "\n") + "--b--\n";
    }

    // A folder "mail" of two .eml files with a subfolder "sub" of one, and x.mbox of two
    // messages; all added through the form and checked. Returns the bytes of the checked roots.
    long AddMail()
    {
        // CreateDirectory returns "sub"; its Parent is the "mail" folder.
        string mail = Directory.CreateDirectory(Path.Combine(m_Dir, "mail", "sub")).Parent.FullName;
        File.WriteAllText(Path.Combine(mail, "a.eml"), Eml("Alice <alice@example.com>", "bob@example.com\nCc: Carol <carol@example.com>", "A", "report.txt"));
        // The uppercase ALICE repeats alice, so the address extraction test counts 7 distinct
        // addresses: alice, bob, carol, dave, gina, erin and frank.
        File.WriteAllText(Path.Combine(mail, "b.eml"), Eml("ALICE@example.com", "dave@example.com", "B"));
        File.WriteAllText(Path.Combine(mail, "sub", "c.eml"), Eml("gina@example.com", "alice@example.com", "C"));
        string mbox = Path.Combine(m_Dir, "x.mbox");
        // Each mbox message is preceded by a "From " separator line; message D has a second
        // report.txt.
        File.WriteAllText(mbox, "From erin@example.com Mon Jun  1 10:00:00 2026\n" + Eml("erin@example.com", "bob@example.com", "D", "report.txt") +
            "\nFrom frank@example.com Mon Jun  1 10:00:00 2026\n" + Eml("frank@example.com", "alice@example.com", "E") + "\n");
        m_Form.funToAddFolder(mail);
        m_Form.funToAddFiles(new[] { mbox });
        // Checks the roots and their direct children, which here are the "sub" node only.
        foreach (TreeNode node in m_Form.treeView1.Nodes) { node.Checked = true; foreach (TreeNode child in node.Nodes) child.Checked = true; }
        // Counts every .eml below mail plus the mbox, the same files a checked Folder root and a
        // checked MBOX root contribute to the quota.
        return Directory.GetFiles(mail, "*.eml", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) + new FileInfo(mbox).Length;
    }

    // Runs act. A dialog that it opens gets path in its text box (Browse's work, with the folder
    // flag that Browse sets), has its action button pressed and is closed; each MessageBox's text
    // is recorded and the box closed. Returns those texts.
    List<string> Drive(Action act, string path = null)
    {
        var texts = new List<string>();
        var seen = new HashSet<Form>();
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // Copied first, because closing a form changes Application.OpenForms during the loop.
            foreach (Form f in new ArrayList(Application.OpenForms))
            {
                // Skips the main form, hidden forms and any form already handled on an earlier
                // tick.
                if (f == m_Form || !f.Visible || !seen.Add(f)) continue;
                // A form with a private msgbox_text field is taken as a message box: its text is
                // recorded and it is closed.
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null) { texts.Add((string)text.GetValue(f)); f.Close(); continue; }
                // Posted so the dialog's work runs after this tick returns.
                f.BeginInvoke(new Action(() =>
                {
                    (f.Controls["textBoxFolder"] ?? f.Controls["textBoxPath"]).Text = path ?? "";
                    // Sets both flags, as Browse does once a folder is chosen; with a null path
                    // both stay false, so Extract asks for a folder.
                    ExtractEmailAddresses.m_BoolFolderOpen = ExtractAttachments.m_BoolFolderOpen = path != null;
                    ((Button)(f.Controls["buttonExtract"] ?? f.Controls["buttonExport"])).PerformClick();
                    f.Close();
                }));
            }
        };
        timer.Start();
        // act blocks inside modal loops, which keep dispatching the timer ticks that answer them.
        act();
        timer.Dispose();
        return texts;
    }

    [Fact]
    public void Start_OpensTheFreeEditionWindowWithTheSavedUsage()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(m_Usage));
        // The second line is the free counter, read back by the constructor that Main runs.
        File.WriteAllLines(m_Usage, new[] { "0", "1234" });
        string title = null;
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in new ArrayList(Application.OpenForms)) if (f != m_Form) { title = f.Text; f.Close(); }
        };
        timer.Start();
        // Main is private, so it is called by reflection; Application.Run returns once the timer
        // closes the new window.
        typeof(CForLaunchUp).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        timer.Dispose();
        Assert.Equal("Obveza Free EML Converter", title);
        Assert.Equal(1234, CForLaunchUp.m_UsedSizeFree);
    }

    [Fact]
    public void Tree_HoldsTheThreeRootKindsAndTheGridListsTheSelectedFolder()
    {
        AddMail();
        string eml = Path.Combine(m_Dir, "mail", "b.eml");
        m_Form.funToAddFiles(new[] { eml });
        TreeNodeCollection roots = m_Form.treeView1.Nodes;
        // The Folder root comes first and the MBOX root second; the later .eml file adds the File
        // root last.
        Assert.Equal(new[] { "Folder", "MBOX", "File" }, roots.Cast<TreeNode>().Select(n => n.Name));
        Assert.Equal("sub", roots[0].Nodes[0].Text);
        Assert.Equal(new[] { eml }, (string[])roots[2].Tag);
        roots[0].Nodes[0].Checked = false;
        var list = new List<TreeNode>();
        m_Form.FindCheckedNodes(list, roots);
        // Unchecking "sub" leaves the Folder and MBOX roots, in tree order.
        Assert.Equal(new[] { roots[0], roots[1] }, list);

        m_Form.treeView1.SelectedNode = roots[0];
        DataGridViewRow row = m_Form.dataGridView1.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Tag == Path.Combine(m_Dir, "mail", "a.eml"));
        // Selecting the Folder root lists only a.eml and b.eml; c.eml in "sub" is not shown.
        Assert.Equal(2, m_Form.dataGridView1.Rows.Count);
        Assert.Equal("\"Alice\" <alice@example.com>", row.Cells["From"].Value);
        Assert.Equal("A", row.Cells["Subject"].Value);
        Assert.Contains("2026", (string)row.Cells["Date"].Value);
    }

    [Fact]
    public void Buttons_WithNothingCheckedAskForASelection()
    {
        List<string> texts = Drive(() =>
        {
            m_Form.buttonEmail.PerformClick();
            m_Form.buttonAttachment.PerformClick();
            m_Form.buttonExport.PerformClick();
        });
        // The test expects each of the three buttons to show this prompt, and no dialog, while
        // nothing is checked.
        Assert.Equal(Enumerable.Repeat("Please select at least one folder to continue.", 3), texts);
    }

    [Fact]
    public void ExtractEmailAddresses_WritesEachDistinctAddressOnce()
    {
        long size = AddMail();
        string output = Directory.CreateDirectory(Path.Combine(m_Dir, "out")).FullName;
        Assert.Equal(new[] { "7 e-mail addresses saved." }, Drive(m_Form.buttonEmail.PerformClick, output));
        string[] lines = File.ReadAllLines(Path.Combine(output, "EmailAddresses.csv"));
        // One header line plus the 7 distinct addresses.
        Assert.Equal(8, lines.Length);
        foreach (string name in new[] { "alice", "bob", "carol", "dave", "gina", "erin", "frank" })
            Assert.Single(lines, l => l.ToLower().Contains(name + "@example.com"));
        Assert.Contains("\"Carol\",\"carol@example.com\"", lines);
        // Free edition starting from 0, so one run adds exactly the bytes of the checked roots.
        Assert.Equal(size, CForLaunchUp.m_UsedSizeFree);
    }

    [Fact]
    public void ExtractAttachments_KeepsRepeatedNamesAndCountsEveryRun()
    {
        long size = AddMail();
        string output = Directory.CreateDirectory(Path.Combine(m_Dir, "out")).FullName;
        Assert.Equal(new[] { "2 attachments saved." }, Drive(m_Form.buttonAttachment.PerformClick, output));
        Drive(m_Form.buttonAttachment.PerformClick, output);
        // The first run saves report.txt from a.eml and report (1).txt from message D, and the
        // second run saves (2) and (3).
        Assert.Equal(new[] { "report (1).txt", "report (2).txt", "report (3).txt", "report.txt" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(n => n));
        Assert.Equal("A", File.ReadAllText(Path.Combine(output, "report.txt")).Trim());
        CForLaunchUp.m_UsedSizeFree = 0;
        m_Form.funToUpdateLicenseValuesFree();
        // Reloading from the file shows both runs were saved: 2 × size.
        Assert.Equal(2 * size, CForLaunchUp.m_UsedSizeFree);
    }

    [Fact]
    public void Extract_WithNoFolderChosenAsksForOneAndWritesNothing()
    {
        AddMail();
        Assert.Equal(new[] { "Please select a destination folder." }, Drive(m_Form.buttonEmail.PerformClick));
        // Relative to the working directory, where an extraction with an empty folder would write.
        Assert.False(File.Exists("EmailAddresses.csv"));
        // No usage file, so no consumption was recorded.
        Assert.False(File.Exists(m_Usage));
    }

    [Fact]
    public void Export_WritesEveryCheckedMessageUnderItsFolderAndResetsTheFilters()
    {
        AddMail();
        ClassForValueCustomFilter.MailFilter.b_From = true;
        ClassForValueCustomFilter.MailFilter.strFrom = "alice";
        string pst = Path.Combine(m_Dir, "out.pst");
        Assert.Equal(new[] { "5 messages exported." }, Drive(m_Form.buttonExport.PerformClick, pst));
        string text = File.ReadAllText(pst);
        // Five messages under their node texts: a.eml and b.eml under mail, c.eml under sub, and
        // two under x.mbox.
        Assert.Equal(new[] { "mail", "mail", "sub", "x.mbox", "x.mbox" }, Regex.Matches(text, "^Folder: (.*?)\r?$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(n => n));
        foreach (string subject in new[] { "A", "B", "C", "D", "E" }) Assert.Contains("Subject: " + subject + "\n", text);
        // The test expects the export to clear the mail filter set above, leaving an empty string
        // rather than null.
        Assert.False(ClassForValueCustomFilter.MailFilter.b_From);
        Assert.Equal("", ClassForValueCustomFilter.MailFilter.strFrom);
    }

    [Fact]
    public void Export_WithNoPathAsksForOneAndWritesNothing()
    {
        AddMail();
        Assert.Equal(new[] { "Please choose the PST file to export to." }, Drive(m_Form.buttonExport.PerformClick));
        Assert.Empty(Directory.GetFiles(m_Dir, "*.pst"));
    }

    [Fact]
    public void Quota_RefusesACheckedSelectionOver250MB()
    {
        string mbox = Path.Combine(m_Dir, "big.mbox");
        // 262144001 bytes is one over 250 × 1024 × 1024 = 262144000.
        using (FileStream stream = File.Create(mbox)) stream.SetLength(262144001);
        m_Form.funToAddFiles(new[] { mbox });
        m_Form.treeView1.Nodes[0].Checked = true;
        List<string> texts = Drive(m_Form.buttonEmail.PerformClick, m_Dir);
        Assert.StartsWith("The free version lets you export/extract EML files up to 250 MB.", Assert.Single(texts));
        Assert.False(File.Exists(Path.Combine(m_Dir, "EmailAddresses.csv")));
    }

    /// <summary>
    /// Free rows start from 262144000 bytes (250 MB). The first row is already at the limit. The
    /// next two leave 100 bytes, so 200 is refused and 100 fits exactly. Paid rows have 2 GB =
    /// 2147483648 bytes. The fourth row leaves 10 bytes against a size of 20, and the last row has
    /// none left.
    /// </summary>
    [Theory]
    [InlineData(true, 0, 0, 262144000, 1, "The free version lets you export/extract EML files up to 250 MB.")]
    [InlineData(true, 0, 0, 262143900, 200, "Your current license allows you to process EML files up to 100.00 Bytes.")]
    [InlineData(true, 0, 0, 262143900, 100, null)]
    [InlineData(false, 2, 2147483638, 0, 20, "Your current license allows you to process EML files up to 10.00 Bytes.")]
    [InlineData(false, 2, 2147483648, 0, 1, "License limits exceeded.")]
    public void Quota_ReadsTheSavedUsageAndRefusesWhatIsNotLeft(bool free, long totalGB, long used, long usedFree, long size, string message)
    {
        CForLaunchUp.m_bFreeVersion = free;
        CForLaunchUp.m_nTotalSize = totalGB;
        Directory.CreateDirectory(Path.GetDirectoryName(m_Usage));
        File.WriteAllLines(m_Usage, new[] { used.ToString(), usedFree.ToString() });
        bool stop = false;
        // With an empty node list the size comes only from the size argument; true means stop.
        List<string> texts = Drive(() => stop = m_Form.funToVerifyLicenseConsumption(new List<TreeNode>(), size));
        Assert.Equal(message != null, stop);
        if (message == null) Assert.Empty(texts);
        else Assert.StartsWith(message, Assert.Single(texts));
    }

    [Fact]
    public void Quota_OfTheSelectedGridRowsCountsTheirFiles()
    {
        AddMail();
        Directory.CreateDirectory(Path.GetDirectoryName(m_Usage));
        // Leaves 100 free bytes, fewer than a.eml and b.eml, which the selected Folder root lists.
        File.WriteAllLines(m_Usage, new[] { "0", "262143900" });
        m_Form.treeView1.SelectedNode = m_Form.treeView1.Nodes[0];
        m_Form.dataGridView1.SelectAll();
        bool stop = false;
        List<string> texts = Drive(() => stop = m_Form.funToVerifyLicenseConsumptionSelected());
        Assert.True(stop);
        Assert.StartsWith("Your current license allows you to process EML files up to 100.00 Bytes.", Assert.Single(texts));
    }

    [Fact]
    public void SizeText_InBothFormats()
    {
        // 1074790400 = 1073741824 + 1048576, that is 1 GB plus 1 MB.
        Assert.Equal("1 GB 1 MB", m_Form.funToConvertSize1(1074790400));
        Assert.Equal("0 Bytes", m_Form.funToConvertSize1(0));
        // 1536 / 1024 = 1.50.
        Assert.Equal("1.50 KB", m_Form.funToConvertSize(1536));
    }
}
