/*
 * Holds the editable fields of a daily shift schedule and converts them to and from
 * DailyShiftScheduleEntity. The entity-taking constructor fills the properties through
 * ImportEntity. The ToEntity pair writes them back: the parameterless one creates a fresh entity,
 * and the other overwrites a caller's entity so that subclasses can set extra fields such as an id
 * first. Colors travel as ARGB integers, and each clock time frame is split into separate start
 * and end values.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;

using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;

using System.Drawing;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule
{
	public abstract class DailyShiftScheduleBaseDto
	{
		protected DailyShiftScheduleBaseDto()
		{
		}

		protected DailyShiftScheduleBaseDto(DailyShiftScheduleEntity entity)
		{
			ImportEntity(entity);
		}
		public long Number { get; set; }
		public string Name { get; set; }
		public string ShortName { get; set; }
		public Color Color { get; set; }
		/// <summary>
		/// Optional; it is null when the entity lacks either official bound.
		/// </summary>
		public IClockTimeFrame OfficialTimeFrame { get; set; }
		public IClockTimeFrame BookingTimeFrame { get; set; }
		public long? DailyWorkScheduleId { get; set; }

		public virtual DailyShiftScheduleEntity ToEntity()
		{
			var entity = new DailyShiftScheduleEntity();
			ToEntity(entity);

			return entity;
		}

		/// <summary>
		/// BookingTimeFrame is dereferenced without a check, so it must be set before calling. A
		/// null OfficialTimeFrame makes both official fields null.
		/// </summary>
		public virtual void ToEntity(DailyShiftScheduleEntity entity)
		{
			entity.Color = Color.ToArgb();
			entity.DailyWorkScheduleId = DailyWorkScheduleId;
			entity.EndOfBookingTimeFrame = BookingTimeFrame.End;
			entity.EndOfOfficialTimeFrame = OfficialTimeFrame?.End;
			entity.Name = Name;
			entity.Number = Number;
			entity.ShortName = ShortName;
			entity.StartOfBookingTimeFrame = BookingTimeFrame.Start;
			entity.StartOfOfficialTimeFrame = OfficialTimeFrame?.Start;
		}

		private void ImportEntity(DailyShiftScheduleEntity entity)
		{
			// The entity must not be null.
			CheckUtils.EnsureNotNull(entity);

			BookingTimeFrame = new ClockTimeFrame(entity.StartOfBookingTimeFrame, entity.EndOfBookingTimeFrame);
			DailyWorkScheduleId = entity.DailyWorkScheduleId;
			// The cast narrows the stored value back to the int ARGB form that ToEntity writes.
			Color = Color.FromArgb((int)entity.Color);

			Name = entity.Name;
			Number = entity.Number;
			ShortName = entity.ShortName;
			// A frame is built only when both official bounds are present. If one bound is
			// missing, the whole frame is dropped.
			OfficialTimeFrame = entity.StartOfOfficialTimeFrame != null && entity.EndOfOfficialTimeFrame != null ?
					new ClockTimeFrame(entity.StartOfOfficialTimeFrame.Value, entity.EndOfOfficialTimeFrame.Value) :
					(IClockTimeFrame)null;
		}
	}
}
