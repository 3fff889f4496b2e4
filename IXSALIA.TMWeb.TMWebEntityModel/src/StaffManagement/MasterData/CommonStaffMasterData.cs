/*
 * Holds salutation, title and three dates of the staff master data. Import turns each DTO date
 * into a DateTime and ToDto turns it back with ToItensoDate; a missing date stays null both ways.
 * ToDto also fills in name, staff number and tokens from the staff member passed in, since they
 * are not stored here.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    [ComplexType]
    public class CommonStaffMasterData
    {
        public GenderType Salutation { get; set; }

        public string Title { get; set; }

        public DateTime? CommencementOfWorkDate { get; set; }

        public DateTime? LeavingDate { get; set; }

        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// Takes over salutation, title and dates; name, staff number and tokens are imported by
        /// <see cref="Staff.ImportCommonStaffMasterDataDto"/>.
        /// </summary>
        public void ImportDto(CommonStaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Salutation = dto.Salutation;
            Title = dto.Title;
            // The ?. keeps a missing date null instead of turning it into a default DateTime.
            CommencementOfWorkDate = dto.CommencementOfWorkDate?.DateTime;
            LeavingDate = dto.LeavingDate?.DateTime;
            BirthDate = dto.BirthDate?.DateTime;
        }

        /// <summary>
        /// The DTO is built from two sources: the identity fields of the given staff member and
        /// this section's own fields.
        /// </summary>
        public CommonStaffMasterDataDto ToDto(Staff staff)
        {
            CheckUtils.EnsureNotNull(staff);

            return new CommonStaffMasterDataDto
            {
                Forename = staff.Forename,
                Surname = staff.Surname,
                StaffNumber = staff.StaffNumber,
                IdentificationToken = staff.IdentificationToken,
                NfcIdentificationToken = staff.NfcIdentificationToken,
                Salutation = Salutation,
                Title = Title,
                CommencementOfWorkDate = CommencementOfWorkDate?.ToItensoDate(),
                LeavingDate = LeavingDate?.ToItensoDate(),
                BirthDate = BirthDate?.ToItensoDate()
            };
        }
    }
}
