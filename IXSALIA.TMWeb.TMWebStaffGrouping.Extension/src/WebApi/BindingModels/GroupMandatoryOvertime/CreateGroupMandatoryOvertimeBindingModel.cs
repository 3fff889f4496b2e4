/*
 * Receives a new group mandatory overtime for a staff group and turns it into the creation dto.
 * The attributes mark required values, put access control on the staff group id, and give most
 * properties a ModelMapping attribute naming a TableInformationKey.
 * ToCreateGroupMandatoryOvertimeDto joins the first and last working day into one DateFrame and
 * splits the time range into separate start and end times. The edit model derives from this class
 * and reuses that conversion.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.GroupMandatoryOvertime
{
    using System;
    using System.ComponentModel.DataAnnotations;

    using Itenso.TimePeriod;

    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.TMWeb.TMWebApi.Authorization;
    using IXSALIA.TMWeb.TMWebApi.BindingModels;
    using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
    using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;

    /// <summary>
    /// Binding model to create a group mandatory overtime.
    /// </summary>
    public class CreateGroupMandatoryOvertimeBindingModel
    {
        [Required]
        [AccessResource(ResourceType.StaffGroup)]
        public long StaffGroupId { get; set; }

        [Required]
        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeFirstWorkingDay)]
        public DateTime FirstWorkingDay { get; set; }

        [Required]
        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeLastWorkingDay)]
        public DateTime LastWorkingDay { get; set; }

        [Required]
        [ModelMapping]
        public TimeRangeOfGroupMandatoryOvertimeBindingModel TimeRange { get; set; }

        [Required]
        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeImpact)]
        public MandatoryOvertimeImpactType Impact { get; set; }

        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeEvaluateWorkingTimesOnNonWorkingDay)]
        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }

        public CreateGroupMandatoryOvertimeDto ToCreateGroupMandatoryOvertimeDto()
        {
            // TimeRange is read directly here, so the conversion relies on it being set. Example:
            // first working day 3 and last working day 5 of a month give one frame covering those
            // three days.
            return new CreateGroupMandatoryOvertimeDto
            {
                StaffGroupId = StaffGroupId,
                WorkingDays = new DateFrame(new Date(FirstWorkingDay), new Date(LastWorkingDay)),
                StartTime = TimeRange.Start,
                EndTime = TimeRange.End,
                Impact = Impact,
                EvaluateWorkingTimesOnNonWorkingDay = EvaluateWorkingTimesOnNonWorkingDay
            };
        }
    }
}
