/*
 * Extends the minimum group absence request with the duration calculation, fixed duration,
 * working-day restriction and day evaluation, and converts all of it into a group absence dto. The
 * put model derives from this class and overrides ToDto to add the id.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;
    using System.ComponentModel.DataAnnotations;

    using Itenso.TimePeriod;

    using IXSALIA.TMWeb.TMWebApi.Authorization;
    using IXSALIA.TMWeb.TMWebApi.BindingModels.Absence;
    using IXSALIA.TMWeb.TMWebModel;
    using IXSALIA.TMWeb.TMWebModel.Absence;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model to create a group absence with all its values.
    /// </summary>
    public class PostGroupAbsenceBindingModel : PostMinimumGroupAbsenceBindingModel
    {
        [Required]
        public CalculationForAbsenceDurationTypeWebApi CalculationTypeForAbsenceDuration { get; set; }

        public TimeSpan? FixedDurationValue { get; set; }

        public bool IsOnlyValidAtWorkingDays { get; set; }

        [Required]
        public AbsenceDayEvaluationTypeWebApi DayEvaluation { get; set; }

        public virtual GroupAbsenceDto ToDto()
        {
            // The enum casts keep the numeric value, so each web API member must share its number
            // with the model member. The weekday validity always starts as a newly constructed
            // dto, since this request carries no weekday values.
            return new GroupAbsenceDto(AbsenceCauseId, StaffGroupId)
            {
                FirstDayOfAbsence = new Date(FirstDayOfAbsence),
                LastDayOfAbsence = new Date(LastDayOfAbsence),
                CalculationTypeForAbsenceDuration = (CalculationForAbsenceDurationType)CalculationTypeForAbsenceDuration,
                FixedDurationValue = FixedDurationValue,
                IsOnlyValidAtWorkingDays = IsOnlyValidAtWorkingDays,
                DayEvaluation = (AbsenceDayEvaluationType)DayEvaluation,
                WeekdayValidity = new AbsenceWeekdayValidityDto()
            };
        }
    }
}
