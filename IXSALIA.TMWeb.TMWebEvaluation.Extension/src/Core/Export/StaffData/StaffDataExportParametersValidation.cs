/*
 * Checks staff data export parameters and throws StaffDataExportInvalidParametersException, or the
 * exceptions of CheckUtils and SupportedLimits, on the first problem found. ValidateParameters
 * requires at least one evaluation. It validates each selected evaluation according to whether it
 * is chosen by calculation month or by year, and then validates how the results are provided.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData
{
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Evaluation;
    using IXSALIA.TMWeb.TMWebException.StaffDataExport;
    using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
    using IXSALIA.TMWeb.TMWebUtils;
    using System.Linq;

    public static class StaffDataExportParametersValidation
    {
        /// <summary>
        /// Limit in characters for the optional mail body.
        /// </summary>
        private const int maxMailBodyLength = 4000;

        public static void ValidateParameters(StaffDataExportParametersDto parameters)
        {
            CheckUtils.EnsureNotNull(parameters);

            SelectedEvaluationsOfStaffDataExportDto evaluations = parameters.Evaluations;
            if (evaluations.LeaveInformation == null && evaluations.TimeAccountInformation == null && evaluations.TimeBalanceList == null)
            {
                throw new StaffDataExportInvalidParametersException("no evaluation is set");
            }

            // Time account information and time balance list are chosen by calculation month.
            // Unselected ones are null and are filtered out.
            foreach (SelectCalculationMonthForEvaluationDto selectedCalculationMonth in
                new[] { parameters.Evaluations.TimeAccountInformation, parameters.Evaluations.TimeBalanceList }.Where(x => x != null))
            {
                ValidateSelectCalculationMonthForEvaluation(selectedCalculationMonth);
            }

            // Leave information is chosen by year and is only checked when selected.
            foreach (SelectYearForEvaluationDto selectedYear in
                new[] { parameters.Evaluations.LeaveInformation }.Where(x => x != null))
            {
                ValidateSelectYearForEvaluation(selectedYear);
            }

            ValidateProvisioningConfiguration(parameters.ProvisioningConfiguration);
        }

        private static void ValidateProvisioningConfiguration(ProvisioningConfigurationDto provisioningConfiguration)
        {
            CheckUtils.EnsureNotNull(provisioningConfiguration);

            // A null body passes. A body of 4000 characters passes, while 4001 is rejected.
            if (provisioningConfiguration.MailBody != null && provisioningConfiguration.MailBody.Length > maxMailBodyLength)
            {
                throw new StaffDataExportInvalidParametersException($"mail body is to long (length: {provisioningConfiguration.MailBody.Length}, allowed: {maxMailBodyLength})");
            }

            // Recipient data is only checked when email delivery is requested.
            if (provisioningConfiguration.ProvideAlsoByEmail)
            {
                CheckUtils.EnsureNotNull(provisioningConfiguration.EmailRecipient);

                switch (provisioningConfiguration.EmailRecipient.RecipientType)
                {
                    // Every single staff and the executing user need no further recipient data.
                    case EmailRecipientType.EverySingleStaff:
                    case EmailRecipientType.ExecutingUser:
                        break;

                    case EmailRecipientType.IndividualStaff:
                        // A missing staff id counts as 0, so null, 0 and negative ids are all
                        // rejected.
                        if ((provisioningConfiguration.EmailRecipient.StaffId ?? 0) < 1)
                        {
                            throw new StaffDataExportInvalidParametersException("no staff id is set");
                        }

                        break;

                    case EmailRecipientType.IndividualEmail:
                        // Both null and empty addresses are rejected, but the address format is
                        // not checked.
                        if (string.IsNullOrEmpty(provisioningConfiguration.EmailRecipient.EmailAddress))
                        {
                            throw new StaffDataExportInvalidParametersException("no email address is set");
                        }

                        break;
                }
            }
        }

        private static void ValidateSelectCalculationMonthForEvaluation(SelectCalculationMonthForEvaluationDto selectedCalculationMonth)
        {
            CheckUtils.EnsureNotNull(selectedCalculationMonth);

            CalculationMonthDto calculationMonth = selectedCalculationMonth.CalculationMonth;
            if (calculationMonth == null)
            {
                throw new StaffDataExportInvalidParametersException("a calculation month for an evaluation is not set");
            }

            // The month must be set, and its year must lie within the supported evaluation years.
            SupportedLimits.CheckIsEvaluationYearSupported(calculationMonth.Year);
        }

        private static void ValidateSelectYearForEvaluation(SelectYearForEvaluationDto selectedYear)
        {
            CheckUtils.EnsureNotNull(selectedYear);

            // Only the year is checked, against the same supported range as calculation months.
            SupportedLimits.CheckIsEvaluationYearSupported(selectedYear.Year.Value);
        }
    }
}
