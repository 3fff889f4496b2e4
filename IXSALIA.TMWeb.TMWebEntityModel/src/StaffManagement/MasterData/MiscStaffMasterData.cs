/*
 * Holds occupation, qualification and contract type of the staff master data. The custom values
 * live in rows of their own, so ToDto gets them from its caller, as StaffMasterData.ToDto does
 * with its own list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    [ComplexType]
    public class MiscStaffMasterData
    {
        public string Occupation { get; set; }

        public string Qualification { get; set; }

        /// <summary>
        /// Nullable, so a staff member can have no contract type set.
        /// </summary>
        public ContractType? ContractType { get; set; }

        /// <summary>
        /// The custom values are rows of their own and are not imported here.
        /// </summary>
        public void ImportDto(MiscStaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Occupation = dto.Occupation;
            Qualification = dto.Qualification;
            ContractType = dto.ContractType;
        }

        /// <summary>
        /// A null sequence gives an empty list, so the DTO always has a list; each value becomes
        /// its definition id and value.
        /// </summary>
        public MiscStaffMasterDataDto ToDto(IEnumerable<CustomStaffMasterDataValue> customStaffMasterDataValues)
        {
            return new MiscStaffMasterDataDto
            {
                Occupation = Occupation,
                Qualification = Qualification,
                ContractType = ContractType,
                CustomStaffMasterDataValues = (customStaffMasterDataValues ?? Enumerable.Empty<CustomStaffMasterDataValue>())
                    .Select(customValue => customValue.ToDto())
                    .ToList()
            };
        }
    }
}
