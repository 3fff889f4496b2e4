/*
 * Activation channels numbered from 0, so the default value is Phone.
 */
namespace IXSALIA.TMWeb.TMWebModel.Activation
{
    public enum ActivationType
    {
        Phone = 0,
        EMail = 1,
        Internet = 2
    }
}
