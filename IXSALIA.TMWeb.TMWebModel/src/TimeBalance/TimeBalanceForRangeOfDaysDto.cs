/*
 * Aggregates time balances over a range of days. It holds optional opening and closing balances, a
 * flag for whether any balances exist, the summed components from worked hours to each correction
 * kind, and derived totals. The range is an IDateFrame serialized through a custom JSON converter.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Json;
using Newtonsoft.Json;
using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBalance
{
	public class TimeBalanceForRangeOfDaysDto
	{
		public TimeBalanceForRangeOfDaysDto()
		{
		}

		/// <summary>
		/// Newtonsoft.Json cannot create an interface type on its own, so the converter is needed
		/// to read and write the frame.
		/// </summary>
		[JsonConverter(typeof(DateFrameJsonConverter))]
		public IDateFrame RangeOfDays { get; set; }

		public bool AreAnyTimeBalancesAvailable { get; set; }
		/// <summary>
		/// Both balances are nullable, unlike the summed components, which start at zero.
		/// </summary>
		public TimeSpan? PreBalance { get; set; }
		public TimeSpan? Balance { get; set; }
		public TimeSpan SummedCreditedWorkedHours { get; set; }
		public TimeSpan SummedAllocatedHours { get; set; }
		public TimeSpan SummedEvaluatedAbsenceHours { get; set; }
		public TimeSpan SummedPremium { get; set; }
		public TimeSpan SummedVariableTimeAccountCorrection { get; set; }
		public TimeSpan SummedFixedTimeAccountCorrection { get; set; }
		public TimeSpan SummedHolidayTimeAccountCorrection { get; set; }
		public TimeSpan SummedPremiumTimeAccountCorrection { get; set; }
		public TimeSpan SummedAutoVariableTimeAccountCorrection { get; set; }
		public TimeSpan SummedAutoFixedTimeAccountCorrection { get; set; }
		public TimeSpan SummedAutoIncludedOvertimeTimeAccountCorrection { get; set; }
		/// <summary>
		/// Stored as its own value, not computed from the sums here, so whoever fills the object
		/// must keep it in step with them.
		/// </summary>
		public TimeSpan TotalTimeWithAbsenceTime { get; set; }
		public TimeSpan CarryOverWorkingTime { get; set; }
	}
}
