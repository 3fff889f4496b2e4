/*
 * Web API form of a time frame within a day. The constructor turns the start and end of a clock
 * time frame into short time models, which serialize as Start and End.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// Start and end time of a time frame within a day.
    /// </summary>
    [DataContract]
    public class GetClockTimeFrameBindingModel
    {
        public GetClockTimeFrameBindingModel() { }

        public GetClockTimeFrameBindingModel(IClockTimeFrame clockTimeFrame)
        {
            // The check comes first because both Start and End are read from the time frame.
            CheckUtils.EnsureNotNull(clockTimeFrame);

            Start = new MinimumShortTimeBindingModel(clockTimeFrame.Start);
            End = new MinimumShortTimeBindingModel(clockTimeFrame.End);
        }

        [DataMember(Name = nameof(Start))]
        public MinimumShortTimeBindingModel Start { get; set; }

        [DataMember(Name = nameof(End))]
        public MinimumShortTimeBindingModel End { get; set; }
    }
}
