/*
 * Static extension and helper methods that translate between Plus7 terminal DTOs and TMWeb model
 * objects in both directions. Incoming time bookings pass through the booking-type and UID
 * converters to become TMWeb bookings. Outgoing leave, time-account, date-frame and
 * previous-booking data are turned into sync DTOs for Plus7. Most converters check their input for
 * null and throw. The enum mappers throw NotSupportedException for values with no counterpart, so
 * one bad item fails the whole conversion call. No state is kept; the methods only call one
 * another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Plus7.Model.Dto.Absence;
using IXSALIA.Plus7.Model.Dto.Date;
using IXSALIA.Plus7.Model.Dto.StaffInfo.Leave;
using IXSALIA.Plus7.Model.Dto.StaffInfo.PreviousBooking;
using IXSALIA.Plus7.Model.Dto.StaffInfo.TimeAccount;
using IXSALIA.Plus7.Model.Dto.TimeBooking;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Utils;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Conversion
{
	internal static class Plus7ModelConverting
	{
		/// <summary>
		/// The Select is materialised with ToList, so any exception from converting a single item
		/// surfaces here rather than during later enumeration. A null element throws
		/// ArgumentNullException from the per-item converter. An empty sequence gives an empty
		/// list.
		/// </summary>
		public static IEnumerable<TMWebPlus7TimeBookingDto> ToTMWebPlus7TimeBookingDtos(
			this IEnumerable<SendTimeBookingToBackendDto> sendTimeBookingToBackendDtos)
		{
			if (sendTimeBookingToBackendDtos == null)
			{
				throw new ArgumentNullException(nameof(sendTimeBookingToBackendDtos));
			}

			List<TMWebPlus7TimeBookingDto> result =
				sendTimeBookingToBackendDtos.Select(ToTMWebPlus7TimeBookingDto).ToList();

			return result;
		}

		/// <summary>
		/// The terminal's own Id is carried over as InternalIdOnTerminal. The booking type and UID
		/// are converted by the helpers below, and each of them throws on values it cannot map.
		/// </summary>
		public static TMWebPlus7TimeBookingDto ToTMWebPlus7TimeBookingDto(SendTimeBookingToBackendDto sendTimeBookingToBackendDto)
		{
			if (sendTimeBookingToBackendDto == null)
			{
				throw new ArgumentNullException(nameof(sendTimeBookingToBackendDto));
			}

			TMWebPlus7TimeBookingDto result = new TMWebPlus7TimeBookingDto
			{
				BookingTimestamp = sendTimeBookingToBackendDto.BookingTimestamp,
				BookingType = ToTMWebPlus7BookingType(sendTimeBookingToBackendDto.BookingType),
				UID = ToTMWebUidDto(sendTimeBookingToBackendDto.UID),
				TerminalId = sendTimeBookingToBackendDto.TerminalId,
				InternalIdOnTerminal = sendTimeBookingToBackendDto.Id
			};

			return result;
		}

		/// <summary>
		/// The transponder type decides which of TransponderNumber or NfcIdentificationToken is
		/// filled; the other stays null. A null DTO or null Bytes throws before any conversion.
		/// </summary>
		public static TMWebUidDto ToTMWebUidDto(this UidDto uidDto)
		{
			if (uidDto == null)
			{
				throw new ArgumentNullException(nameof(uidDto));
			}

			if (uidDto.Bytes == null)
			{
				throw new ArgumentNullException("uidDto.Bytes");
			}

			// The byte array is built before the switch because both branches work from the same
			// UID bytes.
			byte[] uid = ByteUtils.ToByteArray(uidDto.Bytes);

			long? transponderNumber = null;
			byte[]? nfcIdentificationToken = null;

			// Unknown Plus7 transponder types already throw inside ToTMWebPlus7TransponderType.
			// The default case below only catches a mapped value that this switch does not handle.
			TMWebPlus7TransponderType tmWebPlus7TransponderType = ToTMWebPlus7TransponderType(uidDto.TransponderType);
			switch (tmWebPlus7TransponderType)
			{
				case TMWebPlus7TransponderType.RFID:
					// For RFID, the UID bytes are turned into a numeric transponder number, and
					// the raw bytes are not kept.
					transponderNumber =
						TransponderUidUtils.ConvertUidToCalvemexTransponderNumber(uid);
					break;
				case TMWebPlus7TransponderType.NFC:
					// NFC transponders keep the raw UID bytes as the NFC token, with no numeric
					// conversion.
					nfcIdentificationToken = uid;
					break;
				default:
					throw new NotSupportedException();
			}

			return new TMWebUidDto
			{
				TransponderType = tmWebPlus7TransponderType,
				TransponderNumber = transponderNumber,
				NfcIdentificationToken = nfcIdentificationToken
			};
		}

		/// <summary>
		/// Entitlement and usage are converted by private helpers that throw on null. A leave
		/// record missing either part therefore cannot be synced.
		/// </summary>
		public static LeaveInformationSyncDto
			ToLeaveInformationForPlus7StaffInfoDto(
				StaffLeaveInformationDto staffLeaveInformationDto)
		{
			if (staffLeaveInformationDto == null)
			{
				throw new ArgumentNullException(nameof(staffLeaveInformationDto));
			}

			return new LeaveInformationSyncDto
			{
				Year = staffLeaveInformationDto.Year.Value,
				Entitlement = ToLeaveEntitlementInformationForPlus7StaffInfoDto(staffLeaveInformationDto
					.StaffLeaveEntitlement),
				Usage = ToLeaveUsageInformationForPlus7StaffInfoDto(staffLeaveInformationDto.StaffLeaveUsage)
			};
		}

		/// <summary>
		/// Each TimeSpan is sent as its tick count in 100-nanosecond units; for example, 1.5 hours
		/// becomes 54,000,000,000 ticks. Balance and PreBalance are nullable and stay null when
		/// absent, while every other duration is always present. RangeOfDays becomes WorkingDays
		/// through ToDateFrameForSyncDto, which throws if the range is null.
		/// </summary>
		public static TimeAccountInformationSyncDto
			ToTimeAccountInformationForPlus7StaffInfoDto(
				TimeBalanceForRangeOfDaysDto timeBalanceForRangeOfDaysDto)
		{
			if (timeBalanceForRangeOfDaysDto == null)
			{
				throw new ArgumentNullException(nameof(timeBalanceForRangeOfDaysDto));
			}

			TimeAccountInformationSyncDto timeAccountInformationSyncDto =
				new TimeAccountInformationSyncDto
				{
					Balance = timeBalanceForRangeOfDaysDto.Balance?.Ticks,
					CarryOverWorkingTime = timeBalanceForRangeOfDaysDto.CarryOverWorkingTime.Ticks,
					PreBalance = timeBalanceForRangeOfDaysDto.PreBalance?.Ticks,
					SummedAllocatedHours =
						timeBalanceForRangeOfDaysDto.SummedAllocatedHours.Ticks,
					SummedAutoFixedTimeAccountCorrection =
						timeBalanceForRangeOfDaysDto.SummedAutoFixedTimeAccountCorrection.Ticks,
					SummedAutoIncludedOvertimeTimeAccountCorrection =
						timeBalanceForRangeOfDaysDto.SummedAutoIncludedOvertimeTimeAccountCorrection
							.Ticks,
					SummedAutoVariableTimeAccountCorrection =
						timeBalanceForRangeOfDaysDto.SummedAutoVariableTimeAccountCorrection.Ticks,
					SummedConsideredPremium =
						timeBalanceForRangeOfDaysDto.SummedPremiumTimeAccountCorrection.Ticks,
					SummedCreditedWorkedHours =
						timeBalanceForRangeOfDaysDto.SummedCreditedWorkedHours.Ticks,
					SummedEvaluatedAbsenceHours =
						timeBalanceForRangeOfDaysDto.SummedEvaluatedAbsenceHours.Ticks,
					SummedFixedTimeAccountCorrection =
						timeBalanceForRangeOfDaysDto.SummedFixedTimeAccountCorrection.Ticks,
					SummedHolidayTimeAccountCorrection =
						timeBalanceForRangeOfDaysDto.SummedHolidayTimeAccountCorrection.Ticks,
					SummedPremiumTimeAccountCorrection =
						timeBalanceForRangeOfDaysDto.SummedPremiumTimeAccountCorrection.Ticks,
					SummedPremium =
						timeBalanceForRangeOfDaysDto.SummedPremium.Ticks,
					SummedVariableTimeAccountCorrection =
						timeBalanceForRangeOfDaysDto.SummedVariableTimeAccountCorrection.Ticks,
					TotalTimeWithAbsenceTime =
						timeBalanceForRangeOfDaysDto.TotalTimeWithAbsenceTime.Ticks,
					WorkingDays = ToDateFrameForSyncDto(timeBalanceForRangeOfDaysDto.RangeOfDays),
					AreAnyTimeBalancesAvailable =
						timeBalanceForRangeOfDaysDto.AreAnyTimeBalancesAvailable
				};

			return timeAccountInformationSyncDto;
		}

		/// <summary>
		/// Only year, month and day are copied.
		/// </summary>
		public static DateForSyncDto ToDateForSyncDto(Date date)
		{
			return new DateForSyncDto
			{
				Year = date.Year,
				Month = date.Month,
				Day = date.Day
			};
		}

		/// <summary>
		/// Both ends of the frame are converted separately with ToDateForSyncDto.
		/// </summary>
		public static DateFrameForSyncDto ToDateFrameForSyncDto(IDateFrame dateFrame)
		{
			CheckUtils.EnsureNotNull(dateFrame);

			return new DateFrameForSyncDto
			{
				FirstDate = ToDateForSyncDto(dateFrame.FirstDate),
				LastDate = ToDateForSyncDto(dateFrame.LastDate)
			};
		}

		/// <summary>
		/// Copies the entitlement values one to one. It is reached only from
		/// ToLeaveInformationForPlus7StaffInfoDto, which lets its null check surface as the failure
		/// of the whole leave conversion.
		/// </summary>
		private static LeaveEntitlementInformationSyncDto
			ToLeaveEntitlementInformationForPlus7StaffInfoDto(
				StaffLeaveEntitlementDto staffLeaveEntitlementDto)
		{
			if (staffLeaveEntitlementDto == null)
			{
				throw new ArgumentNullException(nameof(staffLeaveEntitlementDto));
			}

			return new LeaveEntitlementInformationSyncDto
			{
				AdditionalLeaveEntitlement = staffLeaveEntitlementDto.AdditionalLeaveEntitlement,
				BasicLeaveEntitlement = staffLeaveEntitlementDto.BasicLeaveEntitlement,
				InheritedLeaveEntitlement = staffLeaveEntitlementDto.InheritedLeaveEntitlement,
				IsBasicLeaveEntitlementSetByUser =
					staffLeaveEntitlementDto.IsBasicLeaveEntitlementSetByUser,
				TotalLeaveEntitlement = staffLeaveEntitlementDto.TotalLeaveEntitlement
			};
		}

		/// <summary>
		/// Reduces a backend calculation booking to the booking type and timestamp Plus7 needs.
		/// Backend kinds with no terminal equivalent arrive as Unknown through ToPlus7BookingType
		/// rather than failing.
		/// </summary>
		public static PreviousTimeBookingOfStaffSyncDto ToPreviousTimeBookingOfStaffDto(
			CalculationTimeBookingDto calculationTimeBookingDto)
		{
			CheckUtils.EnsureNotNull(calculationTimeBookingDto);

			PreviousTimeBookingOfStaffSyncDto result = new PreviousTimeBookingOfStaffSyncDto
			{
				BookingType = ToPlus7BookingType(calculationTimeBookingDto.BookingType),
				Timestamp = calculationTimeBookingDto.CalculationTimestamp
			};

			return result;
		}

		/// <summary>
		/// Only Full and Half results can be synced; partial and inactive days throw.
		/// </summary>
		public static AbsenceDayEvaluationResultSyncType ToAbsenceDayEvaluationResultSyncType(
			AbsenceDayEvaluationResultType dayEvaluation)
		{
			switch (dayEvaluation)
			{
				case AbsenceDayEvaluationResultType.Full:
					return AbsenceDayEvaluationResultSyncType.Full;
				case AbsenceDayEvaluationResultType.Half:
					return AbsenceDayEvaluationResultSyncType.Half;
				case AbsenceDayEvaluationResultType.PartialAbsenceOrWork:
				case AbsenceDayEvaluationResultType.Inactive:
				default:
					throw new NotSupportedException($"not supported for {dayEvaluation}");
			}
		}

		/// <summary>
		/// Copies the usage values one to one. Like the entitlement helper, a null input aborts the
		/// enclosing leave conversion.
		/// </summary>
		private static LeaveUsageInformationSyncDto ToLeaveUsageInformationForPlus7StaffInfoDto(
			StaffLeaveUsageDto staffLeaveUsageDto)
		{
			if (staffLeaveUsageDto == null)
			{
				throw new ArgumentNullException(nameof(staffLeaveUsageDto));
			}

			return new LeaveUsageInformationSyncDto
			{
				ExpiredLeave = staffLeaveUsageDto.ExpiredLeave,
				PaidOffLeave = staffLeaveUsageDto.PaidOffLeave,
				PlannedLeave = staffLeaveUsageDto.PlannedLeave,
				ResidualLeave = staffLeaveUsageDto.ResidualLeave,
				TakenLeave = staffLeaveUsageDto.TakenLeave,
				TakenOverLeave = staffLeaveUsageDto.TakenOverLeave
			};
		}

		/// <summary>
		/// Only the five listed Plus7 kinds map. Any other value, including an integer cast to the
		/// enum, throws with the enum name in the message.
		/// </summary>
		private static TMWebPlus7BookingType ToTMWebPlus7BookingType(Plus7BookingType bookingType)
		{
			switch (bookingType)
			{
				case Plus7BookingType.Unknown:
					return TMWebPlus7BookingType.Unknown;
				case Plus7BookingType.Come:
					return TMWebPlus7BookingType.Come;
				case Plus7BookingType.Go:
					return TMWebPlus7BookingType.Go;
				case Plus7BookingType.CommonWorkBooking:
					return TMWebPlus7BookingType.CommonWorkBooking;
				case Plus7BookingType.OfficialAbsence:
					return TMWebPlus7BookingType.OfficialAbsence;
				default:
					throw new NotSupportedException(
						$"cannot map plus7 booking type " +
						$"{EnumUtils.GetNameOfValue(bookingType)} to plus7 booking type for TMWeb");
			}
		}

		/// <summary>
		/// Backend booking kinds the terminal knows map to the terminal kind of the same name,
		/// e.g. Come becomes Come.
		/// </summary>
		private static Plus7BookingType ToPlus7BookingType(BookingType bookingType)
		{
			switch (bookingType)
			{
				case BookingType.Come:
					return Plus7BookingType.Come;
				case BookingType.Go:
					return Plus7BookingType.Go;
				case BookingType.CommonWorkBooking:
					return Plus7BookingType.CommonWorkBooking;
				case BookingType.OfficialAbsence:
					return Plus7BookingType.OfficialAbsence;
				case BookingType.Break:
				case BookingType.BreakAtWorkstation:
				case BookingType.ShortBreak:
				case BookingType.LongBreak:
				case BookingType.EndOfWork:
				case BookingType.Attendance:
				case BookingType.Unknown:
					// Internal or computed booking kinds have no terminal counterpart and are sent
					// as Unknown.
					return Plus7BookingType.Unknown;
				// Values not listed above throw. A new BookingType member must therefore be added
				// to this switch, or previous-booking sync fails for bookings of that kind.
				default:
					throw new NotSupportedException($"not supported for {bookingType}");
			}
		}

		/// <summary>
		/// Only RFID and NFC have a TMWeb counterpart; any other value throws.
		/// </summary>
		private static TMWebPlus7TransponderType ToTMWebPlus7TransponderType(Plus7TransponderType transponderType)
		{
			switch (transponderType)
			{
				case Plus7TransponderType.RFID:
					return TMWebPlus7TransponderType.RFID;
				case Plus7TransponderType.NFC:
					return TMWebPlus7TransponderType.NFC;
				default:
					throw new NotSupportedException(
						$"cannot map plus7 transponder type " +
						$"{EnumUtils.GetNameOfValue(transponderType)} to plus7 transponder type for TMWeb");
			}
		}
	}
}
