/*
 * Holds the editable values of a staff group; the create model derives from it and adds the type
 * id. Only Name is marked Required.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Binding model to edit a staff group.
    /// </summary>
    public class PutStaffGroupBindingModel
    {
        [Required]
        public string Name { get; set; }

        public long Number { get; set; }

        public string EMail { get; set; }

        public string Comment { get; set; }

        public long LeadershipStaffId { get; set; }

        public long SubstituteStaffId { get; set; }
    }
}
