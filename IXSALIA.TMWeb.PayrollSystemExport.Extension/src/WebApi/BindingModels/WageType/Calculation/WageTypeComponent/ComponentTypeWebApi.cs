namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent
{
    /// <summary>
    ///     The wage type component types in WebApi.
    /// </summary>
    public enum ComponentTypeWebApi
    {
        /// <summary>
        /// The time span calculation result component type in WebApi.
        /// </summary>
        TimeSpanCalculationResult = 1,

        /// <summary>
        /// The day calculation result component type in WebApi.
        /// </summary>
        DayCalculationResult = 2,
        
        /// <summary>
        /// The absence cause component type in WebApi.
        /// </summary>
        AbsenceCause = 3,
        
        /// <summary>
        /// The premium definition component type in WebApi.
        /// </summary>
        PremiumDefinition = 4
    }
}
