namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware
{
    /// <summary>
    /// Binds the Lexware export definition and monthly capturing types into the shared calculation
    /// base.
    /// </summary>
    public class LexwareExportCalculationBaseDto : ExportCalculationBaseDto<LexwareExportDefinitionForCalculationDto,
                                                              LexwareMonthlyCapturingDefinitionForCalculationDto>
    {
        public LexwareExportCalculationBaseDto()
        {}
    }
}
