/*
 * Code-behind for a Windows Forms window that turns the user's tree-view selection into work lists
 * for three modal dialogs: address extraction, attachment extraction and export. Each button
 * handler follows the same path. It collects the checked nodes, stops if there are none, and
 * totals the size of the selected roots. It asks the license check whether to stop, then fills the
 * shared fields m_List and m_ListRoot that the dialog reads once it opens. The license checks
 * compare the requested byte count with either a paid quota or a fixed free allowance, and report
 * sizes through funToConvertSize. The export path also clears all saved custom-filter values
 * first.
 */
using Aspose.Email.Storage.Pst;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenbeRix
{
    public partial class Kernel_Email_Converter : Form
    {
        /// <summary>
        /// Opens the address-extraction dialog for the checked tree items; the order is reset
        /// state, validate selection, check license, build lists, then show the dialog.
        /// </summary>
        private void buttonEmail_Click(object sender, EventArgs e)
        {
            // Any exception in the handler is caught and ends it without a message, so the dialog
            // simply does not appear.
            try
            {
                // These shared fields are cleared first, so a run that stops early leaves no lists
                // from a previous run for the dialog to read.
                ExtractEmailAddresses.m_BoolFolderOpen = false;
                m_List = null;
                m_ListRoot = null;
                m_Choosed = "Email";

                // The list filled here is what later becomes m_List, and its emptiness alone
                // decides whether anything is selected at all.
                List<TreeNode> checked_nodesParentFile = new List<TreeNode>();
                FindCheckedNodes(checked_nodesParentFile, this.treeView1.Nodes);
                if (checked_nodesParentFile.Count <= 0)
                {
                    MessageBox.Show(this, "Please select at least one folder to continue.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // MBOX items are gathered separately so they can be added to the list that the
                // license check counts.
                List<TreeNode> checked_nodesParentFile1 = new List<TreeNode>();
                FindCheckedNodesMboxFile(checked_nodesParentFile1, this.treeView1.Nodes);

                List<TreeNode> checked_nodesParentFile2 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentsize2 = new List<TreeNode>();

                // The file roots and the size roots are walked from the same tree, but into
                // separate lists: one is narrowed to checked roots, the other is passed to the
                // size total.
                FindRootNodesForFile(checked_nodesParentFile2, this.treeView1.Nodes);
                FindRootNodesForSize(checked_nodesParentsize2, this.treeView1.Nodes);

                List<TreeNode> checked_nodesParentFile22 = new List<TreeNode>();

                // FindCheckedRootNodesFile reads the second list as its source and appends to the
                // first, narrowing the roots to the ones kept for the license check.
                FindCheckedRootNodesFile(checked_nodesParentFile22, checked_nodesParentFile2);

                // Adding the MBOX items after the filtered file roots gives the license check both
                // kinds in one list.
                checked_nodesParentFile22.AddRange(checked_nodesParentFile1);

                // iSize is a byte count, which funToVerifyLicenseConsumption compares against byte
                // limits.
                long iSize = FindCheckedRootNodesSize(checked_nodesParentsize2);
                // A true result means a limit message was already shown, so the handler returns
                // without opening the dialog.
                if (funToVerifyLicenseConsumption(checked_nodesParentFile22, iSize)) return;

                // The tree is walked a second time with a separate set of lists; these results,
                // not the ones used for licensing, feed m_ListRoot.
                List<TreeNode> checked_nodesParentFile3 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentsize3 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentmbox3 = new List<TreeNode>();

                // FindRootNodesForSizeSend fills the size list used to build m_ListRoot, while
                // FindRootNodesForSize above fed only the size total.
                FindRootNodesForFile(checked_nodesParentFile3, this.treeView1.Nodes);
                FindRootNodesForMBOX(checked_nodesParentmbox3, this.treeView1.Nodes);
                FindRootNodesForSizeSend(checked_nodesParentsize3, this.treeView1.Nodes);

                List<TreeNode> filterFile = new List<TreeNode>();
                List<TreeNode> filterSize = new List<TreeNode>();
                List<TreeNode> filterMBOX = new List<TreeNode>();

                // The same filter helper narrows all three root lists to checked entries before
                // they are combined.
                FindCheckedRootNodesFile(filterFile, checked_nodesParentFile3);
                FindCheckedRootNodesFile(filterSize, checked_nodesParentsize3);
                FindCheckedRootNodesFile(filterMBOX, checked_nodesParentmbox3);

                // m_List must be set before ShowDialog, because the dialog is opened with no
                // arguments and can only find its input through this form.
                m_List = checked_nodesParentFile;
                // m_ListRoot holds file roots first, then size roots, then MBOX roots; code that
                // reads it sees them in that order.
                m_ListRoot = new List<TreeNode>();
                m_ListRoot.AddRange(filterFile);
                m_ListRoot.AddRange(filterSize);
                m_ListRoot.AddRange(filterMBOX);
                // m_PS is disposed before the dialog opens whenever it is set.
                if (m_PS != null) m_PS.Dispose();
                // The dialog is modal and owned by this form, and cannot grow larger than this
                // form; the using block disposes it after it closes.
                using (ExtractEmailAddresses dialog = new ExtractEmailAddresses { Owner = this, MaximumSize = this.Size }) dialog.ShowDialog();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same flow as the address handler, but it resets the attachment dialog's flag, records
        /// "Attachment" as the chosen mode and opens the attachment dialog.
        /// </summary>
        private void buttonAttachment_Click(object sender, EventArgs e)
        {
            try
            {
                ExtractAttachments.m_BoolFolderOpen = false;
                m_List = null;
                // m_Choosed is set here to "Attachment"; the address handler sets it to "Email".
                m_Choosed = "Attachment";
                m_ListRoot = null;

                List<TreeNode> checked_nodesParentFile = new List<TreeNode>();
                FindCheckedNodes(checked_nodesParentFile, this.treeView1.Nodes);
                if (checked_nodesParentFile.Count <= 0)
                {
                    MessageBox.Show(this, "Please select at least one folder to continue.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                List<TreeNode> checked_nodesParentFile1 = new List<TreeNode>();
                FindCheckedNodesMboxFile(checked_nodesParentFile1, this.treeView1.Nodes);

                List<TreeNode> checked_nodesParentFile2 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentsize2 = new List<TreeNode>();

                FindRootNodesForFile(checked_nodesParentFile2, this.treeView1.Nodes);
                FindRootNodesForSize(checked_nodesParentsize2, this.treeView1.Nodes);

                List<TreeNode> checked_nodesParentFile22 = new List<TreeNode>();

                FindCheckedRootNodesFile(checked_nodesParentFile22, checked_nodesParentFile2);

                checked_nodesParentFile22.AddRange(checked_nodesParentFile1);

                long iSize = FindCheckedRootNodesSize(checked_nodesParentsize2);
                if (funToVerifyLicenseConsumption(checked_nodesParentFile22, iSize)) return;

                List<TreeNode> checked_nodesParentFile3 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentsize3 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentmbox3 = new List<TreeNode>();

                FindRootNodesForFile(checked_nodesParentFile3, this.treeView1.Nodes);
                FindRootNodesForMBOX(checked_nodesParentmbox3, this.treeView1.Nodes);
                FindRootNodesForSizeSend(checked_nodesParentsize3, this.treeView1.Nodes);

                List<TreeNode> filterFile = new List<TreeNode>();
                List<TreeNode> filterSize = new List<TreeNode>();
                List<TreeNode> filterMBOX = new List<TreeNode>();

                FindCheckedRootNodesFile(filterFile, checked_nodesParentFile3);
                FindCheckedRootNodesFile(filterSize, checked_nodesParentsize3);
                FindCheckedRootNodesFile(filterMBOX, checked_nodesParentmbox3);

                m_List = checked_nodesParentFile;
                m_ListRoot = new List<TreeNode>();
                m_ListRoot.AddRange(filterFile);
                m_ListRoot.AddRange(filterSize);
                m_ListRoot.AddRange(filterMBOX);
                if (m_PS != null) m_PS.Dispose();
                using (ExtractAttachments dialog = new ExtractAttachments { Owner = this, MaximumSize = this.Size }) dialog.ShowDialog();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns every custom filter to its empty state: the mail, contact, calendar and task
        /// groups each get their status flag cleared, all their option flags set to false, and all
        /// text criteria set to empty.
        /// </summary>
        private void funToResetSavedFilter()
        {
            try
            {
                // Each group's status flag is cleared along with its individual fields, so the
                // filter values and the group's status are reset together.
                ClassForValueCustomFilter.M_FilterStatusEmail = false;

                ClassForValueCustomFilter.MailFilter.b_From = false;
                ClassForValueCustomFilter.MailFilter.b_To = false;
                ClassForValueCustomFilter.MailFilter.b_Cc = false;
                ClassForValueCustomFilter.MailFilter.b_Bcc = false;
                ClassForValueCustomFilter.MailFilter.b_Subject = false;
                ClassForValueCustomFilter.MailFilter.b_Body = false;
                ClassForValueCustomFilter.MailFilter.b_ReadUnread = false;
                ClassForValueCustomFilter.MailFilter.b_Read = false;
                ClassForValueCustomFilter.MailFilter.b_Unread = false;
                ClassForValueCustomFilter.MailFilter.b_Attachment = false;
                ClassForValueCustomFilter.MailFilter.b_HasAttachment = false;
                ClassForValueCustomFilter.MailFilter.b_NoAttachment = false;
                ClassForValueCustomFilter.MailFilter.b_Date = false;
                ClassForValueCustomFilter.MailFilter.b_DateFrom = false;
                ClassForValueCustomFilter.MailFilter.b_DateTo = false;

                ClassForValueCustomFilter.MailFilter.strFrom = "";
                ClassForValueCustomFilter.MailFilter.strTo = "";
                ClassForValueCustomFilter.MailFilter.strCc = "";
                ClassForValueCustomFilter.MailFilter.strBcc = "";
                ClassForValueCustomFilter.MailFilter.strSubject = "";
                ClassForValueCustomFilter.MailFilter.strBody = "";
                // Date ranges are reset to the seven days ending now rather than left unset, so a
                // filter UI reopened later shows a one-week window; DateTime.Now is read again for
                // each field, so the values may differ by a few ticks.
                ClassForValueCustomFilter.MailFilter.strDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.MailFilter.strDateTo = DateTime.Now;

                // The contact group resets name, city, email, contact, job title and company text,
                // plus attachment and date flags.
                ClassForValueCustomFilter.M_FilterStatusContact = false;

                ClassForValueCustomFilter.ContactFilter.b_Name = false;
                ClassForValueCustomFilter.ContactFilter.b_City = false;
                ClassForValueCustomFilter.ContactFilter.b_Email = false;
                ClassForValueCustomFilter.ContactFilter.b_Contact = false;
                ClassForValueCustomFilter.ContactFilter.b_JobTitle = false;
                ClassForValueCustomFilter.ContactFilter.b_Company = false;

                ClassForValueCustomFilter.ContactFilter.strName = "";
                ClassForValueCustomFilter.ContactFilter.strCity = "";
                ClassForValueCustomFilter.ContactFilter.strEmail = "";
                ClassForValueCustomFilter.ContactFilter.strContact = "";
                ClassForValueCustomFilter.ContactFilter.strJobTitle = "";
                ClassForValueCustomFilter.ContactFilter.strCompany = "";

                ClassForValueCustomFilter.ContactFilter.b_Attachment = false;
                ClassForValueCustomFilter.ContactFilter.b_HasAttachment = false;
                ClassForValueCustomFilter.ContactFilter.b_NoAttachment = false;

                ClassForValueCustomFilter.ContactFilter.b_Date = false;
                ClassForValueCustomFilter.ContactFilter.b_DateFrom = false;
                ClassForValueCustomFilter.ContactFilter.b_DateTo = false;
                ClassForValueCustomFilter.ContactFilter.strDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.ContactFilter.strDateTo = DateTime.Now;


                // The calendar group has three separate date ranges (general, start and end), plus
                // recurrence and location flags, and each range gets the same one-week default.
                ClassForValueCustomFilter.M_FilterStatusCalendar = false;
                ClassForValueCustomFilter.CalendarFilter.b_Organizer = false;
                ClassForValueCustomFilter.CalendarFilter.b_Subject = false;
                ClassForValueCustomFilter.CalendarFilter.b_Body = false;
                ClassForValueCustomFilter.CalendarFilter.strOrganizer = "";
                ClassForValueCustomFilter.CalendarFilter.strSubject = "";
                ClassForValueCustomFilter.CalendarFilter.strBody = "";

                ClassForValueCustomFilter.CalendarFilter.b_Attachment = false;
                ClassForValueCustomFilter.CalendarFilter.b_HasAttachment = false;
                ClassForValueCustomFilter.CalendarFilter.b_NoAttachment = false;

                ClassForValueCustomFilter.CalendarFilter.b_Date = false;
                ClassForValueCustomFilter.CalendarFilter.b_DateFrom = false;
                ClassForValueCustomFilter.CalendarFilter.b_DateTo = false;
                ClassForValueCustomFilter.CalendarFilter.b_StartDate = false;
                ClassForValueCustomFilter.CalendarFilter.b_StartDateFrom = false;
                ClassForValueCustomFilter.CalendarFilter.b_StartDateTo = false;
                ClassForValueCustomFilter.CalendarFilter.b_EndDate = false;
                ClassForValueCustomFilter.CalendarFilter.b_EndDateFrom = false;
                ClassForValueCustomFilter.CalendarFilter.b_EndDateTo = false;

                ClassForValueCustomFilter.CalendarFilter.b_Recurrence = false;
                ClassForValueCustomFilter.CalendarFilter.b_HasRecurrence = false;
                ClassForValueCustomFilter.CalendarFilter.b_NoRecurrence = false;

                ClassForValueCustomFilter.CalendarFilter.b_Location = false;

                ClassForValueCustomFilter.CalendarFilter.strStartDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.CalendarFilter.strStartDateTo = DateTime.Now;
                ClassForValueCustomFilter.CalendarFilter.strEndDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.CalendarFilter.strEndDateTo = DateTime.Now;
                ClassForValueCustomFilter.CalendarFilter.strDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.CalendarFilter.strDateTo = DateTime.Now;


                // The task group mirrors the calendar group, with due dates in place of end dates
                // and an extra set of recipient flags.
                ClassForValueCustomFilter.M_FilterStatusTask = false;
                ClassForValueCustomFilter.TaskFilter.b_Owner = false;
                ClassForValueCustomFilter.TaskFilter.b_Subject = false;
                ClassForValueCustomFilter.TaskFilter.b_Body = false;
                ClassForValueCustomFilter.TaskFilter.strOwner = "";
                ClassForValueCustomFilter.TaskFilter.strSubject = "";
                ClassForValueCustomFilter.TaskFilter.strBody = "";

                ClassForValueCustomFilter.TaskFilter.b_Attachment = false;
                ClassForValueCustomFilter.TaskFilter.b_HasAttachment = false;
                ClassForValueCustomFilter.TaskFilter.b_NoAttachment = false;

                ClassForValueCustomFilter.TaskFilter.b_Date = false;
                ClassForValueCustomFilter.TaskFilter.b_DateFrom = false;
                ClassForValueCustomFilter.TaskFilter.b_DateTo = false;
                ClassForValueCustomFilter.TaskFilter.b_StartDate = false;
                ClassForValueCustomFilter.TaskFilter.b_StartDateFrom = false;
                ClassForValueCustomFilter.TaskFilter.b_StartDateTo = false;
                ClassForValueCustomFilter.TaskFilter.b_DueDate = false;
                ClassForValueCustomFilter.TaskFilter.b_DueDateFrom = false;
                ClassForValueCustomFilter.TaskFilter.b_DueDateTo = false;

                ClassForValueCustomFilter.TaskFilter.b_Recurrence = false;
                ClassForValueCustomFilter.TaskFilter.b_HasRecurrence = false;
                ClassForValueCustomFilter.TaskFilter.b_NoRecurrence = false;

                ClassForValueCustomFilter.TaskFilter.b_Recepient = false;
                ClassForValueCustomFilter.TaskFilter.b_HasRecepient = false;
                ClassForValueCustomFilter.TaskFilter.b_NoRecepient = false;

                // All three task date ranges receive the same seven-days-ago to now default as the
                // other groups.
                ClassForValueCustomFilter.TaskFilter.strStartDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.TaskFilter.strStartDateTo = DateTime.Now;
                ClassForValueCustomFilter.TaskFilter.strDueDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.TaskFilter.strDueDateTo = DateTime.Now;
                ClassForValueCustomFilter.TaskFilter.strDateFrom = DateTime.Now.AddDays(-7);
                ClassForValueCustomFilter.TaskFilter.strDateTo = DateTime.Now;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the export dialog after clearing any saved custom filter, so each export starts
        /// without filter criteria carried over from earlier runs.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The applied flag and the restore flag are both turned off before the filter
                // values are wiped.
                ClassForValueCustomFilter.M_FilterApplied = false;
                CustomFilter.m_RestoreFilter = false;
                // funToResetSavedFilter is called before the selection is read, so it runs even
                // when no folder is checked and the handler returns early.
                funToResetSavedFilter();
                m_List = null;
                m_ListRoot = null;
                CustomFilter.m_RestoreFilter = false;
                List<TreeNode> checked_nodesParentFile = new List<TreeNode>();
                FindCheckedNodes(checked_nodesParentFile, this.treeView1.Nodes);
                if (checked_nodesParentFile.Count <= 0)
                {
                    MessageBox.Show(this, "Please select at least one folder to continue.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                List<TreeNode> checked_nodesParentFile1 = new List<TreeNode>();
                FindCheckedNodesMboxFile(checked_nodesParentFile1, this.treeView1.Nodes);

                List<TreeNode> checked_nodesParentFile2 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentsize2 = new List<TreeNode>();

                FindRootNodesForFile(checked_nodesParentFile2, this.treeView1.Nodes);
                FindRootNodesForSize(checked_nodesParentsize2, this.treeView1.Nodes);

                List<TreeNode> checked_nodesParentFile22 = new List<TreeNode>();

                FindCheckedRootNodesFile(checked_nodesParentFile22, checked_nodesParentFile2);

                checked_nodesParentFile22.AddRange(checked_nodesParentFile1);

                long iSize = FindCheckedRootNodesSize(checked_nodesParentsize2);
                if (funToVerifyLicenseConsumption(checked_nodesParentFile22, iSize)) return;

                List<TreeNode> checked_nodesParentFile3 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentsize3 = new List<TreeNode>();
                List<TreeNode> checked_nodesParentmbox3 = new List<TreeNode>();

                FindRootNodesForFile(checked_nodesParentFile3, this.treeView1.Nodes);
                FindRootNodesForMBOX(checked_nodesParentmbox3, this.treeView1.Nodes);
                FindRootNodesForSizeSend(checked_nodesParentsize3, this.treeView1.Nodes);

                List<TreeNode> filterFile = new List<TreeNode>();
                List<TreeNode> filterSize = new List<TreeNode>();
                List<TreeNode> filterMBOX = new List<TreeNode>();

                FindCheckedRootNodesFile(filterFile, checked_nodesParentFile3);
                FindCheckedRootNodesFile(filterSize, checked_nodesParentsize3);
                FindCheckedRootNodesFile(filterMBOX, checked_nodesParentmbox3);

                m_List = checked_nodesParentFile;
                m_ListRoot = new List<TreeNode>();
                m_ListRoot.AddRange(filterFile);
                m_ListRoot.AddRange(filterSize);
                m_ListRoot.AddRange(filterMBOX);
                if (m_PS != null) m_PS.Dispose();
                using (ExportFileDialogMain dialog = new ExportFileDialogMain { Owner = this, MaximumSize = this.Size }) dialog.ShowDialog();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns true when processing must stop because the requested size would go past the
        /// allowance, after showing the matching message; it returns false when the job may go
        /// ahead, when the product name matches neither checked name, or when an exception is
        /// caught.
        /// </summary>
        public bool funToVerifyLicenseConsumption(List<TreeNode> checked_nodesParentFile, long iSize)
        {
            try
            {
                // Paid users (not free and not expired) are measured against a quota in gigabytes;
                // free and expired users go to the else branch with a fixed allowance.
                if (!CForLaunchUp.m_bFreeVersion && !CForLaunchUp.m_bExpiredVersion)
                {
                    // The license values are refreshed before they are read, so the checks below
                    // use the current used size and total.
                    funToUpdateLicenseValues();

                    // Limits are applied only when the universal name equals one of the two exact
                    // product names checked here; any other name skips the check and returns
                    // false.
                    if (CForLaunchUp.m_Universal_Name.Equals("Obveza Free EML Converter") || CForLaunchUp.m_Universal_Name.Equals("Obveza EML Converter"))
                    {
                        // m_nTotalSize is in gigabytes and is turned into bytes: for example, a
                        // quota of 2 becomes 2 × 1024 × 1024 × 1024 = 2147483648 bytes.
                        long lCurrentConsumed = CForLaunchUp.m_nTotalSize * 1024 * 1024 * 1024;
                        // Remaining quota is total minus m_UsedSize; the job is refused only when
                        // it is strictly smaller than the request, so a request of exactly the
                        // remainder passes.
                        if ((lCurrentConsumed - CForLaunchUp.m_UsedSize) < iSize)
                        {
                            // A remainder of zero gets its own "limits exceeded" prompt; it is
                            // reached only when iSize is above zero, since zero is not less than a
                            // zero remainder.
                            if ((lCurrentConsumed - CForLaunchUp.m_UsedSize) == 0)
                            {
                                DialogResult r = MessageBox.Show(this, "License limits exceeded. Please upgrade the license.\nDo you want to upgrade?", CForLaunchUp.m_Universal_Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                                if (r == DialogResult.Yes)
                                {
                                    System.Diagnostics.Process.Start("https://www.vendor-site.example/eml-to-pst/");
                                    return true;
                                }
                                return true;
                            }

                            // The remaining quota is shown in readable form, for example
                            // 1073741824 bytes left becomes "1.00 GB".
                            long ltmp = (lCurrentConsumed - CForLaunchUp.m_UsedSize);
                            string sResult = funToConvertSize(ltmp);
                            DialogResult res = MessageBox.Show(this, "Your current license allows you to process EML files up to " + sResult + ". To process additional files, please upgrade your license.\nDo you want to buy a license now?", CForLaunchUp.m_Universal_Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (res == DialogResult.Yes)
                            {
                                System.Diagnostics.Process.Start("https://www.vendor-site.example/eml-to-pst/");
                                return true;
                            }

                            // Whether the user answers Yes (which opens the web page) or No, the
                            // result is true, so the job never starts after this prompt.
                            return true;
                        }
                    }
                }
                else
                {
                    // Free and expired users get a refreshed used-size value before the checks
                    // below read m_UsedSizeFree.
                    funToUpdateLicenseValuesFree();
                    if (CForLaunchUp.m_Universal_Name.Equals("Obveza Free EML Converter") || CForLaunchUp.m_Universal_Name.Equals("Obveza EML Converter"))
                    {
                        // The free allowance is 250 × 1024 × 1024 = 262144000 bytes, which matches
                        // the "250 MB" in the messages.
                        long maxAllowedSizeInBytes = 262144000;
                        // The three cases are tried in order: a first job over the allowance, an
                        // allowance already used up, and a job larger than what is left. For
                        // example, with 0 bytes used and a 300 MB job, this first case applies.
                        if (maxAllowedSizeInBytes < iSize && CForLaunchUp.m_UsedSizeFree <= 0)
                        {
                            MessageBox.Show(this, "The free version lets you export/extract EML files up to 250 MB." +
                            "To export/extract EML files more than 250 MB, click the “Buy Premium” button on the toolbar to purchase the full license of the tool.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return true;
                        }
                        else if (maxAllowedSizeInBytes <= CForLaunchUp.m_UsedSizeFree)
                        {
                            // This case applies when the used size alone has reached 262144000
                            // bytes, whatever the size of the new job.
                            MessageBox.Show(this, "The free version lets you export/extract EML files up to 250 MB." +
                            "To export/extract EML files more than 250 MB, click the “Buy Premium” button on the toolbar to purchase the full license of the tool.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return true;
                        }
                        else if (iSize > (maxAllowedSizeInBytes - CForLaunchUp.m_UsedSizeFree))
                        {
                            // With 100 MB (104857600) used and a 200 MB (209715200) job, 209715200
                            // > 157286400, so the message offers "150.00 MB" as the remaining
                            // allowance.
                            long ltmp = (maxAllowedSizeInBytes - CForLaunchUp.m_UsedSizeFree);
                            string sResult = funToConvertSize(ltmp);
                            DialogResult res = MessageBox.Show(this, "Your current license allows you to process EML files up to " + sResult + ". To process additional files, please upgrade your license.\nDo you want to buy a license now?", CForLaunchUp.m_Universal_Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (res == DialogResult.Yes)
                            {
                                System.Diagnostics.Process.Start("https://www.vendor-site.example/eml-to-pst/");
                                return true;
                            }
                            return true;
                        }
                    }
                }
            }
            catch (Exception) { }

            // Reached when no case refused the job, including when the free-path request fits
            // exactly into what is left.
            return false;
        }
        /// <summary>
        /// Splits a byte count into whole GB, MB, KB and byte parts and joins the non-zero parts
        /// with spaces: 1 GB + 5 MB + 3 bytes gives "1 GB 5 MB 3 Bytes".
        /// </summary>
        public string funToConvertSize1(long bytes)
        {
            long KB = 1024;
            long MB = 1024 * KB;
            long GB = 1024 * MB;
            string result = "";
            try
            {
                // Each unit takes its whole count, and the remainder is passed down to the next
                // smaller unit.
                long gbPart = bytes / GB;
                bytes %= GB;

                long mbPart = bytes / MB;
                bytes %= MB;

                long kbPart = bytes / KB;
                bytes %= KB;

                var parts = new List<string>();

                if (gbPart > 0)
                    parts.Add($"{gbPart} GB");

                if (mbPart > 0)
                    parts.Add($"{mbPart} MB");

                if (kbPart > 0)
                    parts.Add($"{kbPart} KB");

                // The byte part is written when it is non-zero, or when no larger part was
                // written, so an input of 0 gives "0 Bytes" rather than an empty string.
                if (bytes > 0 || parts.Count == 0)
                    parts.Add($"{bytes} Bytes");

                // Parts keep the order GB, MB, KB, Bytes because they were added largest first.
                result = string.Join(" ", parts);
            }
            catch (Exception) { }
            return result;
        }
        /// <summary>
        /// Scales a byte count into the largest unit at which it is at least 1, with two decimals:
        /// 157286400 → 153600 KB → 150 MB gives "150.00 MB", and 1536 gives "1.50 KB".
        /// </summary>
        public string funToConvertSize(long bytes)
        {
            string result = "";
            try
            {
                // PB is the last unit, so larger values stay in PB with a value of 1024 or more.
                string[] units = { "Bytes", "KB", "MB", "GB", "TB", "PB" };
                int index = 0;
                double size = bytes;

                // A negative or sub-1024 input never enters the loop and is shown in Bytes, for
                // example -500 gives "-500.00 Bytes".
                while (size >= 1024 && index < units.Length - 1)
                {
                    size /= 1024;
                    index++;
                }

                // F2 formatting uses the current culture, so the decimal separator follows the
                // user's locale.
                result = $"{size:F2} {units[index]}";
            }
            catch (Exception) { }
            return result;
        }
        /// <summary>
        /// Works like funToVerifyLicenseConsumption, but it measures the files behind the rows
        /// selected in the grid instead of taking a size argument; it returns true when a message
        /// stopped the job.
        /// </summary>
        public bool funToVerifyLicenseConsumptionSelected()
        {
            try
            {
                // The total stays 0 when the product name does not match, because the rows are
                // summed only inside the name checks.
                long iSelectedSize = 0;

                if (!CForLaunchUp.m_bFreeVersion && !CForLaunchUp.m_bExpiredVersion)
                {
                    funToUpdateLicenseValues();
                    if (CForLaunchUp.m_Universal_Name.Equals("Obveza Free EML Converter") || CForLaunchUp.m_Universal_Name.Equals("Obveza EML Converter"))
                    {
                        // Each selected row's Tag is read as a file path, and the file's length on
                        // disk is added to the total.
                        foreach (DataGridViewRow dtrow in dataGridView1.SelectedRows)
                        {
                            System.IO.FileInfo info = new System.IO.FileInfo(dtrow.Tag as String);
                            iSelectedSize = iSelectedSize + info.Length;
                        }

                        // The quota conversion and comparison are the same as in
                        // funToVerifyLicenseConsumption, but the cases run in the reverse order.
                        long lCurrentConsumed = CForLaunchUp.m_nTotalSize * 1024 * 1024 * 1024;
                        // Because the too-large case is tested first, the zero-remainder prompt
                        // below is reached only when the selected total is zero or less, for
                        // example when no rows are selected.
                        if ((lCurrentConsumed - CForLaunchUp.m_UsedSize) < iSelectedSize)
                        {
                            long ltmp = (lCurrentConsumed - CForLaunchUp.m_UsedSize);
                            string sResult = funToConvertSize(ltmp);
                            DialogResult res = MessageBox.Show(this, "Your current license allows you to process EML files up to " + sResult + ". To process additional files, please upgrade your license.\nDo you want to buy a license now?", CForLaunchUp.m_Universal_Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (res == DialogResult.Yes)
                            {
                                System.Diagnostics.Process.Start("https://www.vendor-site.example/eml-to-pst/");
                                return true;
                            }
                            return true;
                        }
                        else if ((lCurrentConsumed - CForLaunchUp.m_UsedSize) == 0)
                        {
                            // Either answer returns true, so a used-up quota blocks the job even
                            // when nothing is selected.
                            DialogResult r = MessageBox.Show(this, "License limits exceeded. Please upgrade the license.\nDo you want to upgrade?", CForLaunchUp.m_Universal_Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (r == DialogResult.Yes)
                            {
                                System.Diagnostics.Process.Start("https://www.vendor-site.example/eml-to-pst/");
                                return true;
                            }
                            return true;
                        }
                    }
                }
                else
                {

                    // The free path refreshes m_UsedSizeFree before the selected sizes are summed
                    // and compared.
                    funToUpdateLicenseValuesFree();
                    if (CForLaunchUp.m_Universal_Name.Equals("Obveza Free EML Converter") || CForLaunchUp.m_Universal_Name.Equals("Obveza EML Converter"))
                    {
                        // The sizes are summed the same way as on the paid path, from the path
                        // stored in each selected row's Tag.
                        foreach (DataGridViewRow dtrow in dataGridView1.SelectedRows)
                        {
                            System.IO.FileInfo info = new System.IO.FileInfo(dtrow.Tag as String);
                            iSelectedSize = iSelectedSize + info.Length;
                        }
                        // Same 262144000-byte free allowance as in funToVerifyLicenseConsumption.
                        long maxAllowedSizeInBytes = 262144000;
                        // Same three-case order as the tree-based check: a first job over 250 MB,
                        // then an allowance already used up, then a job larger than what is left.
                        if (maxAllowedSizeInBytes < iSelectedSize && CForLaunchUp.m_UsedSizeFree <= 0)
                        {
                            MessageBox.Show(this, "The free version lets you export/extract EML files up to 250 MB." +
                            "To export/extract EML files more than 250 MB, click the “Buy Premium” button on the toolbar to purchase the full license of the tool.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return true;
                        }
                        else if (maxAllowedSizeInBytes <= CForLaunchUp.m_UsedSizeFree)
                        {
                            // This case fires once the used size has reached the allowance, even
                            // if the current selection totals zero bytes.
                            MessageBox.Show(this, "The free version lets you export/extract EML files up to 250 MB." +
                            "To export/extract EML files more than 250 MB, click the “Buy Premium” button on the toolbar to purchase the full license of the tool.", CForLaunchUp.m_Universal_Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return true;
                        }
                        else if (iSelectedSize > (maxAllowedSizeInBytes - CForLaunchUp.m_UsedSizeFree))
                        {
                            // With 200 MB used and a 100 MB selection, 104857600 > 52428800, so
                            // the message reports "50.00 MB" left.
                            long ltmp = (maxAllowedSizeInBytes - CForLaunchUp.m_UsedSizeFree);
                            string sResult = funToConvertSize(ltmp);
                            DialogResult res = MessageBox.Show(this, "Your current license allows you to process EML files up to " + sResult + ". To process additional files, please upgrade your license.\nDo you want to buy a license now?", CForLaunchUp.m_Universal_Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (res == DialogResult.Yes)
                            {
                                System.Diagnostics.Process.Start("https://www.vendor-site.example/eml-to-pst/");
                                return true;
                            }
                            return true;
                        }
                    }
                }
            }
            catch (Exception) { }
            // False lets the caller proceed; it is also the result when an exception is caught
            // while reading files or showing messages.
            return false;
        }
    }
}
