using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Mail
{
    /// <summary>
    /// A mail to one recipient, with optional attachments. The text format defaults to plain.
    /// </summary>
    public class MailDto
    {
        private readonly List<MailAttachmentDto> attachments = new List<MailAttachmentDto>();

        public string Recipient { get; set; }

        public string Subject { get; set; }

        public string Content { get; set; }

        public MailContentTextFormatType TextFormat { get; set; } = MailContentTextFormatType.Plain;

        public IEnumerable<MailAttachmentDto> Attachments => attachments;

        public void AddAttachment(MailAttachmentDto attachment)
        {
            attachments.Add(attachment);
        }
    }
}
