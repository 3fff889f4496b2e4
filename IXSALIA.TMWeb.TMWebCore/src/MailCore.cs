/*
 * Validates the mail settings and outgoing mails, builds MimeKit messages, and sends them over
 * SMTP with MailKit, turning library failures into the program's own mail exceptions.
 * SendMailAsync loads the stored configuration, while SendTestMailAsync builds a fixed test
 * message and sends it with a configuration the caller supplies. Both go through
 * SendMailWithConfigurationAsync, whose steps run in this order: check the mail, check the
 * configuration, build the message, connect, authenticate when credentials are used, send, then
 * disconnect. IsConfigurationExistingAsync is a check that does not throw.
 */
namespace IXSALIA.TMWeb.TMWebCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebCoreInterfaces;
    using IXSALIA.TMWeb.TMWebException.Mail;
    using IXSALIA.TMWeb.TMWebModel.Configuration;
    using IXSALIA.TMWeb.TMWebModel.Mail;
    using IXSALIA.TMWeb.TMWebUtils;

    using MimeKit;
    using MimeKit.Text;

    using SmtpClient = MailKit.Net.Smtp.SmtpClient;

    public class MailCore : IMailCore
    {
        /// <summary>
        /// Assigned to SmtpClient.Timeout, which MailKit reads in milliseconds, so each SMTP
        /// operation may wait about 5 seconds.
        /// </summary>
        private const int sendMailTimeout = 5000;

        private readonly IConfigurationCore configurationCore;

        public MailCore(IConfigurationCore configurationCore)
        {
            this.configurationCore = configurationCore;
        }

        /// <summary>
        /// Check if mail configuration exists.
        /// </summary>
        public async Task<bool> IsConfigurationExistingAsync(CancellationToken cancellationToken = default)
        {
            var mailConfiguration =
                await this.configurationCore
                    .GetMailConfigurationAsync(cancellationToken);

            // A missing configuration gives false here, where CheckMailConfiguration would throw
            // instead.
            if (mailConfiguration == null)
            {
                return false;
            }

            // Only blank values are rejected here; unlike CheckMailConfiguration, the address
            // format is not parsed.
            if (string.IsNullOrWhiteSpace(mailConfiguration.SystemMailAddress)
                || string.IsNullOrWhiteSpace(mailConfiguration.SmtpServer))
            {
                return false;
            }

            return true;
        }

        /// <exception cref="NoSystemMailAddressSetException"></exception>
        /// <exception cref="SystemMailAddressIsInvalidException"></exception>
        /// <exception cref="NoSmtpServerAddressSetException"></exception>
        public void CheckMailConfiguration(MailConfigurationDto mailConfiguration)
        {
            CheckUtils.EnsureNotNull(mailConfiguration);

            if (string.IsNullOrWhiteSpace(mailConfiguration.SystemMailAddress))
            {
                throw new NoSystemMailAddressSetException();
            }

            try
            {
                // The MailAddress is built only so that its constructor parses the address, and
                // the result is thrown away. A FormatException from the parse marks the address as
                // invalid.
                var dummyMailAddress = new MailAddress(mailConfiguration.SystemMailAddress);
            }
            catch (System.FormatException ex)
            {
                throw new SystemMailAddressIsInvalidException(ex);
            }

            // The address checks run first, so when both the address and the server are missing,
            // NoSystemMailAddressSetException is the one thrown.
            if (string.IsNullOrWhiteSpace(mailConfiguration.SmtpServer))
            {
                throw new NoSmtpServerAddressSetException();
            }
        }

        /// <exception cref="NoRecipientMailAddressSetException"></exception>
        /// <exception cref="NoSystemMailAddressSetException"></exception>
        /// <exception cref="SystemMailAddressIsInvalidException"></exception>
        /// <exception cref="NoSmtpServerAddressSetException"></exception>
        /// <exception cref="SmtpConfigurationException"></exception>
        /// <exception cref="AuthenticationFailedException"></exception>
        public async Task SendMailWithConfigurationAsync(MailDto mail, MailConfigurationDto mailConfiguration, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(mail, mailConfiguration);

            CheckMailToSend(mail);
            CheckMailConfiguration(mailConfiguration);

            var messageToSend = GenerateMimeMessageToSend(mail, mailConfiguration);

            using var smtpClient = new SmtpClient();

            // from docs: We recommend using ... SecureSocketOptions.Auto only for a very short timeout like 30 seconds
            smtpClient.Timeout = sendMailTimeout;

            // Without credentials, TLS is used only if the server offers STARTTLS, and otherwise
            // the connection stays plain. With credentials, port 465 means implicit SSL, and any
            // other port, such as 587, requires STARTTLS, so connecting fails if the server does
            // not offer it.
            var secureSocketOptions = MailKit.Security.SecureSocketOptions.StartTlsWhenAvailable;

            if (mailConfiguration.UseCredentials)
            {
                secureSocketOptions = mailConfiguration.SmtpPort == 465
                    ? MailKit.Security.SecureSocketOptions.SslOnConnect
                    : MailKit.Security.SecureSocketOptions.StartTls;
            }

            try
            {
                // Any exception from connecting, including one raised by cancellation, is rethrown
                // as SmtpConfigurationException.
                await smtpClient.ConnectAsync(
                        host: mailConfiguration.SmtpServer,
                        port: mailConfiguration.SmtpPort,
                        options: secureSocketOptions,
                        cancellationToken: cancellationToken);
            }
            catch (Exception ex)
            {
                throw new SmtpConfigurationException(ex);
            }

            // from docs: It is strongly suggested NOT to specify SecureSocketOptions.StartTlsWhenAvailable in this case as it can leave the connection vulnerable to a man-in-the-middle attack.
            if (mailConfiguration.UseCredentials)
            {
                try
                {
                    // Rejected credentials surface as AuthenticationFailedException; every other
                    // failure while authenticating becomes SmtpConfigurationException.
                    await smtpClient.AuthenticateAsync(
                            encoding: Encoding.UTF8,
                            userName: mailConfiguration.UserName,
                            password: mailConfiguration.Password,
                            cancellationToken: cancellationToken);
                }
                catch (MailKit.Security.AuthenticationException ex)
                {
                    throw new AuthenticationFailedException(ex);
                }
                catch (Exception ex)
                {
                    throw new SmtpConfigurationException(ex);
                }
            }

            try
            {
                // MimeKit reads each attachment stream while the message is written here, so the
                // streams must stay open and readable until this call finishes.
                await smtpClient.SendAsync(messageToSend, cancellationToken);
                // QUIT is sent only after a successful send. If sending throws, this line is
                // skipped and the using declaration disposes the client.
                await smtpClient.DisconnectAsync(quit: true, cancellationToken);
            }
            catch (Exception ex)
            {
                throw new SmtpConfigurationException(ex);
            }
        }

        /// <exception cref="NoSystemMailAddressSetException"></exception>
        /// <exception cref="NoRecipientMailAddressSetException"></exception>
        /// <exception cref="AuthenticationFailedException"></exception>
        public async Task SendMailAsync(MailDto mail, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(mail);

            var mailConfiguration =
                await this.configurationCore
                    .GetMailConfigurationAsync(cancellationToken);

            // An incomplete stored configuration is rejected before any SMTP work starts. The
            // null-forgiving operator below relies on this check having dealt with a null
            // configuration.
            CheckMailConfiguration(mailConfiguration);

            await this.SendMailWithConfigurationAsync(mail, mailConfiguration!, cancellationToken);
        }

        /// <exception cref="NoSystemMailAddressSetException"></exception>
        /// <exception cref="NoRecipientMailAddressSetException"></exception>
        /// <exception cref="SmtpConfigurationException"></exception>
        /// <exception cref="AuthenticationFailedException"></exception>
        public Task SendTestMailAsync(string recipient, MailConfigurationDto mailConfiguration, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(recipient, mailConfiguration);

            // The test mail uses fixed text and sets only a subject, content and recipient, so it
            // checks reachability and credentials rather than any real content.
            var mail = new MailDto
            {
                Subject = "Test mail from Calvemex",
                Content = "This is a test mail from Calvemex.",
                Recipient = recipient,
            };

            return this.SendMailWithConfigurationAsync(mail, mailConfiguration, cancellationToken);
        }

        private static void CheckMailToSend(MailDto mail)
        {
            CheckUtils.EnsureNotNull(mail);

            // Only a null or empty recipient is rejected; the address format is not checked here.
            if (string.IsNullOrEmpty(mail.Recipient))
            {
                throw new NoRecipientMailAddressSetException();
            }
        }

        private static TextFormat ToTextFormat(MailContentTextFormatType mailContentTextFormatType)
        {
            switch (mailContentTextFormatType)
            {
                case MailContentTextFormatType.Plain: return TextFormat.Text;
                case MailContentTextFormatType.HTML: return TextFormat.Html;
                // Any enum value other than Plain or HTML throws, so an attachment mail with any
                // other format fails while the message is being built.
                default: throw new System.NotSupportedException($"not implemented for {mailContentTextFormatType}");
            }
        }

        private MimeMessage GenerateMimeMessageToSend(MailDto mail, MailConfigurationDto mailConfiguration)
        {
            // Without attachments the body is a single part, in Html when the mail asks for it
            // and in plain text otherwise.
            var simpleBody = new TextPart(mail.TextFormat == MailContentTextFormatType.HTML ? TextFormat.Html : TextFormat.Text) { Text = mail.Content };

            MimeEntity body;

            // With attachments, the body is a multipart/mixed part whose first part is the text,
            // followed by one part per attachment in the order they are listed.
            if (mail.Attachments.Any())
            {
                var mimeEntities = new List<MimePart>();

                foreach (var attachment in mail.Attachments)
                {
                    var fileExtension = System.IO.Path.GetExtension(attachment.FileName);
                    // The media type comes from the file name's extension alone, not from the
                    // stream's contents.
                    var (mediaType, mediaSubType) = MimeTypeUtils.GetMimeTypeForFileExtensionAsTuple(fileExtension);

                    // Each attachment is Base64 encoded and marked as an attachment that keeps its
                    // original file name.
                    var mimePart = new MimePart(mediaType, mediaSubType)
                    {
                        Content = new MimeContent(attachment.Stream, ContentEncoding.Default),
                        ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                        ContentTransferEncoding = ContentEncoding.Base64,
                        FileName = attachment.FileName,
                    };

                    mimeEntities.Add(mimePart);
                }

                var mailTextFormat = ToTextFormat(mail.TextFormat);

                var multipart = new Multipart("mixed")
                {
                    new TextPart(mailTextFormat) { Text = mail.Content },
                };

                multipart.AddRange(mimeEntities);

                body = multipart;
            }
            else
            {
                body = simpleBody;
            }

            // Prepare mail
            var messageToSend = new MimeMessage
            {
                Subject = mail.Subject,
                Body = body,
            };

            // The sender uses SystemMailName as its display name, and the recipient is added with
            // no display name.
            messageToSend.From.Add(new MailboxAddress(mailConfiguration.SystemMailName, mailConfiguration.SystemMailAddress));
            messageToSend.To.Add(new MailboxAddress(null, mail.Recipient));

            return messageToSend;
        }
    }
}
