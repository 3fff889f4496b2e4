using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebApi.Controllers.TimeModelCalendar
{
	/// <summary>
	/// Adds the shift data of the evaluated working days to a time model calendar (given by the shift module).
	/// </summary>
	public interface IShiftExtensionForTimeModelCalendarController
	{
		void Extend(TimeModelCalendarSettingsBindingModel settings, TimeModelCalendarBindingModel bindingModel, IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays);
	}
}
