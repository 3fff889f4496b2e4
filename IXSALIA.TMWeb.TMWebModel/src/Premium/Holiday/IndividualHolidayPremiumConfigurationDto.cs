namespace IXSALIA.TMWeb.TMWebModel.Premium.Holiday
{
    /// <summary>
    /// Premium for one holiday definition that replaces the general holiday premium; TimeRange null means the whole credited time.
    /// </summary>
    public class IndividualHolidayPremiumConfigurationDto
    {
        public long HolidayDefinitionId { get; set; }

        public PremiumTimeRangeDto TimeRange { get; set; }

        public double PercentalPremium { get; set; }
    }
}
