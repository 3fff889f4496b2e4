using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Leave;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Staff;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.License;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement
{
    /// <summary>
    /// A staff member. Name, staff number and identification tokens are kept here; the rest of
    /// the master data lives in <see cref="MasterData"/>, which every staff member has.
    /// </summary>
    public class Staff
    {
        public Staff()
        {
        }

        public Staff(CreateStaffDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Forename = dto.Forename;
            Surname = dto.Surname;
            StaffNumber = dto.StaffNumber;
            MasterData = new StaffMasterData();
            MasterData.Common.Salutation = dto.Salutation;
            MasterData.Common.Title = dto.Title;
        }

        /// <summary>
        /// Takes over the activity and the whole master data, including the custom values.
        /// </summary>
        public Staff(ImportStaffDto dto)
        {
            CheckUtils.EnsureNotNull(dto, dto.MasterData, dto.MasterData.Common);

            IsActive = dto.IsActive;
            ImportCommonStaffMasterDataDto(dto.MasterData.Common);
            MasterData = new StaffMasterData(dto.MasterData);
        }

        [Key]
        public long Id { get; set; }

        [Index]
        public long StaffNumber { get; set; }

        public string Forename { get; set; }

        public string Surname { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Number of the RFID transponder; null when none is assigned.
        /// </summary>
        public long? IdentificationToken { get; set; }

        public byte[] NfcIdentificationToken { get; set; }

        public StaffLicenseSettingsEntity LicenseSettings { get; set; } = new StaffLicenseSettingsEntity();

        /// <summary>
        /// The user the staff member is linked to.
        /// </summary>
        [Column("User_Id")]
        public long? UserId { get; set; }

        [ForeignKey(nameof(UserId))]
        public virtual User User { get; set; }

        public long? LeaveEntitlementDefinitionId { get; set; }

        [ForeignKey(nameof(LeaveEntitlementDefinitionId))]
        public virtual LeaveEntitlementDefinition LeaveEntitlementDefinition { get; set; }

        public virtual StaffMasterData MasterData { get; set; }

        public virtual DeviantStaffNumberEntity DeviantStaffNumber { get; set; }

        public virtual IList<ContractAssignment> ContractAssignments { get; set; }

        /// <summary>
        /// Takes over name, staff number and identification tokens; the rest of the common master
        /// data is imported by <see cref="CommonStaffMasterData.ImportDto"/>.
        /// </summary>
        public void ImportCommonStaffMasterDataDto(CommonStaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Forename = dto.Forename;
            Surname = dto.Surname;
            StaffNumber = dto.StaffNumber;
            IdentificationToken = dto.IdentificationToken;
            NfcIdentificationToken = dto.NfcIdentificationToken;
        }

        public StaffDto ToDto()
        {
            return new StaffDto
            {
                Id = Id,
                Forename = Forename,
                Surname = Surname,
                IsActive = IsActive,
                StaffNumber = StaffNumber,
                IdentificationToken = IdentificationToken,
                NfcIdentificationToken = NfcIdentificationToken,
                UserId = UserId
            };
        }

        /// <summary>
        /// The e-mail address is only filled when the master data is loaded.
        /// </summary>
        public StaffWithEmailDto ToStaffWithEmailDto()
        {
            return new StaffWithEmailDto
            {
                Id = Id,
                Forename = Forename,
                Surname = Surname,
                StaffNumber = StaffNumber,
                IdentificationToken = IdentificationToken,
                Email = MasterData?.ContactDetails?.Email
            };
        }

        public StaffIdentificationTokenInformationDto ToStaffIdentificationTokenInformationDto()
        {
            return new StaffIdentificationTokenInformationDto
            {
                StaffId = Id,
                RfidIdentificationTokens = IdentificationToken.HasValue ? new List<long> { IdentificationToken.Value } : new List<long>(),
                NfcIdentificationTokens = NfcIdentificationToken != null ? new List<byte[]> { NfcIdentificationToken } : new List<byte[]>()
            };
        }

        /// <summary>
        /// Needs the master data with its custom values; the license settings come from the
        /// linked user and are only set when the user is loaded.
        /// </summary>
        public StaffWithMasterDataDto ToStaffWithMasterDataDto()
        {
            return new StaffWithMasterDataDto
            {
                Id = Id,
                UserId = UserId,
                IsActive = IsActive,
                MasterData = MasterData?.ToDto(this),
                LicenseSettings = new StaffLicenseSettingsDto
                {
                    StaffId = Id,
                    IsAllowedToUseApp = User?.LicenseSettings?.IsAllowedToUseApp ?? false,
                    IsAllowedToUseWorkflow = User?.LicenseSettings?.IsAllowedToUseWorkflow ?? false
                }
            };
        }
    }
}
