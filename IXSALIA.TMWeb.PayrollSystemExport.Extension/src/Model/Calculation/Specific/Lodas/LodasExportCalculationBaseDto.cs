namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas
{
    /// <summary>
    /// Binds the Lodas export definition and monthly capturing types into the shared calculation
    /// base.
    /// </summary>
    public class LodasExportCalculationBaseDto : ExportCalculationBaseDto<LodasExportDefinitionForCalculationDto,
                                                              LodasMonthlyCapturingDefinitionForCalculationDto>
    {
        public LodasExportCalculationBaseDto()
        {}
    }
}
