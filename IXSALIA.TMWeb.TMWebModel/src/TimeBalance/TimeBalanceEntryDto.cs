/*
 * Holds one staff's time balance for one working day, broken down into total, allocated and
 * absence time, premium, and each manual and automatic correction kind. Every component is a
 * non-nullable TimeSpan that starts at zero.
 */
using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBalance
{
	public class TimeBalanceEntryDto
	{
		public TimeBalanceEntryDto()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor and sets only the staff and day, so Id stays 0
		/// and every time component stays zero until filled.
		/// </summary>
		public TimeBalanceEntryDto(long staffId, Date workingDay)
			: this()
		{
			StaffId = staffId;
			WorkingDay = workingDay;
		}

		public long Id { get; set; }
		public long StaffId { get; set; }
		public Date WorkingDay { get; set; }
		public TimeSpan Balance { get; set; }
		public TimeSpan TotalTime { get; set; }
		public TimeSpan AllocatedTime { get; set; }
		public TimeSpan AbsenceTime { get; set; }
		public TimeSpan Premium { get; set; }
		public TimeSpan VariableTimeAccountCorrection { get; set; }
		public TimeSpan FixedTimeAccountCorrection { get; set; }
		public TimeSpan HolidayTimeAccountCorrection { get; set; }
		public TimeSpan PremiumTimeAccountCorrection { get; set; }
		public TimeSpan AutoVariableTimeAccountCorrection { get; set; }
		public TimeSpan AutoFixedTimeAccountCorrection { get; set; }
		public TimeSpan AutoIncludedOvertimeTimeAccountCorrection { get; set; }
	}
}
