/*
 * Carries one time booking of a staff to the client. The constructor copies the DTO member by
 * member and wraps only the staff, and the data members serialize under the property names.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.TimeBooking
{
	/// <summary>
	/// A time booking of a staff.
	/// </summary>
	[DataContract]
	public class GetTimeBookingBindingModel
	{
		public GetTimeBookingBindingModel()
		{
		}

		/// <summary>
		/// A null booking throws a NullReferenceException. The booking type and origin enums are
		/// taken from the model as they are.
		/// </summary>
		public GetTimeBookingBindingModel(TimeBookingDto timeBooking)
		{
			Id = timeBooking.Id;
			Staff = new MinimumStaffBindingModel(timeBooking.Staff);
			BookingType = timeBooking.BookingType;
			Origin = timeBooking.Origin;
			RelevantTimestamp = timeBooking.RelevantTimestamp;
			ClientTimestamp = timeBooking.ClientTimestamp;
			TerminalId = timeBooking.TerminalId;
			IsEdited = timeBooking.IsEdited;
			IsDeleted = timeBooking.IsDeleted;
			IsSupplemented = timeBooking.IsSupplemented;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Staff))]
		public MinimumStaffBindingModel Staff { get; set; }

		[DataMember(Name = nameof(BookingType))]
		public BookingType BookingType { get; set; }

		[DataMember(Name = nameof(Origin))]
		public BookingOriginType Origin { get; set; }

		/// <summary>
		/// DateTimeOffset keeps the offset of each moment, so the relevant timestamp and the client
		/// timestamp can be compared across time zones.
		/// </summary>
		[DataMember(Name = nameof(RelevantTimestamp))]
		public DateTimeOffset RelevantTimestamp { get; set; }

		[DataMember(Name = nameof(ClientTimestamp))]
		public DateTimeOffset ClientTimestamp { get; set; }

		[DataMember(Name = nameof(TerminalId))]
		public long TerminalId { get; set; }

		/// <summary>
		/// The three flags are copied independently; the code sets no rule between them.
		/// </summary>
		[DataMember(Name = nameof(IsEdited))]
		public bool IsEdited { get; set; }

		[DataMember(Name = nameof(IsDeleted))]
		public bool IsDeleted { get; set; }

		[DataMember(Name = nameof(IsSupplemented))]
		public bool IsSupplemented { get; set; }
	}
}
