/*
 * Lists time-span result kinds, with the basic times at 1 to 10 and each later group in its own
 * thousand block, so a group can grow without shifting another group's values.
 */
namespace IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

public enum TimeSpanCalculationResultType
{
  TotalTime = 1,
  AbsenceTime = 2,
  TotalTimeWithAbsenceTime = 3,
  AllocatedTime = 4,
  CarryOverWorkingTime = 5,
  OfficialAbsenceTime = 6,
  BookedWorkingTimes = 7,
  BookedWorkingDay = 8,
  Overtime = 9,
  OvertimeByConsideringAbsence = 10, // 0x0000000A
  BookedBreaksTime = 1000, // 0x000003E8
  CreditedWorkingTimesOnWorkingDayWithHoliday = 2000, // 0x000007D0
  TimeAccountOfFirstDay = 3000, // 0x00000BB8
  TimeAccountOfLastDay = 3001, // 0x00000BB9
  /// <summary>
  /// The seven time account correction kinds share the 4000 block, running 4000 to 4006, so a new
  /// correction kind fits at 4007.
  /// </summary>
  VariableTimeAccountCorrection = 4000, // 0x00000FA0
  FixedTimeAccountCorrection = 4001, // 0x00000FA1
  AutoVariableTimeAccountCorrection = 4002, // 0x00000FA2
  AutoFixedTimeAccountCorrection = 4003, // 0x00000FA3
  HolidayTimeAccountCorrection = 4004, // 0x00000FA4
  TimeAccountCorrection = 4005, // 0x00000FA5
  AutoIncludedOvertimeTimeAccountCorrection = 4006, // 0x00000FA6
  OverallPremium = 5000, // 0x00001388
  OverallPremiumBase = 5001, // 0x00001389
  /// <summary>
  /// MandatoryOvertime alone occupies the 6000 block.
  /// </summary>
  MandatoryOvertime = 6000, // 0x00001770
}
