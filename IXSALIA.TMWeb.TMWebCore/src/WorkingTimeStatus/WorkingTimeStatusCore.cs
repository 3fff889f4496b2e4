/*
 * Turns working time bookings into a working time status per staff, both on request and as a push
 * feed. Each non-empty batch of calculated working day events starts background work. That work
 * resolves its services from a new dependency scope, picks each staff member's evaluation for the
 * current working day and sends the resulting status change events to every subscribed observer.
 * The on-request query instead uses the injected services, fetching bookings once for a time frame
 * that spans all staff and then splitting them per person. The observer list is shared state
 * between subscribing and notifying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.TMWebCore.WorkingTimeStatus
{
	public class WorkingTimeStatusCore : IWorkingTimeStatusCore,
		IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>,
		ITMWebObservable<IEnumerable<WorkingTimeStatusChangedEvent>>
	{
		#region Interface Members

		/// <summary>
		/// Only the on-request query uses these fields; the lazy ones create their service the
		/// first time that query touches it.
		/// </summary>
		public WorkingTimeStatusCore(IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore,IStaffCore staffCore, Lazy<IContractAnalysisCore> lazyContractAnalysisCore, Lazy<IGetTimeBookingCore> lazyGetTimeBookingCore, Lazy<IWorkingDayCalculationCompositionCore> lazyWorkingDayCalculationCompositionCore)
		{
			this.workingTimeStatusCalculationCore = workingTimeStatusCalculationCore;
			this.staffCore = staffCore;
			this.lazyContractAnalysisCore = lazyContractAnalysisCore;
			this.lazyGetTimeBookingCore = lazyGetTimeBookingCore;
			this.lazyWorkingDayCalculationCompositionCore = lazyWorkingDayCalculationCompositionCore;
		}

		void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnCompleted()
		{
			// nothing to do
		}

		void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnError(Exception error)
		{
			// nothing to do
		}

		void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnNext(IEnumerable<CalculatedEvaluatedWorkingDayEvent> value)
		{
			// Null or empty batches stop here, so observers get no notification for them.
			if (value == null || value.Empty())
			{
				return;
			}
			// Runs without being awaited, so the sender of the event does not wait for the status
			// calculation.
			DefaultTaskScheduler.StartNewAsync(async () =>
			{
				await OnNextAsync(value);
			}, "async handler for observer pattern for calculated evaluated working days");
		}

		#endregion

		#region Private Members

		private async Task OnNextAsync(IEnumerable<CalculatedEvaluatedWorkingDayEvent> value, CancellationToken cancellationToken = default)
		{
			// Services come from this scope and not from the fields, so the background work uses
			// its own instances, which are disposed when the block ends.
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				IStaffCore staffCore = dependencyResolver.Resolve<IStaffCore>();
				IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore = dependencyResolver.Resolve<IWorkingTimeStatusCalculationCore>();
				IContractAnalysisCore contractAnalysisCore = dependencyResolver.Resolve<IContractAnalysisCore>();

				// Materialized once because the same ids feed two fetches.
				IEnumerable<long> idsOfInvolvedStaff = value
					.Select(x => x.CalculatedEvaluatedWorkingDay.StaffId)
					.Distinct()
					.ToList();

				IEnumerable<StaffDto> allStaff = await staffCore.GetStaffAsync(idsOfInvolvedStaff, cancellationToken);
				IEnumerable<WorkingDayDefinitionDto> currentWorkingDayDefinitionsOfStaff = await contractAnalysisCore.GetWorkingDayDefinitionsOfTimestampAsync(idsOfInvolvedStaff, DateTime.Now, cancellationToken);

				IList<WorkingTimeStatusWithStaffInformationDto> updatedWorkingTimeStatus = new List<WorkingTimeStatusWithStaffInformationDto>();
				foreach (var evaluatedWorkingDaysOfAllStaffOfCurrentDay in value.Select(x => x.CalculatedEvaluatedWorkingDay).GroupBy(x => x.StaffId))
				{
					long staffId = evaluatedWorkingDaysOfAllStaffOfCurrentDay.Key;
					// Single throws if the contract lookup returns no definition or several for
					// one staff member, which faults this background work.
					WorkingDayDefinitionDto currentWorkingDayDefinitionsOfCurrentStaff = currentWorkingDayDefinitionsOfStaff.Single(workingDayDefinition => workingDayDefinition.StaffId == staffId);

					// Only the evaluation dated on the current working day counts. For example, a
					// batch with Monday and Tuesday for staff 7, whose current definition is
					// Tuesday, uses only Tuesday. Two events for the same staff and date make
					// SingleOrDefault throw.
					EvaluatedWorkingDayDto evaluatedWorkingDayOfCurrentDay = evaluatedWorkingDaysOfAllStaffOfCurrentDay.SingleOrDefault(x => currentWorkingDayDefinitionsOfCurrentStaff.Date == x.Date);
					if (evaluatedWorkingDayOfCurrentDay != null)
					{
						// An invalid evaluation gives no bookings, so its status is calculated
						// from an empty booking list. Absences are always empty on this path.
						var calculationTimeBookings = evaluatedWorkingDayOfCurrentDay.IsValid
							? evaluatedWorkingDayOfCurrentDay.Evaluation.TimeBookingPairs.SelectMany(timeBookingPair => timeBookingPair.TimeBookings).ToList()
							: Enumerable.Empty<CalculationTimeBookingDto>();

						updatedWorkingTimeStatus.Add(GenerateWorkingTimeStatusWithStaffInformation(
							workingTimeStatusCalculationCore,
							staff: allStaff.Single(x => x.Id == evaluatedWorkingDayOfCurrentDay.StaffId),
							timeBookings: calculationTimeBookings,
							evaluatedAbsences: Enumerable.Empty<EvaluatedAbsenceDto>(),
							workSchedule: currentWorkingDayDefinitionsOfCurrentStaff.RelevantWorkSchedule
						));
					}
				}
				// Called even when no day matched, so observers can get an empty batch.
				InformObservers(updatedWorkingTimeStatus);
			}
		}

		public void SubscribeMany(IObserver<IEnumerable<WorkingTimeStatusChangedEvent>>[] observers)
		{
			foreach (IObserver<IEnumerable<WorkingTimeStatusChangedEvent>> observer in observers)
			{
				// A repeated observer is added only once, because Subscribe checks the list.
				Subscribe(observer);
			}
		}

		public IDisposable Subscribe(IObserver<IEnumerable<WorkingTimeStatusChangedEvent>> observer)
		{
			// The lookup uses the observer's equality. A second subscription adds nothing, but it
			// still returns a new unsubscriber for the same list entry.
			if (!observers.Contains(observer))
			{
				observers.Add(observer);
			}
			return new Unsubscriber<IEnumerable<WorkingTimeStatusChangedEvent>>(observers, observer);
		}

		private void InformObservers(IEnumerable<WorkingTimeStatusWithStaffInformationDto> updatedWorkingTimeStatus)
		{
			// Built once and shared by all observers.
			IEnumerable<WorkingTimeStatusChangedEvent> workingTimeStatusChangedEvents = updatedWorkingTimeStatus
				.Select(x => new WorkingTimeStatusChangedEvent(x))
				.ToList();

			foreach (var observer in observers)
			{
				// Each observer gets its own scheduled task, so a slow observer does not hold up
				// the rest, and the order of delivery is not fixed.
				DefaultTaskScheduler.StartNew(() =>
				{
					observer.OnNext(workingTimeStatusChangedEvents);
				}, "observer pattern for updated working time status");
			}
		}

		public async Task<IEnumerable<WorkingTimeStatusWithStaffInformationDto>> GetWorkingTimeStatusWithStaffInformationAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(staffIds);

			// One timestamp is captured so every lookup below refers to the same moment.
			DateTime now = DateTime.Now;
			IEnumerable<StaffDto> allStaff = await this.staffCore.GetStaffAsync(staffIds, cancellationToken);
			IEnumerable<EvaluatedWorkingDayDto> allEvaluatedWorkingDays = await this.WorkingDayCalculationCompositionCore.GetEvaluatedWorkingDaysAsync(staffIds, now.ToItensoDate(), overallSettings: null, cancellationToken: cancellationToken);
			// Absences of all staff are gathered from valid evaluations only and are filtered per
			// person further down.
			IEnumerable<EvaluatedAbsenceDto> evaluatedAbsences = allEvaluatedWorkingDays
				.Where(x => x.IsValid)
				.SelectMany(x => x.Evaluation.AbsenceEvaluation.EvaluatedAbsences)
				.ToList();
			IDictionary<long, WorkingDayDefinitionDto> currentWorkingDayDefinitionOfStaff = new Dictionary<long, WorkingDayDefinitionDto>();
			// The definitions are fetched one at a time, with one awaited call per staff member;
			// an entry can be null.
			foreach (StaffDto singleStaff in allStaff)
			{
				currentWorkingDayDefinitionOfStaff[singleStaff.Id] = await this.ContractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(singleStaff.Id, now, cancellationToken);
			}
			// Null definitions and those without a validity period do not shape the fetch window.
			IEnumerable<WorkingDayDefinitionDto> validWorkingDayDefinitions = currentWorkingDayDefinitionOfStaff.Values.Where(x => x != null && x.IsValidityTimePeriodAvailable).ToList();
			// When no definition is usable, the window stays Never.
			IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.ITimeFrame timeFrameForFetchingTimeBookings = IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.TimeFrame.Never;
			if (validWorkingDayDefinitions.Any())
			{
				// The window runs from the earliest adjusted start to the latest adjusted end. For
				// example, staff A from 06:00 to 14:00 and staff B from 08:00 to 22:00 give 06:00
				// to 22:00.
				timeFrameForFetchingTimeBookings = new IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.TimeFrame(validWorkingDayDefinitions.Min(x => x.AdjustedStartOfWorkingDay), validWorkingDayDefinitions.Max(x => x.AdjustedEndOfWorkingDay), Itenso.TimePeriod.IntervalEdge.Open);
			}
			// No staff filter is passed here; each person's bookings are picked out in the loop
			// below.
			IEnumerable<CalculationTimeBookingDto> timeBookings = await this.TimeBookingCore.GetCalculationTimeBookingsAsync(timeFrameForFetchingTimeBookings, staffIds: null, cancellationToken: cancellationToken);

			IList<WorkingTimeStatusWithStaffInformationDto> result = new List<WorkingTimeStatusWithStaffInformationDto>();
			foreach (StaffDto singleStaff in allStaff)
			{
				// A key exists for every staff member because the first loop ran over the same
				// collection.
				WorkingDayDefinitionDto workingDayDefinition = currentWorkingDayDefinitionOfStaff[singleStaff.Id];
				// Keeps only the bookings inside this person's own validity period. A null
				// definition, or one without a period, leaves this person with no bookings.
				IEnumerable<CalculationTimeBookingDto> timeBookingsOfCurrentStaff = timeBookings
					.Where(tb => tb.StaffId == singleStaff.Id && workingDayDefinition != null && workingDayDefinition.IsValidityTimePeriodAvailable && workingDayDefinition.ValidityTimePeriod.HasInside(tb.CalculationTimestamp.DateTime))
					.ToList();

				// A missing definition passes a null schedule, which makes the result
				// NotCalculable.
				result.Add(GenerateWorkingTimeStatusWithStaffInformation(workingTimeStatusCalculationCore, singleStaff, timeBookingsOfCurrentStaff, evaluatedAbsences.Where(x => x.StaffId == singleStaff.Id).ToList(), workingDayDefinition?.RelevantWorkSchedule));
			}
			return result;
		}

		private static WorkingTimeStatusWithStaffInformationDto GenerateWorkingTimeStatusWithStaffInformation(IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore, StaffDto staff, IEnumerable<CalculationTimeBookingDto> timeBookings, IEnumerable<EvaluatedAbsenceDto> evaluatedAbsences, DailyWorkScheduleDto workSchedule)
		{
			// The status always starts from NoWorkingTime and replays the booking types in
			// timestamp order, so the result depends only on the order of these bookings.
			WorkingTimeStatusType workingStatus = workingTimeStatusCalculationCore.CalculateWorkingStatus(
				oldStatus: WorkingTimeStatusType.NoWorkingTime,
				bookingTypes: timeBookings.OrderBy(x => x.CalculationTimestamp).Select(x => x.BookingType).ToList()
			);

			// Available needs a schedule whose IsWorkingDay has a value. Otherwise the result is
			// NotCalculable and IsWorkingDay stays null.
			WorkingTimeStatusOfStaffValidityType validity = workSchedule?.IsWorkingDay != null ? (WorkingTimeStatusOfStaffValidityType.Available) : (WorkingTimeStatusOfStaffValidityType.NotCalculable);
			return new WorkingTimeStatusWithStaffInformationDto
			{
				Staff = staff,
				WorkingTimeStatus = workingStatus,
				EvaluatedAbsences = evaluatedAbsences,
				IsWorkingDay = workSchedule?.IsWorkingDay,
				Validity = validity
			};
		}

		#endregion

		#region Private Unterelemente

		private readonly IWorkingTimeStatusCalculationCore workingTimeStatusCalculationCore;
		/// <summary>
		/// Shared by Subscribe, the unsubscribers and InformObservers.
		/// </summary>
		private readonly List<IObserver<IEnumerable<WorkingTimeStatusChangedEvent>>> observers = new List<IObserver<IEnumerable<WorkingTimeStatusChangedEvent>>>();

		private readonly Lazy<IContractAnalysisCore> lazyContractAnalysisCore;
		private readonly Lazy<IGetTimeBookingCore> lazyGetTimeBookingCore;
		private readonly Lazy<IWorkingDayCalculationCompositionCore> lazyWorkingDayCalculationCompositionCore;

		/// <summary>
		/// Reading Value creates the service on first use and returns the same instance after that.
		/// </summary>
		private IContractAnalysisCore ContractAnalysisCore => lazyContractAnalysisCore.Value;
		private IGetTimeBookingCore TimeBookingCore => lazyGetTimeBookingCore.Value;
		private IWorkingDayCalculationCompositionCore WorkingDayCalculationCompositionCore => lazyWorkingDayCalculationCompositionCore.Value;
        private readonly IStaffCore staffCore;

        #endregion Private Unterelemente
    }
}
