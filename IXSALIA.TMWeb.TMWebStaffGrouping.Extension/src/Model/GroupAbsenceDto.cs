/*
 * A group absence is an AbsenceDto that also names the staff group the absence applies to, both as
 * an object and as an id. ParseFromEntity maps a stored GroupAbsenceEntity into it, and
 * GetAbsenceType lets callers holding a base AbsenceDto tell this kind apart.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using System;
    using Itenso.TimePeriod;

    using IXSALIA.TMWeb.TMWebEntityModel.Absence;
    using IXSALIA.TMWeb.TMWebModel.Absence;

    [Serializable]
    public class GroupAbsenceDto : AbsenceDto
    {
        public GroupAbsenceDto()
        {
        }

        public GroupAbsenceDto(MinimumAbsenceCauseDto absenceCause, StaffGroupDto staffGroup)
            : base(absenceCause)
        {
            this.StaffGroup = staffGroup;
            // With a null group, StaffGroupId keeps its default of 0.
            if (staffGroup != null)
            {
                this.StaffGroupId = staffGroup.Id;
            }
        }

        /// <summary>
        /// Builds from ids only, so StaffGroup stays null here.
        /// </summary>
        public GroupAbsenceDto(long absenceCauseId, long staffGroupId)
            : base(absenceCauseId)
        {
            this.StaffGroupId = staffGroupId;
        }

        public override AbsenceType GetAbsenceType()
        {
            return AbsenceType.GroupAbsence;
        }

        public StaffGroupDto StaffGroup { get; set; }

        public long StaffGroupId { get; set; }

        /// <summary>
        /// Returns null for a null entity. Otherwise the group and cause are converted first and
        /// passed to the constructor, which also sets StaffGroupId from the converted group.
        /// </summary>
        public static GroupAbsenceDto ParseFromEntity(GroupAbsenceEntity entity)
        {
            if (entity == null)
            {
                return null;
            }

            var staffGroup = StaffGroupDto.ParseFromEntity(entity.StaffGroup);
            // Start and end DateTimes become Itenso Date values, and a missing WeekdayValidity is
            // replaced by an empty AbsenceWeekdayValidityDto, so the result never carries a null
            // there.
            GroupAbsenceDto dto = new GroupAbsenceDto(entity.AbsenceCause.ToAbsenceCauseDto(), staffGroup)
                                      {
                                          CalculationTypeForAbsenceDuration = entity.CalculationTypeForAbsenceDuration,
                                          FirstDayOfAbsence = new Date(entity.FirstDayOfAbsence),
                                          FixedDurationValue = entity.FixedDurationValue,
                                          Id = entity.Id,
                                          DayEvaluation = entity.DayEvaluation,
                                          IsOnlyValidAtWorkingDays = entity.IsOnlyValidAtWorkingDays,
                                          LastDayOfAbsence = new Date(entity.LastDayOfAbsence),
                                          WeekdayValidity = entity.WeekdayValidity?.ToDto() ?? new AbsenceWeekdayValidityDto()
                                      };
            return dto;
        }
    }
}
