using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    /// <summary>
    /// A staff member's value of a custom master data field; one per staff member and field.
    /// </summary>
    public class CustomStaffMasterDataValue
    {
        public CustomStaffMasterDataValue()
        {
        }

        /// <summary>
        /// The staff member is set when the value is added to its master data.
        /// </summary>
        public CustomStaffMasterDataValue(CustomStaffMasterDataValueDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            CustomStaffMasterDataDefinitionId = dto.DefinitionId;
            Value = dto.Value;
        }

        [Key]
        [Column(Order = 0)]
        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual StaffMasterData StaffMasterData { get; set; }

        [Key]
        [Column(Order = 1)]
        public long CustomStaffMasterDataDefinitionId { get; set; }

        [ForeignKey(nameof(CustomStaffMasterDataDefinitionId))]
        public virtual CustomStaffMasterDataDefinition CustomStaffMasterDataDefinition { get; set; }

        public string Value { get; set; }

        public CustomStaffMasterDataValueDto ToDto()
        {
            return new CustomStaffMasterDataValueDto
            {
                DefinitionId = CustomStaffMasterDataDefinitionId,
                Value = Value
            };
        }
    }
}
