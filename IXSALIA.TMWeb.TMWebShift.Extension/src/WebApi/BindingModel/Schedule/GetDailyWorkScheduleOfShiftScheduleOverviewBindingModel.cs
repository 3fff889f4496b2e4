/*
 * Projects a daily work schedule of a shift schedule onto the fields a list row needs: identity,
 * name, working-day flag, allocated time, working time periods and the edit and delete flags. Its
 * mapping constructor reads the same DTO type as GetDailyWorkScheduleOfShiftScheduleBindingModel
 * but leaves out breaks, violation settings and credited-hours settings.
 */
using System;
using System.Collections.Generic;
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
    /// A daily work schedule of a shift schedule as a row of its list.
    /// </summary>
    [DataContract]
    public class GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel
    {
        /// <summary>
        /// Declared because adding the DTO constructor removes the implicit parameterless one.
        /// </summary>
        public GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel() { }

        public GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel(DailyWorkScheduleOfShiftScheduleDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            ShiftScheduleId = dto.ShiftScheduleId;
            Name = dto.Name;
            IsWorkingDay = dto.IsWorkingDay;
            AllocatedTime = dto.AllocatedTime;
            // WorkingTimePeriods is taken over as the DTO object itself rather than converted into
            // a binding model, and a null in the DTO stays null.
            WorkingTimePeriods = dto.WorkingTimePeriods;
            IsEditable = dto.IsEditable;
            IsDeletable = dto.IsDeletable;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(IsWorkingDay))]
        public bool IsWorkingDay { get; set; }

        [DataMember(Name = nameof(AllocatedTime))]
        public TimeSpan AllocatedTime { get; set; }

        [DataMember(Name = nameof(WorkingTimePeriods))]
        public WorkingTimePeriodsConfigurationsDto WorkingTimePeriods { get; set; }

        [DataMember(Name = nameof(IsEditable))]
        public bool IsEditable { get; set; }

        [DataMember(Name = nameof(IsDeletable))]
        public bool IsDeletable { get; set; }
    }
}
