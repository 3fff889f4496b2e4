/*
 * Derives from DailyWorkScheduleDto without adding members; its constructors forward to the base
 * ones, the template one importing the template's fields.
 */
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;

#nullable disable

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule
{
    public class CreateOrEditDailyWorkScheduleOfShiftScheduleDto : DailyWorkScheduleDto
    {
        public CreateOrEditDailyWorkScheduleOfShiftScheduleDto() { }

        public CreateOrEditDailyWorkScheduleOfShiftScheduleDto(DailyWorkScheduleTemplateDto dto) : base(dto) { }
    }
}
