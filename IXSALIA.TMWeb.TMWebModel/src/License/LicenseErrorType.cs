/*
 * License check errors numbered 1 to 4, with UnknownError first.
 */
namespace IXSALIA.TMWeb.TMWebModel.License
{
    public enum LicenseErrorType
    {
        UnknownError = 1,
        TypeIsInvalid = 2,
        SerialNumberNotMatching = 3,
        LicenseIsUnknown = 4
    }
}
