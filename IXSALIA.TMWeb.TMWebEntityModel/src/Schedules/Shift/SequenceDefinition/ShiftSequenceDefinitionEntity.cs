/*
 * Defines a named, numbered shift sequence owned by a shift schedule and stored in the
 * ShiftSequenceDefinition table. Its items point to daily shift schedules, and the definition can
 * be flattened into an ordered list of their ids for calculations.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition
{
	[Table("ShiftSequenceDefinition")]
	public class ShiftSequenceDefinitionEntity
	{
		/// <summary>
		/// ShiftSequence starts as an empty list, so a new instance can be converted without a null
		/// check. ShiftGroups is left uninitialized.
		/// </summary>
		public ShiftSequenceDefinitionEntity()
		{
			ShiftSequence = new List<ShiftSequenceItemEntity>();
		}

		[Key]
		public long Id { get; set; }

		public long Number { get; set; }

		[StringLength(50)]
		public string Name { get; set; }

		public int SequenceDuration { get; set; }

		public virtual ShiftScheduleEntity ShiftSchedule { get; set; }

		public long ShiftScheduleId { get; set; }

		public virtual IList<ShiftSequenceItemEntity> ShiftSequence { get; set; }

		public virtual IList<ShiftGroupEntity> ShiftGroups { get; set; }

		/// <summary>
		/// Items are ordered by Position and only their DailyShiftScheduleId is kept, nulls
		/// included. For example, positions 2, 0, 1 holding ids 7, null, 5 give [null, 5, 7].
		/// OrderBy is stable, so items with equal positions keep their list order.
		/// </summary>
		public CalculationShiftSequenceDefinitionDto ToCalculationShiftSequenceDefinitionDto()
		{
			return new CalculationShiftSequenceDefinitionDto
			{
				Id = Id,
				Name = Name,
				Number = Number,
				ShiftScheduleId = ShiftScheduleId,
				ShiftSequence = ShiftSequence.OrderBy(shiftSequenceItemEntity =>
					shiftSequenceItemEntity.Position)
					.Select(shiftSequenceItemEntity =>
						shiftSequenceItemEntity.DailyShiftScheduleId)
						.ToList()
			};
		}
	}
}
