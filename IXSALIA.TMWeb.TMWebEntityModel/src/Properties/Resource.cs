namespace IXSALIA.TMWeb.TMWebEntityModel.Properties
{
    /// <summary>
    /// Texts the migrations and the seed write into the database.
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// Name of the holiday region every holiday definition belongs to until others are made.
        /// </summary>
        internal static string DefaultHolidayRegionName => "Standard";
    }
}
