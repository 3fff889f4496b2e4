/*
 * Lists the errors of an overall run. Codes 1 to 4 are processing failures, and 100 to 103 concern
 * sending mails.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Result
{
    public enum OverallErrorType
    {
        InternalError = 1,
        StaffInfoExecutionFailed = 2,
        CannotCreateMergedFile = 3,
        CannotAssembleCalculationBase = 4,
        CannotSendMailsBasedOnProvisioningConfiguration = 100,
        CannotSendMailToNotSetIndividualEmailAddress = 101,
        CannotSendMailToNotSetEmailAddressOfExecutingUser = 102,
        CannotSendMailToNotSetEmailAddressOfSpecificStaff = 103
    }
}
