/*
 * Holds the address, e-mail and phone numbers of the staff master data. ImportDto overwrites all
 * ten fields and ToDto returns them unchanged; the e-mail is also read by
 * Staff.ToStaffWithEmailDto.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    /// <summary>
    /// Stored as columns of the owning master data row, without a key of its own.
    /// </summary>
    [ComplexType]
    public class ContactDetailsStaffMasterData
    {
        public string Street { get; set; }

        public string HouseNumber { get; set; }

        public string PostalCode { get; set; }

        public string Town { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// The address is shown but not used to send mails to the staff member.
        /// </summary>
        public bool IsEmailOnlyInformative { get; set; }

        public string TelephoneNumber { get; set; }

        public string MobilePhoneNumber { get; set; }

        /// <summary>
        /// Overwrites every field, so leaving a field empty in the DTO clears it here.
        /// </summary>
        public void ImportDto(ContactDetailsStaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Street = dto.Street;
            HouseNumber = dto.HouseNumber;
            PostalCode = dto.PostalCode;
            Town = dto.Town;
            State = dto.State;
            Country = dto.Country;
            Email = dto.Email;
            // Copied along with the address; a new section starts as false, so its e-mail is not
            // marked as informative only.
            IsEmailOnlyInformative = dto.IsEmailOnlyInformative;
            TelephoneNumber = dto.TelephoneNumber;
            MobilePhoneNumber = dto.MobilePhoneNumber;
        }

        public ContactDetailsStaffMasterDataDto ToDto()
        {
            return new ContactDetailsStaffMasterDataDto
            {
                Street = Street,
                HouseNumber = HouseNumber,
                PostalCode = PostalCode,
                Town = Town,
                State = State,
                Country = Country,
                Email = Email,
                IsEmailOnlyInformative = IsEmailOnlyInformative,
                TelephoneNumber = TelephoneNumber,
                MobilePhoneNumber = MobilePhoneNumber
            };
        }
    }
}
