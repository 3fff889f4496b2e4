/*
 * Reuses the create model's properties and ExportTo for editing. It builds an
 * EditDailyShiftScheduleDto whose Id comes from the parameter and is set before ExportTo, which
 * leaves it unchanged.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// New settings of a daily shift schedule.
    /// </summary>
    [DataContract]
    public class PutDailyShiftScheduleBindingModel : PostDailyShiftScheduleBindingModel
    {
        public EditDailyShiftScheduleDto ToDto(long id)
        {
            var dto = new EditDailyShiftScheduleDto { Id = id };
            ExportTo(dto);
            return dto;
        }
    }
}
