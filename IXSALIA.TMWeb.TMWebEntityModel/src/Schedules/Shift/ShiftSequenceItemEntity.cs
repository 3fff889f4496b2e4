/*
 * Maps one slot of a shift sequence to the ShiftSequenceItem table. Position orders the slot
 * within its definition, and a null DailyShiftScheduleId leaves the slot without a daily shift
 * schedule.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift
{
	[Table("ShiftSequenceItem")]
	public class ShiftSequenceItemEntity
	{
		#region Properties

		[Key]
		public long Id { get; set; }

		public virtual ShiftSequenceDefinitionEntity ShiftSequenceDefinition { get; set; }

		public long ShiftSequenceDefinitionId { get; set; }

		public int Position { get; set; }

		public virtual DailyShiftScheduleEntity DailyShiftSchedule { get; set; }

		public long? DailyShiftScheduleId { get; set; }

		#endregion Properties
	}
}
