using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using System;
using System.Collections.Generic;


namespace IXSALIA.TMWeb.TMWebModel.TimeAccount.TimeAccountList
{
	/// <summary>
	/// Represents one course (verlauf) of staff of one month range
	/// </summary>
	/// <remarks>
	/// It's called course because excel uses this term as well.
	/// </remarks>
	public class TimeAccountCourseOfStaffForMonthDto
	{
		/// <summary>
		/// Collections stay null until they are set; callers must handle null as well as empty.
		/// </summary>
		public TimeAccountCourseOfStaffForMonthDto()
		{
		}

		public StaffDto Staff { get; set; }

		/// <summary>
		/// Set from outside; nothing in this class checks the other members against it.
		/// </summary>
		public bool IsValid { get; set; }

		public MonthDefinitionDto MonthDefinition { get; set; }

		public TimeAccountSumForTimeAccountListDto TimeAccountSum { get; set; }

		/// <summary>
		/// Time account on last day before month 
		/// </summary>
		public BalanceOfTimeAccountDto BalanceBeforeMonth { get; set; }

		/// <summary>
		/// Time account on the last day of month 
		/// </summary>
		public BalanceOfTimeAccountDto BalanceAfterMonth { get; set; }

		/// <summary>
		/// Nullable, since either edge balance may be unknown.
		/// </summary>
		public TimeSpan? BalanceInMonth { get; set; }

		public EarliestAndLatestCalculatedWorkingDayDto EarliestAndLatestCalculatedWorkingDay { get; set; }

		/// <summary>
		/// Manual and automatic corrections are held in separate lists, matching the separate sums
		/// in TimeAccountSum.
		/// </summary>
		public IEnumerable<VariableTimeAccountCorrectionDto> VariableTimeAccountCorrections { get; set; }

		public IEnumerable<FixedTimeAccountCorrectionDto> FixedTimeAccountCorrections { get; set; }

		public IEnumerable<HolidayTimeAccountCorrectionDto> HolidayTimeAccountCorrections { get; set; }

		public IEnumerable<PremiumTimeAccountCorrectionDto> PremiumTimeAccountCorrections { get; set; }

		public IEnumerable<AutoVariableTimeAccountCorrectionDto> AutoVariableTimeAccountCorrections { get; set; }
		public IEnumerable<AutoFixedTimeAccountCorrectionDto> AutoFixedTimeAccountCorrections { get; set; }
		public IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> AutoIncludedOvertimeTimeAccountCorrections { get; set; }
	}
}
