/*
 * Maps a group absence DTO for reading. It resolves the group's name through the nested group and
 * wraps the absence cause only when present. The first and last day are converted with DateTime,
 * and the two enums are cast by numeric value to their web API counterparts.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebApi.BindingModels.Absence;
    using IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory.Absence;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model of a group absence as it is returned.
    /// </summary>
    public class GetGroupAbsenceBindingModel
    {
        /// <summary>
        /// Leaves every member at its default: ids 0, names and cause null, and both days
        /// DateTime.MinValue.
        /// </summary>
        public GetGroupAbsenceBindingModel()
        {
        }

        public GetGroupAbsenceBindingModel(GroupAbsenceDto dto)
        {
            // Checked before any member is read; the nested StaffGroup and AbsenceCause are
            // checked with null operators below.
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            StaffGroupId = dto.StaffGroupId;
            // Null when the DTO carries no StaffGroup, while StaffGroupId is still copied.
            StaffGroupName = dto.StaffGroup?.Name;
            AbsenceCauseId = dto.AbsenceCauseId;
            AbsenceCause = dto.AbsenceCause == null ? null : new AbsenceCauseOfChangeOfAbsenceBindingModel(dto.AbsenceCause);
            FirstDayOfAbsence = dto.FirstDayOfAbsence.DateTime;
            LastDayOfAbsence = dto.LastDayOfAbsence.DateTime;
            // Numeric enum casts, as with the other web API enums.
            CalculationTypeForAbsenceDuration = (CalculationForAbsenceDurationTypeWebApi)dto.CalculationTypeForAbsenceDuration;
            FixedDurationValue = dto.FixedDurationValue;
            IsOnlyValidAtWorkingDays = dto.IsOnlyValidAtWorkingDays;
            DayEvaluation = (AbsenceDayEvaluationTypeWebApi)dto.DayEvaluation;
        }

        public long Id { get; set; }

        public long StaffGroupId { get; set; }

        public string StaffGroupName { get; set; }

        public long AbsenceCauseId { get; set; }

        public AbsenceCauseOfChangeOfAbsenceBindingModel AbsenceCause { get; set; }

        public DateTime FirstDayOfAbsence { get; set; }

        public DateTime LastDayOfAbsence { get; set; }

        public CalculationForAbsenceDurationTypeWebApi CalculationTypeForAbsenceDuration { get; set; }

        /// <summary>
        /// Nullable; it is copied as is, whatever CalculationTypeForAbsenceDuration says.
        /// </summary>
        public TimeSpan? FixedDurationValue { get; set; }

        public bool IsOnlyValidAtWorkingDays { get; set; }

        public AbsenceDayEvaluationTypeWebApi DayEvaluation { get; set; }
    }
}
