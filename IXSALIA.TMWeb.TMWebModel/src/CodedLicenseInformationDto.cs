/*
 * Holds an encoded license string with an id; the constructors chain, so each one sets LicenseData
 * and the two-argument form also sets Id.
 */
namespace IXSALIA.TMWeb.TMWebModel {
    public class CodedLicenseInformationDto {
        public long Id { get; set; }

        public string LicenseData { get; set; }

        public CodedLicenseInformationDto() { }

        public CodedLicenseInformationDto(string licenseInformation) : this() {
            LicenseData = licenseInformation;
        }

        public CodedLicenseInformationDto(long id, string licenseInformation): this(licenseInformation) {
            Id = id;
        }

    }
}
