/*
 * Builds the calculated Dalug export data by passing the calculation base to the shared monthly
 * capturing definition calculation and wrapping the result. Only the generic type arguments tie
 * the shared core to Dalug.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Calculation.Specific
{
    public class DalugCalculationCore : IDalugCalculationCore
    {
        /// <summary>
        /// Set once by the constructor; every calculation is delegated to it.
        /// </summary>
        private readonly IMonthlyCapturingDefinitionCalculationCore monthlyCapturingDefinitionCalculationCore;

        public DalugCalculationCore(IMonthlyCapturingDefinitionCalculationCore monthlyCapturingDefinitionCalculationCore)
        {
            this.monthlyCapturingDefinitionCalculationCore = monthlyCapturingDefinitionCalculationCore;
        }

        /// <summary>
        /// The result carries only the monthly capturing definition; the base is checked before any
        /// work is delegated.
        /// </summary>
        public CalculatedDalugExportDto CalculateExportData(DalugExportCalculationBaseDto calculationBase)
        {
            CheckUtils.EnsureNotNull(calculationBase);

            // This only compiles while DalugExportCalculationBaseDto derives from the
            // ExportCalculationBaseDto built from these two type arguments, so changing either
            // argument has to match that base class.
            return new CalculatedDalugExportDto
            {
                MonthlyCapturingDefinition = this.monthlyCapturingDefinitionCalculationCore.CalculateMonthlyCapturingDefinition<DalugExportDefinitionForCalculationDto, DalugMonthlyCapturingDefinitionForCalculationDto>(calculationBase)
            };
        }
    }
}
