/*
 * Decides whether and how staff data export results are also delivered by email. EvaluateAsync
 * returns at once unless email provisioning is enabled. For the every-single-staff recipient type,
 * it hands off to a loop that mails each staff member their own export file. Otherwise it picks
 * one attachment (the merged file or a freshly saved zip) and resolves a single address from the
 * configured recipient type. Missing or informative-only addresses are recorded on the shared
 * ExportResult instead of being thrown. All mails go through SendMailWithAttachmentAsync, which
 * builds the mail and hands it to the mail core.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;
using IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo;
using IXSALIA.TMWeb.TMWebModel.Mail;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebException.User;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData
{
    public class ProvisioningConfigurationEvaluationCore: IProvisioningConfigurationEvaluationCore
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ProvisioningConfigurationEvaluationCore>();
        private readonly IMailCore mailCore;
        private readonly IStaffCore staffCore;
        private readonly IUserCore userCore;

        public ProvisioningConfigurationEvaluationCore(IMailCore mailCore, IStaffCore staffCore, IUserCore userCore)
        {
            this.mailCore = mailCore;
            this.staffCore = staffCore;
            this.userCore = userCore;
        }

        /// <summary>
        /// The export zip file creator must already hold the export files. initiator is only used
        /// as the user id for the executing-user recipient type. The file name parameter only names
        /// the zip attachment.
        /// </summary>
        public async Task EvaluateAsync(ProvisioningConfigurationDto provisioningConfiguration, IEnumerable<StaffDto> staff, ExportResult exportResult, ExportZipFileCreator exportZipFileCreator, long initiator, string fileNameWithoutExtensionForMergedFileAndZipArchive, CancellationToken cancellationToken = default)
        {
            if (!provisioningConfiguration.ProvideAlsoByEmail)
            {
                return;
            }

            // This path ignores the combined-PDF option and the file name parameter, and returns
            // before any zip is saved.
            if (provisioningConfiguration.EmailRecipient.RecipientType == EmailRecipientType.EverySingleStaff)
            {
                await SendMailsViaEverySingleStaffRecipientTypeAsync(staff, exportResult, exportZipFileCreator, provisioningConfiguration.MailBody, cancellationToken);
                return;
            }

            // The attachment is prepared before the recipient is resolved, so the zip is saved
            // even when a later recipient check returns early.
            FileInfo mailAttachmentAsFileInfo;
            string mailAttachmentFileName;
            if (provisioningConfiguration.ProvideAsOnlyOneCombinedPdfFileInEmail)
            {
                mailAttachmentAsFileInfo = exportZipFileCreator.GetMergedFile();
                mailAttachmentFileName = mailAttachmentAsFileInfo.Name;
            }
            else
            {
                mailAttachmentAsFileInfo = await exportZipFileCreator.SaveZipFileAsync(cancellationToken);
                // The zip attachment is named from the parameter, e.g. "export" becomes
                // "export.zip", not from the saved file; the merged file keeps its own name.
                mailAttachmentFileName = fileNameWithoutExtensionForMergedFileAndZipArchive + ".zip";
            }

            string mailAddress;
            switch (provisioningConfiguration.EmailRecipient.RecipientType)
            {
                case EmailRecipientType.IndividualEmail:
                    mailAddress = provisioningConfiguration.EmailRecipient.EmailAddress;
                    // Only null is rejected here; any other value is used as the recipient as it
                    // stands.
                    if (mailAddress == null)
                    {
                        logger.Warn("cannot send mail to individual email address, because mail address is not defined");
                        exportResult.AddOverallErrorType(OverallErrorType.CannotSendMailToNotSetIndividualEmailAddress);
                        return;
                    }

                    break;
                case EmailRecipientType.ExecutingUser:
                    try
                    {
                        // A missing user address arrives as UserEmailAddressIsNotDefinedException
                        // and becomes an overall error type; other exceptions from the user core
                        // propagate to the caller.
                        mailAddress = await userCore.GetDefinedEmailAddressOfUserAsync(initiator, cancellationToken);
                    }
                    catch (UserEmailAddressIsNotDefinedException)
                    {
                        logger.Warn($"cannot send mail to email address of initiator with user id {initiator}, because no mail address is defined");
                        exportResult.AddOverallErrorType(OverallErrorType.CannotSendMailToNotSetEmailAddressOfExecutingUser);
                        return;
                    }

                    break;
                case EmailRecipientType.IndividualStaff:
                    // Assumes StaffId is set whenever this recipient type is chosen.
                    long staffId = provisioningConfiguration.EmailRecipient.StaffId.Value;
                    StaffEmailSettingsDto recipientSettings = await staffCore.GetEmailSettingsOfStaffAsync(staffId, cancellationToken);
                    // Here the informative flag is checked before the address. An informative
                    // address counts as a validity detail for that staff, not an error, and no
                    // mail is sent.
                    if (recipientSettings.IsEmailOnlyInformative)
                    {
                        exportResult.AddValidityDetailsForStaff(staffId, StaffInfoValidityDetailType.InformativeEmailAddress);
                        return;
                    }

                    mailAddress = recipientSettings.Email;
                    if (mailAddress == null)
                    {
                        logger.Warn($"cannot send mail to email address of staff with id {staffId}, because no mail address is defined");
                        exportResult.AddOverallErrorType(OverallErrorType.CannotSendMailToNotSetEmailAddressOfSpecificStaff);
                        return;
                    }

                    break;
                default:
                    // Any recipient type not handled above makes the whole evaluation throw, so
                    // new types need a case here.
                    throw new NotSupportedException($"not implemented for {provisioningConfiguration.EmailRecipient.RecipientType}");
            }

            // The stream is disposed only after the send task completes, so the mail core must
            // have read the attachment by then.
            using (FileStream fileStream = mailAttachmentAsFileInfo.OpenRead())
            {
                await SendMailWithAttachmentAsync(mailAddress, fileStream, mailAttachmentFileName, provisioningConfiguration.MailBody, cancellationToken);
            }
        }

        /// <summary>
        /// Each staff member is handled in its own try block. A failure for one records a per-staff
        /// and an overall error, and the loop moves on to the next.
        /// </summary>
        private async Task SendMailsViaEverySingleStaffRecipientTypeAsync(IEnumerable<StaffDto> staff, ExportResult exportResult, ExportZipFileCreator exportZipFileCreator, string mailBody = null, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staff, exportResult, exportZipFileCreator);

            foreach (StaffDto currentStaff in staff)
            {
                try
                {
                    var staffDataExportFile = exportZipFileCreator.GetExportFileForStaff(currentStaff.Id);
                    // A null file means the exporter produced no file for this staff, and it has
                    // already recorded why.
                    if (staffDataExportFile is null)
                    {
                        // error was already added by exporter
                        continue;
                    }

                    StaffEmailSettingsDto recipientSettings = await staffCore.GetEmailSettingsOfStaffAsync(currentStaff.Id, cancellationToken);
                    // A missing address is a per-staff error. An informative address is only a
                    // validity detail; in both cases no mail is sent.
                    if (recipientSettings.Email == null)
                    {
                        logger.Warn($"skip sending mail with staff data export file to staff with id {currentStaff.Id} (no mail address is configured)");
                        exportResult.AddErrorTypesForStaff(currentStaff.Id, StaffInfoErrorType.MailAddressNotDefined);
                        continue;
                    }

                    if (recipientSettings.IsEmailOnlyInformative)
                    {
                        exportResult.AddValidityDetailsForStaff(currentStaff.Id, StaffInfoValidityDetailType.InformativeEmailAddress);
                        continue;
                    }

                    using (FileStream fileStream = staffDataExportFile.OpenRead())
                    {
                        await SendMailWithAttachmentAsync(recipientSettings.Email, fileStream, staffDataExportFile.Name, mailBody, cancellationToken);
                    }
                }
                catch (Exception e)
                {
                    // Because every exception is caught, a cancelled token is also recorded here
                    // as a send failure for this staff, and the loop continues.
                    logger.Error($"cannot send mail for staff data export to staff with id {currentStaff.Id}", e);
                    exportResult.AddErrorTypesForStaff(currentStaff.Id, StaffInfoErrorType.MailCouldNotBeSent);
                    exportResult.AddOverallErrorType(OverallErrorType.CannotSendMailsBasedOnProvisioningConfiguration);
                }
            }
        }

        private Task SendMailWithAttachmentAsync(string mailAddress, Stream attachmentAsStream, string attachmentFileName, string mailBody = null, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(attachmentAsStream, attachmentAsStream, attachmentFileName);

            // The subject always comes from resources. The body falls back to the default content
            // when mailBody is null, and is sent as plain text.
            var staffDataExportMail = new MailDto
            {
                Recipient = mailAddress,
                Subject = Properties.Resources.MailSubject,
                Content = mailBody ?? Properties.Resources.DefaultMailContent,
                TextFormat = MailContentTextFormatType.Plain
            };
            staffDataExportMail.AddAttachment(new MailAttachmentDto(attachmentFileName, attachmentAsStream));

            // The mail core's task is returned without awaiting, so callers disposing the stream
            // wait on the actual send.
            return mailCore.SendMailAsync(staffDataExportMail, cancellationToken);
        }
    }
}
