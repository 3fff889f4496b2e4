/*
 * Extends the create-or-edit daily work schedule with the id of its shift schedule. The template
 * constructor passes through both base classes to the import, which leaves ShiftScheduleId at
 * zero.
 */
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using Itenso.TimePeriod;
using Newtonsoft.Json;

#nullable disable

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule
{
    public class DailyWorkScheduleOfShiftScheduleDto : CreateOrEditDailyWorkScheduleOfShiftScheduleDto
    {
        public DailyWorkScheduleOfShiftScheduleDto() { }

        public DailyWorkScheduleOfShiftScheduleDto(DailyWorkScheduleTemplateDto dto) : base(dto) { }

        public long ShiftScheduleId { get; set; }
    }
}
