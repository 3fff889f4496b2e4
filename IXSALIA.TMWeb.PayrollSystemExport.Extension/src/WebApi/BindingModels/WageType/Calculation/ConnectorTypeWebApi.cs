namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation
{
    /// <summary>
    ///     The connector type in WebApi.
    /// </summary>
    public enum ConnectorTypeWebApi
    {
        /// <summary>
        /// Plus.
        /// </summary>
        Plus = 1,

        /// <summary>
        /// Minus.
        /// </summary>
        Minus = 2,
        
        /// <summary>
        /// Max.
        /// </summary>
        Max = 3,
        
        /// <summary>
        /// Min.
        /// </summary>
        Min = 4
    }
}
