/*
 * Closes the generic export calculation base over the Dalug export definition and Dalug monthly
 * capturing definition types.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug
{
    public class DalugExportCalculationBaseDto : ExportCalculationBaseDto<DalugExportDefinitionForCalculationDto,
                                                              DalugMonthlyCapturingDefinitionForCalculationDto>
    {
        public DalugExportCalculationBaseDto()
        {}
    }
}
