/*
 * Flags that select values per booked working time: booked, adjusted booked and raw duration. All
 * three are false by default.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration
{
    public class InformationPerBookedWorkingTimeDto
    {
        public InformationPerBookedWorkingTimeDto()
        {
        }

        public bool BookedWorkingTime { get; set; }

        public bool AdjustedBookedWorkingTime { get; set; }

        public bool RawDuration { get; set; }
    }
}
