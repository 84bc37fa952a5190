namespace RenbeRix
{
    /// <summary>
    /// This saves every attachment of the messages of the checked nodes in the chosen folder,
    /// through the same dialog and extraction routine as ExtractEmailAddresses.
    /// </summary>
    public class ExtractAttachments : ExtractEmailAddresses
    {
        // Set by Browse once a destination folder is chosen; the main form clears it.
        public static new bool m_BoolFolderOpen;
        protected override bool FolderOpen { get { return m_BoolFolderOpen; } set { m_BoolFolderOpen = value; } }

        public ExtractAttachments()
        {
            this.Text = "Extract Attachments";
        }
    }
}
