namespace IXSALIA.TMWeb.TMWebEntityModel.License
{
    /// <summary>
    /// Coded licence of one distribution module, stored as received.
    /// </summary>
    public class DistributionModuleLicense
    {
        public long Id { get; set; }

        public string LicenseData { get; set; }
    }
}
