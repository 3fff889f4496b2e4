namespace IXSALIA.TMWeb.TMWebModel.Holiday.Region
{
    /// <summary>
    /// Immutable representation of a holiday region.
    /// </summary>
    public class HolidayRegionDto : BaseHolidayRegionDto
    {
        /// <summary>
        /// The id of the holiday region.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Indicating if the holiday region is the default holiday region
        /// </summary>
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// This model is for renaming an existing region, which is identified by Id. It has no
    /// IsDefault flag.
    /// </summary>
    public class EditHolidayRegionDto : BaseHolidayRegionDto
    {
        public long Id { get; set; }
    }
}
