namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration
{
    /// <summary>
    ///     The type of the payroll system.
    /// </summary>
    public enum PayrollSystemTypeWebApi
    {
        /// <summary>
        /// DATEV Lohn & Gehalt.
        /// </summary>
        DatevLohnUndGehalt = 1,

        /// <summary>
        /// LODAS.
        /// </summary>
        DatevLodas = 2,

        /// <summary>
        /// Lexware.
        /// </summary>
        Lexware = 3
    }
}
