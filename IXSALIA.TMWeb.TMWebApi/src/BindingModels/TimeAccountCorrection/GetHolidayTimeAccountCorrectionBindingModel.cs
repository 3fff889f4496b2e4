/*
 * Carries the time a holiday credits to a staff's time account at a working day, together with the
 * names of the holidays behind it. The model has no id of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection
{
	/// <summary>
	/// The time a holiday credits to the time account of a staff at a working day.
	/// </summary>
	[DataContract]
	public class GetHolidayTimeAccountCorrectionBindingModel
	{
		public GetHolidayTimeAccountCorrectionBindingModel()
		{
		}

		public GetHolidayTimeAccountCorrectionBindingModel(HolidayTimeAccountCorrectionDto correction)
		{
			Staff = new MinimumStaffBindingModel(correction.Staff);
			WorkingDay = new GetDateBindingModel(correction.WorkingDay);
			Value = correction.Value;
			// Null when the DTO has no holiday definitions; otherwise one name per definition, in
			// their order, with duplicates kept. ToList runs the projection once, so serialization
			// does not enumerate the DTO again.
			HolidayNames = correction.HolidayDefinitions?.Select(holidayDefinition => holidayDefinition.Name).ToList();
		}

		[DataMember(Name = nameof(Staff))]
		public MinimumStaffBindingModel Staff { get; set; }

		[DataMember(Name = nameof(WorkingDay))]
		public GetDateBindingModel WorkingDay { get; set; }

		[DataMember(Name = nameof(Value))]
		public TimeSpan Value { get; set; }

		[DataMember(Name = nameof(HolidayNames))]
		public IEnumerable<string> HolidayNames { get; set; }
	}
}
