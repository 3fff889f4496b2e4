namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto
{
    /// <summary>
    /// Defines a type of an automated time account correction.
    /// </summary>
    public enum AutoTimeAccountCorrectionType
    {
        /// <summary>
        /// Values are stored numbers; FixedIncludingNegative was added as 4 and does not follow
        /// Fixed.
        /// </summary>
        Fixed = 1,
        Variable = 2,
        IncludedOvertime = 3,
        FixedIncludingNegative = 4,
        Disabled = 5
    }
}
