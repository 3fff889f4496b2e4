/*
 * Request settings for a time account trend: the staff member's id, which is checked against Staff
 * access through AccessResource, and the month range to evaluate. Both are marked Required.
 */
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels
{
    [DataContract]
    public class TimeAccountTrendSettingsBindingModel
    {
        public TimeAccountTrendSettingsBindingModel()
        {
        }

        [Required]
        [AccessResource(ResourceType.Staff)]
        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }

        [Required]
        [DataMember(Name = nameof(Months))]
        public EvaluationMonthRangeBindingModel Months { get; set; }
    }
}
