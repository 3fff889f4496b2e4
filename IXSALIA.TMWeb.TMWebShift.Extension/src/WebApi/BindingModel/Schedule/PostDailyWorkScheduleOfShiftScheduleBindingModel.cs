/*
 * Receives a posted daily work schedule of a shift schedule and converts it into a DTO for
 * creation. ToDto sets the shift schedule id given by the caller and leaves the field mapping to
 * the protected ExportTo. PutDailyWorkScheduleOfShiftScheduleBindingModel reuses ExportTo for
 * edits, and GetDailyWorkScheduleOfShiftScheduleBindingModel derives from this type to reuse its
 * properties for output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A daily work schedule of a shift schedule to create: working time periods, breaks, violation and
    /// overtime settings.
    /// </summary>
    [DataContract]
    public class PostDailyWorkScheduleOfShiftScheduleBindingModel
    {
        /// <summary>
        /// The shift schedule id comes from the parameter, because this type has no ShiftScheduleId
        /// property of its own. The concrete DailyWorkScheduleOfShiftScheduleDto is returned as
        /// CreateOrEditDailyWorkScheduleOfShiftScheduleDto.
        /// </summary>
        public CreateOrEditDailyWorkScheduleOfShiftScheduleDto ToDto(long shiftScheduleId)
        {
            var dto = new DailyWorkScheduleOfShiftScheduleDto { ShiftScheduleId = shiftScheduleId };
            ExportTo(dto);
            return dto;
        }

        /// <summary>
        /// Sets every settings field but leaves Id and ShiftScheduleId untouched, so values placed
        /// in the DTO before the call are kept.
        /// </summary>
        protected void ExportTo(DailyWorkScheduleOfShiftScheduleDto dto)
        {
            dto.Name = Name;
            dto.IsWorkingDay = IsWorkingDay;
            dto.IsEvaluatingOnNonWorkingDay = IsEvaluatingOnNonWorkingDay;
            dto.CreditedTimeForAbsencesAndHolidays = CreditedTimeForAbsencesAndHolidays;
            // Missing objects and collections are replaced with empty ones, so the DTO never
            // carries null for working time periods, overall break settings or any break list. For
            // example, a body with only Name and an AllocatedTime of 08:00 yields a new
            // WorkingTimePeriodsConfigurationsDto, a new OverallBreakSettingsDto and four empty
            // break sequences.
            dto.WorkingTimePeriods = WorkingTimePeriods ?? new WorkingTimePeriodsConfigurationsDto();
            // ViolationSettings gets no default, like MaximumCreditedHoursSettings and
            // CreditedTimeForAbsencesAndHolidays, and is passed on as null when omitted.
            dto.ViolationSettings = ViolationSettings;
            dto.AllocatedTime = AllocatedTime;
            dto.OverallBreakSettings = OverallBreakSettings ?? new OverallBreakSettingsDto();
            dto.DefinedFixedBreaks = DefinedFixedBreaks ?? Enumerable.Empty<FixedBreakDefinitionDto>();
            dto.DefinedFlexibleBreaks = DefinedFlexibleBreaks ?? Enumerable.Empty<FlexibleBreakDefinitionDto>();
            dto.DefinedWorkingHoursDependingBreaks = DefinedWorkingHoursDependingBreaks ?? Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>();
            dto.DefinedWorkingDayBreaks = DefinedWorkingDayBreaks ?? Enumerable.Empty<WorkingDayBreakDefinitionDto>();
            dto.MaximumCreditedHoursSettings = MaximumCreditedHoursSettings;
        }

        [Required]
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(IsWorkingDay))]
        public bool IsWorkingDay { get; set; }

        [DataMember(Name = nameof(IsEvaluatingOnNonWorkingDay))]
        public bool IsEvaluatingOnNonWorkingDay { get; set; }

        [DataMember(Name = nameof(CreditedTimeForAbsencesAndHolidays))]
        public TimeSpan? CreditedTimeForAbsencesAndHolidays { get; set; }

        [DataMember(Name = nameof(WorkingTimePeriods))]
        public WorkingTimePeriodsConfigurationsDto WorkingTimePeriods { get; set; }

        [DataMember(Name = nameof(ViolationSettings))]
        public WorkingTimePeriodsViolationSettingsDto ViolationSettings { get; set; }

        /// <summary>
        /// A non-nullable TimeSpan, so an omitted value binds as TimeSpan.Zero and is exported as
        /// that.
        /// </summary>
        [DataMember(Name = nameof(AllocatedTime))]
        public TimeSpan AllocatedTime { get; set; }

        [DataMember(Name = nameof(OverallBreakSettings))]
        public OverallBreakSettingsDto OverallBreakSettings { get; set; }

        [DataMember(Name = nameof(DefinedFixedBreaks))]
        public IEnumerable<FixedBreakDefinitionDto> DefinedFixedBreaks { get; set; }

        [DataMember(Name = nameof(DefinedFlexibleBreaks))]
        public IEnumerable<FlexibleBreakDefinitionDto> DefinedFlexibleBreaks { get; set; }

        [DataMember(Name = nameof(DefinedWorkingHoursDependingBreaks))]
        public IEnumerable<WorkingTimeDependingBreakDefinitionDto> DefinedWorkingHoursDependingBreaks { get; set; }

        [DataMember(Name = nameof(DefinedWorkingDayBreaks))]
        public IEnumerable<WorkingDayBreakDefinitionDto> DefinedWorkingDayBreaks { get; set; }

        [DataMember(Name = nameof(MaximumCreditedHoursSettings))]
        public MaximumCreditedHoursSettingsDto MaximumCreditedHoursSettings { get; set; }
    }
}
