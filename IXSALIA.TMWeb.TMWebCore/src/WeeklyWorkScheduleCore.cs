/*
 * Manages weekly work schedules and the daily work schedules they are made of. It validates input,
 * checks time-account locks and persists through the injected data accessor. Contract lookups go
 * through a lazily resolved contract core, and observers are told about every successful change.
 * Creating or copying a weekly schedule runs as one ReadCommitted transaction and chains the
 * daily-schedule and edit methods inside it. Most edits, deletes and daily-schedule writes first
 * ask the editability report whether a closed time account blocks the change. Read methods fill in
 * derived flags such as validity, editability and deletability before returning DTOs.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule.Manipulate;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week.AssignmentInfo;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore
{
	/// <summary>
	/// Holds two observer lists, one for weekly and one for daily changes. Subscribe adds to them
	/// and the Inform methods read them after each successful create, edit or delete. Transactions
	/// come from the TransactionCore base through GenerateTransactionHandlerWrapper.
	/// </summary>
	public class WeeklyWorkScheduleCore
		: TransactionCore,
			IWeeklyWorkScheduleCore
	{
		/// <summary>
		/// Loop bound for walking one week, as in the integrity and validity-period checks. Those
		/// checks rely on ValidityPeriodPerWeekdayDto.GetAsArray returning this many rows.
		/// </summary>
		public const int AmountOfWeekdays = 7;

		/// <summary>
		/// The first access resolves the Lazy, so the contract core is only built once a
		/// contract-related method actually runs.
		/// </summary>
		private IContractCore ContractCore => lazyContractCore.Value;

		private readonly IWeeklyWorkScheduleDataAccessor weeklyWorkScheduleDataAccessor;
		private readonly Lazy<IContractCore> lazyContractCore;

		/// <summary>
		/// Shared with every Unsubscriber handed out by Subscribe, so disposing a subscription
		/// edits this same list.
		/// </summary>
		private readonly List<IObserver<IList<WeeklyWorkScheduleChangedEvent>>> weeklyWorkScheduleObservers = new List<IObserver<IList<WeeklyWorkScheduleChangedEvent>>>();
		private readonly List<IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>> dailyWorkScheduleObservers = new List<IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>>();

		/// <summary>
		/// Only stores the dependencies; the Lazy is not evaluated here.
		/// </summary>
		public WeeklyWorkScheduleCore(
			IWeeklyWorkScheduleDataAccessor weeklyWorkSchedule,
			Lazy<IContractCore> lazyContractCore)
		{
			weeklyWorkScheduleDataAccessor = weeklyWorkSchedule;
			this.lazyContractCore = lazyContractCore;
		}

		#region Weekly Work Schedule

		public async Task<WeeklyWorkScheduleDto> CreateWeeklyWorkScheduleAsync(CreateWeeklyWorkScheduleDto weeklyWorkScheduleToCreate,
			bool isCreatingDefaultWorkSchedule = true,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(weeklyWorkScheduleToCreate);
			
			// Subscribers are informed only after the transactional create returns, so a failed
			// create sends no Added event.
			var result = await CreateWeeklyWorkScheduleWithTransactionAsync(weeklyWorkScheduleToCreate, isCreatingDefaultWorkSchedule, cancellationToken);
			InformWeeklyWorkScheduleSubscribers(ChangedEventType.Added, result);
			return result;
		}

		private async Task<WeeklyWorkScheduleDto> CreateWeeklyWorkScheduleWithTransactionAsync(
			CreateWeeklyWorkScheduleDto weeklyWorkScheduleToCreate,
			bool isCreatingDefaultWorkSchedule = true,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(weeklyWorkScheduleToCreate);
			// Name length and number uniqueness are checked before the transaction opens, so
			// invalid input never starts a transaction.
			await CheckBasicWeeklyWorkScheduleAsync(weeklyWorkScheduleToCreate, cancellationToken);

			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
			{
				// The first insert stores the schedule with no weekday assignments; the default
				// branch below then fills all seven days.
				var result = await weeklyWorkScheduleDataAccessor.CreateWeeklyWorkScheduleAsync(weeklyWorkScheduleToCreate.ToWeeklyWorkScheduleDto(), cancellationToken);
				if (isCreatingDefaultWorkSchedule)
				{
					var weeklyWorkScheduleToEdit = result.ToEditWeeklyWorkScheduleDto();
					// One shared non-working daily schedule is created and reused for all seven
					// weekdays. This keeps the new weekly schedule valid under the
					// every-weekday-assigned rule.
					var nonWorkingDayWorkScheduleTemplate = GetDailyWorkScheduleTemplateForNonWorkingDayWorkScheduleOfNewWeeklyWorkSchedule();
					var nonWorkingDayWorkScheduleToCreate = new DailyWorkScheduleOfWeeklyWorkScheduleDto(nonWorkingDayWorkScheduleTemplate) { WeeklyWorkScheduleId = result.Id };
					var nonWorkingDayWorkScheduleCreated = await CreateDailyWorkScheduleAsync(nonWorkingDayWorkScheduleToCreate, cancellationToken);
					weeklyWorkScheduleToEdit.MondayWorkScheduleId = nonWorkingDayWorkScheduleCreated.Id;
					weeklyWorkScheduleToEdit.TuesdayWorkScheduleId = nonWorkingDayWorkScheduleCreated.Id;
					weeklyWorkScheduleToEdit.WednesdayWorkScheduleId = nonWorkingDayWorkScheduleCreated.Id;
					weeklyWorkScheduleToEdit.ThursdayWorkScheduleId = nonWorkingDayWorkScheduleCreated.Id;
					weeklyWorkScheduleToEdit.FridayWorkScheduleId = nonWorkingDayWorkScheduleCreated.Id;
					weeklyWorkScheduleToEdit.SaturdayWorkScheduleId = nonWorkingDayWorkScheduleCreated.Id;
					weeklyWorkScheduleToEdit.SundayWorkScheduleId = nonWorkingDayWorkScheduleCreated.Id;
					// The stored schedule is re-read through the edit, so the invalidity check
					// below runs on what was persisted. Any missing weekday makes it throw from
					// inside the transaction delegate.
					result = await weeklyWorkScheduleDataAccessor.EditWeeklyWorkScheduleAsync(weeklyWorkScheduleToEdit, cancellationToken);
					if (GetReasonsOfInvalidityOfWeeklyWorkSchedule(result).Any())
					{
						throw new InvalidOperationException();
					}
				}

				return result;
			}, nameof(CreateWeeklyWorkScheduleWithTransactionAsync));
		}

		/// <summary>
		/// Template for the placeholder day: not a working day, zero allocated time, and a fixed
		/// display name.
		/// </summary>
		private static DailyWorkScheduleTemplateDto GetDailyWorkScheduleTemplateForNonWorkingDayWorkScheduleOfNewWeeklyWorkSchedule()
		{
			return new DailyWorkScheduleTemplateDto
			{
				IsWorkingDay = false,
				AllocatedTime = TimeSpan.FromHours(0),
				Name = "Arbeitsfrei"
			};
		}

		/// <summary>
		/// Copies a weekly schedule inside one transaction. It creates an empty shell, recreates
		/// each distinct daily schedule of the template under the new id, maps them to the same
		/// weekdays, and then runs the full edit validation. A missing template or a failing step
		/// surfaces as an exception from within the transaction.
		/// </summary>
		public async Task<WeeklyWorkScheduleDto> CopyWeeklyWorkScheduleAsync(
			long idOfWeeklyWorkScheduleToCopy,
			CreateWeeklyWorkScheduleDto basicInformation,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(basicInformation);

			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
			{
				var template = await GetWeeklyWorkScheduleAsync(idOfWeeklyWorkScheduleToCopy, cancellationToken: cancellationToken);

				// Note: Currently disabled trigger for intial create call since these work schedules might break
				// Business Rules: "dailyWorkSchedule.WorkingTimePeriods != null" in DailyWorkScheduleUtils.AreWorkingTimePeriodsValidAtAnyWorkingDay()
				var copy = await CreateWeeklyWorkScheduleAsync(basicInformation, isCreatingDefaultWorkSchedule: false, cancellationToken: cancellationToken);
				// The validity period is copied as a new DTO built from the template's, so the
				// copy does not share the template's object.
				var editWeeklyWorkSchedule = copy.ToEditWeeklyWorkScheduleDto();
				editWeeklyWorkSchedule.ValidityPeriodPerWeekday = new ValidityPeriodPerWeekdayDto(template.ValidityPeriodPerWeekday);

				// Keyed by daily schedule id, each value being the weekdays that use it. A daily
				// schedule used on several days is therefore copied once and assigned to all of
				// those days.
				var dayOfWeeksOfDailyWorkSchedules = template.GetDayOfWeeksOfDailyWorkSchedules();

				foreach (var idOfWorkScheduleToCopy in dayOfWeeksOfDailyWorkSchedules.Keys)
				{
					var dayOfWeeksToAssign = dayOfWeeksOfDailyWorkSchedules[idOfWorkScheduleToCopy];
					// Single throws if the id is missing from DailyWorkSchedules or occurs there
					// more than once.
					var workScheduleToCopy = template.DailyWorkSchedules.Single(x => x.Id == idOfWorkScheduleToCopy);
					// This mutates the template's daily schedule object so that
					// CreateDailyWorkScheduleAsync stores it under the copy. The new row's id
					// comes back on createdWorkSchedule.
					workScheduleToCopy.WeeklyWorkScheduleId = copy.Id;
					
					var createdWorkSchedule = await CreateDailyWorkScheduleAsync(workScheduleToCopy, cancellationToken);

					editWeeklyWorkSchedule.SetWorkScheduleOnDayOfWeeks(createdWorkSchedule.Id, dayOfWeeksToAssign);
				}

				// The public edit path re-validates the copy. Every daily schedule id assigned
				// above belongs to the copy, so the belongs-to-another-schedule check passes, and
				// Edited subscribers are informed.
				return await EditWeeklyWorkScheduleAsync(editWeeklyWorkSchedule, cancellationToken);
			}, nameof(CopyWeeklyWorkScheduleAsync));
		}

		/// <summary>
		/// Sets validity and modification flags on each result. Each item costs one
		/// contract-assignment query plus one deletability query per daily schedule.
		/// </summary>
		public async Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(CancellationToken cancellationToken = default)
		{
			var weeklyWorkSchedules = await weeklyWorkScheduleDataAccessor.GetWeeklyWorkSchedulesAsync(cancellationToken);

			foreach (var weeklyWorkSchedule in weeklyWorkSchedules)
			{
				await SetFlagsOfWeeklyWorkScheduleAsync(weeklyWorkSchedule, true, cancellationToken);
			}

			return weeklyWorkSchedules;
		}

		public Task<IEnumerable<WeeklyWorkScheduleMinimumDto>> GetWeeklyWorkSchedulesMinimumAsync(CancellationToken cancellationToken = default)
		{
			return weeklyWorkScheduleDataAccessor.GetWeeklyWorkSchedulesMinimumAsync(cancellationToken);
		}

		/// <summary>
		/// With modificationFlagsNeeded false only Validity is set, which skips the
		/// per-daily-schedule data accessor calls.
		/// </summary>
		public async Task<WeeklyWorkScheduleDto> GetWeeklyWorkScheduleAsync(
			long weeklyWorkScheduleId,
			bool modificationFlagsNeeded = true,
			CancellationToken cancellationToken = default)
		{
			var weeklyWorkSchedule = await weeklyWorkScheduleDataAccessor.GetWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken);
			await SetFlagsOfWeeklyWorkScheduleAsync(weeklyWorkSchedule, modificationFlagsNeeded, cancellationToken);

			return weeklyWorkSchedule;
		}

		/// <summary>
		/// Unlike the other getters, this overload sets no flags, so Validity, IsEditable and
		/// IsDeletable keep whatever the data accessor produced.
		/// </summary>
		public Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(IEnumerable<long> weeklyWorkScheduleIds)
		{
			return weeklyWorkScheduleDataAccessor.GetWeeklyWorkSchedulesAsync(weeklyWorkScheduleIds);
		}

		public async Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesOfWeeklyWorkScheduleAsync(
			long weeklyWorkScheduleId,
			CancellationToken cancellationToken = default)
		{
			var dailyWorkSchedules = await weeklyWorkScheduleDataAccessor.GetDailyWorkSchedulesOfWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken);

			foreach (var dailyWorkSchedule in dailyWorkSchedules)
			{
				await SetModifyFlagsOfDailyWorkScheduleAsync(dailyWorkSchedule, cancellationToken);
			}

			return dailyWorkSchedules;
		}

		/// <summary>
		/// Proposes a blank schedule with the next free number, which is the highest existing
		/// number plus one. For example, existing numbers 3 and 7 give 8, and no schedules give 1.
		/// The DTO is not stored.
		/// </summary>
		public async Task<WeeklyWorkScheduleDto> GetDefaultWeeklyWorkScheduleAsync(CancellationToken cancellationToken = default)
		{
			var weeklyWorkSchedulesMinimum = await weeklyWorkScheduleDataAccessor.GetWeeklyWorkSchedulesMinimumAsync(cancellationToken);
			var maxNumber = (weeklyWorkSchedulesMinimum.Count() > 0) ? weeklyWorkSchedulesMinimum.Select(w => w.Number).Max() + 1 : 1;

			var result = new WeeklyWorkScheduleDto
			{
				Number = maxNumber,
				ValidityPeriodPerWeekday = GenerateDefaultValidationTimeForWeeklyWorkSchedule()
			};

			return result;
		}

		/// <summary>
		/// Order matters: editability, field validation and then the time-account lock all run
		/// before anything is written. After the save, flags are set on the stored result and
		/// Edited subscribers are informed.
		/// </summary>
		public async Task<WeeklyWorkScheduleDto> EditWeeklyWorkScheduleAsync(
			EditWeeklyWorkScheduleDto weeklyWorkSchedule,
			CancellationToken cancellationToken = default)
		{
			// IsWeeklyWorkScheduleEditable returns true for every id, so this branch does not
			// throw as written.
			if (IsWeeklyWorkScheduleEditable(weeklyWorkSchedule.Id) == false)
				throw new WeeklyWorkScheduleIsNotEditableException();

			await CheckWeeklyWorkScheduleAsync(weeklyWorkSchedule, cancellationToken);
			await CheckIsTimeAccountOpenedForRelevantTimeRangesOfWeeklyWorkscheduleAsync(weeklyWorkSchedule.Id, cancellationToken);

			var editedWeeklyWorkSchedule = await weeklyWorkScheduleDataAccessor.EditWeeklyWorkScheduleAsync(weeklyWorkSchedule, cancellationToken);
			await SetFlagsOfWeeklyWorkScheduleAsync(editedWeeklyWorkSchedule, cancellationToken: cancellationToken);

			InformWeeklyWorkScheduleSubscribers(ChangedEventType.Edited, editedWeeklyWorkSchedule);
			return editedWeeklyWorkSchedule;
		}

		/// <summary>
		/// After the deletable and time-account checks, the data accessor deletes and returns the
		/// removed schedule, which is what subscribers receive.
		/// </summary>
		public async Task<WeeklyWorkScheduleDto> DeleteWeeklyWorkScheduleAsync(
			long weeklyWorkScheduleId,
			CancellationToken cancellationToken = default)
		{
			if (!IsWeeklyWorkScheduleDeletable(weeklyWorkScheduleId))
				throw new WeeklyWorkScheduleIsNotDeletableException();

			await CheckIsTimeAccountOpenedForRelevantTimeRangesOfWeeklyWorkscheduleAsync(weeklyWorkScheduleId, cancellationToken);

			var deletedWeeklyWorkSchedule = await weeklyWorkScheduleDataAccessor.DeleteWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken);
			InformWeeklyWorkScheduleSubscribers(ChangedEventType.Deleted, deletedWeeklyWorkSchedule);
			return deletedWeeklyWorkSchedule;
		}

		public Task<bool> IsWeeklyWorkScheduleExistingAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			return weeklyWorkScheduleDataAccessor.IsWeeklyWorkScheduleExistingAsync(weeklyWorkScheduleId, cancellationToken);
		}

		/// <summary>
		/// Returns true regardless of the id.
		/// </summary>
		public bool IsWeeklyWorkScheduleDeletable(long weeklyWorkScheduleId)
		{
			return true;
		}

		/// <summary>
		/// Returns true regardless of the id.
		/// </summary>
		public bool IsWeeklyWorkScheduleEditable(long weeklyWorkScheduleId)
		{
			return true;
		}

		public Task<bool> IsWeeklyWorkScheduleAssignedAnytimeToStaffViaContractAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			return weeklyWorkScheduleDataAccessor.IsWeeklyWorkScheduleAssignedAnytimeToStaffViaContractAsync(weeklyWorkScheduleId, cancellationToken);
		}

		/// <summary>
		/// The only rule checked is that all seven weekdays have a daily schedule. An empty result
		/// means valid, and SetFlagsOfWeeklyWorkScheduleAsync maps it to Valid.
		/// </summary>
		public IEnumerable<WeeklyWorkScheduleReasonOfInvalidityType> GetReasonsOfInvalidityOfWeeklyWorkSchedule(
			WeeklyWorkScheduleDto weeklyWorkSchedule)
		{
			CheckUtils.EnsureNotNull(weeklyWorkSchedule);

			var result = new List<WeeklyWorkScheduleReasonOfInvalidityType>();

			if (!HasEveryWeekdayOfWeeklyWorkScheduleAssignedWorkSchedule(weeklyWorkSchedule))
			{
				result.Add(WeeklyWorkScheduleReasonOfInvalidityType.NotEveryWeekdayHasAssignedWorkSchedule);
			}
			

			return result;
		}

		/// <summary>
		/// True only when all seven weekday ids are set. This overload works on stored schedules;
		/// the static one below applies the same rule to edit DTOs.
		/// </summary>
		private bool HasEveryWeekdayOfWeeklyWorkScheduleAssignedWorkSchedule(WeeklyWorkScheduleDto weeklyWorkSchedule)
		{
			CheckUtils.EnsureNotNull(weeklyWorkSchedule);

			if (weeklyWorkSchedule.MondayWorkScheduleId.HasValue && 
				weeklyWorkSchedule.TuesdayWorkScheduleId.HasValue &&
				weeklyWorkSchedule.WednesdayWorkScheduleId.HasValue &&
				weeklyWorkSchedule.ThursdayWorkScheduleId.HasValue && 
				weeklyWorkSchedule.FridayWorkScheduleId.HasValue &&
				weeklyWorkSchedule.SaturdayWorkScheduleId.HasValue && 
				weeklyWorkSchedule.SundayWorkScheduleId.HasValue)
			{
				return true;
			}

			return false;
		}

		private static bool HasEveryWeekdayOfWeeklyWorkScheduleAssignedWorkSchedule(EditWeeklyWorkScheduleDto weeklyWorkSchedule)
		{
			CheckUtils.EnsureNotNull(weeklyWorkSchedule);

			if (weeklyWorkSchedule.MondayWorkScheduleId.HasValue && 
				weeklyWorkSchedule.TuesdayWorkScheduleId.HasValue &&
				weeklyWorkSchedule.WednesdayWorkScheduleId.HasValue &&
				weeklyWorkSchedule.ThursdayWorkScheduleId.HasValue && 
				weeklyWorkSchedule.FridayWorkScheduleId.HasValue &&
				weeklyWorkSchedule.SaturdayWorkScheduleId.HasValue && 
				weeklyWorkSchedule.SundayWorkScheduleId.HasValue)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Only RelativeStart is set to zero; every other validity-period value keeps the DTO's own
		/// default.
		/// </summary>
		private static ValidityPeriodPerWeekdayDto GenerateDefaultValidationTimeForWeeklyWorkSchedule()
		{
			return new ValidityPeriodPerWeekdayDto
			{
				RelativeStart = TimeSpan.Zero
			};
		}

		/// <summary>
		/// Validity becomes the first reason found, or Valid when there is none. With
		/// modificationFlagsNeeded true it also sets editability, deletability and contract
		/// assignment, and recurses into each daily schedule's flags.
		/// </summary>
		private async Task SetFlagsOfWeeklyWorkScheduleAsync(
			WeeklyWorkScheduleDto weeklyWorkSchedule,
			bool modificationFlagsNeeded = true,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(weeklyWorkSchedule);

			var reasonsOfInvalidity = GetReasonsOfInvalidityOfWeeklyWorkSchedule(weeklyWorkSchedule);

			if (reasonsOfInvalidity.Any())
			{
				weeklyWorkSchedule.Validity = reasonsOfInvalidity.First();
			}
			else
			{
				weeklyWorkSchedule.Validity = WeeklyWorkScheduleReasonOfInvalidityType.Valid;
			}

			if (modificationFlagsNeeded)
			{
				weeklyWorkSchedule.IsEditable = IsWeeklyWorkScheduleEditable(weeklyWorkSchedule.Id);
				weeklyWorkSchedule.IsDeletable = IsWeeklyWorkScheduleDeletable(weeklyWorkSchedule.Id);
				weeklyWorkSchedule.IsAssignedAnytimeToStaffViaContract = await IsWeeklyWorkScheduleAssignedAnytimeToStaffViaContractAsync(weeklyWorkSchedule.Id, cancellationToken);

				foreach (var workSchedule in weeklyWorkSchedule.DailyWorkSchedules)
				{
					await SetModifyFlagsOfDailyWorkScheduleAsync(workSchedule, cancellationToken);
				}
			}
		}
		
		/// <summary>
		/// Create-time validation: names longer than 50 characters are rejected, and the number
		/// must not already be used.
		/// </summary>
		private async Task CheckBasicWeeklyWorkScheduleAsync(
			CreateWeeklyWorkScheduleDto weeklyWorkSchedule,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(weeklyWorkSchedule);

			if (weeklyWorkSchedule.Name.Length > 50)
				throw new WeeklyWorkScheduleNameIsInvalidException();

			// Passed as the id to exclude from the number-uniqueness check. The edit path instead
			// excludes the schedule's own id, so it may keep its current number.
			const long workScheduleIdToIgnore = 0L;
			if (await weeklyWorkScheduleDataAccessor.IsNumberForWeeklyWorkScheduleAlreadyUsedAsync(weeklyWorkSchedule.Number, workScheduleIdToIgnore, cancellationToken))
				throw new WeeklyWorkScheduleNumberIsInvalidException();
		}

		private async Task CheckWeeklyWorkScheduleAsync(
			EditWeeklyWorkScheduleDto weeklyWorkSchedule,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(weeklyWorkSchedule);

			// Loads the stored schedule to learn which daily schedules belong to it. A nonexistent
			// id fails according to whatever the data accessor does.
			var existingWorkSchedule = await GetWeeklyWorkScheduleAsync(weeklyWorkSchedule.Id, cancellationToken: cancellationToken);
			var workScheduleIdsOfOldWeeklyWorkSchedule = existingWorkSchedule.DailyWorkScheduleIds;
			// Every daily schedule id referenced by the edit must already belong to this weekly
			// schedule. Referencing another schedule's daily schedule throws.
			if (weeklyWorkSchedule.WorkScheduleIds.Where(workScheduleId => !workScheduleIdsOfOldWeeklyWorkSchedule.Contains(workScheduleId)).ToList().Any())
				throw new DailyWorkScheduleBelongsToAnotherWeeklyWorkScheduleException();

			if (weeklyWorkSchedule.Name.Length > 50)
				throw new WeeklyWorkScheduleNameIsInvalidException();

			if (await weeklyWorkScheduleDataAccessor.IsNumberForWeeklyWorkScheduleAlreadyUsedAsync(weeklyWorkSchedule.Number, weeklyWorkSchedule.Id, cancellationToken))
				throw new WeeklyWorkScheduleNumberIsInvalidException();
			
			// Throws ValidationTimePeriodStartAndEndDoNotFitInADayException when
			// IsValidityTimePeriodValid returns false.
			CheckIsValidityTimePeriodValid(weeklyWorkSchedule.ValidityPeriodPerWeekday);

			// This runs last, so an edit that leaves a weekday empty fails here even when every
			// other field is valid.
			if (!HasEveryWeekdayOfWeeklyWorkScheduleAssignedWorkSchedule(weeklyWorkSchedule))
				throw new WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkScheduleException(weeklyWorkSchedule.Id, weeklyWorkSchedule.Name);
		}

		/// <summary>
		/// Editability is derived only from the removability of the contracts that use this weekly
		/// schedule. Their reasons, such as a closed time account, are merged into one result.
		/// </summary>
		public async Task<ObjectManipulabilityDto> GetWeeklyWorkScheduleEditabilityWithReasonsAsync(long weeklyWorkScheduleId,
			CancellationToken cancellationToken = default)
		{
			var objectManipulability = new ObjectManipulabilityDto();
			await ConsiderContractRemovabilityInObjectManipulabilityAsync(objectManipulability, weeklyWorkScheduleId, cancellationToken);

			return objectManipulability;
		}

		/// <summary>
		/// Same contract-based reasons as editability, plus an AssignedToStaff warning when the
		/// schedule was ever assigned to staff through a contract.
		/// </summary>
		public async Task<ObjectManipulabilityDto> GetWeeklyWorkScheduleRemovabilityWithReasonsAsync(long weeklyWorkScheduleId,
			CancellationToken cancellationToken = default)
		{
			var objectManipulability = new ObjectManipulabilityDto();
			await ConsiderContractRemovabilityInObjectManipulabilityAsync(objectManipulability, weeklyWorkScheduleId, cancellationToken);

			var weeklyWorkSchedule = await GetWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken: cancellationToken);
			if (weeklyWorkSchedule.IsAssignedAnytimeToStaffViaContract)
				objectManipulability.AddWarning(ManipulabilityWarningType.AssignedToStaff);

			return objectManipulability;
		}

		private async Task ConsiderContractRemovabilityInObjectManipulabilityAsync(ObjectManipulabilityDto objectManipulability,
			long weeklyWorkScheduleId,
			CancellationToken cancellationToken = default)
		{
			// Makes one removability query per contract. With no contracts the result stays a
			// fresh ObjectManipulabilityDto.
			var ContractsOfWeeklyWorkSchedule = await ContractCore.GetContractsOfWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken);
			foreach (var Contract in ContractsOfWeeklyWorkSchedule)
			{
				var ContractManipulability = await ContractCore.GetContractRemovabilityWithReasonsAsync(Contract, cancellationToken);
				objectManipulability.Import(ContractManipulability);
			}
		}

		/// <summary>
		/// Walks seven consecutive dates so that each DayOfWeek is visited exactly once. For each
		/// weekday that has a daily schedule, it checks that schedule against the validity interval
		/// of that date, and only days with at least one problem are returned.
		/// </summary>
		public IEnumerable<BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto> GetBadIntegrityReasonsOfWeeklyWorkSchedule(WeeklyWorkScheduleDto weeklyWorkSchedule)
		{
			CheckUtils.EnsureNotNull(weeklyWorkSchedule);

			if (weeklyWorkSchedule.ValidityPeriodPerWeekday == null)
			{
				throw new ArgumentNullException("weeklyWorkSchedule.ValidityPeriodPerWeekday");
			}

			//Start at every Monday (because of ValidityPeriodPerWeekday)
			Date date = new Date(2016, 1, 4);
			IList<BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto> result = new List<BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto>();
			// The date is advanced before use, so the dates checked are the seven days after the
			// start date. Seven consecutive days still cover each weekday once.
			for (var i = 0; i < AmountOfWeekdays; i++)
			{
				date = new Date(date.DateTime.AddDays(1));
				
				// The interval is computed for the concrete date because validity periods may
				// start before or end after midnight relative to that day.
				ITimeFrame validityTimePeriodOfAssignedDate = weeklyWorkSchedule.ValidityPeriodPerWeekday.GetWorkingDayAsInterval(date);
				DailyWorkScheduleOfWeeklyWorkScheduleDto workSchedule = weeklyWorkSchedule.GetWorkScheduleByWeekday(date.DateTime.DayOfWeek);
				if (workSchedule != null)
				{
					BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto badReasons = GetBadIntegrityReasonsOfAssignedDailyWorkScheduleOfWeeklyWorkSchedule(workSchedule, date, validityTimePeriodOfAssignedDate);
					if (badReasons != null)
						result.Add(badReasons);
				}
			}
			return result;
		}

		/// <summary>
		/// For core, flexitime and booking periods, a conflict is reported when at least one period
		/// of that kind is defined but none falls inside the day's validity frame. Fixed and
		/// flexible breaks conflict when any of them maps to a never-occurring frame. Returns null
		/// when nothing is wrong, which the caller uses to skip the day.
		/// </summary>
		private BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto GetBadIntegrityReasonsOfAssignedDailyWorkScheduleOfWeeklyWorkSchedule(
			DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule,
			Date assignedDate,
			ITimeFrame validityTimePeriodOfAssignedDate)
		{
			CheckUtils.EnsureNotNull(dailyWorkSchedule, validityTimePeriodOfAssignedDate);

			IList<BadIntegrityReasonOfWeeklyWorkScheduleType> reasons = new List<BadIntegrityReasonOfWeeklyWorkScheduleType>();
			if (dailyWorkSchedule.WorkingTimePeriods != null)
			{
				if (dailyWorkSchedule.WorkingTimePeriods.Any(x => x.CoreTimePeriod != null) &&
					!dailyWorkSchedule.WorkingTimePeriods.GetCoreTimePeriodsForDate(validityTimePeriodOfAssignedDate).Any())
				{
					reasons.Add(BadIntegrityReasonOfWeeklyWorkScheduleType.CoreTimePeriodsOfDailyWorkScheduleConflictsWithValidityTimePeriod);
				}
				if (dailyWorkSchedule.WorkingTimePeriods.Any(x => x.FlexitimePeriod != null) &&
					!dailyWorkSchedule.WorkingTimePeriods.GetFlexitimePeriodsForDate(validityTimePeriodOfAssignedDate).Any())
				{
					reasons.Add(BadIntegrityReasonOfWeeklyWorkScheduleType.FlexitimePeriodsOfDailyWorkScheduleConflictsWithValidityTimePeriod);
				}
				if (dailyWorkSchedule.WorkingTimePeriods.Any(x => x.BookingTimePeriod != null) &&
					!dailyWorkSchedule.WorkingTimePeriods.GetBookingTimePeriodsForDate(validityTimePeriodOfAssignedDate).Any())
				{
					reasons.Add(BadIntegrityReasonOfWeeklyWorkScheduleType.BookingTimePeriodsOfDailyWorkScheduleConflictsWithValidityTimePeriod);
				}
			}
			if (dailyWorkSchedule.DefinedFixedBreaks != null &&
				dailyWorkSchedule.DefinedFixedBreaks.Any(x => x.ToTimeFrame(validityTimePeriodOfAssignedDate).IsNever()))
			{
				reasons.Add(BadIntegrityReasonOfWeeklyWorkScheduleType.FixedBreakDefinitionOfDailyWorkScheduleConflictsWithValidityTimePeriod);
			}
			if (dailyWorkSchedule.DefinedFlexibleBreaks != null &&
				dailyWorkSchedule.DefinedFlexibleBreaks.Any(x => x.ToTimeFrame(validityTimePeriodOfAssignedDate).IsNever()))
			{
				reasons.Add(BadIntegrityReasonOfWeeklyWorkScheduleType.FlexibleBreakDefinitionOfDailyWorkScheduleConflictsWithValidityTimePeriod);
			}

			if (!reasons.Any())
				return null;
			return new BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto { DayOfWeek = assignedDate.DateTime.DayOfWeek, Reasons = reasons };
		}

		/// <summary>
		/// Checks each day in turn. A day fails when it starts before midnight and also ends after
		/// the following midnight. Each day's end minus 24 hours must also equal the next day's
		/// start. For example, if day i ends at 26:00, day i+1 must start at 02:00. The last row
		/// has no successor to compare with.
		/// </summary>
		public bool IsValidityTimePeriodValid(ValidityPeriodPerWeekdayDto validityPeriodPerWeekday)
		{
			CheckUtils.EnsureNotNull(validityPeriodPerWeekday);

			TimeSpan[,] intervalsAsArray = validityPeriodPerWeekday.GetAsArray();

			for (int i = 0; i < AmountOfWeekdays; i++)
			{
				TimeSpan dayStart = intervalsAsArray[i, 0];
				TimeSpan dayEnd = intervalsAsArray[i, 1];

				//Check whether start and end do not overlap
				if (dayStart < TimeSpan.FromHours(0) && dayEnd > TimeSpan.FromHours(24))
					return false;

				//check two following days -> if these two days are not directly following, end the check
				if (i + 1 < AmountOfWeekdays)
				{
					// Converts the end into the next day's frame of reference, so the day
					// boundaries must join with no gap or overlap.
					var nextDay = dayEnd.Add(TimeSpan.FromHours(-24));
					var followingDayStart = intervalsAsArray[i + 1, 0];

					if (nextDay != followingDayStart)
						return false;
				}
			}
			return true;
		}

		private void CheckIsValidityTimePeriodValid(ValidityPeriodPerWeekdayDto validityPeriodPerWeekday)
		{
			CheckUtils.EnsureNotNull(validityPeriodPerWeekday);

			if (!IsValidityTimePeriodValid(validityPeriodPerWeekday))
				throw new ValidationTimePeriodStartAndEndDoNotFitInADayException();
		}

		public Task<IEnumerable<MinimumContractDto>> GetContractsUsingWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			return weeklyWorkScheduleDataAccessor.GetContractsUsingWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken);
		}

		/// <summary>
		/// Flattens each contract's staff assignments, as of targetDate if given, into one entry
		/// per staff assignment together with the contract's number and name. A staff member on
		/// several contracts appears once per contract assignment.
		/// </summary>
		public async Task<WeeklyWorkScheduleAssignmentInfoDto> GetWeeklyWorkScheduleAssignmentInfoAsync(long weeklyWorkScheduleId, Date? targetDate = null, CancellationToken cancellationToken = default)
		{
			var contracts = await GetContractsUsingWeeklyWorkScheduleAsync(weeklyWorkScheduleId, cancellationToken);

			IList<WeeklyWorkScheduleAssignmentInfoStaffEntryDto> assignedStaffToWeeklyWorkSchedule = new List<WeeklyWorkScheduleAssignmentInfoStaffEntryDto>();
			foreach (var contract in contracts)
			{
				var assignmentsOfContract = (await ContractCore.GetContractAssignmentInfoAsync(contract.Id, targetDate, cancellationToken)).Assignments;
				foreach (var assignment in assignmentsOfContract)
				{
					var entry = new WeeklyWorkScheduleAssignmentInfoStaffEntryDto
					{
						StaffId = assignment.StaffId,
						StaffNumber = assignment.StaffNumber,
						Forename = assignment.Forename,
						Surname = assignment.Surname,
						ContractId = contract.Id,
						ContractNumber = contract.Number,
						ContractName = contract.Name,
						AssignedFrom = assignment.AssignedFrom,
						AssignedTo = assignment.AssignedTo
					};
					assignedStaffToWeeklyWorkSchedule.Add(entry);
				}
			}
			return new WeeklyWorkScheduleAssignmentInfoDto
			{
				WeeklyWorkScheduleId = weeklyWorkScheduleId,
				AssignedStaff = assignedStaffToWeeklyWorkSchedule
			};
		}

		#endregion

		#region Daily Work Schedule

		/// <summary>
		/// Validation and the time-account check of the owning weekly schedule run before the
		/// adjustment and the insert. The flags are set on the stored result, and Added subscribers
		/// are informed.
		/// </summary>
		public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> CreateDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule,
			CancellationToken cancellationToken = default)
		{
			CheckIsDailyWorkScheduleValid(dailyWorkSchedule);
			await CheckIsTimeAccountOpenedForRelevantTimeRangesOfWeeklyWorkscheduleAsync(dailyWorkSchedule.WeeklyWorkScheduleId, cancellationToken);

			// Normalizes the DTO in place before it is stored, so the caller's object is changed
			// as well.
			AdjustDailyWorkScheduleToUpdate(dailyWorkSchedule);
			var createdDailyWorkSchedule = await weeklyWorkScheduleDataAccessor.CreateDailyWorkScheduleAsync(dailyWorkSchedule, cancellationToken);

			await SetModifyFlagsOfDailyWorkScheduleAsync(createdDailyWorkSchedule, cancellationToken);

			InformDailyWorkScheduleSubscribers(ChangedEventType.Added, createdDailyWorkSchedule);
			return createdDailyWorkSchedule;
		}

		public async Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesAsync(CancellationToken cancellationToken = default)
		{
			IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto> dailyWorkSchedules = await weeklyWorkScheduleDataAccessor.GetDailyWorkSchedulesAsync(cancellationToken);

			foreach (var dailyWorkSchedule in dailyWorkSchedules)
			{
				await SetModifyFlagsOfDailyWorkScheduleAsync(dailyWorkSchedule, cancellationToken);
			}

			return dailyWorkSchedules;
		}

		public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> GetDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule = await weeklyWorkScheduleDataAccessor.GetDailyWorkScheduleAsync(dailyWorkScheduleId, cancellationToken);
			await SetModifyFlagsOfDailyWorkScheduleAsync(dailyWorkSchedule, cancellationToken);
			return dailyWorkSchedule;
		}

		/// <summary>
		/// Unsaved template for a new working day: 8 hours allocated, and a 10 hour
		/// maximum-credited value that is only informative.
		/// </summary>
		public DailyWorkScheduleOfWeeklyWorkScheduleDto GetDefaultDailyWorkSchedule()
		{
			return new DailyWorkScheduleOfWeeklyWorkScheduleDto
			{
				Id = 0L,
				WeeklyWorkScheduleId = 0L,
				Name = string.Empty,
				IsWorkingDay = true,
				IsEvaluatingOnNonWorkingDay = false,
				AllocatedTime = TimeSpan.FromHours(8),
				WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto(),
				MaximumCreditedHoursSettings = new MaximumCreditedHoursSettingsDto
				{
					SourceType = MaximumCreditedHoursSourceType.DailyWorkSchedule,
					ProcessingType = MaximumCreditedHoursProcessingType.OnlyInformative,
					Value = TimeSpan.FromHours(10)
				}
			};
		}

		public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> EditDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule,
			CancellationToken cancellationToken = default)
		{
			// IsDailyWorkScheduleEditable returns true for every id, so this guard does not throw
			// as written.
			if (!IsDailyWorkScheduleEditable(dailyWorkSchedule.Id))
				throw new DailyWorkScheduleIsNotEditableException();

			CheckIsDailyWorkScheduleValid(dailyWorkSchedule);
			await CheckIsTimeAccountOpenedForRelevantTimeRangesOfWeeklyWorkscheduleAsync(dailyWorkSchedule.WeeklyWorkScheduleId, cancellationToken);

			AdjustDailyWorkScheduleToUpdate(dailyWorkSchedule);
			var editedDailyWorkSchedule = await weeklyWorkScheduleDataAccessor.EditDailyWorkScheduleAsync(dailyWorkSchedule, cancellationToken);
			await SetModifyFlagsOfDailyWorkScheduleAsync(editedDailyWorkSchedule, cancellationToken);

			InformDailyWorkScheduleSubscribers(ChangedEventType.Edited, editedDailyWorkSchedule);
			return editedDailyWorkSchedule;
		}

		public async Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> DeleteDailyWorkScheduleAsync(long dailyWorkScheduleId,
			CancellationToken cancellationToken = default)
		{
			// Deletion is refused while any weekly schedule's weekday still points at this daily
			// schedule.
			if (!await IsDailyWorkScheduleDeletableAsync(dailyWorkScheduleId, cancellationToken))
				throw new DailyWorkScheduleIsNotDeletableException();

			// The daily schedule is loaded to learn its weekly schedule, whose time-account lock
			// decides whether the delete may proceed.
			DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule = await GetDailyWorkScheduleAsync(dailyWorkScheduleId, cancellationToken);
			await CheckIsTimeAccountOpenedForRelevantTimeRangesOfWeeklyWorkscheduleAsync(dailyWorkSchedule.WeeklyWorkScheduleId, cancellationToken);

			var deletedDailyWorkSchedule = await weeklyWorkScheduleDataAccessor.DeleteDailyWorkScheduleAsync(dailyWorkScheduleId, cancellationToken);
			InformDailyWorkScheduleSubscribers(ChangedEventType.Deleted, deletedDailyWorkSchedule);
			return deletedDailyWorkSchedule;
		}

		public Task<bool> IsDailyWorkScheduleExistingAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			return weeklyWorkScheduleDataAccessor.IsDailyWorkScheduleExistingAsync(dailyWorkScheduleId, cancellationToken);
		}
		
		public async Task<bool> IsDailyWorkScheduleDeletableAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			return !(await weeklyWorkScheduleDataAccessor.IsDailyWorkScheduleCurrentlyUsedInWeeklyWorkScheduleAsync(dailyWorkScheduleId, cancellationToken));
		}

		public bool IsDailyWorkScheduleEditable(long dailyWorkScheduleId)
		{
			return true;
		}

		/// <summary>
		/// Deletability needs a data accessor query, so setting flags on a list costs one query per
		/// item.
		/// </summary>
		private async Task SetModifyFlagsOfDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default)
		{
			dailyWorkSchedule.IsEditable = IsDailyWorkScheduleEditable(dailyWorkSchedule.Id);
			dailyWorkSchedule.IsDeletable = await IsDailyWorkScheduleDeletableAsync(dailyWorkSchedule.Id, cancellationToken);
		}

		public Task<long> GetWeeklyWorkScheduleOfDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			return weeklyWorkScheduleDataAccessor.GetWeeklyWorkScheduleOfDailyWorkScheduleAsync(dailyWorkScheduleId, cancellationToken);
		}

		/// <summary>
		/// Returns empty when WorkingTimePeriods is null, so no break checks run for that schedule.
		/// Otherwise, fixed and flexible breaks that do not fit inside a booking time frame each
		/// add one reason.
		/// </summary>
		public IEnumerable<BadIntegrityReasonOfDailyWorkScheduleType> GetBadIntegrityReasonsOfDailyWorkSchedule(
			DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule)
		{
			CheckUtils.EnsureNotNull(dailyWorkSchedule);

			// do not check deactivated working time periods because inactive definitions should ignored or specially handled in tmBookings calculations
			if (dailyWorkSchedule.WorkingTimePeriods == null) 
				return Enumerable.Empty<BadIntegrityReasonOfDailyWorkScheduleType>();

			IList<BadIntegrityReasonOfDailyWorkScheduleType> result = new List<BadIntegrityReasonOfDailyWorkScheduleType>();
			if (dailyWorkSchedule.DefinedFixedBreaks != null && !AreFixedBreaksInsideOfBookingTimePeriod(dailyWorkSchedule.WorkingTimePeriods, dailyWorkSchedule.DefinedFixedBreaks))
			{
				result.Add(BadIntegrityReasonOfDailyWorkScheduleType.FixedBreakIsNotInsideOfBookingTimePeriod);
			}
			if (dailyWorkSchedule.DefinedFlexibleBreaks != null && !AreFlexibleBreaksInsideOfBookingTimePeriod(dailyWorkSchedule.WorkingTimePeriods, dailyWorkSchedule.DefinedFlexibleBreaks))
			{
				result.Add(BadIntegrityReasonOfDailyWorkScheduleType.FlexibleBreakIsNotInsideOfBookingTimePeriod);
			}

			return result;
		}

		/// <summary>
		/// Builds the booking frames and the break frames on the same fixed reference date, so only
		/// time-of-day offsets decide the result. Every break must lie wholly inside at least one
		/// booking frame, and with no booking period defined anything passes.
		/// </summary>
		private bool AreFixedBreaksInsideOfBookingTimePeriod(WorkingTimePeriodsConfigurationsDto workingTimePeriodsConfigurations,
			IEnumerable<FixedBreakDefinitionDto> fixedBreakDefinition)
		{
			if (!workingTimePeriodsConfigurations.IsAnyBookingTimePeriodDefined)
				return true;

			var now = new Date(2015, 6, 1);
			var bookingTimeFrames = CalculateBookingTimeFramesForDate(workingTimePeriodsConfigurations, now);

			var breakTimeFrames = new List<TimeFrame>();

			foreach (var fixedBreakDefinitionDto in fixedBreakDefinition)
			{
				if (fixedBreakDefinitionDto.Start < fixedBreakDefinitionDto.End)
				{
					// A break whose start is before its end stays on the reference date.
					breakTimeFrames.Add(new TimeFrame(now.DateTime.Add(fixedBreakDefinitionDto.Start.ToTimeSpan()), now.DateTime.Add(fixedBreakDefinitionDto.End.ToTimeSpan())));
				}
				else
				{
					// An end at or before the start is taken as the next day. For example, 23:30
					// to 00:30 becomes 23:30 on the reference date through 00:30 the day after. An
					// equal start and end spans a full 24 hours.
					breakTimeFrames.Add(new TimeFrame(now.DateTime.Add(fixedBreakDefinitionDto.Start.ToTimeSpan()), now.DateTime.AddDays(1).Add(fixedBreakDefinitionDto.End.ToTimeSpan())));
				}
			}

			foreach (var breakTimeFrame in breakTimeFrames)
			{
				if (!bookingTimeFrames.Any(booking => booking.HasInside(breakTimeFrame)))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Same containment rule as for fixed breaks, applied to flexible break definitions.
		/// </summary>
		private bool AreFlexibleBreaksInsideOfBookingTimePeriod(WorkingTimePeriodsConfigurationsDto workingTimePeriodsConfigurations,
			IEnumerable<FlexibleBreakDefinitionDto> flexibleBreakDefinition)
		{
			if (!workingTimePeriodsConfigurations.IsAnyBookingTimePeriodDefined)
				return true;

			var now = new Date(2015, 6, 1);
			var bookingTimeFrames = CalculateBookingTimeFramesForDate(workingTimePeriodsConfigurations, now);

			var breakTimeFrames = new List<TimeFrame>();

			foreach (var flexibleBreakDefinitionDto in flexibleBreakDefinition)
			{
				if (flexibleBreakDefinitionDto.Start < flexibleBreakDefinitionDto.End)
				{
					breakTimeFrames.Add(new TimeFrame(now.DateTime.Add(flexibleBreakDefinitionDto.Start.ToTimeSpan()),
						now.DateTime.Add(flexibleBreakDefinitionDto.End.ToTimeSpan())));
				}
				else
				{
					breakTimeFrames.Add(new TimeFrame(now.DateTime.Add(flexibleBreakDefinitionDto.Start.ToTimeSpan()),
						now.DateTime.AddDays(1).Add(flexibleBreakDefinitionDto.End.ToTimeSpan())));
				}
			}

			foreach (var breakTimeFrame in breakTimeFrames)
			{
				if (!bookingTimeFrames.Any(booking => booking.HasInside(breakTimeFrame)))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A working time period without a booking period contributes an Anytime frame, which
		/// contains any break. Other periods become frames on the given date, using
		/// IsGoingBeyondMidnight rather than comparing start and end to decide whether the end
		/// moves to the next day.
		/// </summary>
		private ITimeFrameEnumeration CalculateBookingTimeFramesForDate(WorkingTimePeriodsConfigurationsDto workingTimePeriodsConfigurations, Date date)
		{
			var bookingTimeFrames = new List<TimeFrame>();
			foreach (var workingTimePeriod in workingTimePeriodsConfigurations)
			{
				if (workingTimePeriod.BookingTimePeriod == null)
				{
					bookingTimeFrames.Add(TimeFrame.Anytime);
					continue;
				}

				if (workingTimePeriod.BookingTimePeriod.IsGoingBeyondMidnight)
				{
					bookingTimeFrames.Add(new TimeFrame(date.DateTime.Add(workingTimePeriod.BookingTimePeriod.Start.ToTimeSpan()), date.DateTime.AddDays(1).Add(workingTimePeriod.BookingTimePeriod.End.ToTimeSpan())));
				}
				else
				{
					bookingTimeFrames.Add(new TimeFrame(date.DateTime.Add(workingTimePeriod.BookingTimePeriod.Start.ToTimeSpan()), date.DateTime.Add(workingTimePeriod.BookingTimePeriod.End.ToTimeSpan())));
				}
			}
			
			return bookingTimeFrames.ToTimeFrameEnumeration();
		}

		public void SubscribeManyWeeklyWorkScheduleChangedEventObservers(IObserver<IList<WeeklyWorkScheduleChangedEvent>>[] observers)
		{
			SubscribeMany(observers);
		}

		/// <summary>
		/// Overload resolution picks this method or the daily one by the observer element type, and
		/// each observer goes through Subscribe so duplicates are ignored.
		/// </summary>
		public void SubscribeMany(IObserver<IList<WeeklyWorkScheduleChangedEvent>>[] observers)
		{
			foreach (var watcher in observers)
			{
				Subscribe(watcher);
			}
		}

		/// <summary>
		/// An observer already in the list is not added again but still gets a new Unsubscriber
		/// over the same list.
		/// </summary>
		public IDisposable Subscribe(IObserver<IList<WeeklyWorkScheduleChangedEvent>> weeklyWorkScheduleObserver)
		{
			if (!weeklyWorkScheduleObservers.Contains(weeklyWorkScheduleObserver))
				weeklyWorkScheduleObservers.Add(weeklyWorkScheduleObserver);

			return new Unsubscriber<IList<WeeklyWorkScheduleChangedEvent>>(weeklyWorkScheduleObservers, weeklyWorkScheduleObserver);
		}

		/// <summary>
		/// A null schedule sends nothing. The one-element event list is built once and the same
		/// instance is passed to every observer, each OnNext being started through
		/// DefaultTaskScheduler.StartNew.
		/// </summary>
		private void InformWeeklyWorkScheduleSubscribers(ChangedEventType changedEvent, WeeklyWorkScheduleDto weeklyWorkSchedule)
		{
			if (weeklyWorkSchedule == null)
				return;

			var weeklyWorkScheduleChangedEvents = new WeeklyWorkScheduleChangedEvent(changedEvent, weeklyWorkSchedule).ToEnumerable().ToList();
			foreach (var weeklyWorkScheduleObserver in weeklyWorkScheduleObservers)
			{
				DefaultTaskScheduler.StartNew(() => weeklyWorkScheduleObserver.OnNext(weeklyWorkScheduleChangedEvents), "observer pattern for weekly work schedule");
			}
		}

		#endregion

		#region Observer Pattern for Daily Work Schedule

		public void SubscribeManyDailyWorkScheduleChangedEventObservers(IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>[] observers)
		{
			SubscribeMany(observers);
		}

		public void SubscribeMany(IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>[] observers)
		{
			foreach (var watcher in observers)
			{
				Subscribe(watcher);
			}
		}

		/// <summary>
		/// Same rules as the weekly Subscribe, applied to the daily observer list.
		/// </summary>
		public IDisposable Subscribe(IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>> dailyWorkScheduleObserver)
		{
			if (!dailyWorkScheduleObservers.Contains(dailyWorkScheduleObserver))
				dailyWorkScheduleObservers.Add(dailyWorkScheduleObserver);

			return new Unsubscriber<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>(dailyWorkScheduleObservers, dailyWorkScheduleObserver);
		}

		/// <summary>
		/// Alias for Subscribe that keeps the daily observer type explicit at the call site.
		/// </summary>
		public IDisposable SubscribeDailyWorkScheduleObserver(IObserver<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>> dailyWorkScheduleObserver)
		{
			return Subscribe(dailyWorkScheduleObserver);
		}

		#endregion

		#region Help Methods about Daily Work Schedule

		/// <summary>
		/// The actual rules live in DailyWorkScheduleUtils, which throws when they are broken.
		/// </summary>
		private void CheckIsDailyWorkScheduleValid(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule)
		{
			CheckUtils.EnsureNotNull(dailyWorkSchedule);

			DailyWorkScheduleUtils.CheckIsDailyWorkScheduleValid(dailyWorkSchedule);
		}

		public bool AreBreakDefinitionsOfDailyWorkScheduleValid(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule)
		{
			return dailyWorkSchedule.AreDefinedBreaksValid();
		}

		public bool AreWorkingTimePeriodsValid(WorkingTimePeriodsConfigurationsDto workingTimePeriods)
		{
			return DailyWorkScheduleUtils.AreWorkingTimePeriodsValidAtAnyWorkingDay(workingTimePeriods);
		}

		public bool AreWorkingTimePeriodsViolationSettingsValid(WorkingTimePeriodsViolationSettingsDto workingTimePeriodsViolationSettings)
		{
			return DailyWorkScheduleUtils.AreWorkingTimePeriodsViolationSettingsValid(workingTimePeriodsViolationSettings);
		}

		/// <summary>
		/// Mirrors the weekly notification: nothing is sent for null, and one shared event list
		/// goes to each observer through the task scheduler.
		/// </summary>
		private void InformDailyWorkScheduleSubscribers(ChangedEventType changedEvent, DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule)
		{
			if (dailyWorkSchedule == null)
				return;

			var dailyWorkScheduleChangedEvents = new DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent(changedEvent, dailyWorkSchedule).ToEnumerable().ToList();
			foreach (var dailyWorkScheduleObserver in dailyWorkScheduleObservers)
			{
				DefaultTaskScheduler.StartNew(() => dailyWorkScheduleObserver.OnNext(dailyWorkScheduleChangedEvents), "observer pattern for daily work schedule");
			}
		}

		/// <summary>
		/// Normalizes a daily schedule before it is stored. A non-working day that is not evaluated
		/// loses its time, periods and breaks, and credited time for absences and holidays is kept
		/// only when allocated time is zero.
		/// </summary>
		private void AdjustDailyWorkScheduleToUpdate(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule)
		{
			CheckUtils.EnsureNotNull(dailyWorkSchedule);

			if (!dailyWorkSchedule.IsWorkingDay && dailyWorkSchedule.IsEvaluatingOnNonWorkingDay == false)
			{
				// Reset to empty collections rather than null, so later code can enumerate them
				// without null checks.
				dailyWorkSchedule.AllocatedTime = TimeSpan.Zero;
				dailyWorkSchedule.CreditedTimeForAbsencesAndHolidays = null;
				dailyWorkSchedule.WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto();
				dailyWorkSchedule.OverallBreakSettings = new OverallBreakSettingsDto();
				dailyWorkSchedule.DefinedFixedBreaks = Enumerable.Empty<FixedBreakDefinitionDto>();
				dailyWorkSchedule.DefinedFlexibleBreaks = Enumerable.Empty<FlexibleBreakDefinitionDto>();
				dailyWorkSchedule.DefinedWorkingHoursDependingBreaks = Enumerable.Empty<WorkingTimeDependingBreakDefinitionDto>();
				dailyWorkSchedule.DefinedWorkingDayBreaks = Enumerable.Empty<WorkingDayBreakDefinitionDto>();
			}

			// Runs after the reset above; on a cleared non-working day AllocatedTime is already
			// zero, so this branch does not apply there. For example, 8 hours allocated with a
			// credited value set drops the credited value.
			if (dailyWorkSchedule.AllocatedTime != TimeSpan.Zero && dailyWorkSchedule.CreditedTimeForAbsencesAndHolidays != null)
			{
				dailyWorkSchedule.CreditedTimeForAbsencesAndHolidays = null;
			}
		}

		#endregion

		/// <summary>
		/// Reuses the contract-based editability report and throws only when a closed time account
		/// blocks the change. Other reasons in the report do not stop the operation here.
		/// </summary>
		private async Task CheckIsTimeAccountOpenedForRelevantTimeRangesOfWeeklyWorkscheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default)
		{
			var editabilityWithReasons = await GetWeeklyWorkScheduleEditabilityWithReasonsAsync(weeklyWorkScheduleId, cancellationToken);
			if (editabilityWithReasons.IsNotManipulableBecauseOfClosedTimeAccount)
				throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException();
		}
	}
}
