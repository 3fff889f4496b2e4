namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType
{
    /// <summary>
    ///     The wage type kind in WebApi.
    /// </summary>
    public enum WageTypeKindWebApi
    {
        /// <summary>
        /// Day.
        /// </summary>
        Day = 1,

        /// <summary>
        /// Time span.
        /// </summary>
        TimeSpan = 2
    }
}
