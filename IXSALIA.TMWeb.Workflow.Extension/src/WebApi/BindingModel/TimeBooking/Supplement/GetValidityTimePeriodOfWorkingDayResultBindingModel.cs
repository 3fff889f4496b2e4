using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement
{
    /// <summary>
    /// The validity of a working day and, when valid, the time period bookings of it may lie in.
    /// </summary>
    public class GetValidityTimePeriodOfWorkingDayResultBindingModel
    {
        public long StaffId { get; set; }

        public GetDateBindingModel WorkingDay { get; set; }

        public bool IsValid { get; set; }

        public WorkingDayValidityType Validity { get; set; }

        public TimeFrameBindingModel ValidityTimePeriod { get; set; }
    }
}
