/*
 * Holds a staff member's family, bank and insurance details as part of the staff master data.
 * ImportDto and ToDto copy the same eleven fields one to one, so a field added to only one of them
 * is lost on a round trip.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData
{
    /// <summary>
    /// As a complex type, these properties are stored as columns of the owning master data row and
    /// have no key of their own.
    /// </summary>
    [ComplexType]
    public class AccountingStaffMasterData
    {
        public string MaritalStatus { get; set; }

        /// <summary>
        /// Nullable, so an unknown number of children stays distinct from zero.
        /// </summary>
        public int? AmountOfChildren { get; set; }

        public string Citizenship { get; set; }

        public string ReligiousDenomination { get; set; }

        public string IBAN { get; set; }

        public string BIC { get; set; }

        public string Bank { get; set; }

        public string Depositor { get; set; }

        public string HealthInsuranceCompany { get; set; }

        public string HealthInsuranceNumber { get; set; }

        public string NationalInsuranceNumber { get; set; }

        /// <summary>
        /// Every field is overwritten, so a null in the DTO clears the stored value; there is no
        /// partial update.
        /// </summary>
        public void ImportDto(AccountingStaffMasterDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            MaritalStatus = dto.MaritalStatus;
            AmountOfChildren = dto.AmountOfChildren;
            Citizenship = dto.Citizenship;
            ReligiousDenomination = dto.ReligiousDenomination;
            IBAN = dto.IBAN;
            BIC = dto.BIC;
            Bank = dto.Bank;
            Depositor = dto.Depositor;
            HealthInsuranceCompany = dto.HealthInsuranceCompany;
            HealthInsuranceNumber = dto.HealthInsuranceNumber;
            NationalInsuranceNumber = dto.NationalInsuranceNumber;
        }

        public AccountingStaffMasterDataDto ToDto()
        {
            return new AccountingStaffMasterDataDto
            {
                MaritalStatus = MaritalStatus,
                AmountOfChildren = AmountOfChildren,
                Citizenship = Citizenship,
                ReligiousDenomination = ReligiousDenomination,
                IBAN = IBAN,
                BIC = BIC,
                Bank = Bank,
                Depositor = Depositor,
                HealthInsuranceCompany = HealthInsuranceCompany,
                HealthInsuranceNumber = HealthInsuranceNumber,
                NationalInsuranceNumber = NationalInsuranceNumber
            };
        }
    }
}
