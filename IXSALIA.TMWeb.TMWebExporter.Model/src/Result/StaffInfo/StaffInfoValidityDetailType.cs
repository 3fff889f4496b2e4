/*
 * Lists validity details for a staff info result; its only value flags an informative email
 * address.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo
{
    public enum StaffInfoValidityDetailType
    {
        InformativeEmailAddress = 1
    }
}
