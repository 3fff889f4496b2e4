/*
 * Binding model for the start and end times of a group mandatory overtime. Both are Itenso Time
 * values that model validation requires, and each maps to a table key.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.GroupMandatoryOvertime
{
    using System.ComponentModel.DataAnnotations;
    using Itenso.TimePeriod;

    using IXSALIA.TMWeb.TMWebApi.BindingModels;
    using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

    public class TimeRangeOfGroupMandatoryOvertimeBindingModel
    {
        public TimeRangeOfGroupMandatoryOvertimeBindingModel()
        {
        }

        [Required]
        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeStartTime)]
        public Time Start { get; set; }

        [Required]
        [ModelMapping(TableInformationKey.GroupMandatoryOvertimeEndTime)]
        public Time End { get; set; }
    }
}
