/*
 * Distinguishes four premium kinds at 1 to 4; a default 0 matches none.
 */
namespace IXSALIA.TMWeb.TMWebModel.Premium;

public enum PremiumType
{
  OvertimePremium = 1,
  PeriodDependentPremium = 2,
  WorkingDayTotalTimePremium = 3,
  HolidayPremium = 4,
}
