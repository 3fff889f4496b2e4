using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    /// <summary>
    /// A master data field the customer added; the staff's values of it are deleted with it.
    /// </summary>
    public class CustomStaffMasterDataDefinition
    {
        public CustomStaffMasterDataDefinition()
        {
        }

        public CustomStaffMasterDataDefinition(CustomStaffMasterDataDefinitionDto dto)
        {
            ImportDto(dto);
        }

        [Key]
        public long Id { get; set; }

        [Index(IsUnique = true)]
        [StringLength(250)]
        public string Name { get; set; }

        /// <summary>
        /// Takes over the name; the Id stays.
        /// </summary>
        public void ImportDto(CustomStaffMasterDataDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;
        }

        public CustomStaffMasterDataDefinitionDto ToDto()
        {
            return new CustomStaffMasterDataDefinitionDto
            {
                Id = Id,
                Name = Name
            };
        }
    }
}
