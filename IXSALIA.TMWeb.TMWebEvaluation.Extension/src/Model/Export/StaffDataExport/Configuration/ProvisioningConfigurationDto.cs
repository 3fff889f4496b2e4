/*
 * Delivery options for a staff data export: combined-PDF download, optional email delivery with
 * its own combined-PDF flag, one recipient and the mail body.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    public class ProvisioningConfigurationDto
    {
        public bool ProvideAsOnlyOneCombinedPdfFileForDownload { get; set; }

        public bool ProvideAlsoByEmail { get; set; }

        public bool ProvideAsOnlyOneCombinedPdfFileInEmail { get; set; }

        public EmailRecipientDto EmailRecipient { get; set; }

        public string MailBody { get; set; }
    }
}
