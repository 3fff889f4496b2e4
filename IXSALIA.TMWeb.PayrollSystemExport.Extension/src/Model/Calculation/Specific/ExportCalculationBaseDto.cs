using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific
{
    /// <summary>
    /// The staff of an export together with the export definitions of a payroll system.
    /// </summary>
    public abstract class ExportCalculationBaseDto<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationDto> : CommonExportCalculationBaseDto
        where TExportDefinitionForCalculationDto : ExportDefinitionForCalculationBaseDto<TMonthlyCapturingDefinitionForCalculationDto>
        where TMonthlyCapturingDefinitionForCalculationDto : MonthlyCapturingDefinitionForCalculationBaseDto
    {
        public IEnumerable<TExportDefinitionForCalculationDto> ExportDefinitions { get; set; }

        /// <summary>
        /// Staff without a day that makes them invalid for the export; each access runs the query again.
        /// </summary>
        public IEnumerable<StaffForExportCalculationBaseDto> ValidStaffForCalculation => Staff?
            .Where(staff => staff.WorkingDays.All(workingDay => workingDay.IsValidForCalculation || workingDay.IsIgnored))
            .ToList() ?? Enumerable.Empty<StaffForExportCalculationBaseDto>();
    }
}
