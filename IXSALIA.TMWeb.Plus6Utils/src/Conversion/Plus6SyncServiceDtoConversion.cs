using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;

namespace IXSALIA.TMWeb.Plus6Utils.Conversion
{
	/// <summary>
	/// provides helper methods so convert different dtos to each other
	/// </summary>
	public static class Plus6SyncServiceDtoConversion
	{
		/// <summary>
		/// Shared by every conversion in this class; used only by ConvertLongToInt to report values
		/// that do not fit into an int.
		/// </summary>
		private static readonly IXSALIA.Library.Utils.Logging.ILogger logger = Library.Utils.Logging.LoggingFactory.CreateLogger(typeof(Plus6SyncServiceDtoConversion));

		/// <summary>
		/// converts a Plus6 booking type to TMWeb
		/// </summary>
		/// <param name="bookingTypePlus6">booking type to convert</param>
		/// <returns>converted TMWeb booking type</returns>
		public static IXSALIA.TMWeb.TMWebModel.BookingType ConvertPlusSyncService6ToTMWebBookingType(IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService bookingTypePlus6)
		{
			// Plus6 to TMWeb mapping. Unknown and any unlisted value both become UserCreated, so
			// this is not the reverse of the TMWeb to Plus6 mapping: UserCreated sent back out
			// becomes Unknown.
			switch (bookingTypePlus6)
			{
				case IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.CommonWorkBooking:        return TMWebModel.BookingType.CommonWorkBooking;
		  		case IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Come:                       return TMWebModel.BookingType.Come;
		  		case IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Go:                         return TMWebModel.BookingType.Go;
				case IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.OfficialAbsence:           return TMWebModel.BookingType.OfficialAbsence;
				case IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Unknown: return TMWebModel.BookingType.UserCreated;
				default:                                                        return TMWebModel.BookingType.UserCreated;
			}
		}

		/// <summary>
		/// converts a TMWeb booking type to Plus6 
		/// </summary>
		/// <param name="bookingType">booking type to convert</param>
		/// <returns>Plus6 booking type</returns>
		public static IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService ConvertTMWebToPlus6SyncServiceBookingType(IXSALIA.TMWeb.TMWebModel.BookingType bookingType)
		{
			// Many-to-one mapping: cost center and break bookings are all sent as Go, so
			// converting back gives Go rather than the original type.
			switch (bookingType)
			{
				case TMWebModel.BookingType.CommonWorkBooking:                      return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.CommonWorkBooking;
				case TMWebModel.BookingType.Come:                                   return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Come;
				case TMWebModel.BookingType.Go:                                     return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Go;
				case TMWebModel.BookingType.CostCenterStart:                        return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Go;
				case TMWebModel.BookingType.CostCenterEnd:                          return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Go;
				case TMWebModel.BookingType.Break1Start:                            return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Go;
				case TMWebModel.BookingType.Break1End:                              return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Go;
				case TMWebModel.BookingType.Break2Start:                            return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Go;
				case TMWebModel.BookingType.OfficialAbsence:                        return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.OfficialAbsence;
				// Unknown marks bookings the service cannot take;
				// ConvertTMWebToPlus6SyncServiceTimeBooking returns null for them.
				case TMWebModel.BookingType.UserCreated:                            return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Unknown;
				case TMWebModel.BookingType.TransferredGoWithoutPreviousCome:       return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Unknown;
				default:                                                            return IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Unknown;
			}
		}

		/// <summary>
		/// converts a list of TMWeb time bookings into a list of plus6 time bookings
		/// </summary>
		/// <param name="timeBookings">time bookings to convert</param>
		/// <returns>list of Plus6 time bookings</returns>
		public static IEnumerable<IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.TimeBookingPlus6SyncServiceDto> ConvertTMWebToPlus6SyncServiceTimeBookings(IEnumerable<TMWebModel.TimeBooking.TimeBookingDto> timeBookings)
		{
			CheckUtils.EnsureNotNull(timeBookings);

			// The list keeps one entry per input booking, including null entries for bookings
			// whose type maps to Unknown, so callers must expect nulls.
			return timeBookings.Select(timeBooking => ConvertTMWebToPlus6SyncServiceTimeBooking(timeBooking)).ToList();
		}

