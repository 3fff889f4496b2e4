/*
 * Represents one day of a time balance list: the evaluated working day, its calculation base,
 * whether the day is relevant, and the bookings and time account corrections shown for it. The
 * date is taken from the evaluated working day and cannot change afterwards.
 */
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList
{
	public class DayOfTimeBalanceListDto
	{
		public Date Date { get; }

		public EvaluatedWorkingDayDto EvaluatedWorkingDay { get; }

		public WorkingDayCalculationBaseDto CalculationBase { get; set; }

		public DayOfTimeBalanceListDto(EvaluatedWorkingDayDto evaluatedWorkingDay, WorkingDayCalculationBaseDto calculationBase)
		{
			// Both arguments are required, since Date is read from the evaluated working day.
			CheckUtils.EnsureNotNull(evaluatedWorkingDay, calculationBase);

			this.Date = evaluatedWorkingDay.Date;
			this.EvaluatedWorkingDay = evaluatedWorkingDay;
			this.CalculationBase = calculationBase;
		}

		/// <summary>
		/// The week and month entries look only at days with this flag set when they judge validity
		/// or search for the last valid day.
		/// </summary>
		public bool IsRelevant { get; set; }

		/// <summary>
		/// The booking and correction members are not set here and stay null until assigned.
		/// </summary>
		public IEnumerable<TimeBookingPairDto> TimeBookingPairs { get; set; }
		public IEnumerable<VariableTimeAccountCorrectionDto> VariableTimeAccountCorrections { get; set; }
		public FixedTimeAccountCorrectionDto FixedTimeAccountCorrection { get; set; }
		public CalculatedHolidayTimeAccountCorrectionDto HolidayTimeAccountCorrection { get; set; }
		public IEnumerable<CalculatedPremiumTimeAccountCorrectionDto> PremiumTimeAccountCorrections { get; set; }
		public IEnumerable<AutoVariableTimeAccountCorrectionDto> AutoVariableTimeAccountCorrections { get; set; }
		public IEnumerable<AutoFixedTimeAccountCorrectionDto> AutoFixedTimeAccountCorrections { get; set; }
		public IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> AutoIncludedOvertimeTimeAccountCorrections { get; set; }
	}
}
