namespace IXSALIA.TMWeb.TMWebModel.Configuration
{
    /// <summary>
    /// SMTP settings with which the system sends mails.
    /// </summary>
    public class MailConfigurationDto
    {
        public string SmtpServer { get; set; }

        public int SmtpPort { get; set; }

        public string SystemMailAddress { get; set; }

        public string SystemMailName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool UseCredentials { get; set; }
    }
}
