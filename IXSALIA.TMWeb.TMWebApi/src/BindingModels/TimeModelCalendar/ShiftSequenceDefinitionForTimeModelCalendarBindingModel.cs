/*
 * Describes one shift sequence definition of a time model calendar, copied from its DTO. It is
 * listed once in the calendar's ShiftSequenceDefinitions, where days refer to it by Id.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar
{
	[DataContract]
	public class ShiftSequenceDefinitionForTimeModelCalendarBindingModel
	{
		public ShiftSequenceDefinitionForTimeModelCalendarBindingModel()
		{
		}

		public ShiftSequenceDefinitionForTimeModelCalendarBindingModel(CalculationShiftSequenceDefinitionDto shiftSequenceDefinition)
		{
			Id = shiftSequenceDefinition.Id;
			Number = shiftSequenceDefinition.Number;
			Name = shiftSequenceDefinition.Name;
			ShiftScheduleId = shiftSequenceDefinition.ShiftScheduleId;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Number))]
		public long Number { get; set; }

		[DataMember(Name = nameof(Name))]
		public string Name { get; set; }

		/// <summary>
		/// Links the definition to a shift schedule in the calendar's ShiftSchedules. It is not
		/// nullable, so each definition names one.
		/// </summary>
		[DataMember(Name = nameof(ShiftScheduleId))]
		public long ShiftScheduleId { get; set; }
	}
}
