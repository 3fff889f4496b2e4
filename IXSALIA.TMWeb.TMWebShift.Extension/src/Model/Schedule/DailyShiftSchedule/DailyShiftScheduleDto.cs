/*
 * Full read form of a daily shift schedule, built from an entity. Beyond the base fields it
 * carries the id, the owning shift schedule id and, when the entity has it loaded, the linked
 * daily work schedule converted to a DTO. IsCompletelyConfigured reports whether the booking
 * frame, the work schedule id and the short name are filled.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;

using System.Drawing;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule
{
	public class DailyShiftScheduleDto : EditDailyShiftScheduleDto
	{
		public DailyShiftScheduleDto()
		{
		}

		/// <summary>
		/// Uses this class's own ImportEntity rather than the base one, so that Id and
		/// ShiftScheduleId are filled as well.
		/// </summary>
		public DailyShiftScheduleDto(DailyShiftScheduleEntity entity)
		{
			ImportEntity(entity);
		}

		public long ShiftScheduleId { get; set; }

		public DailyWorkScheduleOfShiftScheduleDto DailyWorkSchedule { get; set; }

		/// <summary>
		/// A null DailyWorkScheduleId makes the lifted comparison false. So null or 0 gives false,
		/// while 5 together with a booking frame and a short name gives true.
		/// </summary>
		public bool IsCompletelyConfigured => BookingTimeFrame != null && Color != null && DailyWorkScheduleId > 0 && !string.IsNullOrEmpty(ShortName);

		private void ImportEntity(DailyShiftScheduleEntity entity)
		{
			CheckUtils.EnsureNotNull(entity);

			// When the navigation is not loaded, DailyWorkSchedule stays null, but
			// DailyWorkScheduleId is still copied.
			if (entity.DailyWorkSchedule != null)
			{
				DailyWorkSchedule = entity.DailyWorkSchedule.ToDto();
			}

			BookingTimeFrame = new ClockTimeFrame(entity.StartOfBookingTimeFrame, entity.EndOfBookingTimeFrame);
			DailyWorkScheduleId = entity.DailyWorkScheduleId;
			Color = Color.FromArgb((int)entity.Color);
			Id = entity.Id;

			Name = entity.Name;
			Number = entity.Number;
			ShiftScheduleId = entity.ShiftScheduleId;
			ShortName = entity.ShortName;
			OfficialTimeFrame = entity.StartOfOfficialTimeFrame != null && entity.EndOfOfficialTimeFrame != null ?
					new ClockTimeFrame(entity.StartOfOfficialTimeFrame.Value, entity.EndOfOfficialTimeFrame.Value) :
					(IClockTimeFrame)null;
		}
	}
}
