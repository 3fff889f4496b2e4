namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// New start and group of a staff group assignment; group id 0 removes the group.
    /// </summary>
    public class PutStaffGroupStaffAssignmentBindingModel
    {
        [Required]
        public DateTime Start { get; set; }

        public long GroupId { get; set; }
    }
}
