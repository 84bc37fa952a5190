// STAND-IN for Aspose.Email's PersonalStorage: Aspose.Email is a paid library that is not served
// here, and no served package writes PST. This stand-in does NOT write the PST format. It writes
// one plain text file at the chosen path holding, for each added message, a line
// "Folder: <folder name>" followed by the message's MIME text, so a run can be read back.
using MimeKit;
using System;
using System.IO;

namespace Aspose.Email.Storage.Pst
{
    public class PersonalStorage : IDisposable
    {
        private Stream m_Stream;

        public static PersonalStorage Create(string path)
        {
            return new PersonalStorage { m_Stream = File.Create(path) };
        }

        public void AddMessage(string folderName, MimeMessage message)
        {
            byte[] header = System.Text.Encoding.UTF8.GetBytes("Folder: " + folderName + "\r\n");
            m_Stream.Write(header, 0, header.Length);
            message.WriteTo(m_Stream);
            m_Stream.Write(new byte[] { 13, 10 }, 0, 2);
        }

        // Dispose may be called more than once: the form's handlers dispose m_PS again.
        public void Dispose()
        {
            if (m_Stream != null) m_Stream.Dispose();
            m_Stream = null;
        }
    }
}
