using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    /// <summary>
    /// The master data of one staff member; it shares the staff member's key. Each section is
    /// stored as columns of this row, the custom values in rows of their own.
    /// </summary>
    public class StaffMasterData
    {
        public StaffMasterData()
        {
        }

        /// <summary>
        /// Takes over all sections; name, staff number and tokens of the common section belong to
        /// the staff member and are not kept here.
        /// </summary>
        public StaffMasterData(StaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            if (dto.Common != null)
            {
                Common.ImportDto(dto.Common);
            }

            if (dto.ContactDetails != null)
            {
                ContactDetails.ImportDto(dto.ContactDetails);
            }

            if (dto.Accounting != null)
            {
                Accounting.ImportDto(dto.Accounting);
            }

            if (dto.Leave != null)
            {
                Leave.ImportDto(dto.Leave);
            }

            if (dto.Misc != null)
            {
                Misc.ImportDto(dto.Misc);
                CustomStaffMasterDataValues.AddRange(dto.Misc.CustomStaffMasterDataValues?.Select(value => new CustomStaffMasterDataValue(value)) ?? Enumerable.Empty<CustomStaffMasterDataValue>());
            }
        }

        [Key]
        [ForeignKey(nameof(Staff))]
        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public CommonStaffMasterData Common { get; set; } = new CommonStaffMasterData();

        public ContactDetailsStaffMasterData ContactDetails { get; set; } = new ContactDetailsStaffMasterData();

        public AccountingStaffMasterData Accounting { get; set; } = new AccountingStaffMasterData();

        public LeaveStaffMasterData Leave { get; set; } = new LeaveStaffMasterData();

        public MiscStaffMasterData Misc { get; set; } = new MiscStaffMasterData();

        public virtual IList<CustomStaffMasterDataValue> CustomStaffMasterDataValues { get; set; } = new List<CustomStaffMasterDataValue>();

        /// <summary>
        /// The common section takes name, staff number and tokens from the given staff member.
        /// </summary>
        public StaffMasterDataDto ToDto(Staff staff)
        {
            return new StaffMasterDataDto
            {
                StaffId = StaffId,
                Common = Common.ToDto(staff),
                ContactDetails = ContactDetails.ToDto(),
                Accounting = Accounting.ToDto(),
                Leave = Leave.ToDto(),
                Misc = Misc.ToDto(CustomStaffMasterDataValues)
            };
        }
    }
}