		/// <summary>
		/// converts a TMWeb time booking into a Plus6 time booking
		/// </summary>
		/// <param name="timeBooking">timeBooking to convert</param>
		/// <returns>Plus6 timeBooking</returns>
		public static IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.TimeBookingPlus6SyncServiceDto ConvertTMWebToPlus6SyncServiceTimeBooking(IXSALIA.TMWeb.TMWebModel.TimeBooking.TimeBookingDto timeBooking)
		{
			CheckUtils.EnsureNotNull(timeBooking);

			var bookingTypePlus6 = ConvertTMWebToPlus6SyncServiceBookingType(timeBooking.BookingType);
			// Bookings without a Plus6 counterpart are skipped by returning null instead of being
			// sent as Unknown.
			if (bookingTypePlus6 == IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.BookingTypePlus6SyncService.Unknown)
			{
				return null;
			}

			// A missing Staff gives staff number and media id 0. Values above int.MaxValue also
			// become 0 through ConvertLongToInt, so 0 can stand for "none" or "too large".
			return new IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.TimeBookingPlus6SyncServiceDto
			{
				BookingTimestamp = timeBooking.RelevantTimestamp.DateTime,
				BookingType = bookingTypePlus6,
				StaffNumber = ConvertLongToInt(timeBooking.Staff?.StaffNumber ?? 0),
				MediaId = ConvertLongToInt(timeBooking.Staff?.IdentificationToken ?? 0),
				TerminalId = (int)timeBooking.TerminalId
			};
		}

		/// <summary>
		/// converts staff data to Plus6Sync data
		/// </summary>
		/// <param name="staff">staff data</param>
		/// <returns>converted data</returns>
		public static IEnumerable<IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.StaffDataPlus6SyncServiceDto> ConvertTMWebToPlus6SyncServiceStaff(IEnumerable<IXSALIA.TMWeb.TMWebModel.Staff.StaffDto> staff)
		{
			CheckUtils.EnsureNotNull(staff);

			// One output entry per staff in input order; a null element makes the single-staff
			// overload fail its null check.
			return staff.Select(singleStaff => ConvertTMWebToPlus6SyncServiceStaff(singleStaff)).ToList();
		}

		/// <summary>
		/// converts staff data to Plus6Sync data
		/// </summary>
		/// <param name="staff">staff data</param>
		/// <returns>converted data</returns>
		public static IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.StaffDataPlus6SyncServiceDto ConvertTMWebToPlus6SyncServiceStaff(IXSALIA.TMWeb.TMWebModel.Staff.StaffDto staff)
		{
			CheckUtils.EnsureNotNull(staff);

			return new IXSALIA.TMWeb.Plus6Utils.SyncServiceModel.StaffDataPlus6SyncServiceDto
			{
				DisplayName = GeneratePlus6DisplayNameFromStaffForeAndSurname(staff.Forename, staff.Surname),
				StaffId = ConvertLongToInt(staff.StaffNumber),
				MediaId = ConvertLongToInt(staff.IdentificationToken ?? 0)
			};
		}

		/// <summary>
		/// truncates and formats the given forename and surname so it can be used as displayname in plus6 sync
		/// </summary>
		/// <param name="forename">forename</param>
		/// <param name="surname">surname</param>
		/// <returns>plus6 displayname</returns>
		public static string GeneratePlus6DisplayNameFromStaffForeAndSurname(string forename, string surname)
		{
			CheckUtils.EnsureNotNull(forename, surname);

			// The surname is cut first so the forename keeps some room. Example: a 40-character
			// surname becomes 31 characters, plus 2 for ", " gives 33, leaving up to 31 characters
			// of forename within the 64 total.
			return StringUtils.Truncate(StringUtils.Truncate(surname, 31) + ", " + forename, 64);
		}

		/// <summary>
		/// convert the value from long to int.<br></br>
		/// if conversion does not work 0 is returned
		/// </summary>
		/// <param name="value">long value to try to convert</param>
		/// <returns>int value from conversion</returns>
		private static int ConvertLongToInt(long value)
		{
			try
			{
				// Convert.ToInt32 throws OverflowException outside int range; for example
				// 3000000000 fails and yields 0.
				return System.Convert.ToInt32(value);
			}
			catch(System.OverflowException overflowException)
			{
				// The message names both fields because this helper is used for staff numbers and
				// identification tokens alike.
				logger.Warn($"could not convert staff number or identification token \"{value}\" to int during plus6 sync", overflowException);
				return 0;
			}
		}
	}
}
