/*
 * Maps one position of a shift sequence from its DTO for reading. It copies the position and the
 * nullable daily shift schedule id, and adds an overview of that schedule only when the DTO
 * carries it. There is no ToDto here; edits go through EditShiftSequenceItemBindingModel.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// One position of a shift sequence and the daily shift schedule on it.
    /// </summary>
    [DataContract]
    public class ShiftSequenceItemBindingModel
    {
        public ShiftSequenceItemBindingModel() { }

        public ShiftSequenceItemBindingModel(ShiftSequenceItemDto dto)
        {
            // Checked before any member is read; the nested schedule is checked separately on the
            // next lines.
            CheckUtils.EnsureNotNull(dto);

            Position = dto.Position;
            DailyShiftScheduleId = dto.DailyShiftScheduleId;
            // Null when the DTO has no DailyShiftSchedule, even if DailyShiftScheduleId is set.
            DailyShiftSchedule = dto.DailyShiftSchedule != null ? new GetDailyShiftScheduleOverviewBindingModel(dto.DailyShiftSchedule) : null;
        }

        [DataMember(Name = nameof(Position))]
        public int Position { get; set; }

        /// <summary>
        /// Nullable, so a position of the sequence can exist without a daily shift schedule.
        /// </summary>
        [DataMember(Name = nameof(DailyShiftScheduleId))]
        public long? DailyShiftScheduleId { get; set; }

        [DataMember(Name = nameof(DailyShiftSchedule))]
        public GetDailyShiftScheduleOverviewBindingModel DailyShiftSchedule { get; set; }
    }
}
