using System;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking.Pair
{
	/// <summary>
	/// One working-time pair; a missing booking leaves its timestamp null.
	/// </summary>
	public class GetTimeBookingPairAppModel
	{
		public GetTimeBookingPairAppModel(TimeBookingPairDto timeBookingPair)
		{
			First = timeBookingPair.First?.RelevantTimestamp;
			Second = timeBookingPair.Second?.RelevantTimestamp;
			Duration = timeBookingPair.Duration;
			// Both enums hold the same numbers.
			Validity = (WorkingTimeBookingPairValidityTypeAppApi)timeBookingPair.Validity;
		}

		public DateTimeOffset? First { get; }
		public DateTimeOffset? Second { get; }
		public TimeSpan Duration { get; }
		public WorkingTimeBookingPairValidityTypeAppApi Validity { get; }
	}
}
