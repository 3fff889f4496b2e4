/*
 * Lists day-based result kinds in separate numeric blocks (1–2, 1000–1004, 2000, 3000–3002), so a
 * block can gain members without renumbering the others.
 */
namespace IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;

public enum DayCalculationResultType
{
  OfficialAbsenceDays = 1,
  OvertimeDays = 2,
  WorkingDayHolidayAppraisals = 1000,
  IsHoliday = 1001,
  WorkingDaysFlippingHolidays = 1002,
  IsWorkingDayFlippingHoliday = 1003,
  HolidayWithCreditedWorkingTimes = 1004,
  WorkingDaysWithMandatoryOvertime = 2000,
  AllocatedWorkingDays = 3000,
  WorkedDays = 3001,
  AllocatedWorkingDaysWithoutTimeBooking = 3002
}
