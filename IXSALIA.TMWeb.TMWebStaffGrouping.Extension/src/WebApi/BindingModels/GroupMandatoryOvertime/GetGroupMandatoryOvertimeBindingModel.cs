/*
 * Turns a stored group mandatory overtime into the shape the API returns, the reverse of the
 * create model: the working-day frame is split back into first and last day, and the start and end
 * times are wrapped in a time range. Its ModelMapping attributes use the same table keys as the
 * create model for the shared values and add keys for the group's name and number.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.GroupMandatoryOvertime
{
    using System;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebApi.BindingModels;
    using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
    using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;

    /// <summary>
    /// Binding model of a group mandatory overtime as it is returned.
    /// </summary>
    public class GetGroupMandatoryOvertimeBindingModel
    {
        /// <summary>
        /// The empty constructor lets the model be created and filled through its setters.
        /// </summary>
        public GetGroupMandatoryOvertimeBindingModel()
        {
        }

        public GetGroupMandatoryOvertimeBindingModel(GroupMandatoryOvertimeDto dto)
        {
            // A null dto throws through CheckUtils; a missing staff group does not throw but gives
            // 0 for id and number and a null name.
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            StaffGroupId = dto.StaffGroup?.StaffGroupId ?? 0;
            StaffGroupName = dto.StaffGroup?.Name;
            StaffGroupNumber = dto.StaffGroup?.Number ?? 0;
            FirstWorkingDay = dto.WorkingDays.FirstDate.DateTime;
            LastWorkingDay = dto.WorkingDays.LastDate.DateTime;
            TimeRange = new TimeRangeOfGroupMandatoryOvertimeBindingModel { Start = dto.StartTime, End = dto.EndTime };
            Impact = dto.Impact;
            EvaluateWorkingTimesOnNonWorkingDay = dto.EvaluateWorkingTimesOnNonWorkingDay;
        }

        public long Id { get; set; }

        public long StaffGroupId { get; set; }

        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeStaffGroup)]
        public string StaffGroupName { get; set; }

        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeStaffGroupNumber)]
        public long StaffGroupNumber { get; set; }

        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeFirstWorkingDay)]
        public DateTime FirstWorkingDay { get; set; }

        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeLastWorkingDay)]
        public DateTime LastWorkingDay { get; set; }

        [ModelMapping]
        public TimeRangeOfGroupMandatoryOvertimeBindingModel TimeRange { get; set; }

        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeImpact)]
        public MandatoryOvertimeImpactType Impact { get; set; }

        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeEvaluateWorkingTimesOnNonWorkingDay)]
        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }
    }
}
