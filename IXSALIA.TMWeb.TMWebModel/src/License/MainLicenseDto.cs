using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.License
{
    /// <summary>
    /// The content of the main license.
    /// </summary>
    public class MainLicenseDto
    {
        public long Id { get; set; }

        public LicenseType LicenseType { get; set; }

        public string SerialNumber { get; set; }

        public string CustomerName { get; set; }

        /// <summary>
        /// Limit for the build date of the program's assemblies.
        /// </summary>
        public Date InitialExpirationDate { get; set; }

        public Date ValidUntil { get; set; }
    }
}
