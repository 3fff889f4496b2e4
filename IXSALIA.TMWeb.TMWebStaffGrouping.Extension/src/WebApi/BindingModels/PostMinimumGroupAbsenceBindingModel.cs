namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;
    using System.ComponentModel.DataAnnotations;

    using IXSALIA.TMWeb.TMWebApi.Authorization;

    /// <summary>
    /// Binding model to create a group absence whose other values come from its absence cause.
    /// </summary>
    public class PostMinimumGroupAbsenceBindingModel
    {
        [Required]
        [AccessResource(ResourceType.StaffGroup)]
        public long StaffGroupId { get; set; }

        [Required]
        public long AbsenceCauseId { get; set; }

        [Required]
        public DateTime FirstDayOfAbsence { get; set; }

        [Required]
        public DateTime LastDayOfAbsence { get; set; }
    }
}
