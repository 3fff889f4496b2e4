namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Binding model to edit a staff group type.
    /// </summary>
    public class PutStaffGroupTypeBindingModel
    {
        [Required]
        public string Name { get; set; }

        public string Description { get; set; }
    }
}
