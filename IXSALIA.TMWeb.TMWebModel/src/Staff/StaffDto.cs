using IXSALIA.TMWeb.TMWebException;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Staff
{
    /// <summary>
    /// Binary-serializable; any new field type must be serializable too.
    /// </summary>
    [Serializable]
    public class StaffDto
    {
        /// <summary>
        /// Gets or sets ID of staff. -1 if not yet set.
        /// </summary>
        public long Id { get; set; } = -1;

        /// <summary>
        /// Gets or sets first name of staff.
        /// </summary>
        public string Forename { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets last name of staff.
        /// </summary>
        public string Surname { get; set; } = string.Empty;

        /// <summary>
        /// New staff records start active.
        /// </summary>
        public bool IsActive { get; set; } = true;

        public StaffDto()
        {
        }

        /// <summary>
        /// Chains to this(), keeping the property defaults.
        /// </summary>
        public StaffDto(string forename, string surname)
            :this()
        {
            Forename = forename;
            Surname = surname;
        }

        /// <summary>
        /// Copy constructor; throws when dto is null.
        /// </summary>
        public StaffDto(StaffDto dto)
        {
            ImportDto(dto);
        }

        /// <summary>
        /// Unique StaffNumber
        /// </summary>
        public long StaffNumber { get; set; }

        // This identification token is only for usage for reading identificaton key from rfid-devices 
        // or communicating with other systems. The token is stored into MasterData. DONT USE THIS FIELD
        // FOR DATABASE ACCESSING.
        public long? IdentificationToken { get; set; }

        /// <summary>
        /// Not copied by ImportDto, so copies made through the copy constructor lose it.
        /// </summary>
        public byte[] NfcIdentificationToken { get; set; }

        public long? UserId { get; set; }

        /// <summary>
        /// Only number and names, for use in exceptions.
        /// </summary>
        public MinimalStaffDto ToMinimalStaffDtoForException()
        {
            return new MinimalStaffDto
            {
                StaffNumber = StaffNumber,
                Forename = Forename,
                Surname = Surname
            };
        }

        /// <summary>
        /// Writes every public property as JSON, tokens included.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Copies every field except NfcIdentificationToken.
        /// </summary>
        private void ImportDto(StaffDto dto)
        {
            Library.Utils.Common.CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            Forename = dto.Forename;
            Surname = dto.Surname;
            StaffNumber = dto.StaffNumber;
            IdentificationToken = dto.IdentificationToken;
            IsActive = dto.IsActive;
            UserId = dto.UserId;
        }
        
        /// <summary>
        /// ToBasicStaffDto <para />
        /// Returns a BasicStaffDto with the same values for its
        /// properties depicting the current StaffDto.
        /// </summary>
        /// <returns>The BasicStaffDto counterpart.</returns>
        public BasicStaffDto ToBasicStaffDto()
        {
            // Same four fields that BasicStaffDto.ImportStaffDto copies.
            return new BasicStaffDto
            {
                Id = Id,
                StaffNumber = StaffNumber,
                Forename = Forename,
                Surname = Surname
            };
        }
    }
}
