using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific
{
    /// <summary>
    /// One working day of a staff member with the export definition of its contract and its validity for the export.
    /// </summary>
    public class WorkingDayOfStaffForExportCalculationBaseDto
    {
        public Date WorkingDay { get; set; }
        public EvaluatedWorkingDayDto EvaluatedWorkingDay { get; set; }
        public WorkingDayCalculationBaseDto WorkingDayCalculationBase { get; set; }
        public long? ExportDefinitionId { get; set; }
        public ExportSettingsForStaffAndWorkingDayValidityType Validity { get; set; }

        /// <summary>
        /// The day is calculated with the wage types of its export definition.
        /// </summary>
        public bool IsValidForCalculation => Validity == ExportSettingsForStaffAndWorkingDayValidityType.Valid && ExportDefinitionId.HasValue;

        /// <summary>
        /// The day is neither calculated nor makes the staff member invalid (e.g. no contract, or a contract that is not exported).
        /// </summary>
        public bool IsIgnored => !IsValidForCalculation
                                 && Validity != ExportSettingsForStaffAndWorkingDayValidityType.ContractWithoutExportDefinitionAssignedButShouldExport
                                 && Validity != ExportSettingsForStaffAndWorkingDayValidityType.WorkScheduleForContractIsNotAvailable;
    }
}
