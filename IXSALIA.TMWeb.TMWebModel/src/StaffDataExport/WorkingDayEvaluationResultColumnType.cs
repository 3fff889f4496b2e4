/*
 * Names the columns a working day evaluation export can hold, numbered 1 to 17 without gaps, so a
 * new column would take 18 and none may reuse an existing number.
 */
namespace IXSALIA.TMWeb.TMWebModel.StaffDataExport;

public enum WorkingDayEvaluationResultColumnType
{
  TotalBookedWorkingTimes = 1,
  TotalBookedWorkingTimesDeduction = 2,
  TotalTimeOfDay = 3,
  TotalTimeOfWeek = 4,
  AllocatedTime = 5,
  BookedBreaks = 6,
  BreakCorrection = 7,
  Break = 8,
  WorkingTimesCorrection = 9,
  AbsenceTime = 10, // 0x0000000A
  BalanceChangeWithoutTimeAccountCorrection = 11, // 0x0000000B
  TimeAccountCorrection = 12, // 0x0000000C
  Balance = 13, // 0x0000000D
  OfficialAbsenceTime = 14, // 0x0000000E
  MandatoryOvertime = 15, // 0x0000000F
  PremiumDefinition = 16, // 0x00000010
  DailyShiftScheduleInfo = 17, // 0x00000011
}
