/*
 * Carries the summed time totals of an evaluated month, its summed premium evaluation and an
 * optional balance change, plus a derived balance change that leaves out the time account
 * correction.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Month
{
	public class EvaluatedMonthResultDto
	{
		public EvaluatedMonthResultDto()
		{}

		public TimeSpan TotalTime { get; set; }
		public TimeSpan TotalTimeOfTimeBookingPairs { get; set; }
		public TimeSpan TotalBookedWorkingTimes { get; set; }
		public TimeSpan TotalBookedWorkingTimesDeduction { get; set; }
		public TimeSpan TotalBookedBreaksTime { get; set; }
		public TimeSpan TotalBreaksTimeCorrection { get; set; }
		public TimeSpan TotalBreaksTime { get; set; }
		public TimeSpan TotalOfficialAbsenceTime { get; set; }
		public TimeSpan TotalAbsenceTime { get; set; }

		public TimeSpan TotalAllocatedTime { get; set; }

		public TimeSpan TotalTimeAccountCorrection { get; set; }

		public SummedPremiumEvaluationDto PremiumEvaluation { get; set; }

		/// <summary>
		/// Nullable, unlike the other totals, so a missing balance change stays distinct from zero.
		/// </summary>
		public TimeSpan? TotalBalanceChange { get; set; }

		/// <summary>
		/// Null while TotalBalanceChange is unset; otherwise the correction is subtracted, so a
		/// 2-hour balance change with a 30-minute correction yields 1 hour 30 minutes.
		/// </summary>
		public TimeSpan? TotalBalanceChangeWithoutTimeAccountCorrection
		{
			get
			{
				var totalBalanceChange = this.TotalBalanceChange;

				if (totalBalanceChange != null)
				{
					totalBalanceChange = this.TotalBalanceChange;

					return totalBalanceChange.Value - this.TotalTimeAccountCorrection;
				}

				return null;
			}
		}

		public TimeSpan TotalWorkingTimesCorrectionDueToWorkingTimePeriodViolations { get; set; }

		public TimeSpan TotalMandatoryOvertime { get; set; }

		public TimeSpan TotalTimeWithAbsenceTime { get; set; }

		public TimeSpan CarryOverWorkingTime { get; set; }

    }
}
