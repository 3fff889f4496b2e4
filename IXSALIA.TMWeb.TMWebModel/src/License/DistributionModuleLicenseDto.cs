namespace IXSALIA.TMWeb.TMWebModel.License
{
    /// <summary>
    /// The content of a distribution module license. The license is valid while no
    /// LicenseErrorType is set.
    /// </summary>
    public class DistributionModuleLicenseDto
    {
        public long Id { get; set; }

        public LicenseType LicenseType { get; set; }

        public DistributionModuleLicenseType Type { get; set; }

        /// <summary>
        /// Serial number of the main license the module license belongs to.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Module specific value, e.g. a licensed limit as text.
        /// </summary>
        public string Feature1 { get; set; }

        public LicenseErrorType? LicenseErrorType { get; set; }

        public bool IsValid => !LicenseErrorType.HasValue;
    }
}
