namespace IXSALIA.TMWeb.TMWebEntityModel.License
{
    /// <summary>
    /// Coded main licence; the data accessor keeps at most one row.
    /// </summary>
    public class MainLicense
    {
        public long Id { get; set; }

        public string LicenseData { get; set; }
    }
}
