/*
 * Reuses the create model's properties and mapping for an edit. ToDto puts both the id and the
 * shift schedule id into the initializer, because ExportTo sets neither, and then fills the
 * settings through the shared ExportTo.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// New settings of a daily work schedule of a shift schedule.
    /// </summary>
    [DataContract]
    public class PutDailyWorkScheduleOfShiftScheduleBindingModel : PostDailyWorkScheduleOfShiftScheduleBindingModel
    {
        public CreateOrEditDailyWorkScheduleOfShiftScheduleDto ToDto(long id, long shiftScheduleId)
        {
            var dto = new DailyWorkScheduleOfShiftScheduleDto { Id = id, ShiftScheduleId = shiftScheduleId };
            ExportTo(dto);
            return dto;
        }
    }
}
