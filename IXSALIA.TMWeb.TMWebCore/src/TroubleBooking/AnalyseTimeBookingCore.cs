/*
 * Classifies incoming terminal time bookings by attaching a trouble type to each one, or none if
 * it passes every check. Plus6 bookings are grouped by staff number and checked in bulk: unknown
 * staff first, then closed time accounts, then booking type. Plus7 bookings are checked one at a
 * time through a chain of checks: booking type, badge UID lookup, staff activity, then time
 * account. The chain stops at the first failure, so each result carries at most one trouble type.
 * Staff lookups, activity checks and time-account checks go through the three injected services,
 * and the logger is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;
using Itenso.TimePeriod;
using AnalysedPlus6TimeBookingDto = IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6.AnalysedPlus6TimeBookingDto;
using AnalysedPlus7TimeBookingDto = IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7.AnalysedPlus7TimeBookingDto;
using TMWebBookingType = IXSALIA.TMWeb.TMWebModel.BookingType;
using TMWebPlus7BookingType = IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7.TMWebPlus7BookingType;
using UidForStaffAnalysisResultDto = IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7.UidForStaffAnalysisResultDto;

namespace IXSALIA.TMWeb.TMWebCore.TroubleBooking
{
    /// <summary>
    /// Holds no per-call state beyond the three injected services, so one instance can serve both
    /// Plus6 and Plus7 analysis.
    /// </summary>
    public class AnalyseTimeBookingCore : IAnalyseTimeBookingCore
    {
        /// <summary>
        /// Static so every instance writes to the same logger. It is used for the Plus7 trouble
        /// summary and for unmapped booking types.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<AnalyseTimeBookingCore>();
        private readonly IStaffCore staffCore;
        private readonly ITimeAccountManagementCore timeAccountManagementCore;
        private readonly IStaffActivityCore staffActivityCore;

        /// <summary>
        /// The services are stored as given and not null-checked here, so a null service only fails
        /// when an analysis first calls it.
        /// </summary>
        public AnalyseTimeBookingCore(IStaffCore staffCore, 
            ITimeAccountManagementCore timeAccountManagementCore, 
            IStaffActivityCore staffActivityCore)
        {
            this.staffCore = staffCore;
            this.timeAccountManagementCore = timeAccountManagementCore;
            this.staffActivityCore = staffActivityCore;
        }

        /// <summary>
        /// Returns one analysed entry per input booking, but not in input order. Within each staff
        /// group, results come in this order: closed-account troubles, then unsupported types, then
        /// trouble-free bookings. The staff service is called once per distinct staff number, not
        /// once per booking.
        /// </summary>
        public async Task<IEnumerable<AnalysedPlus6TimeBookingDto>> AnalysePlus6TimeBookingsAsync(IEnumerable<Plus6TimeBookingDto> plus6TimeBookings, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(plus6TimeBookings);

            IList<AnalysedPlus6TimeBookingDto> analysedPlus6TimeBookings = new List<AnalysedPlus6TimeBookingDto>();

            // Grouping means an unknown staff number costs a single lookup and flags all of its
            // bookings together.
            IEnumerable<IGrouping<int, Plus6TimeBookingDto>> staffNumbersOfPlusAttendances = plus6TimeBookings.GroupBy(x => x.StaffNumber);

            foreach(IGrouping<int, Plus6TimeBookingDto> bookingsOfStaffNumber in staffNumbersOfPlusAttendances)
            {
                // Check staff number
                int staffNumber = bookingsOfStaffNumber.Key;

                // A null result is the only signal of an unknown staff member. When it is null, no
                // further checks run for that group.
                var staffDto = await staffCore.GetStaffByStaffNumberAsync(staffNumber, cancellationToken);                

                if (staffDto == null)
                {
                    IEnumerable<AnalysedPlus6TimeBookingDto> analysedPlus6TimeBookingsWithInvalidStaffId = GenerateAnalysedTimeBookingDtos<AnalysedPlus6TimeBookingDto, Plus6TimeBookingDto>(bookingsOfStaffNumber, TroubleType.StaffIsUnknown);
                    analysedPlus6TimeBookings.AddRange(analysedPlus6TimeBookingsWithInvalidStaffId);
                    continue;
                }

                // Check time account
                long staffId = staffDto.Id;
                // A null time frame means no closed account exists for this staff member, so the
                // closed-account split is skipped and every booking goes on to the type check.
                ITimeFrame timeFrameForClosedTimeAccount = await timeAccountManagementCore.GetTimeFrameForClosedTimeAccountsForStaffAsync(staffId, cancellationToken);

                IEnumerable<Plus6TimeBookingDto> plusAttendancesToCheck = bookingsOfStaffNumber;

                if (timeFrameForClosedTimeAccount is not null)
                {
                    // Materialised so the split is evaluated once and can be read twice, for the
                    // inside and outside sets.
                    List<IGrouping<bool, Plus6TimeBookingDto>> plusAttendancesGroupedBasedOnTimeFrameForClosedTimeAccount = bookingsOfStaffNumber
                        .GroupBy(booking => timeFrameForClosedTimeAccount.HasInside(booking.BookingTimestamp)) // group based on containment in time frame
                        .ToList();

                    // Takes the bookings from the group whose key is true, meaning timestamps
                    // inside the closed frame. These get no booking type check.
                    List<Plus6TimeBookingDto> plusAttendancesWhichFallInTimeFrameForClosedTimeAccount = plusAttendancesGroupedBasedOnTimeFrameForClosedTimeAccount
                        .SelectManyWhere(groupedBookings => groupedBookings.Key)
                        .ToList();

                    if (plusAttendancesWhichFallInTimeFrameForClosedTimeAccount.Any())
                    {
                        IEnumerable<AnalysedPlus6TimeBookingDto> analysedAttendancesWhichFallInTimeFrameForClosedTimeAccount = GenerateAnalysedTimeBookingDtos<AnalysedPlus6TimeBookingDto, Plus6TimeBookingDto>(
                            plusAttendancesWhichFallInTimeFrameForClosedTimeAccount,
                            TroubleType.TimestampIsInsideClosedTimeAccount);

                        analysedPlus6TimeBookings.AddRange(analysedAttendancesWhichFallInTimeFrameForClosedTimeAccount);
                    }

                    // Only bookings outside the closed frame continue. A booking that is both in a
                    // closed account and of an unsupported type is therefore reported only as
                    // TimestampIsInsideClosedTimeAccount.
                    plusAttendancesToCheck = plusAttendancesGroupedBasedOnTimeFrameForClosedTimeAccount
                        .SelectManyWhere(groupedBookings => !groupedBookings.Key)
                        .ToList();
                }

                // Check booking type
                List<IGrouping<bool, Plus6TimeBookingDto>> plusAttendancesGroupedBasedOnBookingType = plusAttendancesToCheck
                    .GroupBy(booking => IsPlus6BookingTypeSupported(booking.BookingType)) // group based on booking type
                    .ToList();

                // A key of false means IsPlus6BookingTypeSupported rejected the type, including
                // Unknown.
                List<Plus6TimeBookingDto> unsupportedPlusAttendances = plusAttendancesGroupedBasedOnBookingType
                    .SelectManyWhere(groupedBookings => !groupedBookings.Key)
                    .ToList();
               
                if (unsupportedPlusAttendances.Any())
                {
                    IEnumerable<AnalysedPlus6TimeBookingDto> analysedUnsupportedPlusAttendances = GenerateAnalysedTimeBookingDtos<AnalysedPlus6TimeBookingDto, Plus6TimeBookingDto>(
                        unsupportedPlusAttendances,
                        TroubleType.BookingTypeNotSupported);

                    analysedPlus6TimeBookings.AddRange(analysedUnsupportedPlusAttendances);
                }

                // Bookings that passed all three checks are wrapped with the default null trouble
                // type.
                List<Plus6TimeBookingDto> supportedPlusAttendances = plusAttendancesGroupedBasedOnBookingType
                    .SelectManyWhere(groupedBookings => groupedBookings.Key)
                    .ToList();

                // This runs even when the list is empty, which then adds nothing.
                IEnumerable<AnalysedPlus6TimeBookingDto> analysedSupportedPlusAttendances = GenerateAnalysedTimeBookingDtos<AnalysedPlus6TimeBookingDto, Plus6TimeBookingDto>(
                    supportedPlusAttendances);

                analysedPlus6TimeBookings.AddRange(analysedSupportedPlusAttendances);
            }

            return analysedPlus6TimeBookings;
        }

        /// <summary>
        /// Only Come, CommonWorkBooking, Go and OfficialAbsence are supported. Unknown and any
        /// other value return false.
        /// </summary>
        private static bool IsPlus6BookingTypeSupported(Plus6BookingType bookingType)
        {
            if (Plus6BookingType.Come == bookingType  ||
                Plus6BookingType.CommonWorkBooking == bookingType ||
                Plus6BookingType.Go == bookingType ||
                Plus6BookingType.OfficialAbsence == bookingType)
            {
                return true;
            }

            if (Plus6BookingType.Unknown == bookingType)
            {
                return false;
            }

            return false;
        }
        
        /// <summary>
        /// Unlike the Plus6 path, each booking is analysed on its own and the order of the input is
        /// kept. Bookings are awaited one after another, so the service calls for different
        /// bookings never overlap.
        /// </summary>
        public async Task<IEnumerable<AnalysedPlus7TimeBookingDto>> AnalysePlus7TimeBookingsAsync(
            IEnumerable<TMWebPlus7TimeBookingDto> plus7TimeBookings,
            CancellationToken          cancellationToken     = default)
        {
            if (plus7TimeBookings is null)
            {
                throw new ArgumentNullException(nameof(plus7TimeBookings));
            }

            IList<AnalysedPlus7TimeBookingDto> analysedPlus7TimeBookings = new List<AnalysedPlus7TimeBookingDto>();

            // A null element reaches AnalysePlus7TimeBookingAsync and throws ArgumentNullException
            // there. This aborts the whole batch.
            foreach (TMWebPlus7TimeBookingDto plus7TimeBooking in plus7TimeBookings)
            {
                AnalysedPlus7TimeBookingDto analysedPlus7TimeBooking 
                    = await AnalysePlus7TimeBookingAsync(plus7TimeBooking, cancellationToken);
                
                analysedPlus7TimeBookings.Add(analysedPlus7TimeBooking);
            }

            // Logs only a summary of troubled bookings. Trouble-free ones produce no log output.
            LogAnalysedPlus7TimeBookings(analysedPlus7TimeBookings);

            return analysedPlus7TimeBookings;
        }

        /// <summary>
        /// Writes a single warning with the total count of troubled bookings and a per-type tally.
        /// For example, two InvalidUid and one BookingTypeNotSupported give a count of 3 and a list
        /// of the two type names with counts 2 and 1. The tally lists types in order of first
        /// appearance.
        /// </summary>
        private void LogAnalysedPlus7TimeBookings(
            IEnumerable<AnalysedPlus7TimeBookingDto> analysedPlus7TimeBookings)
        {
            if (analysedPlus7TimeBookings is null)
            {
                throw new ArgumentNullException(nameof(analysedPlus7TimeBookings));
            }
            
            // Materialised so the emptiness check, the Count and the grouping all work on one
            // filtered list.
            IEnumerable<AnalysedPlus7TimeBookingDto> analysedTimeBookingsWithTrouble = analysedPlus7TimeBookings
                .Where(analysedPlus7TimeBooking => !analysedPlus7TimeBooking.IsTroubleFree)
                .ToList();

            if (analysedTimeBookingsWithTrouble.Empty())
            {
                return;
            }

            int NumberOfTimeBookingsWithTrouble = analysedTimeBookingsWithTrouble.Count();

            // The null-forgiving Value assumes every booking that is not trouble-free has a
            // TroubleType set.
            IEnumerable<string> troubleTypeCounts = analysedTimeBookingsWithTrouble
                .Select(analysedPlus7TimeBooking => analysedPlus7TimeBooking.TroubleType!.Value)
                .GroupBy(x => x)
                .Select(x => $"{x.Key.GetNameOfValue()} = {x.Count()}");

            string troubleTypesCounted = string.Join(",", troubleTypeCounts);
            
            logger.Warn($"{NumberOfTimeBookingsWithTrouble} analysed plus7 time booking(s) " +
                        $"has/have trouble types ({troubleTypesCounted})");
        }

        /// <summary>
        /// Runs the checks in a fixed order, and each later check relies on the earlier ones. The
        /// UID lookup supplies StaffId, which the activity and time-account checks need. A failed
        /// check returns at once, so only the first trouble found is recorded.
        /// </summary>
        private async Task<AnalysedPlus7TimeBookingDto> AnalysePlus7TimeBookingAsync(TMWebPlus7TimeBookingDto plus7TimeBooking, CancellationToken cancellationToken = default)
        {
            if (plus7TimeBooking is null)
            {
                throw new ArgumentNullException(nameof(plus7TimeBooking));
            }

            AnalysedPlus7TimeBookingDto analysedPlus7TimeBooking = new AnalysedPlus7TimeBookingDto()
            {
                Booking = plus7TimeBooking
            };

            // This sets TMWebBookingType even when the mapping fails, so a flagged booking still
            // records Unknown.
            AnalyseBookingTypeOfPlus7TimeBooking(analysedPlus7TimeBooking);

            if (!analysedPlus7TimeBooking.IsTroubleFree)
            {
                return analysedPlus7TimeBooking;
            }

            // Reached only for a supported booking type, so no staff lookup is spent on bookings
            // that are already rejected.
            UidForStaffAnalysisResultDto uidForStaffAnalysisResultDto = await GetStaffIdForUidAsync(analysedPlus7TimeBooking.Booking.UID, cancellationToken);

            if (uidForStaffAnalysisResultDto.IsValid)
            {                
                analysedPlus7TimeBooking.StaffId = uidForStaffAnalysisResultDto.StaffId;
            }
            else
            {
                // The trouble type comes from the UID analysis, either InvalidUid or
                // StaffNotFoundViaUid, and StaffId stays unset.
                analysedPlus7TimeBooking.TroubleType = uidForStaffAnalysisResultDto.TroubleType;
                return analysedPlus7TimeBooking;
            }

            // A StaffId is set by this point. An inactive staff member is reported as InvalidUid
            // rather than under a separate trouble type.
            await AnalyseStaffActivityOfPlus7TimeBookingAsync(analysedPlus7TimeBooking, cancellationToken);

            if (!analysedPlus7TimeBooking.IsTroubleFree)
            {
                return analysedPlus7TimeBooking;
            }

            // Last check. Its outcome is returned as is, because nothing follows it.
            await AnalyseTimeAccountOfPlus7TimeBookingAsync(analysedPlus7TimeBooking, cancellationToken);
            
            return analysedPlus7TimeBooking;
        }

        /// <summary>
        /// Mutates the analysed booking in place instead of returning a result. The caller reads
        /// IsTroubleFree afterwards to decide whether to continue.
        /// </summary>
        private void AnalyseBookingTypeOfPlus7TimeBooking(AnalysedPlus7TimeBookingDto analysedPlus7TimeBooking)
        {
            if (analysedPlus7TimeBooking is null)
            {
                throw new ArgumentNullException(nameof(analysedPlus7TimeBooking));
            }

            // Dereferences Booking without a null check, so a null Booking throws
            // NullReferenceException here.
            TMWebPlus7TimeBookingDto    plus7TimeBooking         = analysedPlus7TimeBooking.Booking;
            TMWebBookingType            tmwebBookingType         = ConvertPlus7ToTMWebBookingType(plus7TimeBooking.BookingType);
            analysedPlus7TimeBooking.TMWebBookingType            = tmwebBookingType;

            if (tmwebBookingType is TMWebBookingType.Unknown)
            {                
                analysedPlus7TimeBooking.TroubleType = TroubleType.BookingTypeNotSupported;
            }
        }

        /// <summary>
        /// This never throws for bad input. A null uid, an unknown transponder type or a missing
        /// Mifare number all give InvalidUid. A badge that is readable but has no matching staff
        /// member gives StaffNotFoundViaUid.
        /// </summary>
        public async Task<UidForStaffAnalysisResultDto> GetStaffIdForUidAsync(
            TMWebUidDto   uid,
            CancellationToken cancellationToken = default)
        {
            // Both values start as null. Each branch sets exactly one of them: a staff id on
            // success, or a trouble type on failure.
            long?               staffId     = null;
            TroubleType? troubleType = null;

            if (uid is null)
            {
                troubleType = TroubleType.InvalidUid;
            }
            else
            {
                switch (uid.TransponderType)
                {
                    case TMWebPlus7TransponderType.RFID:
                        if (uid.TransponderNumber is null)
                        {
                            troubleType = TroubleType.InvalidUid;
                        }
                        else
                        {
                            // For RFID the nullable transponder number must be present before the
                            // lookup. A null lookup result means the token matched no staff
                            // member.
                            staffId = await staffCore.GetIdOfStaffByIdentificationTokenAsync(
                                uid.TransponderNumber.Value,
                                cancellationToken);

                            if (!staffId.HasValue)
                            {
                                troubleType = TroubleType.StaffNotFoundViaUid;
                            }
                        }
                        break;
                    case TMWebPlus7TransponderType.NFC:

                        // The NFC token is passed to the staff service without any null check
                        // here. How the service handles a missing token decides the result.
                        staffId = await staffCore.GetIdOfStaffByNfcIdentificationTokenAsync(
                            uid.NfcIdentificationToken,
                            cancellationToken);

                        if (!staffId.HasValue)
                        {
                            troubleType = TroubleType.StaffNotFoundViaUid;
                        }
                        break;
                    default:
                        troubleType = TroubleType.InvalidUid;
                        break;
                }
            }

            return new UidForStaffAnalysisResultDto
            {
                StaffId   = staffId,
                TroubleType = troubleType
            };
        }

        /// <summary>
        /// Sets InvalidUid when the staff id is missing or the staff member is inactive. Otherwise
        /// it leaves TroubleType untouched.
        /// </summary>
        private async Task AnalyseStaffActivityOfPlus7TimeBookingAsync(AnalysedPlus7TimeBookingDto analysedPlus7TimeBooking, CancellationToken cancellationToken = default)
        {
            if (analysedPlus7TimeBooking is null)
            {
                throw new ArgumentNullException(nameof(analysedPlus7TimeBooking));
            }

            // This guard covers direct calls. In the normal chain StaffId is already set before
            // this method runs.
            if (!analysedPlus7TimeBooking.StaffId.HasValue)
            {
                analysedPlus7TimeBooking.TroubleType = TroubleType.InvalidUid;
                return;       
            }

            long staffId = analysedPlus7TimeBooking.StaffId.Value;

            bool staffIsActive = await staffActivityCore.IsStaffActiveAsync(staffId, cancellationToken);

            if (!staffIsActive)
            {
                analysedPlus7TimeBooking.TroubleType = TroubleType.InvalidUid;
            }
        }

        /// <summary>
        /// Sets TimestampIsInsideClosedTimeAccount when the staff member's time account is not open
        /// at the booking time. Like the activity check, it treats a missing StaffId as InvalidUid.
        /// </summary>
        private async Task AnalyseTimeAccountOfPlus7TimeBookingAsync(AnalysedPlus7TimeBookingDto analysedPlus7TimeBooking, CancellationToken cancellationToken = default)
        {
            if (analysedPlus7TimeBooking is null)
            {
                throw new ArgumentNullException(nameof(analysedPlus7TimeBooking));
            }

            TMWebPlus7TimeBookingDto plus7TimeBooking = analysedPlus7TimeBooking.Booking;

            if (!analysedPlus7TimeBooking.StaffId.HasValue)
            {
                analysedPlus7TimeBooking.TroubleType = TroubleType.InvalidUid;
                return;
            }

            long staffId = analysedPlus7TimeBooking.StaffId.Value;

            // Only the DateTime part of BookingTimestamp is passed to the time-account check.
            bool timeAccountOpened = await timeAccountManagementCore.IsTimeAccountOpenedAtTimestampAsync(
                staffId,
                plus7TimeBooking.BookingTimestamp.DateTime,
                cancellationToken);

            if (!timeAccountOpened)
            {
                analysedPlus7TimeBooking.TroubleType = TroubleType.TimestampIsInsideClosedTimeAccount;
            }
        }

        /// <summary>
        /// Only the four listed terminal types map to system types. Any other value is logged and
        /// returns Unknown, which the booking type check turns into BookingTypeNotSupported.
        /// </summary>
        public TMWebBookingType ConvertPlus7ToTMWebBookingType(
            TMWebPlus7BookingType plus7BookingType)
        {
            // The mapping is one-to-one by name for the four supported cases.
            switch (plus7BookingType)
            {
                case TMWebPlus7BookingType.Come:
                    return TMWebBookingType.Come;

                case TMWebPlus7BookingType.Go:
                    return TMWebBookingType.Go;

                case TMWebPlus7BookingType.CommonWorkBooking:
                    return TMWebBookingType.CommonWorkBooking;

                case TMWebPlus7BookingType.OfficialAbsence:
                    return TMWebBookingType.OfficialAbsence;

                default:
                    // Warns once for each unmapped booking, so a batch with many unsupported
                    // bookings logs many lines before the summary.
                    logger.Warn($"cannot map plus7 booking type {plus7BookingType.GetNameOfValue()} " +
                                $"to Calvemex Web booking type");
                    return TMWebBookingType.Unknown;
            }
        }
        
        /// <summary>
        /// Wraps each booking in a new analysed DTO, all sharing the same trouble type. Leaving the
        /// type null marks them as trouble-free. The new() constraint is what allows the generic
        /// construction, and the same helper serves both the Plus6 and Plus7 DTO types.
        /// </summary>
        private static IEnumerable<AnalysedTimeBookingDtoT> GenerateAnalysedTimeBookingDtos<AnalysedTimeBookingDtoT, BookingTypeT>(
            IEnumerable<BookingTypeT> bookings,
            TroubleType? troubleType = null)
            where AnalysedTimeBookingDtoT : IXSALIA.TMWeb.TMWebModel.TroubleBooking.AnalysedTimeBookingDto<BookingTypeT>, new()
        {
            // An empty sequence is allowed and yields an empty list.
            CheckUtils.EnsureNotNull(bookings);

            // ToList evaluates the projection once, so repeated enumeration by the caller returns
            // the same DTO instances rather than creating new ones.
            return bookings
                .Select(booking => new AnalysedTimeBookingDtoT()
                {
                    Booking = booking,
                    TroubleType = troubleType
                })
                .ToList();
        }
    }
}
