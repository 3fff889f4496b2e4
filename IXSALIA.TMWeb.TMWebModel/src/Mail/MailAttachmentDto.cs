using System.IO;

namespace IXSALIA.TMWeb.TMWebModel.Mail
{
    /// <summary>
    /// A file attached to a mail; the stream is read when the mail is sent.
    /// </summary>
    public class MailAttachmentDto
    {
        public MailAttachmentDto(string fileName, Stream stream)
        {
            FileName = fileName;
            Stream = stream;
        }

        public string FileName { get; }

        public Stream Stream { get; }
    }
}
