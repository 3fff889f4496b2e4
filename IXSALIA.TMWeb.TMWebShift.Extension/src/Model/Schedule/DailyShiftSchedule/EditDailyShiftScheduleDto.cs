/*
 * Adds the database id to the create DTO. The parameterless ToEntity writes that id into a new
 * entity before the shared field mapping runs.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule
{
	public class EditDailyShiftScheduleDto : CreateDailyShiftScheduleDto
	{
		public EditDailyShiftScheduleDto()
		{
		}

		public long Id { get; set; }

		public override DailyShiftScheduleEntity ToEntity()
		{
			var entity = new DailyShiftScheduleEntity()
			{
				Id = Id,
			};

			ToEntity(entity);

			return entity;
		}

		/// <summary>
		/// Id is not written here, so passing in an existing entity keeps that entity's own id.
		/// </summary>
		public override void ToEntity(DailyShiftScheduleEntity entity)
		{
			base.ToEntity(entity);
		}
	}
}
