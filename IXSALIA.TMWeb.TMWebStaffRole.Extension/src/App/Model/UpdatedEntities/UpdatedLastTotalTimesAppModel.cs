using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities
{
	/// <summary>
	/// Total time of each evaluated working day, in the order given; a day without evaluation has
	/// no total.
	/// </summary>
	public class UpdatedLastTotalTimesAppModel
	{
		public UpdatedLastTotalTimesAppModel(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays)
		{
			WorkingDays = evaluatedWorkingDays.Select(evaluatedWorkingDay => new TotalTimeOfWorkingDayAppModel
			{
				Date = new DateAppModel(evaluatedWorkingDay.Date),
				IsValid = evaluatedWorkingDay.IsValid,
				TotalTime = evaluatedWorkingDay.Evaluation?.TotalTime
			}).ToList();
		}

		public List<TotalTimeOfWorkingDayAppModel> WorkingDays { get; }

		public class TotalTimeOfWorkingDayAppModel
		{
			public DateAppModel Date { get; set; }
			public bool IsValid { get; set; }
			public TimeSpan? TotalTime { get; set; }
		}
	}
}
