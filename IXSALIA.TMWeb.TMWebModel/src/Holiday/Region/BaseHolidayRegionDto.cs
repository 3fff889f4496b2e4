namespace IXSALIA.TMWeb.TMWebModel.Holiday.Region
{
    /// <summary>
    /// This is the shared base for the create, edit and read models of a holiday region. It carries
    /// the unique name.
    /// </summary>
    public abstract class BaseHolidayRegionDto
    {
        /// <summary>
        /// The name of the holiday region, which must be unique throughout the system.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// The information needed to create an new Holiday Region
    /// </summary>
    public class CreateHolidayRegionDto : BaseHolidayRegionDto
    {
    }
}
