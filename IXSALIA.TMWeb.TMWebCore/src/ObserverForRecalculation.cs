/*
 * Turns batches of change notifications into background recalculation of time balances and leave
 * information for the staff the changes touch. The notifications cover bookings, absences,
 * contracts, schedules, account corrections, holidays, evaluation parameters, premium regulations,
 * working days, mandatory overtime and holiday region assignments. Each OnNext handler reduces its
 * events to a map from staff id to the earliest affected date or year. Several handlers first look
 * up the affected staff through contracts, schedules or holiday regions, doing that work in a task
 * on DefaultTaskScheduler so the notifying caller does not wait. Handlers that find affected staff
 * end in the static StartRecalculation overloads, which converge on dictionary forms that each
 * start one background task with its own dependency resolver. The class keeps no instance state;
 * the static logger is its only shared member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.TMWebCore
{
  /// <summary>
  /// implements the observer pattern for future or past data changes and starts a background task for recalculation
  /// </summary>
  public class ObserverForRecalculation :
    IObserver<IList<TimeBookingChangedEvent>>,
    IObserver<IList<StaffAbsenceChangedEvent>>,
    IObserver<IList<ContractChangedEvent>>,
    IObserver<IList<WeeklyWorkScheduleChangedEvent>>,
    IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>,
    IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>,
    IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>,
    IObserver<IList<ContractAssignmentChangedEvent>>,
    IObserver<IEnumerable<HolidayDefinitionChangedEvent>>,
    IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>,
    IObserver<IEnumerable<PremiumRegulationChangedEvent>>,
    IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>,
    IObserver<IEnumerable<MandatoryOvertimeChangedEvent>>,
    IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>
  {

    #region Logger

    /// <summary>
    /// Shared by every instance and used only by the background time balance task, to record a
    /// calculation that threw for one group of staff.
    /// </summary>
    private static readonly ILogger logger = LoggingFactory.CreateLogger<ObserverForRecalculation>();

    #endregion

    /// <summary>
    /// Completion and error signals are ignored for every stream this class observes; only OnNext
    /// triggers any work.
    /// </summary>
    void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// Runs synchronously on the notifier's thread, and the recalculation itself is still handed to
    /// background tasks. Every staff member in the batch gets the same start, taken from the
    /// earliest current working day across all events, not only from that member's own events.
    /// </summary>
    void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnNext(IEnumerable<ChangedWorkingDayOfStaffEvent> value)
    {
      // Guards against a null or empty batch before any LINQ runs over it.
      if (value == null || value.Empty())
      {
        return;
      }

      // get affected staff
      IEnumerable<long> staffIds = value.Select(changedEvent => changedEvent.StaffId).Distinct().ToList();

      // get first date of changes (one day before the earliest day of changes)
      Date? earliestStart = value
        .Where(changedEvent => changedEvent.CurrentWorkingDay.HasValue)
        .Select(changedEvent => changedEvent.CurrentWorkingDay.Value)
        .OrderBy(currentWorkingDay => currentWorkingDay)
        .Select(currentWorkingDay => (Date?)currentWorkingDay)
        .FirstOrDefault();

      // If no event carries a current working day, there is no date to start from, so nothing is
      // recalculated.
      if (!earliestStart.HasValue)
      {
        return;
      }
      // The leave start below is derived from this already reduced date. For example, an earliest
      // working day in year N gives leave recalculation from year N-1, and from N-2 if the
      // reduction crosses into year N-1.
      earliestStart = earliestStart.Value.ReduceDay();

      // create dictionary for time balances recalculation
      IDictionary<long, Date> timeAccountStartForStaff = staffIds.ToDictionary(staffId => staffId, staffId => earliestStart.Value);

      // calculate year to start recalculation of absence entitlements 
      Dictionary<long, Eq3Year> startingYearsForStaff = staffIds.ToDictionary(staffId => staffId, staffId => (earliestStart.Value.Year - 1).ToYear());

      // Start background task for recalculation
      StartRecalculationOfTimeBalances(timeAccountStartForStaff);
      // Both tasks are started without awaiting them, so they may run in either order and
      // concurrently.
      StartRecalculationOfLeaveInformationStartingInYear(startingYearsForStaff);
    }

    void IObserver<IList<TimeBookingChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IList<TimeBookingChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// Fire-and-forget: the async work runs on DefaultTaskScheduler with the default cancellation
    /// token, so the publisher returns at once and never sees the handler's exceptions.
    /// </summary>
    void IObserver<IList<TimeBookingChangedEvent>>.OnNext(IList<TimeBookingChangedEvent> value)
    {
      DefaultTaskScheduler.StartNewAsync(async () => await OnNextAsync(value), "async handler for observer pattern of changed time bookings");
    }

    /// <summary>
    /// Works out, per staff member, the earliest working day touched by any relevant booking
    /// change. It then starts a time balance recalculation from that day and a leave recalculation
    /// for that day's year only.
    /// </summary>
    private async Task OnNextAsync(IList<TimeBookingChangedEvent> value, CancellationToken cancellationToken = default)
    {
      if (value == null || value.Empty())
      {
        return;
      }
      // This resolver only serves the working-day lookups below. Each StartRecalculation call
      // later creates its own resolver inside its task, so those tasks do not depend on this scope
      // still being open.
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        IContractAnalysisCore contractAnalysisCore = dependencyResolver.Resolve<IContractAnalysisCore>();
        // Grouping by the new booking's staff id means the old booking data is also looked up
        // under that staff member.
        foreach (IGrouping<long, TimeBookingChangedEvent> timeBookingChangedEvents in value.GroupBy(x => x.Dto.StaffId))
        {
          long staffId = timeBookingChangedEvents.Key;
          // DateTime.MaxValue acts as a sentinel: any real working day found by Min replaces it.
          // If it survives the loop, no booking in the group mattered.
          Date firstDayOfChanges = new Date(DateTime.MaxValue);
          foreach (TimeBookingChangedEvent timeBookingChangedEvent in timeBookingChangedEvents)
          {
            // An edit that keeps both the calculation timestamp and the booking type cannot move
            // time between working days or change how it counts, so it is skipped. Added and
            // deleted bookings always pass through.
            if (timeBookingChangedEvent.ChangedEvent == ChangedEventType.Edited && timeBookingChangedEvent.Dto.CalculationTimestamp == timeBookingChangedEvent.OldDto.CalculationTimestamp && timeBookingChangedEvent.Dto.BookingType == timeBookingChangedEvent.OldDto.BookingType)
            {
              // no time booking relevant change
              continue;
            }
            // The contract analysis maps a timestamp to a working day. A null result, for example
            // a timestamp no working day can be found for, is simply not taken into account.
            Date? firstDayOfChangesForTimeBooking =
              await contractAnalysisCore.GetWorkingDayOfTimestampAsync(staffId, timeBookingChangedEvent.Dto.CalculationTimestamp.DateTime, cancellationToken);
            if (firstDayOfChangesForTimeBooking.HasValue)
            {
              firstDayOfChanges = firstDayOfChanges.Min(firstDayOfChangesForTimeBooking.Value);
            }
            // When an edit moves a booking, for instance from working day D to D+3, taking the old
            // day as well keeps the recalculation starting at D so the day the booking left is
            // corrected too.
            if (timeBookingChangedEvent.ChangedEvent == ChangedEventType.Edited)
            {
              // the previous working day of an edited booking is affected as well
              Date? oldWorkingDayOfTimeBooking =
                await contractAnalysisCore.GetWorkingDayOfTimestampAsync(staffId, timeBookingChangedEvent.OldDto.CalculationTimestamp.DateTime, cancellationToken);
              if (oldWorkingDayOfTimeBooking.HasValue)
              {
                firstDayOfChanges = firstDayOfChanges.Min(oldWorkingDayOfTimeBooking.Value);
              }
            }
          }
          // Every event in this group was skipped or mapped to no working day, so this staff
          // member gets no recalculation.
          if (firstDayOfChanges == new Date(DateTime.MaxValue))
          {
            // no time booking relevant change has been found
            continue;
          }
          StartRecalculationOfTimeBalances(staffId, firstDayOfChanges);
          // Unlike the time balances, which run from the first changed day onward, leave
          // information is only redone for the single calendar year of that day.
          StartRecalculationOfLeaveInformation(staffId, firstDayOfChanges.Year.ToYear());
        }
      }
    }

    void IObserver<IList<StaffAbsenceChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IList<StaffAbsenceChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// Runs synchronously. The resolver opened here is not used for any lookup; the recalculation
    /// tasks resolve their own services.
    /// </summary>
    void IObserver<IList<StaffAbsenceChangedEvent>>.OnNext(IList<StaffAbsenceChangedEvent> value)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        // An absence as the data accessor returns it carries the staff id only, not the staff.
        foreach (IGrouping<long, StaffAbsenceChangedEvent> groupedEvents in value.GroupBy(x => x.Dto.Staff?.Id ?? x.Dto.StaffId))
        {
          long staffId = groupedEvents.Key;
          // The two sentinels let Min and Max adopt the first absence's bounds. Absences from year
          // A to year B across the batch lead to leave recalculation over the frame A..B for that
          // staff member.
          Date firstDayOfChanges = new Date(DateTime.MaxValue);
          Date lastDayOfChanges = new Date(DateTime.MinValue);
          foreach (StaffAbsenceChangedEvent staffAbsenceChangedEvent in groupedEvents)
          {
            firstDayOfChanges = firstDayOfChanges.Min(staffAbsenceChangedEvent.Dto.FirstDayOfAbsence);
            lastDayOfChanges = lastDayOfChanges.Max(staffAbsenceChangedEvent.Dto.LastDayOfAbsence);
          }
          if (firstDayOfChanges == new Date(DateTime.MaxValue))
          {
            // NullCheck
            continue;
          }
          // Time balances run from the earliest first day of absence onward, whereas leave covers
          // just the years spanned by the changed absences.
          StartRecalculationOfTimeBalances(staffId, firstDayOfChanges);
          StartRecalculationOfLeaveInformation(staffId, new YearFrame(firstDayOfChanges.Year, lastDayOfChanges.Year));
        }
      }
    }

    void IObserver<IList<ContractChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IList<ContractChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// Fire-and-forget like the booking handler: the assignment lookups run in a background task,
    /// and their failures do not reach the publisher.
    /// </summary>
    void IObserver<IList<ContractChangedEvent>>.OnNext(IList<ContractChangedEvent> value)
    {
      DefaultTaskScheduler.StartNewAsync(async () => await OnNextAsync(value), "observer pattern for contracts");
    }

    /// <summary>
    /// For each changed contract, loads its assignments and gives every assigned staff member the
    /// earliest assignment start on that contract. That start may lie well before the change
    /// itself, so the whole assigned period is recalculated.
    /// </summary>
    private async Task OnNextAsync(IList<ContractChangedEvent> value, CancellationToken cancellationToken = default)
    {
      if (value.Empty())
      {
        // received empty notification
        return;
      }
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        IContractCore contractCore = dependencyResolver.Resolve<IContractCore>();
        // first day of changes for each staff
        IDictionary<long, Date> firstDayOfChangesForStaff = new Dictionary<long, Date>();

        // get all assignments of involved contracts
        foreach (ContractChangedEvent contractChangedEvent in value)
        {
          // grouping of staff to get earliest start of change
          foreach (IGrouping<long, ContractAssignmentDataDto> staffAssignmentsToContract in
            (await contractCore.GetAssignmentsOfContractAsync(contractChangedEvent.Dto.ContractId, cancellationToken)).GroupBy(x =>
              x.StaffId))
          {
            long staffId = staffAssignmentsToContract.Key;
            // Several assignments of one staff member to the same contract collapse to the
            // earliest start.
            Date firstDayOfChangesForContract = staffAssignmentsToContract.Min(x => x.StartOfAssignment);

            // The first sighting of a staff member seeds the MaxValue sentinel, so the Min below
            // takes the contract's start. Later contracts can then only move the date earlier.
            if (!firstDayOfChangesForStaff.ContainsKey(staffId))
            {
              firstDayOfChangesForStaff[staffId] = new Date(DateTime.MaxValue);
            }
            firstDayOfChangesForStaff[staffId] = firstDayOfChangesForStaff[staffId].Min(firstDayOfChangesForContract);
          }
        }
        // Both recalculations run per staff member: time balances from the earliest assignment
        // start, and leave from that date's year onward.
        StartRecalculationOfTimeBalances(firstDayOfChangesForStaff);
        StartRecalculationOfLeaveInformationStartingInYear(firstDayOfChangesForStaff.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Year.ToYear()));
      }
    }

    void IObserver<IList<WeeklyWorkScheduleChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IList<WeeklyWorkScheduleChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// The lookup of contracts and assignments happens in a background task started here.
    /// </summary>
    void IObserver<IList<WeeklyWorkScheduleChangedEvent>>.OnNext(IList<WeeklyWorkScheduleChangedEvent> value)
    {
      // Background execution without using Hanfire, due automatic authentication is not available in background jobs
      DefaultTaskScheduler.StartNewAsync(async () => await OnNextAsync(value), "observer pattern for weekly work schedules");
    }

    /// <summary>
    /// Follows the chain from weekly schedule to the contracts that use it, and on to the staff
    /// assigned to those contracts. Each staff member is then recalculated from their earliest
    /// assignment start on any of those contracts.
    /// </summary>
    private async Task OnNextAsync(IList<WeeklyWorkScheduleChangedEvent> value, CancellationToken cancellationToken = default)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        IContractCore contractCore = dependencyResolver.Resolve<IContractCore>();
        // first day of changes for each staff
        IDictionary<long, Date> firstDayOfChangesForStaff = new Dictionary<long, Date>();

        // get all involved contracts
        IList<long> involvedContracts = new List<long>();
        // Duplicate schedule ids in the batch are queried once. A contract returned for two
        // schedules still appears twice in the list, which only repeats its assignment fetch; the
        // Min keeps the result unchanged.
        foreach (long weeklyWorkScheduleChangedId in value.Select(x => x.Dto.Id).Distinct())
        {
          involvedContracts.AddRange(await contractCore.GetContractsOfWeeklyWorkScheduleAsync(weeklyWorkScheduleChangedId, cancellationToken));
        }

        // get all assignments of involved contracts
        foreach (long contractId in involvedContracts)
        {
          // grouping of staff to get earliest start of change
          foreach (IGrouping<long, ContractAssignmentDataDto> staffAssignmentsToContract in
            (await contractCore.GetAssignmentsOfContractAsync(contractId, cancellationToken)).GroupBy(x => x.StaffId))
          {
            // Keyed by staff, so a member reached through several contracts ends up with the
            // earliest start among them.
            long staffId = staffAssignmentsToContract.Key;
            Date firstDayOfChangesForContract = staffAssignmentsToContract.Min(x => x.StartOfAssignment);

            if (!firstDayOfChangesForStaff.ContainsKey(staffId))
            {
              firstDayOfChangesForStaff[staffId] = new Date(DateTime.MaxValue);
            }
            firstDayOfChangesForStaff[staffId] = firstDayOfChangesForStaff[staffId].Min(firstDayOfChangesForContract);
          }
        }
        // Leave is always recalculated here, from the year of each member's earliest assignment
        // start.
        StartRecalculationOfTimeBalances(firstDayOfChangesForStaff);
        StartRecalculationOfLeaveInformationStartingInYear(firstDayOfChangesForStaff.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Year.ToYear()));
      }
    }

    void IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    void IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>.OnNext(IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent> value)
    {
      // Background execution without using Hanfire, due automatic authentication is not available in background jobs
      DefaultTaskScheduler.StartNewAsync(async () => await OnNextAsync(value), "observer pattern for daily work schedules");
    }

    /// <summary>
    /// Same schedule-to-contract-to-staff chain as the weekly schedule handler, but starting from
    /// the daily schedules inside weekly schedules. Leave recalculation is conditional here.
    /// </summary>
    private async Task OnNextAsync(IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent> value, CancellationToken cancellationToken = default)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        IContractCore contractCore = dependencyResolver.Resolve<IContractCore>();
        // first day of changes for each staff
        IDictionary<long, Date> firstDayOfChangesForStaff = new Dictionary<long, Date>();

        // Decided once for the whole batch: one edited entry is enough to trigger leave
        // recalculation for every affected staff member, while a batch of only additions or
        // deletions recalculates time balances alone.
        bool isChangeRelevantForLeaveCalculation = value.Any(x => x.ChangedEvent == ChangedEventType.Edited);

        // get all involved weekly work schedules
        IList<long> involvedSchedules = new List<long>();
        // Collects the distinct weekly schedules that own the changed daily schedules. The list
        // lookup keeps each id once even when many days of one week change together.
        foreach (DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedulesOfWeeklyWorkScheduleDto in value.Select(x => x.Dto))
        {
          long involvedScheduleId = dailyWorkSchedulesOfWeeklyWorkScheduleDto.WeeklyWorkScheduleId;
          if (involvedSchedules.Contains(involvedScheduleId))
          {
            // already added
            continue;
          }
          involvedSchedules.Add(involvedScheduleId);
        }

        // get all involved contracts
        IList<long> involvedContracts = new List<long>();
        foreach (long weeklyWorkScheduleId in involvedSchedules)
        {
          involvedContracts.AddRange(await contractCore.GetContractsOfWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken));
        }

        // get all assignments of involved contracts
        foreach (long contractId in involvedContracts)
        {
          // grouping of staff to get earliest start of change
          foreach (IGrouping<long, ContractAssignmentDataDto> staffAssignmentsToContract in
            (await contractCore.GetAssignmentsOfContractAsync(contractId, cancellationToken)).GroupBy(x => x.StaffId))
          {
            long staffId = staffAssignmentsToContract.Key;
            Date firstDayOfChangesForContract = staffAssignmentsToContract.Min(x => x.StartOfAssignment);

            if (!firstDayOfChangesForStaff.ContainsKey(staffId))
            {
              firstDayOfChangesForStaff[staffId] = new Date(DateTime.MaxValue);
            }
            firstDayOfChangesForStaff[staffId] = firstDayOfChangesForStaff[staffId].Min(firstDayOfChangesForContract);
          }
        }

        // Time balances are recalculated whatever kind of change occurred.
        StartRecalculationOfTimeBalances(firstDayOfChangesForStaff);

        // update leave information starting at the contracts first start of validity
        // workdays per week have a influence to the vacation entitlement
        if (isChangeRelevantForLeaveCalculation)
        {
          StartRecalculationOfLeaveInformationStartingInYear(firstDayOfChangesForStaff.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Year.ToYear()));
        }
      }
    }

    void IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    void IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    /// <summary>
    /// Runs synchronously. Each staff member's start is the earliest working day among that
    /// member's changed corrections. Only time balances are recalculated, since corrections are not
    /// passed on to leave information.
    /// </summary>
    void IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>.OnNext(IEnumerable<VariableTimeAccountCorrectionChangedEvent> value)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (DependencyResolving.GetResolver())
      {
        IDictionary<long, Date> firstDayOfChangesForStaff = new Dictionary<long, Date>();

        foreach (IGrouping<long, VariableTimeAccountCorrectionChangedEvent> groupedEvents in value.GroupBy(x => x.Dto.StaffId))
        {
          long staffId = groupedEvents.Key;
          
          // Grouping already makes each staff id unique, so this branch always adds. The MaxValue
          // seed lets the first correction's working day win the Min below.
          if (!firstDayOfChangesForStaff.ContainsKey(staffId))
          {
            firstDayOfChangesForStaff.Add(staffId, new Date(DateTime.MaxValue));
          }

          foreach (VariableTimeAccountCorrectionChangedEvent variableTimeAccountCorrectionChangedEvent in groupedEvents)
          {
            firstDayOfChangesForStaff[staffId] = firstDayOfChangesForStaff[staffId]
              .Min(variableTimeAccountCorrectionChangedEvent.Dto.WorkingDay);
          }
        }

        StartRecalculationOfTimeBalances(firstDayOfChangesForStaff);
      }
    }

    void IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }
    
    void IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    /// <summary>
    /// Mirrors the variable correction handler: the earliest corrected working day per staff member
    /// starts a time balance recalculation, and leave is left alone.
    /// </summary>
    void IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>.OnNext(IEnumerable<FixedTimeAccountCorrectionChangedEvent> value)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (DependencyResolving.GetResolver())
      {
        IDictionary<long, Date> firstDayOfChangesForStaff = new Dictionary<long, Date>();

        foreach (IGrouping<long, FixedTimeAccountCorrectionChangedEvent> groupedEvents in value.GroupBy(x => x.Dto.StaffId))
        {
          long staffId = groupedEvents.Key;
          
          if (!firstDayOfChangesForStaff.ContainsKey(staffId))
          {
            firstDayOfChangesForStaff.Add(staffId, new Date(DateTime.MaxValue));
          }

          foreach (FixedTimeAccountCorrectionChangedEvent fixedTimeAccountCorrectionChangedEvent in groupedEvents)
          {
            firstDayOfChangesForStaff[staffId] = firstDayOfChangesForStaff[staffId]
              .Min(fixedTimeAccountCorrectionChangedEvent.Dto.WorkingDay);
          }
        }

        StartRecalculationOfTimeBalances(firstDayOfChangesForStaff);
      }
    }

    void IObserver<IList<ContractAssignmentChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }
    
    void IObserver<IList<ContractAssignmentChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    /// <summary>
    /// Runs synchronously. For each staff member, the earliest start among the changed assignments
    /// starts both recalculations.
    /// </summary>
    void IObserver<IList<ContractAssignmentChangedEvent>>.OnNext(IList<ContractAssignmentChangedEvent> value)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (DependencyResolving.GetResolver())
      {
        IDictionary<long, Date> firstDayOfChangesForStaff = new Dictionary<long, Date>();

        // This handler reads the staff id from the assignment's staff object, so each event is
        // expected to carry that object filled in.
        foreach (IGrouping<long, ContractAssignmentChangedEvent> groupedEvent in value.GroupBy(x => x.Dto.Staff.Id))
        {
          long staffId = groupedEvent.Key;
          // Only the new start of assignment is considered, so the earliest date in the batch
          // decides where both recalculations begin.
          Date firstDayOfChange = groupedEvent.Min(x => x.Dto.StartOfAssignment);
          firstDayOfChangesForStaff[staffId] = firstDayOfChange;
        }

        StartRecalculationOfTimeBalances(firstDayOfChangesForStaff);
        // update leave information starting at the contracts first start of validity
        // assignment of a contract which has a influence to the vacation entitlement
        StartRecalculationOfLeaveInformationStartingInYear(firstDayOfChangesForStaff.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Year.ToYear()));
      }
    }

    void IObserver<IEnumerable<HolidayDefinitionChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IEnumerable<HolidayDefinitionChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// Holiday definitions can affect any staff member, so finding them needs lookups over all
    /// staff; that work is moved into a background task.
    /// </summary>
    void IObserver<IEnumerable<HolidayDefinitionChangedEvent>>.OnNext(IEnumerable<HolidayDefinitionChangedEvent> value)
    {
      DefaultTaskScheduler.StartNewAsync(async () => await OnNextAsync(value), "observer pattern for changed holiday definitions");
    }

    /// <summary>
    /// Finds every staff member who, at any time from the earliest relevant year of the changed
    /// definitions up to now, was assigned to one of the changed definitions' regions. All such
    /// members get the same start for both recalculations.
    /// </summary>
    private async Task OnNextAsync(IEnumerable<HolidayDefinitionChangedEvent> value, CancellationToken cancellationToken = default)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        IStaffCore staffCore = dependencyResolver.Resolve<IStaffCore>();
        IHolidayRegionCore holidayRegionCore = dependencyResolver.Resolve<IHolidayRegionCore>();
        IHolidayRegionAssignmentCore holidayRegionAssignmentCore = dependencyResolver.Resolve<IHolidayRegionAssignmentCore>();

        // Per the comment at the regions lookup below, the true flag makes this cover leaving
        // staff as well, because they can hold holiday-dependent past data.
        IEnumerable<long> staffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken); // for all staff

        // holiday regions of loaded holiday definition dtos
        IEnumerable<long> referencedHolidayRegionIds = value
          .Select(changedEvent => changedEvent.Dto.RegionId)
          .Distinct()
          .ToList();

        // is limited to the holiday definitions which have been changed during this call
        Date firstRelevantDate = value
          .Select(x => x.Dto.DateDefinition.FirstRelevantYear)
          .Select(x => x.ToYear().FirstDate)
          .Min();

        // current assigned holiday region Ids of all staff (leaving staff have to be included, because past holiday information are relevant)
        IEnumerable<long> staffIdsToBeUpdated = (await holidayRegionAssignmentCore.GetAssignedHolidayRegionsAsync(staffIds, new DateFrame(firstRelevantDate, IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.ItensoDateUtils.Now), cancellationToken)).Where(assignedHolidayRegionOfStaff => referencedHolidayRegionIds.Intersect(assignedHolidayRegionOfStaff.AssignedHolidayRegion.Values.Distinct()).Any()).Select(assignedHolidayRegionOfStaff => assignedHolidayRegionOfStaff.StaffId).ToList();

        // dictionary for time balances updating
        if (staffIdsToBeUpdated.Empty())
        {
          return;
        }
        IDictionary<long, Date> timeAccountStartForStaff = staffIdsToBeUpdated.ToDictionary(staffId => staffId, _ => firstRelevantDate);

        // calculate year to start recalculation of entitlements 
        Dictionary<long, Eq3Year> startingYearsForStaff = staffIdsToBeUpdated
          .ToDictionary(staffId => staffId, _ => firstRelevantDate.Year.ToYear());

        StartRecalculationOfTimeBalances(timeAccountStartForStaff);
        StartRecalculationOfLeaveInformationStartingInYear(startingYearsForStaff); // leaving staff have to be included, because past holiday information are relevant
      }
    }

    void IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    void IObserver<IEnumerable<GlobalEvaluationParametersSettingsChangedEvent>>.OnNext(IEnumerable<GlobalEvaluationParametersSettingsChangedEvent> value)
    {
      DefaultTaskScheduler.StartNewAsync(async () => await OnNextAsync(value), "observer pattern for global evaluation parameters");
    }

    /// <summary>
    /// Recalculates time balances for all staff, because global evaluation parameters apply to
    /// everyone. Leave information is not touched by this handler.
    /// </summary>
    private async Task OnNextAsync(IEnumerable<GlobalEvaluationParametersSettingsChangedEvent> value, CancellationToken cancellationToken = default)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        IEnumerable<long> staffIds = await dependencyResolver.Resolve<IStaffCore>().GetIdsOfStaffAsync(true, cancellationToken); // for all staff
        IEnumerable<GlobalEvaluationParametersSettingsDto> globalEvaluationParameters = value.Select(x => x.Dto);

        // A common start date exists only when every changed setting names a first day of
        // validity. Then the earliest of those days is used; for example, settings valid from day
        // D and from D+10 give D.
        if (globalEvaluationParameters.All(x => x.FirstDayOfValidityPeriod.HasValue))
        {
          Date minDate = globalEvaluationParameters.Select(x => x.FirstDayOfValidityPeriod.Value).Min();

          StartRecalculationOfTimeBalances(staffIds
            .ToDictionary(x => x, x => minDate));
        }
        else
        {
          // If even one setting lacks a validity start, every staff member is passed a null start
          // instead of a date.
          StartRecalculationOfTimeBalances(staffIds
            .ToDictionary<long, long, Date?>(x => x, x => null));
        }
      }
    }

    void IObserver<IEnumerable<PremiumRegulationChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IEnumerable<PremiumRegulationChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    void IObserver<IEnumerable<PremiumRegulationChangedEvent>>.OnNext(IEnumerable<PremiumRegulationChangedEvent> value)
    {
      DefaultTaskScheduler.StartNewAsync(async () => await OnNextAsync(value), "observer pattern for premium regulations");
    }

    /// <summary>
    /// Recalculates time balances for all staff. The start is null when anything was deleted,
    /// otherwise the earliest date from which any changed regulation affects time accounts.
    /// </summary>
    private async Task OnNextAsync(IEnumerable<PremiumRegulationChangedEvent> value, CancellationToken cancellationToken = default)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        IPremiumRegulationCore premiumRegulationCore = dependencyResolver.Resolve<IPremiumRegulationCore>();
        IEnumerable<long> idsOfStaff = await dependencyResolver.Resolve<IStaffCore>().GetIdsOfStaffAsync(true, cancellationToken); // for all staff

        Date? dateToUpdate;
        // One deletion in the batch overrides every other event: the start becomes null, and the
        // relevance dates of the remaining regulations are not queried.
        if (value.Any(x => x.ChangedEvent == ChangedEventType.Deleted))
        {
          // deleted changes don't influence the time accounts, because they are only important to observers
          dateToUpdate = null;
        }
        else
        {
          IEnumerable<PremiumRegulationDto> regulations = value.Select(x => x.Dto).ToList();
          Date? firstDateOfTimeAccountRelevanceOfAllRegulations = null;
          // Folds the per-regulation dates into their minimum. Regulations that report no
          // relevance date are skipped rather than ending the search.
          foreach (PremiumRegulationDto premiumRegulation in regulations)
          {
            Date? firstDateOfTimeAccountRelevanceOfOneRegulation =
              await premiumRegulationCore.GetFirstDateOfTimeAccountRelevanceOfPremiumRegulationAsync(premiumRegulation.Id, cancellationToken);
            if (firstDateOfTimeAccountRelevanceOfOneRegulation.HasValue)
            {
              if (firstDateOfTimeAccountRelevanceOfAllRegulations.HasValue)
              {
                firstDateOfTimeAccountRelevanceOfAllRegulations = firstDateOfTimeAccountRelevanceOfAllRegulations.Value.Min(firstDateOfTimeAccountRelevanceOfOneRegulation.Value);
              }
              else
              {
                firstDateOfTimeAccountRelevanceOfAllRegulations = firstDateOfTimeAccountRelevanceOfOneRegulation;
              }
            }
          }
          // If none of the regulations affects time accounts, the handler ends here and starts no
          // recalculation at all.
          if (firstDateOfTimeAccountRelevanceOfAllRegulations.HasValue)
          {
            dateToUpdate = firstDateOfTimeAccountRelevanceOfAllRegulations.Value;
          }
          else
          {
            // not relevant for time accounts
            return;
          }
        }

        StartRecalculationOfTimeBalances(idsOfStaff, dateToUpdate);
      }
    }

    void IObserver<IEnumerable<MandatoryOvertimeChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }
    
    void IObserver<IEnumerable<MandatoryOvertimeChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// Runs synchronously and recalculates only time balances. Each staff member's start is the
    /// earliest first working day among the new versions, moved earlier still by the old version of
    /// any edited entry.
    /// </summary>
    void IObserver<IEnumerable<MandatoryOvertimeChangedEvent>>.OnNext(IEnumerable<MandatoryOvertimeChangedEvent> value)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }

      // Mandatory overtimes that affect a staff member's time accounts must be always:
      // - deleted: older start date of validity period
      // - added: newer start date of validity period (only relevant for future)
      // - changed: older or newer start date of validity period (if older then only relevant for future, otherwise also for past)

      IDictionary<long, Date> firstDayOfChangesForStaff = new Dictionary<long, Date>();
      // Drops events that lack the data needed to place them in time: a missing DTO, staff or
      // working days, or for edits a missing old staff or old working days. Dropped events start
      // no recalculation.
      IEnumerable<MandatoryOvertimeChangedEvent> overtimeChangesThatAffectTheStaff = value.Where(mandatoryOvertimeChangedEvent => (mandatoryOvertimeChangedEvent.Dto != null) && (mandatoryOvertimeChangedEvent.Dto.Staff != null) && (mandatoryOvertimeChangedEvent.Dto.WorkingDays != null) &&
        ((mandatoryOvertimeChangedEvent.ChangedEvent != ChangedEventType.Edited) || ((mandatoryOvertimeChangedEvent.OldDto.Staff != null) && (mandatoryOvertimeChangedEvent.OldDto.WorkingDays != null))));
      using (DependencyResolving.GetResolver())
      {
        // Grouped by the new version's staff, so an edit that moves an overtime to another staff
        // member is recalculated under the new staff member only.
        foreach (IGrouping<long, MandatoryOvertimeChangedEvent> mandatoryOvertimeChangedEventsOfStaff in overtimeChangesThatAffectTheStaff.GroupBy(mandatoryOvertime => mandatoryOvertime.Dto.Staff.Id))
        {
          long staffId = mandatoryOvertimeChangedEventsOfStaff.Key;
          Date firstDayOfChange = mandatoryOvertimeChangedEventsOfStaff.Min(mandatoryOvertimeChangedEvent => mandatoryOvertimeChangedEvent.Dto.WorkingDays.FirstDate);
          if (mandatoryOvertimeChangedEventsOfStaff.Any(x => x.ChangedEvent == ChangedEventType.Edited))
          {
            // Including the old first day covers an edit that moves the validity start later. If
            // the old version began at D and the new one at D+5, recalculation still starts at D,
            // so days that lost the overtime are corrected.
            Date? firstDayOfChangesBasedOnPast = mandatoryOvertimeChangedEventsOfStaff.Where(x => x.ChangedEvent == ChangedEventType.Edited).Min(mandatoryOvertimeChangedEvent => mandatoryOvertimeChangedEvent.OldDto.WorkingDays.FirstDate);
            firstDayOfChange = ItensoDateUtils.Min(firstDayOfChange, firstDayOfChangesBasedOnPast.Value);
          }
          firstDayOfChangesForStaff[staffId] = firstDayOfChange;
        }
      }
      // Called after the resolver scope closes, which is fine because the recalculation task opens
      // its own resolver.
      StartRecalculationOfTimeBalances(firstDayOfChangesForStaff);
    }

    void IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>.OnCompleted()
    {
      // nothing to do
    }

    void IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>.OnError(Exception error)
    {
      // nothing to do
    }

    /// <summary>
    /// Runs synchronously. All staff members in the batch share the earliest assignment start found
    /// in the whole batch, for time balances from that day and for leave from that day's year
    /// onward.
    /// </summary>
    void IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>.OnNext(IEnumerable<HolidayRegionAssignmentToStaffChangedEvent> value)
    {
      if (value == null || value.Empty())
      {
        // received empty notification
        return;
      }
      IEnumerable<long> staffIds = value
        .Select(changedEvent => changedEvent.Dto.StaffId)
        .Distinct()
        .ToList();
      // Only the start of each changed assignment is used. For example, changes starting on day D
      // for one member and D+30 for another recalculate both members from D.
      Date earliestStart = value
        .Select(changedEvent => changedEvent.Dto.Start)
        .Min();

      // create dictionary for time balances recalculation
      IDictionary<long, Date> timeAccountStartForStaff = staffIds.ToDictionary(staffId => staffId, _ => earliestStart);

      // calculate year to start recalculation of absence entitlements 
      Dictionary<long, Eq3Year> startingYearsForStaff = staffIds.ToDictionary(staffId => staffId, _ => earliestStart.Year.ToYear());

      // Start background task for recalculation
      StartRecalculationOfTimeBalances(timeAccountStartForStaff);
      StartRecalculationOfLeaveInformationStartingInYear(startingYearsForStaff);
    }

    /// <summary>
    /// start recalculation of time balances in background
    /// </summary>
    public static void StartRecalculationOfTimeBalances(long staffId, Date firstDayOfChanges)
    {
      // The date and staff-id overloads all wrap their arguments until they reach the dictionary
      // form that takes nullable dates, which alone starts the task. Every id in one call receives
      // the same start.
      StartRecalculationOfTimeBalances(staffId.ToEnumerable(), firstDayOfChanges);
    }

    /// <summary>
    /// start recalculation of time balances in background
    /// </summary>
    public static void StartRecalculationOfTimeBalances(long staffId, Date? firstDayOfChanges)
    {
      StartRecalculationOfTimeBalances(staffId.ToEnumerable(), firstDayOfChanges);
    }

    /// <summary>
    /// start recalculation of time balances in background
    /// </summary>
    public static void StartRecalculationOfTimeBalances(IEnumerable<long> staffIds, Date firstDayOfChanges)
    {
      // ToDictionary throws on duplicate keys, so the staff id sequence passed to these overloads
      // must not repeat an id.
      StartRecalculationOfTimeBalances(staffIds
        .ToDictionary(x => x, y => (Date?)firstDayOfChanges));
    }

    /// <summary>
    /// start recalculation of time balances in background
    /// </summary>
    public static void StartRecalculationOfTimeBalances(IEnumerable<long> staffIds, Date? firstDayOfChanges)
    {
      StartRecalculationOfTimeBalances(staffIds.ToDictionary(x => x, y => firstDayOfChanges));
    }

    /// <summary>
    /// start recalculation of time balances in background
    /// </summary>
    public static void StartRecalculationOfTimeBalances(IDictionary<long, Date> firstDayOfChangesForStaff)
    {
      // Converting to nullable dates lets callers with fixed dates and callers with no start share
      // one implementation.
      StartRecalculationOfTimeBalances(firstDayOfChangesForStaff
        .ToDictionary(kvp => kvp.Key, kvp => (Date?)kvp.Value));
    }

    /// <summary>
    /// start recalculation of time balances in background
    /// </summary>
    public static void StartRecalculationOfTimeBalances(IDictionary<long, Date?> firstDayOfChangesForStaff)
    {
      // Starts one background task, does not wait for it, and returns at once; the caller learns
      // nothing about success.
      DefaultTaskScheduler.StartNewAsync(
        async () =>
        {
          using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
          {
            dependencyResolver.Resolve<ITimeAccountManagementCore>();
            Lazy<ITimeAccountBalanceCalculationCore> timeAccountBalanceCalculationCore = dependencyResolver.Resolve<Lazy<ITimeAccountBalanceCalculationCore>> ();
            // group staff ids by the date to start recalculation
            IEnumerable<KeyValuePair<Date?, IEnumerable<long>>> staffIdsGroupedByStartDateOfRecalculation = firstDayOfChangesForStaff
              .GroupBy(x => x.Value)
              .Select(x => new KeyValuePair<Date?, IEnumerable<long>>(x.Key, x.Select(y => y.Key).ToList()))
              .ToList();
            foreach (KeyValuePair<Date?, IEnumerable<long>> kvp in staffIdsGroupedByStartDateOfRecalculation)
            {
              Date? recalculationStart = kvp.Key;
              IEnumerable<long> recalculationStaffIds = kvp.Value;
              // Each group's failure is logged and the loop moves on, so one failing start date
              // does not stop the other groups. CancellationToken.None makes the calculation run
              // to the end once it has started.
              try
              {
                await timeAccountBalanceCalculationCore.Value
                  .CalculateTimeBalanceForSeveralStaffAsync(recalculationStaffIds, recalculationStart, CancellationToken.None);
              }
              catch (Exception exception)
              {
                logger.Error("automatic calculation after updated entities failed", exception);
              }
            }
          }
        }, "recalculation of time balances");
    }

    /// <summary>
    /// start recalculation of leave information in background
    /// </summary>
    public static void StartRecalculationOfLeaveInformation(long staffId, Eq3Year year)
    {
      // These leave overloads wrap a single staff id or a single year, and all end in one of the
      // two dictionary forms below. Those forms differ only in recalculating a year frame or
      // everything from a starting year on.
      StartRecalculationOfLeaveInformation(staffId.ToEnumerable(), new YearFrame(year));
    }

    /// <summary>
    /// start recalculation of leave information in background
    /// </summary>
    public static void StartRecalculationOfLeaveInformation(long staffId, IYearFrame years)
    {
      StartRecalculationOfLeaveInformation(staffId.ToEnumerable(), years);
    }

    /// <summary>
    /// start recalculation of leave information in background starting in year on
    /// </summary>
    public static void StartRecalculationOfLeaveInformationStartingInYear(long staffId, Eq3Year startingYear)
    {
      StartRecalculationOfLeaveInformationStartingInYear(staffId.ToEnumerable(), startingYear);
    }

    /// <summary>
    /// start recalculation of leave information in background
    /// </summary>
    public static void StartRecalculationOfLeaveInformation(IEnumerable<long> staffIds, Eq3Year year)
    {
      StartRecalculationOfLeaveInformation(staffIds, new YearFrame(year));
    }

    /// <summary>
    /// start recalculation of leave information in background
    /// </summary>
    public static void StartRecalculationOfLeaveInformation(IEnumerable<long> staffIds, IYearFrame years)
    {
      // Every staff member gets the same year frame. As with the time balance overloads, a
      // repeated staff id would make ToDictionary throw.
      StartRecalculationOfLeaveInformation(staffIds.ToDictionary(x => x, y => years));
    }

    /// <summary>
    /// start recalculation of leave information in background starting in year on
    /// </summary>
    public static void StartRecalculationOfLeaveInformationStartingInYear(IEnumerable<long> staffIds, Eq3Year startingYear)
    {
      StartRecalculationOfLeaveInformationStartingInYear(staffIds.ToDictionary(x => x, y => startingYear));
    }

    /// <summary>
    /// start recalculation of leave information in background (each staff has its own year frame)
    /// </summary>
    public static void StartRecalculationOfLeaveInformation(IDictionary<long, IYearFrame> yearsForStaff)
    {
      // Starts one background task that recalculates staff members one after another, each with
      // their own year frame. The caller does not wait for it.
      DefaultTaskScheduler.StartNewAsync(
        async () =>
        {
          using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
          {
            Lazy<ILeaveCore> leaveCore = dependencyResolver.Resolve<Lazy<ILeaveCore>>();
            // Each staff member gets a separate call, because the year frames can differ between
            // members.
            foreach (long staffId in yearsForStaff.Keys)
            {
              IYearFrame yearsToBeUpdated = yearsForStaff[staffId];
              // The call is awaited before the next staff member starts, and there is no catch
              // here: an exception ends the loop and leaves the remaining staff members
              // unprocessed for this batch.
              await leaveCore.Value.RecalculateStaffLeaveInformationAsync(staffId.ToEnumerable(), yearsToBeUpdated, false, true, CancellationToken.None);
            }
          }
        }, "recalculation of leave information");
    }

    /// <summary>
    /// start recalculation of leave information in background (each staff has its own starting year)
    /// </summary>
    public static void StartRecalculationOfLeaveInformationStartingInYear(IDictionary<long, Eq3Year> startingYearsForStaff)
    {
      // Works like the year frame form, except that each staff member is recalculated from a
      // starting year onward rather than over a bounded frame.
      DefaultTaskScheduler.StartNewAsync(
        async () =>
        {
          using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
          {
            Lazy<ILeaveCore> leaveCore = dependencyResolver.Resolve<Lazy<ILeaveCore>>();
            // Runs one staff member at a time, in dictionary key order, with no cancellation once
            // the task has started.
            foreach (long staffId in startingYearsForStaff.Keys)
            {
              Eq3Year currentvalue = startingYearsForStaff[staffId];
              await leaveCore.Value
                .RecalculateStaffLeaveInformationFromYearOnAsync(staffId.ToEnumerable(), currentvalue, false, true, CancellationToken.None);
            }
          }
        }, "recalculation of time balances"); // Background execution without using Hanfire, due automatic authentication is not available in background jobs
    }
  }
}
