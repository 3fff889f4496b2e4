/*
 * Declares a plain enum whose twelve members take implicit integer values from zero upward.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter
{
    public enum ErrorParameterType
    {
        /// <summary>
        /// Unknown is zero, so it is the default value for this type.
        /// </summary>
        Unknown,
        IdAndName,
        TimeRange,
        Day,
        Month,
        UserRights,
        Staff,
        ContractAssignment,
        Timestamp,
        NumberAndName,
        FeatureType,
        Name
    }
}
