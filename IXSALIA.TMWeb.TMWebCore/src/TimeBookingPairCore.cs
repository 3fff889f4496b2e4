using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Calculation.BookingAdjustment;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using Itenso.TimePeriod;
using JetBrains.Annotations;

namespace IXSALIA.TMWeb.TMWebCore;

/// <summary>
///     Beinhaltet die Logik zur Ermittlung verwertbarer Zeitbuchungspaare.
/// </summary>
[PublicAPI]
public class TimeBookingPairCore : ITimeBookingPairCore
{
    /// <summary>
    ///     Konstruktor von TimeBookingPairCore.
    /// </summary>
    /// <param name="contractAnalysisCore"><see cref="IContractAnalysisCore" />-Instanz</param>
    /// <param name="timeBookingPairCalculationCore"><see cref="ITimeBookingPairCalculationCore" />-Instanz</param>
    /// <param name="getTimeBookingCore"><see cref="IGetTimeBookingCore" />-Instanz</param>
    /// <param name="adjustBookedWorkingTimeCalculationCore"><see cref="IAdjustBookedWorkingTimeCalculationCore" />-Instanz</param>
    public TimeBookingPairCore(IContractAnalysisCore contractAnalysisCore,
                               ITimeBookingPairCalculationCore timeBookingPairCalculationCore,
                               IGetTimeBookingCore getTimeBookingCore,
                               IAdjustBookedWorkingTimeCalculationCore adjustBookedWorkingTimeCalculationCore)
    {
        this.contractAnalysisCore = contractAnalysisCore;
        this.timeBookingPairCalculationCore = timeBookingPairCalculationCore;
        this.getTimeBookingCore = getTimeBookingCore;
        this.adjustBookedWorkingTimeCalculationCore = adjustBookedWorkingTimeCalculationCore;
    }

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare für einen einzelnen Mitarbeiter an einem einzelnen Tag.
    /// </summary>
    /// <param name="staffId">Die Id des Mitarbeiters für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDay">Der Tag für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare für einen einzelnen Mitarbeiter an einem einzelnen Tag (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(long staffId,
                                                                          Date workingDay,
                                                                          CancellationToken cancellationToken = default) =>
        await GetTimeBookingPairsAsync(staffId.ToEnumerable(),
                                       new DateFrame(workingDay),
                                       cancellationToken);

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für einen einzelnen Mitarbeiter
    ///     an einem einzelnen Tag.
    /// </summary>
    /// <param name="staffId">Die Id des Mitarbeiters für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDay">Der Tag für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für einen einzelnen Mitarbeiter an
    ///     einem einzelnen Tag (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs,
        TimeBookingPairGenerationSecondaryResultsDto timeBookingPairGenerationSecondaryResults)>
        GetTimeBookingPairsWithSecondaryResultsAsync(long staffId,
                                                     Date workingDay,
                                                     CancellationToken cancellationToken = default) =>
        await GetTimeBookingPairsWithSecondaryResultsAsync(staffId.ToEnumerable(),
                                                           new DateFrame(workingDay),
                                                           cancellationToken);


    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare für mehrere Mitarbeiter an einem einzelnen Tag.
    /// </summary>
    /// <param name="staffIds">Die Ids der Mitarbeiter für die die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDay">Der Tag für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare für mehrere Mitarbeiter an einem einzelnen Tag (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(IEnumerable<long> staffIds,
                                                                          Date workingDay,
                                                                          CancellationToken cancellationToken = default) =>
        await GetTimeBookingPairsAsync(staffIds,
                                       new DateFrame(workingDay),
                                       cancellationToken);

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für mehrere Mitarbeiter
    ///     an einem einzelnen Tag.
    /// </summary>
    /// <param name="staffIds">Die Ids der Mitarbeiter für die die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDay">Der Tag für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für mehrere Mitarbeiter an einem
    ///     einzelnen Tag (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs,
        TimeBookingPairGenerationSecondaryResultsDto timeBookingPairGenerationSecondaryResults)>
        GetTimeBookingPairsWithSecondaryResultsAsync(IEnumerable<long> staffIds,
                                                     Date workingDay,
                                                     CancellationToken cancellationToken = default) =>
        await GetTimeBookingPairsWithSecondaryResultsAsync(staffIds,
                                                           new DateFrame(workingDay),
                                                           cancellationToken);

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare für einen einzelnen Mitarbeiter innerhalb eines einzelnen Monats.
    /// </summary>
    /// <param name="staffId">Die Id des Mitarbeiters für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="month">Der Monat für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare für einen einzelnen Mitarbeiter innerhalb eines einzelnen Monats (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(long staffId,
                                                                          CalculationMonthDto month,
                                                                          CancellationToken cancellationToken = default)
    {
        var monthDefinition =
            await contractAnalysisCore.GetMonthDefinitionAsync(month, staffId, cancellationToken);

        return await GetTimeBookingPairsAsync(staffId.ToEnumerable(),
                                               monthDefinition.ToDateFrame(),
                                               cancellationToken);
    }

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für einen einzelnen Mitarbeiter
    ///     innerhalb eines einzelnen Monats.
    /// </summary>
    /// <param name="staffId">Die Id des Mitarbeiters für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="month">Der Monat für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für einen einzelnen Mitarbeiter
    ///     innerhalb eines einzelnen Monats (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs,
        TimeBookingPairGenerationSecondaryResultsDto timeBookingPairGenerationSecondaryResults)>
        GetTimeBookingPairsWithSecondaryResultsAsync(long staffId,
                                                     CalculationMonthDto month,
                                                     CancellationToken cancellationToken = default)
    {
        var monthDefinition =
            await contractAnalysisCore.GetMonthDefinitionAsync(month, staffId, cancellationToken);

        return await GetTimeBookingPairsWithSecondaryResultsAsync(staffId.ToEnumerable(),
                                     monthDefinition.ToDateFrame(),
                                     cancellationToken);
    }

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare für einen einzelnen Mitarbeiter innerhalb einer Reihe von Zeitinterval Dates.
    /// </summary>
    /// <param name="staffId">Die Id des Mitarbeiters für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDays">Die Tage für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare für einen einzelnen Mitarbeiter innerhalb einer Reihe von
    ///     Zeitinterval Dates (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(long staffId,
                                                                          IDateFrame workingDays,
                                                                          CancellationToken cancellationToken = default) =>
        await GetTimeBookingPairsAsync(staffId.ToEnumerable(),
                                       workingDays,
                                       cancellationToken);

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare für mehrere Mitarbeiter innerhalb einer Reihe von Zeitinterval Dates.
    /// </summary>
    /// <param name="staffIds">Die Ids der Mitarbeiter für die die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDays">Die Tage für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare für mehrere Mitarbeiter innerhalb einer Reihe von
    ///     Zeitinterval Dates (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<IEnumerable<TimeBookingPairDto>> GetTimeBookingPairsAsync(IEnumerable<long> staffIds,
                                                                          IDateFrame workingDays,
                                                                          CancellationToken cancellationToken = default) =>
        (await GetTimeBookingPairsAsync(staffIds,
                                        workingDays,
                                        TimeBookingDeletionStateForFiltering.NotDeleted,
                                        cancellationToken)).timeBookingPairs;

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für mehrere Mitarbeiter
    ///     innerhalb einer Reihe von Zeitinterval Dates.
    /// </summary>
    /// <param name="staffIds">Die Ids der Mitarbeiter für die die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDays">Die Tage für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare mit den zusätzlichen Ergebnissen Produktion für mehrere Mitarbeiter
    ///     innerhalb einer Reihe von Zeitinterval Dates (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs,
        TimeBookingPairGenerationSecondaryResultsDto
        timeBookingPairGenerationSecondaryResults)>
        GetTimeBookingPairsWithSecondaryResultsAsync(IEnumerable<long> staffIds,
                                                     IDateFrame workingDays,
                                                     CancellationToken cancellationToken = default) =>
        await GetTimeBookingPairsAsync(staffIds,
                                       workingDays,
                                       TimeBookingDeletionStateForFiltering.Ignored,
                                       cancellationToken);

    /// <summary>
    ///     Liefert die gültigen Zeitbuchungspaare für mehrere Mitarbeiter innerhalb einer Reihe von Zeitinterval Dates.
    /// </summary>
    /// <param name="staffIds">Die Ids der Mitarbeiter für die die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDays">Die Tage für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="deletionState">Filter für Gültigkeit (gelöscht boolean)</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Zeitbuchungspaare für mehrere Mitarbeiter innerhalb einer Reihe von
    ///     Zeitinterval Dates (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    private async Task<(IEnumerable<TimeBookingPairDto> timeBookingPairs,
        TimeBookingPairGenerationSecondaryResultsDto timeBookingPairGenerationSecondaryResults)>
        GetTimeBookingPairsAsync(IEnumerable<long> staffIds,
                                 IDateFrame workingDays,
                                 TimeBookingDeletionStateForFiltering deletionState,
                                 CancellationToken cancellationToken = default)
    {
        // Both inputs must be non-empty before any lookup runs, because the Min and Max calls
        // further down throw on an empty sequence. On this early exit, the secondary results are a
        // default instance, so their collections are whatever the DTO initialises them to, not the
        // explicit empty lists set on the path below.
        if (staffIds.Empty() || workingDays.Empty())
        {
            return (Enumerable.Empty<TimeBookingPairDto>(), new TimeBookingPairGenerationSecondaryResultsDto());
        }
        
        // The list is materialised once because it is enumerated several times: it is checked,
        // then filtered, then returned in the secondary results. Without ToList each pass would
        // enumerate the source again.
        var workingDayDefinitions =
            (await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffIds, workingDays, cancellationToken)).ToList();
        
        // The check runs before IsValid is read on the next line, so it has to stay first. The
        // flag passed as false is forwarded unchanged.
        await contractAnalysisCore.CheckWorkingDayDefinitionsAsync(workingDayDefinitions, false, cancellationToken);

        // Only definitions marked valid produce pairs. The unfiltered list, including invalid
        // days, is still reported back in WorkingDayDefinitions.
        var validWorkingDayDefinitions = workingDayDefinitions.Where(x => x.IsValid).ToList();
        // Stopping here also keeps Min and Max below from running on an empty list.
        // DeletedTimeBookings is set explicitly to an empty sequence so callers get a value rather
        // than a default.
        if (validWorkingDayDefinitions.Empty())
        {
            return (Enumerable.Empty<TimeBookingPairDto>(),
                    new TimeBookingPairGenerationSecondaryResultsDto
                    {
                        DeletedTimeBookings = Enumerable.Empty<TimeBookingDto>(),
                        WorkingDayDefinitions = workingDayDefinitions
                    });
        }

        // One frame spans every valid day, from the earliest adjusted start to the latest adjusted
        // end, so all bookings come back in a single query. For example, days running 06:00 to
        // 22:00 on the 1st and 2nd give one frame from 06:00 on the 1st to 22:00 on the 2nd.
        // Bookings between days are fetched too and are filtered per day below.
        var allTimeFrames = new TimeFrame(validWorkingDayDefinitions.Min(x => x.AdjustedStartOfWorkingDay),
                                          validWorkingDayDefinitions.Max(x => x.AdjustedEndOfWorkingDay),
                                          IntervalEdge.Open);
        
        // The deletion state decides whether deleted bookings are loaded at all. With Active only,
        // the deleted group below stays empty, so DeletedTimeBookings is only filled when
        // BothStates is passed.
        var timeBookings = (await getTimeBookingCore.GetTimeBookingsAsync(allTimeFrames,
                                                                          staffIds,
                                                                          deletionState,
                                                                          cancellationToken)).ToList();
        var deletedTimeBookings = new List<TimeBookingDto>();
        var allTimeBookingPairs = new List<TimeBookingPairDto>();

        foreach (var workingDayDefinition in validWorkingDayDefinitions)
        {
            var validityTimeFrame = workingDayDefinition.ValidityTimePeriod;
            // A booking is assigned to a day by staff id and by its CalculationTimestamp lying
            // inside that day's validity period, not by its calendar date. A booking inside two
            // overlapping validity periods would be counted on both days.
            var timeBookingsForDay =
                timeBookings
                   .Where(tb => tb.StaffId ==
                                workingDayDefinition.StaffId &&
                                validityTimeFrame.HasInside(tb.CalculationTimestamp.DateTime))
                   .ToList();
            // A day with no bookings adds neither pairs nor deleted bookings. Its definition is
            // still part of WorkingDayDefinitions.
            if (timeBookingsForDay.Empty())
            {
                continue;
            }
        
            // Grouping on the boolean flag gives at most two groups. SingleOrDefault therefore
            // finds at most one match per key, and null stands for a missing group.
            var timeBookingsGroupedByDeleteFlag = timeBookingsForDay.GroupBy(timeBooking => timeBooking.IsDeleted)
                                                                    .ToList();
            var timeBookingsNotDeleted =
                (timeBookingsGroupedByDeleteFlag.SingleOrDefault(x => !x.Key) ?? Enumerable.Empty<TimeBookingDto>())
               .ToList();
            // Pairs are built only from non-deleted bookings. The adjustment step below, however,
            // receives all bookings of the day, including deleted ones.
            var timeBookingPairs =
                timeBookingPairCalculationCore.CalculateBookedTimeBookingPairs(timeBookingsNotDeleted,
                                                                               workingDayDefinition.Date);
        
            // Only valid pairs feed AllBookedWorkingTimes, converted to their adjusted time
            // frames. Invalid pairs are still passed to the adjustment and returned.
            var timeFramesForTimeBookingPairs =
                timeBookingPairs
                   .Where(timeBookingPair => timeBookingPair.IsValid)
                   .Select(timeBookingPair => timeBookingPair.AdjustedToTimeFrame())
                   .ToTimeFrameEnumeration(true);
        
            // Without a work schedule an empty set of periods is used, so booking and core periods
            // are empty instead of null. The periods are taken for the configured validity period,
            // while the bookings are filtered by ValidityTimePeriod.
            var workingTimePeriodsForWorkingDay =
                workingDayDefinition.RelevantWorkSchedule?.WorkingTimePeriods
                                   .GetWorkingTimePeriodsForWorkingDay(workingDayDefinition
                                                                          .ConfiguredValidityTimePeriod) ??
                new();
            // The result is not captured, so the adjustments are expected to be applied to the
            // pair objects in timeBookingPairs in place. That has to happen before the pairs are
            // added to the result below.
            adjustBookedWorkingTimeCalculationCore
               .CalculateAdjustmentsForTimeBookingPairs<TimeBookingPairDto, TimeBookingDto>(timeBookingPairs,
                                                        new AdjustedBookedWorkingTimeCalculationBaseDto
                                                        {
                                                            AllBookedWorkingTimes = timeFramesForTimeBookingPairs,
                                                            AutoBookingCorrectionSettings = workingDayDefinition
                                                               .Contract?.AutoBookingCorrectionSettings,
                                                            BookingTimePeriods =
                                                                workingTimePeriodsForWorkingDay.BookingTimePeriods,
                                                            ChronologicalStateOfWorkingDay =
                                                                workingDayDefinition.ChronologicalState,
                                                            CoreTimePeriods =
                                                                workingTimePeriodsForWorkingDay.CoreTimePeriods,
                                                            TimeBookings = timeBookingsForDay,
                                                            ValidityTimePeriod = workingDayDefinition
                                                               .ValidityTimePeriod
                                                        });
            allTimeBookingPairs.AddRange(timeBookingPairs);
            // Deleted bookings are collected only for days that have at least one booking and at
            // least one valid definition.
            deletedTimeBookings.AddRange(timeBookingsGroupedByDeleteFlag.SingleOrDefault(x => x.Key) ??
                                         Enumerable.Empty<TimeBookingDto>());
        }

        var timeBookingPairGenerationSecondaryResults = new TimeBookingPairGenerationSecondaryResultsDto
                                                        {
                                                            DeletedTimeBookings =
                                                                deletedTimeBookings,
                                                            WorkingDayDefinitions =
                                                                workingDayDefinitions
                                                        };

        return (allTimeBookingPairs, timeBookingPairGenerationSecondaryResults);
    }

    /// <summary>
    ///     Liefert die gültigen Anwesenheitszeitbuchungspaare für einen einzelnen Mitarbeiter an einem einzelnen Tag.
    /// </summary>
    /// <param name="staffId">Die Id des Mitarbeiters für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDay">Der Tag für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Anwesenheitszeitbuchungspaare für einen einzelnen Mitarbeiter an einem einzelnen Tag (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<IEnumerable<AttendanceTimeBookingPairDto>> GetAttendanceTimeBookingPairsAsync(long staffId,
                                                                                              Date workingDay,
                                                                                              CancellationToken cancellationToken =
                                                                                                  default) =>
        await GetAttendanceTimeBookingPairsAsync(staffId,
                                                 new DateFrame(workingDay),
                                                 cancellationToken);

    /// <summary>
    ///     Liefert die gültigen Anwesenheitszeitbuchungspaare für einen einzelnen Mitarbeiter innerhalb einer Reihe von
    ///     Zeitinterval Dates.
    /// </summary>
    /// <param name="staffId">Die Id des Mitarbeiters für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="workingDays">Die Tage für den die gültigen Zeitbuchungspaare geliefert werden sollen.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>
    ///     Die gültigen Anwesenheitszeitbuchungspaare für einen einzelnen Mitarbeiter innerhalb einer Reihe von
    ///     Zeitinterval Dates (nach aktuellem
    ///     Wissensstand).
    /// </returns>
    public async Task<IEnumerable<AttendanceTimeBookingPairDto>>
        GetAttendanceTimeBookingPairsAsync(long staffId,
                                           IDateFrame workingDays,
                                           CancellationToken cancellationToken = default)
    {
        // Unlike the method above, this one does not filter on IsValid. Every definition gets
        // pairs, and Min and Max below throw if no definitions come back for a non-empty frame.
        if (workingDays.Empty())
        {
            return Enumerable.Empty<AttendanceTimeBookingPairDto>();
        }
        
        var workingDayDefinitions =
            (await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffId, workingDays, cancellationToken))
           .ToList();
        await contractAnalysisCore.CheckWorkingDayDefinitionsAsync(workingDayDefinitions, false, cancellationToken);

        var allTimeFrames = new TimeFrame(workingDayDefinitions.Min(x => x.AdjustedStartOfWorkingDay),
                                          workingDayDefinitions.Max(x => x.AdjustedEndOfWorkingDay),
                                          IntervalEdge.Open);
        // Only active bookings are fetched here, so deleted bookings never reach the attendance
        // pairs.
        var timeBookings = (await getTimeBookingCore.GetTimeBookingsAsync(allTimeFrames,
                                                                          staffId.ToEnumerable(),
                                                                          TimeBookingDeletionStateForFiltering.NotDeleted,
                                                                          cancellationToken)).ToList();
        var allTimeBookingPairs = new List<AttendanceTimeBookingPairDto>();

        foreach (var workingDayDefinition in workingDayDefinitions)
        {
            var validityTimeFrame = workingDayDefinition.ValidityTimePeriod;
            // There is no staff id filter because the fetch above was already limited to this one
            // employee.
            var timeBookingsForDay =
                timeBookings.Where(tb => validityTimeFrame.HasInside(tb.CalculationTimestamp.DateTime))
                            .ToList();
            var timeBookingPairs =
                timeBookingPairCalculationCore.CalculateBookedAttendanceTimeBookingPairs(timeBookingsForDay,
                                                                                          workingDayDefinition.Date);

            allTimeBookingPairs.AddRange(timeBookingPairs);
        }

        return allTimeBookingPairs;
    }

    #region Fields

    private readonly IContractAnalysisCore contractAnalysisCore;
    private readonly ITimeBookingPairCalculationCore timeBookingPairCalculationCore;
    private readonly IGetTimeBookingCore getTimeBookingCore;
    private readonly IAdjustBookedWorkingTimeCalculationCore adjustBookedWorkingTimeCalculationCore;

    #endregion
}
