/*
 * Main license (1) or distribution license (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.License
{
    public enum LicenseType
    {
        MainLicense = 1,
        DistributionLicense = 2
    }
}
