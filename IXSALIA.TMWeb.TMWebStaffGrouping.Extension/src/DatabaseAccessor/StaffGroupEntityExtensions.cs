/*
 * Maps a staff group entity to its minimum DTO, copying id, name, type id and number.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor
{
    using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
    using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;

    public static class StaffGroupEntityExtensions
    {
        /// <summary>
        /// Id, name, type and number of the staff group entity.
        /// </summary>
        public static MinimumStaffGroupDto ToMinimumStaffGroupDto(this StaffGroup entity)
        {
            // The entity's Id becomes StaffGroupId. A null entity throws NullReferenceException
            // here, because an extension method does not guard its this-argument.
            return new MinimumStaffGroupDto()
            {
                StaffGroupId = entity.Id,
                Name = entity.Name,
                TypeId = entity.StaffGroupTypeId,
                Number = entity.Number
            };
        }
    }
}
