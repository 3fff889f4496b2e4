/*
 * Reuses the create model's properties and validation for an edit and adds the id given by the
 * caller.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.GroupMandatoryOvertime
{
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;

    /// <summary>
    /// Binding model to edit a group mandatory overtime; the id comes from the route.
    /// </summary>
    public class EditGroupMandatoryOvertimeBindingModel : CreateGroupMandatoryOvertimeBindingModel
    {
        public EditGroupMandatoryOvertimeDto ToEditGroupMandatoryOvertimeDto(long id)
        {
            // Building the create dto first keeps the date frame and time range conversion in one
            // place; its values are then copied field by field into the edit dto, together with
            // the id.
            CreateGroupMandatoryOvertimeDto values = ToCreateGroupMandatoryOvertimeDto();

            return new EditGroupMandatoryOvertimeDto
            {
                Id = id,
                StaffGroupId = values.StaffGroupId,
                WorkingDays = values.WorkingDays,
                StartTime = values.StartTime,
                EndTime = values.EndTime,
                Impact = values.Impact,
                EvaluateWorkingTimesOnNonWorkingDay = values.EvaluateWorkingTimesOnNonWorkingDay
            };
        }
    }
}
