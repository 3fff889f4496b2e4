using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeBooking
{
	/// <summary>
	/// Time bookings of several staff; when not all of them could be gathered, the error that stopped the rest is named.
	/// </summary>
	[DataContract]
	public class GetTimeBookingsBindingModel
	{
		[DataMember(Name = nameof(TimeBookings))]
		public IEnumerable<GetTimeBookingBindingModel> TimeBookings { get; set; }

		[DataMember(Name = nameof(CouldBeGeneratedForAllStaff))]
		public bool CouldBeGeneratedForAllStaff { get; set; }

		[DataMember(Name = nameof(ExceptionType))]
		public ExceptionType? ExceptionType { get; set; }

		/// <summary>
		/// Takes the error type of the exception's cause (the failure of a single staff) or, without one, of the exception.
		/// </summary>
		public void ImportException(TMWebBaseException exception)
		{
			ExceptionType = (exception.InnerTMWebException ?? exception).ExceptionType;
		}
	}
}
