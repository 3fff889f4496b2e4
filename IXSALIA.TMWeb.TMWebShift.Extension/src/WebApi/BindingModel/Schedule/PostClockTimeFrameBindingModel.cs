/*
 * Receives a posted start and end time and turns them into an IClockTimeFrame. Each end is
 * converted with ToTime, and both are passed to ClockTimeFrame.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebException.General;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// Start and end time of a time frame within a day to store.
    /// </summary>
    [DataContract]
    public class PostClockTimeFrameBindingModel
    {
        public IClockTimeFrame ToClockTimeFrame()
        {
            // Both ends are checked before ToTime is called. A frame with only one end is rejected
            // with ParametersAreInvalidException rather than half built.
            if (Start == null || End == null)
            {
                throw new ParametersAreInvalidException("start and end of the time frame must be set");
            }

            return new ClockTimeFrame(Start.ToTime(), End.ToTime());
        }

        [Required]
        [DataMember(Name = nameof(Start))]
        public PostShortTimeBindingModel Start { get; set; }

        [Required]
        [DataMember(Name = nameof(End))]
        public PostShortTimeBindingModel End { get; set; }
    }
}
