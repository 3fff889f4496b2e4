using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation
{
    /// <summary>
    /// Core for performing the calculation tasks of the monthly capturing definition for the payroll system export.
    /// </summary>
    public interface IMonthlyCapturingDefinitionCalculationCore
    {
        /// <summary>
        /// Calculates complete monthly capturing definition information from <paramref name="calculationBase"/>.
        /// </summary>
        /// <param name="calculationBase">The base calculation data to use and effect the output.</param>
        /// <returns>Calculation input from <paramref name="calculationBase"/>.</returns>
        CalculatedMonthlyCapturingDefinitionDto CalculateMonthlyCapturingDefinition<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto>(ExportCalculationBaseDto<TExportDefinitionForCalculationDto, TMonthlyCapturingDefinitionForCalculationBaseDto> calculationBase)
            where TExportDefinitionForCalculationDto : Model.Calculation.ExportDefinitionForCalculationBaseDto<TMonthlyCapturingDefinitionForCalculationBaseDto>
            where TMonthlyCapturingDefinitionForCalculationBaseDto : MonthlyCapturingDefinitionForCalculationBaseDto;
    }
}
