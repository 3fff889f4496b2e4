namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.PremiumDefinition
{
    /// <summary>
    ///     The premium definition component's evaluation types in WebApi.
    /// </summary>
    public enum PremiumDefinitionComponentEvaluationTypeWebApi
    {
        /// <summary>
        ///     The premium.
        /// </summary>
        Premium = 1,

        /// <summary>
        ///     The premium base.
        /// </summary>
        PremiumBase = 2
    }
}
