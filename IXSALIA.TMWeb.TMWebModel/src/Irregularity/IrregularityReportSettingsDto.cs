/*
 * Settings for irregularity reports; the period-violation flags start as a new instance, so that
 * property is not null by default.
 */
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity
{
    public class IrregularityReportSettingsDto
    {
        public PeriodViolationAnalysesDto PeriodViolationIrregularities { get; set; } = new PeriodViolationAnalysesDto();
    }
}
