/*
 * Shared length limits for input validation, in five tiers rising from 15 to 250.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel
{
    public static class ValidationLengths
    {
        public const int ReallyShortInput = 15;
        public const int ShortInput = 30;
        public const int NormalInput = 50;
        public const int LongInput = 120;
        public const int VeryLongInput = 250;

    }

}
