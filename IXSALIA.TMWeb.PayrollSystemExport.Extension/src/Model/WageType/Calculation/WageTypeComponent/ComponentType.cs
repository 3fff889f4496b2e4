namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation.WageTypeComponent
{
    /// <summary>
    ///     The wage type component types.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// A time span calculation result component.
        /// </summary>
        TimeSpanCalculationResult = 1,

        /// <summary>
        /// A day calculation result component.
        /// </summary>
        DayCalculationResult = 2,

        /// <summary>
        /// An absence cause component.
        /// </summary>
        AbsenceCause = 3,

        /// <summary>
        /// A premium definition component.
        /// </summary>
        PremiumDefinition = 4
    }
}
