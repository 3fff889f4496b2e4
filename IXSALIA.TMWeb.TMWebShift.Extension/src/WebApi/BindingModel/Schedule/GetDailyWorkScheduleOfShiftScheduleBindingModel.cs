/*
 * Builds the full read model of a daily work schedule of a shift schedule from its DTO. It derives
 * from PostDailyWorkScheduleOfShiftScheduleBindingModel and so inherits every editable setting
 * property. The response therefore has the same settings shape as the create request, plus the
 * identity and the IsEditable and IsDeletable flags declared here.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A daily work schedule of a shift schedule with all its settings.
    /// </summary>
    [DataContract]
    public class GetDailyWorkScheduleOfShiftScheduleBindingModel : PostDailyWorkScheduleOfShiftScheduleBindingModel
    {
        public GetDailyWorkScheduleOfShiftScheduleBindingModel() { }

        /// <summary>
        /// Values are copied as they are, without the defaults that the base ExportTo applies in
        /// the other direction. A null WorkingTimePeriods or null break collection in the DTO stays
        /// null here instead of becoming an empty object or sequence.
        /// </summary>
        public GetDailyWorkScheduleOfShiftScheduleBindingModel(DailyWorkScheduleOfShiftScheduleDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            ShiftScheduleId = dto.ShiftScheduleId;
            Name = dto.Name;
            IsWorkingDay = dto.IsWorkingDay;
            IsEvaluatingOnNonWorkingDay = dto.IsEvaluatingOnNonWorkingDay;
            CreditedTimeForAbsencesAndHolidays = dto.CreditedTimeForAbsencesAndHolidays;
            WorkingTimePeriods = dto.WorkingTimePeriods;
            ViolationSettings = dto.ViolationSettings;
            AllocatedTime = dto.AllocatedTime;
            OverallBreakSettings = dto.OverallBreakSettings;
            DefinedFixedBreaks = dto.DefinedFixedBreaks;
            DefinedFlexibleBreaks = dto.DefinedFlexibleBreaks;
            DefinedWorkingHoursDependingBreaks = dto.DefinedWorkingHoursDependingBreaks;
            DefinedWorkingDayBreaks = dto.DefinedWorkingDayBreaks;
            MaximumCreditedHoursSettings = dto.MaximumCreditedHoursSettings;
            IsEditable = dto.IsEditable;
            IsDeletable = dto.IsDeletable;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(IsEditable))]
        public bool IsEditable { get; set; }

        [DataMember(Name = nameof(IsDeletable))]
        public bool IsDeletable { get; set; }
    }
}
