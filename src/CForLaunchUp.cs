using System;
using System.Windows.Forms;

namespace RenbeRix
{
    /// <summary>
    /// This starts the program and holds the edition and quota state. There is no activation, so
    /// the program runs as the free edition.
    /// </summary>
    public static class CForLaunchUp
    {
        public static string m_Universal_Name = "Obveza Free EML Converter";
        public static bool m_bFreeVersion = true;
        public static bool m_bExpiredVersion = false;
        // The paid quota in GB, and the bytes used so far by the paid and the free edition.
        public static long m_nTotalSize = 0;
        public static long m_UsedSize = 0;
        public static long m_UsedSizeFree = 0;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Kernel_Email_Converter());
        }
    }
}
