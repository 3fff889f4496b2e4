/*
 * Carries only a staff group's id, name, number and type, leaving out its other values. The type
 * name comes from the caller as a separate argument, not from the dto.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;

    /// <summary>
    /// A staff group with nothing but its id, name, number and type.
    /// </summary>
    public class GetStaffGroupWithoutSensibleInformationBindingModel
    {
        /// <summary>
        /// The parameterless constructor lets the model be created empty and filled through its
        /// setters.
        /// </summary>
        public GetStaffGroupWithoutSensibleInformationBindingModel()
        {
        }

        public GetStaffGroupWithoutSensibleInformationBindingModel(MinimumStaffGroupDto staffGroup, string staffGroupTypeName)
        {
            Id = staffGroup.StaffGroupId;
            Name = staffGroup.Name;
            Number = staffGroup.Number;
            TypeId = staffGroup.TypeId;
            TypeName = staffGroupTypeName;
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public long Number { get; set; }

        public long TypeId { get; set; }

        public string TypeName { get; set; }
    }
}
