/*
 * One working day for the app: its date, its working-time pairs, and whether and how it is valid,
 * with IsValid and Validity set separately.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking.Pair;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities
{
	public class UpdatedLastWorkingTimesOfWorkingDayAppModel
	{
		public DateAppModel Date { get; set; }
		public List<GetTimeBookingPairAppModel> TimeBookingPairs { get; set; }
		public bool IsValid { get; set; }
		public WorkingDayValidityAppType Validity { get; set; }
	}
}
