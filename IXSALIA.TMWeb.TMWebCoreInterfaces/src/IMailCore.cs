namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.Configuration;
    using IXSALIA.TMWeb.TMWebModel.Mail;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for <see cref="IMailCore"/> functions.
    ///</summary>
    public interface IMailCore
    {
        /// <summary>
        /// Asynchronously checks if a mail configuration exists in the database.
        /// </summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<bool> IsConfigurationExistingAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if a mail configuration is correct.
        ///</summary>
        /// <param name="mailConfiguration"> <see cref="MailConfigurationDto"/> to check.</param>
        void CheckMailConfiguration(
            MailConfigurationDto mailConfiguration);

        /// <summary>
        /// Asynchronously sends the specified mail with the specified mail configuration  
        /// without saving it.
        ///</summary>
        /// <param name="mail">The <see cref="MailDto"/> which is to be sent.</param>
        /// <param name="mailConfiguration">The <see cref="MailConfigurationDto"/> with which the mail is to be sent.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task SendMailWithConfigurationAsync(
            MailDto mail,
            MailConfigurationDto mailConfiguration,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asynchronously sends the specified mail with the mail configuration that is already saved.
        ///</summary>
        /// <param name="mail">The <see cref="MailDto"/> which is to be sent.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task SendMailAsync(
            MailDto mail,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asynchronously sends a test mail with the specified <see cref="MailConfigurationDto"/>.
        ///</summary>
        /// <param name="recipient">Email address of recipient of test mail.</param>
        /// <param name="mailConfiguration">Mail configuration to use.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task SendTestMailAsync(
            string recipient,
            MailConfigurationDto mailConfiguration,
            CancellationToken cancellationToken = default);
    }
}
