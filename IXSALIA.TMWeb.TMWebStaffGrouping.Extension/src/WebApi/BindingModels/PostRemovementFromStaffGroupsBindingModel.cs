namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// The day from which a staff member leaves the staff groups.
    /// </summary>
    public class PostRemovementFromStaffGroupsBindingModel
    {
        [Required]
        public DateTime Start { get; set; }
    }
}
