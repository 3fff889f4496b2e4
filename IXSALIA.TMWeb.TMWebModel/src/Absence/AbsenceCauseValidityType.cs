/*
 * Result codes for checking an absence cause: Valid is 1, and the failure reasons take 2 to 6.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public enum AbsenceCauseValidityType
    {
        Valid = 1,

        NameIsMissing = 2,

        AbbreviationIsMissing = 3,

        NameIsAlreadyUsed = 4,

        AbbreviationIsAlreadyUsed = 5,

        DefaultFixedDurationValueIsRequiredAndMissing = 6
    }
}
