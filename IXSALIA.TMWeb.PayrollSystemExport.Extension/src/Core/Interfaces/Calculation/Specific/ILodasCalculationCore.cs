using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation.Specific
{
    /// <summary>
    /// Core for wage calculations in context of <see cref="LodasExportCore"/>.
    /// </summary>
    public interface ILodasCalculationCore
    {
        /// <summary>
        /// Calculates export data in context of <see cref="LodasExportCore"/> from <paramref name="calculationBase"/>.
        /// </summary>
        /// <param name="calculationBase">The base calculation data to use and effect the output.</param>
        /// <returns>Calculation input from <paramref name="calculationBase"/>.</returns>
        CalculatedLodasExportDto CalculateExportData(LodasExportCalculationBaseDto calculationBase);
    }
}
