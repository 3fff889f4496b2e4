/*
 * Period-violation entry typed MaximumCreditedHoursViolation, holding only the inherited violation
 * duration, staff and working day.
 */
namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class MaximumCreditedHoursViolationIrregularityDto : PeriodViolationIrregularityDto
    {
        public MaximumCreditedHoursViolationIrregularityDto() : base(IrregularityType.MaximumCreditedHoursViolation)
        {
        }
    }
}
