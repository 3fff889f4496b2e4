/*
 * Keeps holiday definitions per holiday region and turns them into concrete holiday dates.
 * Creating, editing and deleting a definition is refused when the holiday would fall on a day that
 * a closed time account already covers for staff assigned to its region. Each definition's date in
 * a given year is either a stored month and day or a movable feast date from HolidayDateUtils,
 * limited by an inclusive first-to-last relevant year range. Reads expand definitions into
 * holidays over a date interval, for regions or for assigned staff. Changes are reported to
 * subscribed observers as HolidayDefinitionChangedEvent lists, and the shared
 * isAlreadyInformingObservers flag lets batch operations send one combined notification instead of
 * one per item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebException.Holiday;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using DateInterval = IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval.IDateFrame;



namespace IXSALIA.TMWeb.TMWebCore.Holiday
{
	public class HolidayCore : TransactionCore, IHolidayCore, ITMWebObservable<IEnumerable<HolidayDefinitionChangedEvent>>
	{
		#region Fields

		/// <summary>
		/// While true, CreateHolidayDefinitionAsync and DeleteHolidayDefinitionAsync skip their own
		/// notifications, because a batch caller is collecting results and notifies once itself.
		/// Batch methods set it before their loop and clear it in a finally block so that an
		/// exception cannot leave notifications switched off. It is plain instance state shared by
		/// every call on this object.
		/// </summary>
		private bool isAlreadyInformingObservers;

		private readonly IHolidayRegionCore holidayRegionCore;

		private readonly IHolidayDefinitionDataAccessor holidayDefinitionDataAccessor;

		private readonly IHolidayRegionAssignmentCore holidayRegionAssignmentCore;

		/// <summary>
		/// Resolved on first access through TimeAccountCore, not in the constructor. It is used
		/// only by the closed-time-account checks.
		/// </summary>
		private readonly Lazy<ITimeAccountManagementCore> lazyTimeAccountCore;

		/// <summary>
		/// Every observer receives each change notification. Subscribe adds an observer only if it
		/// is not already in the list, and the same list is handed to each Unsubscriber.
		/// </summary>
		private readonly List<IObserver<IEnumerable<HolidayDefinitionChangedEvent>>> observers = new List<IObserver<IEnumerable<HolidayDefinitionChangedEvent>>>();

		#endregion



		#region Properties

		/// <summary>
		/// Reading this property creates the time account core on first use. Later reads return the
		/// same instance held by the Lazy.
		/// </summary>
		private ITimeAccountManagementCore TimeAccountCore
		{
			get { return lazyTimeAccountCore.Value; }
		}

		#endregion



		#region Constructors

		/// <summary>
		/// Only stores the dependencies. No call is made to any of them here.
		/// </summary>
		public HolidayCore(
			IHolidayRegionCore holidayRegionCore,
			IHolidayDefinitionDataAccessor holidayDefinitionDataAccessor,
			IHolidayRegionAssignmentCore holidayRegionAssignmentCore,
			Lazy<ITimeAccountManagementCore> lazyTimeAccountCore) : base()
		{
			this.holidayRegionCore = holidayRegionCore;
			this.holidayDefinitionDataAccessor = holidayDefinitionDataAccessor;
			this.holidayRegionAssignmentCore = holidayRegionAssignmentCore;
			this.lazyTimeAccountCore = lazyTimeAccountCore;
		}

		#endregion



		#region Methods

		/// <summary>
		/// Sets Type to CustomHoliday on the DTO passed in, so the caller's object is changed, and
		/// then runs the normal validated create path.
		/// </summary>
		public Task<HolidayDefinitionDto> CreateHolidayDefinitionForCustomHolidayAsync(HolidayDefinitionDto holidayDefinition, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(holidayDefinition);

			holidayDefinition.Type = HolidayType.CustomHoliday;
			return CreateHolidayDefinitionAsync(holidayDefinition, cancellationToken);
		}

		/// <summary>
		/// Validates, refuses a definition that would fall into a closed time account range,
		/// persists it, and, unless a batch is running, notifies observers with an Added event.
		/// Custom holidays reach it directly, and predefined holidays reach it once per item from
		/// the batch method.
		/// </summary>
		private async Task<HolidayDefinitionDto> CreateHolidayDefinitionAsync(HolidayDefinitionDto holidayDefinition, CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(holidayDefinition);
			// A missing date definition is rejected. So is an end year before the start year:
			// first 2024 with last 2023 throws, while a null last year means the definition has no
			// end.
			if (holidayDefinition.DateDefinition == null
				|| (holidayDefinition.DateDefinition.LastRelevantYear != null
					&& holidayDefinition.DateDefinition.LastRelevantYear < holidayDefinition.DateDefinition.FirstRelevantYear))
			{
				throw new HolidayDefinitionInvalidException("date definition is invalid");
			}
			if (await IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(holidayDefinition, cancellationToken))
			{
				throw new HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
			}

			HolidayDefinitionDto createdHolidayDefinition =
				await holidayDefinitionDataAccessor.CreateHolidayDefinitionAsync(
					holidayDefinition,
					cancellationToken);

			// In batch mode the flag is set, so no event is sent here. The batch caller builds the
			// events after its transaction finishes.
			if (!isAlreadyInformingObservers)
			{
				// The event carries the holiday's date in its first relevant year. For a custom 25
				// December with first year 2024, this is 25 December 2024.
				Date firstDayOfRelevanceForCalculation =
					GetDateForHolidayDefinitionInYear(createdHolidayDefinition,
						createdHolidayDefinition.DateDefinition.FirstRelevantYear);
				InformObservers(ChangedEventType.Added, createdHolidayDefinition,
					firstDayOfRelevanceForCalculation);
			}

			return createdHolidayDefinition;
		}

		/// <summary>
		/// Creates the whole batch inside one transaction, then notifies observers once with an
		/// Added event per created definition. If the input is empty, observers are still sent an
		/// empty event list.
		/// </summary>
		public async Task<IEnumerable<HolidayDefinitionDto>> CreateHolidayDefinitionsForPredefinedHolidaysAsync(
			int firstRelevantYear,
			long holidayRegionId,
			IEnumerable<HolidayDefinitionDto> predefinedHolidaysToCreate,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(predefinedHolidaysToCreate);

			var createdHolidayDefinitions = await CreateHolidayDefinitionsForPredefinedHolidaysWithTransactionAsync(
				firstRelevantYear, holidayRegionId, predefinedHolidaysToCreate, cancellationToken);
			InformObserversAboutCreatedHolidayDefinitions(createdHolidayDefinitions);

			return createdHolidayDefinitions;
		}

		/// <summary>
		/// Runs validation and creation in one ReadCommitted transaction. Any exception thrown
		/// inside the lambda ends the batch and leaves the wrapper through
		/// ExecuteWithTransactionAsync.
		/// </summary>
		private async Task<IEnumerable<HolidayDefinitionDto>> CreateHolidayDefinitionsForPredefinedHolidaysWithTransactionAsync(int firstRelevantYear,
			long holidayRegionId,
			IEnumerable<HolidayDefinitionDto> holidayDefinitionsToCreate,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(holidayDefinitionsToCreate);

			// Empty input returns at once, without opening a transaction or querying the region.
			if (holidayDefinitionsToCreate.Empty())
			{
				return Enumerable.Empty<HolidayDefinitionDto>();
			}

			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
			{
				// The set of types the region may still receive: every HolidayType not yet defined
				// in the region, with CustomHoliday always removed.
				IEnumerable<HolidayType> unusedPredefinedHolidayTypes =
					await GetUnusedPredefinedHolidayTypesAsync(holidayRegionId, cancellationToken);

				IEnumerable<HolidayType> holidayTypesToCreate = holidayDefinitionsToCreate.Select(x => x.Type).ToList();
				// Duplicate types are rejected. For example, [NewYear, NewYear] gives a count of 2
				// against 1 distinct value.
				if (holidayTypesToCreate.Count() != holidayTypesToCreate.Distinct().Count())
				{
					throw new HolidayDefinitionInvalidException("the enumeration of holiday definitions to create contain several entries for a single holiday type");
				}
				// Any type that is not in the unused set is rejected, including CustomHoliday,
				// because CustomHoliday is never in that set.
				if (holidayTypesToCreate.Except(unusedPredefinedHolidayTypes).Any())
				{
					throw new HolidayDefinitionInvalidException("holiday type to create already used");
				}
				if (holidayDefinitionsToCreate.Any(x => String.IsNullOrEmpty(x.Name)))
				{
					throw new HolidayDefinitionInvalidException("any name of holiday definition to create is not set");
				}

				IList<HolidayDefinitionDto> holidayDefinitions = new List<HolidayDefinitionDto>();
				try
				{
					// Suppresses per-item notifications from CreateHolidayDefinitionAsync. The
					// caller notifies once after this method returns.
					isAlreadyInformingObservers = true;

					foreach (HolidayDefinitionDto holidayDefinitionToCreate in holidayDefinitionsToCreate)
					{
						// The fields are set on a newly constructed DTO. Any DateDefinition or
						// RegionId carried by the input item is replaced, and only values such as
						// Name and Type are taken over from it.
						HolidayDefinitionDto copiedHolidayDefinitionToCreate = new HolidayDefinitionDto(holidayDefinitionToCreate);
						HolidayDateDefinitionDto dateDefinitionOfHolidayDefinition =
							GetDateDefinitionFromHolidayType(copiedHolidayDefinitionToCreate.Type);
						// Each predefined definition starts in the requested year and has no end
						// year (LastRelevantYear is null).
						dateDefinitionOfHolidayDefinition.FirstRelevantYear = firstRelevantYear;
						dateDefinitionOfHolidayDefinition.LastRelevantYear = null;
						copiedHolidayDefinitionToCreate.DateDefinition = dateDefinitionOfHolidayDefinition;
						copiedHolidayDefinitionToCreate.RegionId = holidayRegionId;

						// Checked with the derived date definition and the target region. If any
						// item fails, the whole batch stops with an exception.
						if (await IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(copiedHolidayDefinitionToCreate, cancellationToken))
						{
							throw new HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
						}

						HolidayDefinitionDto createdHolidayDefinition = await CreateHolidayDefinitionAsync(copiedHolidayDefinitionToCreate, cancellationToken);
						holidayDefinitions.Add(createdHolidayDefinition);
					}
				}
				finally
				{
					isAlreadyInformingObservers = false;
				}

				return holidayDefinitions;
			}, "CreateHolidayDefinitionsForPredefinedHolidaysWithTransactionAsync");
		}

		/// <summary>
		/// With a null region id, definitions of all regions are returned and no region check is
		/// made. Only IsPredefined is filled in. The closed-range flag is left as the data accessor
		/// returned it, so no per-definition time account queries run.
		/// </summary>
		public async Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsAsync(long? holidayRegionId = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			if (holidayRegionId != null)
			{
				// The region's existence is checked before the query is made.
				await holidayRegionCore.CheckIsHolidayRegionExistingAsync((long)holidayRegionId, cancellationToken);
			}

			IEnumerable<HolidayDefinitionDto> holidayDefinitions =
				await holidayDefinitionDataAccessor.GetHolidayDefinitionsAsync(holidayRegionId, cancellationToken);
			await SetFlagsForHolidayDefinitionsAsync(holidayDefinitions, false, cancellationToken);

			return holidayDefinitions;
		}

		/// <summary>
		/// No existence check is made for the given regions. Flags are set as in
		/// GetHolidayDefinitionsAsync, with IsPredefined only.
		/// </summary>
		public async Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForRegionsAsync(
			IEnumerable<long> holidayRegionIds,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			IEnumerable<HolidayDefinitionDto> holidayDefinitions =
				await holidayDefinitionDataAccessor.GetHolidayDefinitionsForRegionsAsync(holidayRegionIds, cancellationToken);
			await SetFlagsForHolidayDefinitionsAsync(holidayDefinitions, false, cancellationToken);

			return holidayDefinitions;
		}

		/// <summary>
		/// Returns the data accessor's result as it is. Neither IsPredefined nor the closed-range
		/// flag is set here.
		/// </summary>
		public Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForDayAsync(int month, int day, long? holidayRegionId = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return holidayDefinitionDataAccessor.GetHolidayDefinitionsForDayAsync(month, day, holidayRegionId, cancellationToken);
		}

		/// <summary>
		/// Unlike the list reads, this computes IsUsedInClosedTimeAccountTimeRange for the single
		/// definition, which runs the full closed-range check.
		/// </summary>
		public async Task<HolidayDefinitionDto> GetHolidayDefinitionAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
		{
			HolidayDefinitionDto holidayDefinitionToReceive =
				await holidayDefinitionDataAccessor.GetHolidayDefinitionAsync(id, cancellationToken);
			await SetFlagsForHolidayDefinitionsAsync(holidayDefinitionToReceive.ToEnumerable(), true, cancellationToken);

			return holidayDefinitionToReceive;
		}

		public Task<bool> IsHolidayDefinitionAvailableForDayAsync(
			int month,
			int day,
			long? holidayRegionId = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return holidayDefinitionDataAccessor.IsHolidayDefinitionAvailableForDayAsync(month, day, holidayRegionId, cancellationToken);
		}

		/// <summary>
		/// Uses the definition's RegionId and DateDefinition only. Name, Type and Appraisal play no
		/// part in the result.
		/// </summary>
		public Task<bool> IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(
			HolidayDefinitionDto holidayDefinition,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(holidayDefinition);
			return IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(
				holidayDefinition.RegionId, holidayDefinition.DateDefinition, cancellationToken);
		}

		/// <summary>
		/// Returns true when, for any staff member assigned to the region whose time account has a
		/// closing date, the holiday's date in some year falls on or after their first assignment
		/// date and IsTimeAccountAtDateClosed reports that day as closed.
		/// </summary>
		private async Task<bool> IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(
			long holidayRegionId,
			HolidayDateDefinitionDto dateDefinition,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			CheckUtils.EnsureNotNull(dateDefinition);

			IDictionary<long, Date> firstAssignmentDateOfHolidayRegionAndStaff =
				await holidayRegionAssignmentCore.GetAssignedStaffAsync(holidayRegionId.ToEnumerable(), cancellationToken);
			// A region with no assigned staff can never touch a closed range, so the result is
			// false without querying time accounts.
			if (firstAssignmentDateOfHolidayRegionAndStaff.Empty())
			{
				return false;
			}

			// Settings without a ClosingDate are dropped. Only staff whose account has been closed
			// at some point are relevant.
			IEnumerable<TimeAccountSettingsDto> timeAccountSettingsWithClosings = (await TimeAccountCore
				.GetTimeAccountSettingsOfStaffAsync(
					firstAssignmentDateOfHolidayRegionAndStaff.Keys, cancellationToken))
				.Where(timeAccountSettings => timeAccountSettings.ClosingDate.HasValue)
				.ToList();

			if (timeAccountSettingsWithClosings.Empty())
			{
				return false;
			}

			// The holiday date is resolved for every relevant year from the staff member's first
			// assignment year up to their closing year, and each such date is tested.
			foreach (TimeAccountSettingsDto timeAccountSettings in timeAccountSettingsWithClosings)
			{
				// Settings were requested for exactly the dictionary's staff keys, so each StaffId
				// is expected to be present here.
				Date firstAssignmentDateOfHolidayRegion = firstAssignmentDateOfHolidayRegionAndStaff[timeAccountSettings.StaffId];
				int lastYearToCheck = timeAccountSettings.ClosingDate.Value.Year;
				// The year range is cut at the earlier of the closing year and the definition's
				// last year. For example, closing in 2022 with last year 2021 checks up to 2021.
				if (dateDefinition.LastRelevantYear != null && dateDefinition.LastRelevantYear < lastYearToCheck)
				{
					lastYearToCheck = (int)dateDefinition.LastRelevantYear;
				}
				// Starts at the later of the first relevant year and the assignment year. With
				// first year 2020 and assignment in June 2021, the years are 2021 and 2022. A 1
				// January holiday in 2021 falls before the assignment and is skipped, so only the
				// 2022 date can count.
				for (int year = Math.Max(dateDefinition.FirstRelevantYear, firstAssignmentDateOfHolidayRegion.Year); year <= lastYearToCheck; year++)
				{
					Date holidayDefinitionDate = GetDateForHolidayDefinitionInYear(dateDefinition, year);
					if (holidayDefinitionDate >= firstAssignmentDateOfHolidayRegion &&
						timeAccountSettings.IsTimeAccountAtDateClosed(holidayDefinitionDate))
					{
						return true;
					}
				}
			}

			return false;
		}

		public Task<bool> IsAnyHolidayDefinitionExistingAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return holidayDefinitionDataAccessor.IsAnyHolidayDefinitionExistingAsync(cancellationToken);
		}

		public Task<bool> IsAnyHolidayDefinitionInRegionExistingAsync(long holidayRegionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return holidayDefinitionDataAccessor.IsAnyHolidayDefinitionInRegionExistingAsync(holidayRegionId, cancellationToken);
		}

		/// <summary>
		/// Builds one template for each predefined type still missing in the region, with its
		/// default appraisal and a suggested ShouldBeCreated value.
		/// </summary>
		public async Task<IEnumerable<PredefinedHolidayDefinitionTemplateDto>> GetDefinitionsForUnusedPredefinedHolidaysAsync(
			long holidayRegionId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			// Defaults are suggested only for an empty region. Once the region has any definition,
			// every template's ShouldBeCreated is false.
			bool isAnyHolidayExisting = await IsAnyHolidayDefinitionInRegionExistingAsync(holidayRegionId, cancellationToken);

			return (await GetUnusedPredefinedHolidayTypesAsync(holidayRegionId, cancellationToken))
				.Select(holidayType =>
				{
					return new PredefinedHolidayDefinitionTemplateDto
					{
						Type = holidayType,
						Appraisal = GetDefaultAppraisalOfHolidayType(holidayType),
						ShouldBeCreated = !isAnyHolidayExisting && GetDefaultShouldBeCreatedFlagOfHolidayType(holidayType)
					};
				})
				.ToList();
		}

		/// <summary>
		/// Loads the stored version by Id and picks a check. A change limited to the end year uses
		/// the latest-closing-date rule, and any other change checks both the stored and the edited
		/// version. It then persists the edit and always notifies, whether or not a batch flag is
		/// set.
		/// </summary>
		public async Task<HolidayDefinitionDto> EditHolidayDefinitionAsync(HolidayDefinitionDto holidayDefinitionToEdit, CancellationToken cancellationToken = default(CancellationToken))
		{
			HolidayDefinitionDto holidayDefinitionToEditFromDb =
				await holidayDefinitionDataAccessor.GetHolidayDefinitionAsync(holidayDefinitionToEdit.Id, cancellationToken);

			// Name, Type and RegionId are not compared there. An edit that changes only the name,
			// or changes nothing, goes to the else branch and gets the full closed-range check.
			if (HasOnlyLastRelevantYearOfEditedHolidayDefinitionChanged(holidayDefinitionToEditFromDb, holidayDefinitionToEdit))
			{
				CheckForLastRelevantYearOfEditedHolidayDefinition(holidayDefinitionToEditFromDb, holidayDefinitionToEdit);
			}
			else
			{
				// The stored version is checked first, and the edited version only if the stored
				// one is clear. Either one touching a closed range blocks the edit, whether the
				// change would move the holiday out of a closed range or into one.
				bool isHolidayDefinitionInAnyClosedTimeRange =
					await IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(holidayDefinitionToEditFromDb, cancellationToken);
				if (!isHolidayDefinitionInAnyClosedTimeRange)
				{
					isHolidayDefinitionInAnyClosedTimeRange =
						await IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(holidayDefinitionToEdit, cancellationToken);
				}

				if (isHolidayDefinitionInAnyClosedTimeRange)
				{
					throw new HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
				}
			}

			HolidayDefinitionDto editedHolidayDefinition =
				await holidayDefinitionDataAccessor.EditHolidayDefinitionAsync(holidayDefinitionToEdit, cancellationToken);
			// The first-day date comes from the edited definition's first relevant year, not from
			// the stored one's.
			Date firstDayOfRelevanceForCalculation = GetDateForHolidayDefinitionInYear(editedHolidayDefinition, editedHolidayDefinition.DateDefinition.FirstRelevantYear);
			// The first argument is the result of the edit and the third is the version loaded
			// before it. The event receives them in that order.
			InformObserversAboutEditedHolidayDefinitions(
				editedHolidayDefinition, firstDayOfRelevanceForCalculation, holidayDefinitionToEditFromDb);

			return editedHolidayDefinition;
		}

		/// <summary>
		/// Deletes every definition of one region, or of all regions when the id is null, inside
		/// one ReadCommitted transaction. Observers are told once at the end with all Deleted
		/// events.
		/// </summary>
		public Task DeleteAllHolidayDefinitionsAsync(long? holidayRegionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
			{
				IDictionary<HolidayDefinitionDto, Date> firstDaysForDeletedHolidayDefinitions = new Dictionary<HolidayDefinitionDto, Date>();
				try
				{
					// Makes DeleteHolidayDefinitionAsync skip both its date calculation and its
					// own notification for each item.
					isAlreadyInformingObservers = true;

					IEnumerable<HolidayDefinitionDto> holidayDefinitions = await GetHolidayDefinitionsAsync(holidayRegionId, cancellationToken);

					foreach (HolidayDefinitionDto holidayDefinitionDto in holidayDefinitions)
					{
						// The first-day date is computed before deletion, while the definition is
						// still fully loaded.
						Date firstDayOfRelevanceForCalculation =
							GetDateForHolidayDefinitionInYear(holidayDefinitionDto, holidayDefinitionDto.DateDefinition.FirstRelevantYear);
						// Each deletion runs its own closed-range check. The first failure throws,
						// and no notification is sent, because the code after the finally block is
						// never reached.
						HolidayDefinitionDto holidayDefinition =
							await DeleteHolidayDefinitionAsync(holidayDefinitionDto.Id, cancellationToken);
						firstDaysForDeletedHolidayDefinitions.Add(holidayDefinition, firstDayOfRelevanceForCalculation);
					}
				}
				finally
				{
					isAlreadyInformingObservers = false;
				}

				IList<HolidayDefinitionChangedEvent> holidayDefinitionChangedEvents =
					firstDaysForDeletedHolidayDefinitions.Select(x => new HolidayDefinitionChangedEvent(
						ChangedEventType.Deleted, x.Key, x.Value)).ToList();

				// Here OnNext is called directly on each observer, inside the transaction lambda,
				// and not through DefaultTaskScheduler as the other notifications do. All
				// observers share the same event list.
				foreach (IObserver<IEnumerable<HolidayDefinitionChangedEvent>> observer in observers)
				{
					observer.OnNext(holidayDefinitionChangedEvents);
				}
			}, "DeleteAllHolidayDefinitionsAsync");
		}

		/// <summary>
		/// Refuses deletion if the stored flag already says true. Otherwise it computes the
		/// closed-range check, then deletes and, outside batch mode, notifies with a Deleted event.
		/// </summary>
		public async Task<HolidayDefinitionDto> DeleteHolidayDefinitionAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
		{
			HolidayDefinitionDto holidayDefinitionToDelete =
				await holidayDefinitionDataAccessor.GetHolidayDefinitionAsync(id, cancellationToken);

			// The nullable flag counts only when it is true. A null or false value falls through
			// to the live check.
			if (holidayDefinitionToDelete.IsUsedInClosedTimeAccountTimeRange == true
				|| await IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(holidayDefinitionToDelete, cancellationToken))
			{
				throw new HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
			}

			// In batch mode this stays default(Date) and is never used, because the batch caller
			// computes its own date.
			Date firstDayOfRelevanceForCalculation = default(Date);
			if (!isAlreadyInformingObservers)
			{
				firstDayOfRelevanceForCalculation = GetDateForHolidayDefinitionInYear(holidayDefinitionToDelete,
					holidayDefinitionToDelete.DateDefinition.FirstRelevantYear);
			}
			HolidayDefinitionDto deletedHolidayDefinition =
				await holidayDefinitionDataAccessor.DeleteHolidayDefinitionAsync(id, cancellationToken);
			if (!isAlreadyInformingObservers)
			{
				// InformObservers drops null entries, so if the data accessor returns null,
				// observers receive an empty list.
				InformObservers(ChangedEventType.Deleted, deletedHolidayDefinition, firstDayOfRelevanceForCalculation);
			}

			return deletedHolidayDefinition;
		}

		/// <summary>
		/// Takes all HolidayType values and removes those already defined in the region and
		/// CustomHoliday. The Except chain is deferred and is evaluated when the caller enumerates
		/// it.
		/// </summary>
		private async Task<IEnumerable<HolidayType>> GetUnusedPredefinedHolidayTypesAsync(
			long holidayRegionId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			// Going through GetHolidayDefinitionsAsync also runs the region existence check for
			// this id.
			IEnumerable<HolidayType> usedHolidayTypes = (await GetHolidayDefinitionsAsync(holidayRegionId, cancellationToken))
				.Select(holidayDefinition => holidayDefinition.Type)
				.ToList();

			return EnumUtils.GetValues<HolidayType>()
				.Except(usedHolidayTypes)
				.Except(HolidayType.CustomHoliday.ToEnumerable());
		}

		/// <summary>
		/// IsPredefined is set on every definition. The closed-range flag is computed only when
		/// setTimeAccountFlag is true, which costs one full closed-range check per definition.
		/// </summary>
		private async Task SetFlagsForHolidayDefinitionsAsync(
			IEnumerable<HolidayDefinitionDto> holidayDefinitions,
			bool setTimeAccountFlag,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			foreach (HolidayDefinitionDto holidayDefinition in holidayDefinitions)
			{
				holidayDefinition.IsPredefined = IsHolidayTypePredefined(holidayDefinition.Type);

				if (setTimeAccountFlag)
				{
					holidayDefinition.IsUsedInClosedTimeAccountTimeRange =
						await IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(holidayDefinition, cancellationToken);
				}
			}
		}

		/// <summary>
		/// Each observer goes through Subscribe, so duplicates are skipped. The Unsubscriber
		/// objects that Subscribe returns are not kept here.
		/// </summary>
		public void SubscribeMany(IObserver<IEnumerable<HolidayDefinitionChangedEvent>>[] observers)
		{
			foreach (IObserver<IEnumerable<HolidayDefinitionChangedEvent>> observer in observers)
			{
				this.Subscribe(observer);
			}
		}

		/// <summary>
		/// A second Subscribe of an observer already in the list adds nothing but still returns a
		/// new Unsubscriber for it.
		/// </summary>
		public IDisposable Subscribe(IObserver<IEnumerable<HolidayDefinitionChangedEvent>> observer)
		{
			if (!observers.Contains(observer))
			{
				observers.Add(observer);
			}

			return new Unsubscriber<IEnumerable<HolidayDefinitionChangedEvent>>(observers, observer);
		}

		/// <summary>
		/// Wraps a single definition into a one-element array so the list overload can build the
		/// event.
		/// </summary>
		private void InformObservers(
			ChangedEventType changedEvent,
			HolidayDefinitionDto holidayDefinition,
			Date firstDayOfRelevanceForCalculation)
		{
			InformObservers(changedEvent, new[] { holidayDefinition }, firstDayOfRelevanceForCalculation);
		}

		private void InformObservers(ChangedEventType changedEvent,
			IEnumerable<HolidayDefinitionDto> holidayDefinitions,
			Date firstDayOfRelevanceForCalculation)
		{
			// The events are built once, with null definitions removed. Every event shares the
			// same change type and first-day date.
			IEnumerable<HolidayDefinitionChangedEvent> holidayDefinitionChangedEvents = holidayDefinitions
				.Where(x => x != null)
				.Select(x => new HolidayDefinitionChangedEvent(changedEvent, x, firstDayOfRelevanceForCalculation))
				.ToList();

			for (int i = 0; i < observers.Count; i++)
			{
				IObserver<IEnumerable<HolidayDefinitionChangedEvent>> observer = observers[i];
				// Each observer's OnNext is handed to DefaultTaskScheduler.StartNew, and the
				// result is not awaited, so this method returns without waiting for the observers.
				// Each observer gets its own copy of the list via ToList.
				DefaultTaskScheduler.StartNew(() =>
				{
					observer.OnNext(holidayDefinitionChangedEvents.ToList());
				}, "observer pattern for holiday definitions");
			}
		}

		/// <summary>
		/// Builds a single edit event from the result, the prior version and the first-day date,
		/// and hands it to each observer through DefaultTaskScheduler. Each observer receives its
		/// own copy of the one-element list.
		/// </summary>
		private void InformObserversAboutEditedHolidayDefinitions(
			HolidayDefinitionDto holidayDefinition,
			Date firstDayOfRelevanceForCalculation,
			HolidayDefinitionDto editedHolidayDefinition)
		{
			IEnumerable<HolidayDefinitionChangedEvent> holidayDefinitionChangedEvents =
				new HolidayDefinitionChangedEvent(
					holidayDefinition, editedHolidayDefinition, firstDayOfRelevanceForCalculation).ToEnumerable().ToList();
			foreach (IObserver<IEnumerable<HolidayDefinitionChangedEvent>> observer in this.observers)
			{
				DefaultTaskScheduler.StartNew(() =>
				{
					observer.OnNext(holidayDefinitionChangedEvents.ToList());
				}, "observer pattern for edited holiday definitions");
			}
		}

		/// <summary>
		/// Builds one Added event per definition, each with its own first relevant year's date.
		/// Unlike the other notifiers, all observers receive the same list instance.
		/// </summary>
		private void InformObserversAboutCreatedHolidayDefinitions(
			IEnumerable<HolidayDefinitionDto> holidayDefinitions)
		{
			CheckUtils.EnsureNotNull(holidayDefinitions);

			IList<HolidayDefinitionChangedEvent> holidayDefinitionChangedEvents = holidayDefinitions
				.Select(holidayDefinition => new HolidayDefinitionChangedEvent(ChangedEventType.Added,
					holidayDefinition,
					GetDateForHolidayDefinitionInYear(holidayDefinition, holidayDefinition.DateDefinition.FirstRelevantYear)))
				.ToList();

			foreach (IObserver<IEnumerable<HolidayDefinitionChangedEvent>> observer in this.observers)
			{
				DefaultTaskScheduler.StartNew(() =>
				{
					observer.OnNext(holidayDefinitionChangedEvents);
				}, "observer pattern for created holiday definitions");
			}
		}

		/// <summary>
		/// Movable feast dates are computed by HolidayDateUtils for the given year.
		/// CustomHolidayDate cannot be computed without a stored month and day, so it throws
		/// ArgumentException. Any other value throws NotSupportedException.
		/// </summary>
		public Date CalculateDateForHolidayDateType(
			HolidayDateType holidayDateType,
			int year)
		{
			switch (holidayDateType)
			{
				case HolidayDateType.RoseMonday:
					return HolidayDateUtils.CalculateRoseMonday(year);

				case HolidayDateType.ShroveTuesday:
					return HolidayDateUtils.CalculateShroveTuesday(year);

				case HolidayDateType.GoodFriday:
					return HolidayDateUtils.CalculateGoodFriday(year);

				case HolidayDateType.EasterSunday:
					return HolidayDateUtils.CalculateEasterSunday(year);

				case HolidayDateType.EasterMonday:
					return HolidayDateUtils.CalculateEasterMonday(year);

				case HolidayDateType.AscensionDay:
					return HolidayDateUtils.CalculateAscensionDay(year);

				case HolidayDateType.WhitSunday:
					return HolidayDateUtils.CalculateWhitSunday(year);

				case HolidayDateType.WhitMonday:
					return HolidayDateUtils.CalculateWhitMonday(year);

				case HolidayDateType.CorpusDomini:
					return HolidayDateUtils.CalculateCorpusDomini(year);

				case HolidayDateType.PenanceDay:
					return HolidayDateUtils.CalculatePenanceDay(year);

				case HolidayDateType.CustomHolidayDate:
					throw new ArgumentException("the calculation of the concrete date of a custom holiday date is not possible");

				default:
					throw new NotSupportedException($"the calculation of the concrete date of the holiday type {holidayDateType.ToString()} is not supported");
			}
		}

		/// <summary>
		/// Returns every definition relevant in the year, for one region or for all regions when
		/// the id is null, each with its date in that year. No staff filter is applied and StaffId
		/// is left unset.
		/// </summary>
		public async Task<IEnumerable<HolidayOfStaffDto>> GetHolidaysOfStaffAndYearAsync(int year, long? holidayRegionId = null, CancellationToken cancellationToken = default)
		{
			IList<HolidayOfStaffDto> holidaysOfYear = new List<HolidayOfStaffDto>();
			IEnumerable<HolidayDefinitionDto> holidayDefinitions = await GetHolidayDefinitionsAsync(holidayRegionId, cancellationToken);
			foreach (HolidayDefinitionDto holidayDefinition in holidayDefinitions)
			{
				if (IsHolidayDateDefinitionRelevantForYear(holidayDefinition.DateDefinition, year))
				{
					holidaysOfYear.Add(new HolidayOfStaffDto
					{
						Definition = holidayDefinition,
						Date = GetDateForHolidayDefinitionInYear(holidayDefinition, year)
					});
				}
			}

			return holidaysOfYear;
		}

		/// <summary>
		/// Expands the region definitions of the staff's assigned regions into holidays inside
		/// workingDays. A holiday is kept for a staff member only if that staff member's assigned
		/// region on that exact day is the definition's region.
		/// </summary>
		public async Task<IEnumerable<HolidayOfStaffDto>> GetHolidaysOfStaffAsync(
			DateInterval workingDays,
			IEnumerable<long> staffIds,
			CancellationToken cancellationToken = default)
		{
			IEnumerable<AssignedHolidayRegionsOfStaffDto> assignedHolidayRegions = await holidayRegionAssignmentCore.GetAssignedHolidayRegionsAsync(staffIds, workingDays, cancellationToken);
			// The distinct region ids over all staff and days are gathered so that definitions are
			// loaded in one query. ToDictionary requires each StaffId to appear only once among
			// the assignments.
			IEnumerable<long> holidayRegionIds = assignedHolidayRegions
				.ToDictionary(assignment => assignment.StaffId, assignment => assignment.AssignedHolidayRegion.Values.Distinct().ToList())
				.SelectMany(kvp => kvp.Value)
				.Distinct()
				.ToList();

			IEnumerable<HolidayDefinitionDto> holidayDefinitions = await GetHolidayDefinitionsForRegionsAsync(holidayRegionIds, cancellationToken);

			IList<HolidayOfStaffDto> holidays = new List<HolidayOfStaffDto>();
			// Every calendar year touched by the interval is visited. For an interval from 20
			// December 2023 to 10 January 2024, NewYear yields 1 January 2023, which is dropped by
			// HasInside, and 1 January 2024, which is kept.
			for (int curYear = workingDays.FirstDate.DateTime.Year; curYear <= workingDays.LastDate.DateTime.Year; curYear++)
			{
				foreach (HolidayDefinitionDto holidayDefinition in holidayDefinitions)
				{
					if (IsHolidayDateDefinitionRelevantForYear(holidayDefinition.DateDefinition, curYear))
					{
						Date curDay = GetDateForHolidayDefinitionInYear(holidayDefinition, curYear);
						if (workingDays.HasInside(curDay))
						{
							foreach (AssignedHolidayRegionsOfStaffDto assignment in assignedHolidayRegions)
							{
								// The assignment is looked up by day and gives the region id for
								// that day, so a staff member who changes region inside the
								// interval gets each region's holidays only on the days assigned
								// to it.
								if (assignment.AssignedHolidayRegion[curDay] == holidayDefinition.RegionId)
								{
									HolidayOfStaffDto holidayOfStaff = new HolidayOfStaffDto
									{
										StaffId = assignment.StaffId,
										Definition = holidayDefinition,
										Date = curDay
									};
									holidays.Add(holidayOfStaff);
								}
							}
						}
					}
				}
			}

			return holidays;
		}

		/// <summary>
		/// Returns an entry for each day of workingDays. Days without a holiday map to an empty
		/// list, and a day with two holidays lists both appraisals.
		/// </summary>
		public async Task<IDictionary<Date, IList<HolidayAppraisal>>> GetHolidayAppraisalsAsync(long staffId,
				DateInterval workingDays, CancellationToken cancellationToken = default)
		{
			IEnumerable<HolidayOfStaffDto> holidays = await GetHolidaysOfStaffAsync(workingDays, staffId.ToEnumerable(), cancellationToken);
			return workingDays.ToDictionary<Date, Date, IList<HolidayAppraisal>>(
				workingDay => workingDay,
				workingDay => holidays
					.Where(holiday => holiday.Date == workingDay)
					.Select(holiday => holiday.Definition.Appraisal)
					.ToList());
		}

		public Date GetDateForHolidayDefinitionInYear(HolidayDefinitionDto holidayDefinition, int year)
		{
			CheckUtils.EnsureNotNull(holidayDefinition);
			return this.GetDateForHolidayDefinitionInYear(holidayDefinition.DateDefinition, year);
		}

		/// <summary>
		/// Like GetHolidaysOfStaffAsync without the staff filter. It returns each holiday of the
		/// given regions whose date in some touched year lies inside workingDays.
		/// </summary>
		public async Task<IEnumerable<HolidayDto>> GetHolidaysAsync(
			DateInterval workingDays,
			IEnumerable<long> holidayRegionIds,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(workingDays, holidayRegionIds);

			IEnumerable<HolidayDefinitionDto> holidayDefinitions = await GetHolidayDefinitionsForRegionsAsync(holidayRegionIds, cancellationToken);

			IList<HolidayDto> holidays = new List<HolidayDto>();
			for (int curYear = workingDays.FirstDate.DateTime.Year; curYear <= workingDays.LastDate.DateTime.Year; curYear++)
			{
				foreach (HolidayDefinitionDto holidayDefinition in holidayDefinitions)
				{
					if (IsHolidayDateDefinitionRelevantForYear(holidayDefinition.DateDefinition, curYear))
					{
						Date curDay = GetDateForHolidayDefinitionInYear(holidayDefinition, curYear);
						if (workingDays.HasInside(curDay))
						{
							HolidayDto holiday = new HolidayDto
							{
								Definition = holidayDefinition,
								Date = curDay
							};
							holidays.Add(holiday);
						}
					}
				}
			}

			return holidays;
		}

		/// <summary>
		/// Convenience overload for a single region, wrapped as a one-element sequence.
		/// </summary>
		public Task<IEnumerable<HolidayDto>> GetHolidaysAsync(
			DateInterval workingDays,
			long holidayRegionId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return GetHolidaysAsync(workingDays, holidayRegionId.ToEnumerable(), cancellationToken);
		}

		/// <summary>
		/// Stored month and day are combined with the year for CustomHolidayDate. For example,
		/// month 12, day 25 and year 2024 give 25 December 2024. Every other date type is computed
		/// by CalculateDateForHolidayDateType.
		/// </summary>
		private Date GetDateForHolidayDefinitionInYear(HolidayDateDefinitionDto holidayDateDefinition, int year)
		{
			CheckUtils.EnsureNotNull(holidayDateDefinition);

			if (holidayDateDefinition.DateType == HolidayDateType.CustomHolidayDate)
			{
				return new Date(
					year, holidayDateDefinition.Month, holidayDateDefinition.Day);
			}
			return CalculateDateForHolidayDateType(holidayDateDefinition.DateType, year);
		}

		/// <summary>
		/// Only ChristmasEve and NewYearsEve default to a half appraisal. Every other type defaults
		/// to full.
		/// </summary>
		private static HolidayAppraisal GetDefaultAppraisalOfHolidayType(HolidayType holidayType)
		{
			switch (holidayType)
			{
				case HolidayType.ChristmasEve:
				case HolidayType.NewYearsEve:
					return HolidayAppraisal.Half;

				default:
					return HolidayAppraisal.Full;
			}
		}

		/// <summary>
		/// Gives the ShouldBeCreated suggestion for an empty region. Types not listed, like the
		/// explicitly listed ones in the second group, return false.
		/// </summary>
		private static bool GetDefaultShouldBeCreatedFlagOfHolidayType(HolidayType holidayType)
		{
			switch (holidayType)
			{
				case HolidayType.GoodFriday:
				case HolidayType.EasterSunday:
				case HolidayType.EasterMonday:
				case HolidayType.AscensionDay:
				case HolidayType.WhitSunday:
				case HolidayType.WhitMonday:
				case HolidayType.ChristmasEve:
				case HolidayType.NewYearsEve:
				case HolidayType.LabourDay:
				case HolidayType.GermanUnityDay:
				case HolidayType.ChristmasDay:
				case HolidayType.BoxingDay:
				case HolidayType.NewYear:
					return true;

				case HolidayType.CustomHoliday:
				case HolidayType.CorpusDomini:
				case HolidayType.RoseMonday:
				case HolidayType.ShroveTuesday:
				case HolidayType.PenanceDay:
				case HolidayType.Epiphany:
				case HolidayType.AllSaintsDay:
				case HolidayType.ReformationDay:
				case HolidayType.AssumptionOfMary:
					return false;

				default:
					return false;
			}
		}

		/// <summary>
		/// Builds the date definition for a type without a year range, which the caller then fills
		/// in. Fixed-date types become CustomHolidayDate with a month and day, and movable types
		/// keep their own date type.
		/// </summary>
		private static HolidayDateDefinitionDto GetDateDefinitionFromHolidayType(HolidayType holidayType)
		{
			int day;
			int month;
			switch (holidayType)
			{
				// The cast converts by underlying numeric value, so HolidayType and
				// HolidayDateType must have matching values for this member and for the movable
				// members below.
				case HolidayType.CustomHoliday:
					return new HolidayDateDefinitionDto
					{
						DateType = (HolidayDateType)holidayType
					};

				case HolidayType.NewYear:
					day = 1;
					month = 1;
					break;
				case HolidayType.NewYearsEve:
					day = 31;
					month = 12;
					break;
				case HolidayType.ChristmasEve:
					day = 24;
					month = 12;
					break;
				case HolidayType.ChristmasDay:
					day = 25;
					month = 12;
					break;
				case HolidayType.BoxingDay:
					day = 26;
					month = 12;
					break;
				case HolidayType.Epiphany:
					day = 6;
					month = 1;
					break;
				case HolidayType.RoseMonday:
				case HolidayType.ShroveTuesday:
				case HolidayType.GoodFriday:
				case HolidayType.EasterSunday:
				case HolidayType.EasterMonday:
				case HolidayType.AscensionDay:
				case HolidayType.WhitSunday:
				case HolidayType.WhitMonday:
				case HolidayType.CorpusDomini:
				case HolidayType.PenanceDay:
					return new HolidayDateDefinitionDto
					{
						DateType = (HolidayDateType)holidayType
					};

				case HolidayType.ReformationDay:
					day = 31;
					month = 10;
					break;
				case HolidayType.AssumptionOfMary:
					day = 15;
					month = 8;
					break;
				case HolidayType.AllSaintsDay:
					day = 1;
					month = 11;
					break;
				case HolidayType.LabourDay:
					day = 1;
					month = 5;
					break;
				case HolidayType.GermanUnityDay:
					day = 3;
					month = 10;
					break;

				// A HolidayType not handled above throws, so adding an enum member requires a case
				// here before it can be created as predefined.
				default:
					throw new NotSupportedException($"holiday type {holidayType} is not supported");
			}

			return new HolidayDateDefinitionDto
			{
				DateType = HolidayDateType.CustomHolidayDate,
				Day = day,
				Month = month
			};
		}

		/// <summary>
		/// Only CustomHoliday counts as not predefined. Every other value, including any not
		/// listed, returns true.
		/// </summary>
		private static bool IsHolidayTypePredefined(HolidayType holidayType)
		{
			switch (holidayType)
			{
				case HolidayType.CustomHoliday:
					return false;

				case HolidayType.NewYear:
				case HolidayType.GoodFriday:
				case HolidayType.EasterSunday:
				case HolidayType.EasterMonday:
				case HolidayType.AscensionDay:
				case HolidayType.WhitSunday:
				case HolidayType.WhitMonday:
				case HolidayType.CorpusDomini:
				case HolidayType.NewYearsEve:
				case HolidayType.ChristmasEve:
				case HolidayType.ChristmasDay:
				case HolidayType.BoxingDay:
				case HolidayType.RoseMonday:
				case HolidayType.ShroveTuesday:
				case HolidayType.PenanceDay:
				case HolidayType.LabourDay:
				case HolidayType.Epiphany:
				case HolidayType.ReformationDay:
				case HolidayType.AllSaintsDay:
				case HolidayType.AssumptionOfMary:
				case HolidayType.GermanUnityDay:
					return true;

				default:
					return true;
			}
		}

		/// <summary>
		/// Checks an inclusive year range in which a null last year means no end. With first 2020
		/// and last 2022, the years 2019 and 2023 are false and 2020 to 2022 are true.
		/// </summary>
		private static bool IsHolidayDateDefinitionRelevantForYear(HolidayDateDefinitionDto holidayDateDefinition, int year)
		{
			if (holidayDateDefinition == null)
			{
				throw new ArgumentNullException(nameof(holidayDateDefinition));
			}

			if (holidayDateDefinition.FirstRelevantYear > year)
			{
				return false;
			}
			if (holidayDateDefinition.LastRelevantYear != null)
			{
				if (holidayDateDefinition.LastRelevantYear < year)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True only when the appraisal, date type, month, day and first year are all unchanged and
		/// the last year differs. Any other difference, or no difference at all, returns false.
		/// </summary>
		private bool HasOnlyLastRelevantYearOfEditedHolidayDefinitionChanged(
			HolidayDefinitionDto oldHolidayDefinition, HolidayDefinitionDto newHolidayDefinition)
		{
			CheckUtils.EnsureNotNull(oldHolidayDefinition, newHolidayDefinition);
			if (oldHolidayDefinition.DateDefinition == null)
			{
				throw new ArgumentNullException("oldHolidayDefinition.DateDefinition");
			}
			if (newHolidayDefinition.DateDefinition == null)
			{
				throw new ArgumentNullException("newHolidayDefinition.DateDefinition");
			}

			bool onlyLastRelevantYearChanged =
				(oldHolidayDefinition.Appraisal == newHolidayDefinition.Appraisal)
				&& (oldHolidayDefinition.DateDefinition.DateType == newHolidayDefinition.DateDefinition.DateType)
				&& (oldHolidayDefinition.DateDefinition.Month == newHolidayDefinition.DateDefinition.Month)
				&& (oldHolidayDefinition.DateDefinition.Day == newHolidayDefinition.DateDefinition.Day)
				&& (oldHolidayDefinition.DateDefinition.FirstRelevantYear == newHolidayDefinition.DateDefinition.FirstRelevantYear)
				&& (oldHolidayDefinition.DateDefinition.LastRelevantYear != newHolidayDefinition.DateDefinition.LastRelevantYear);

			return onlyLastRelevantYearChanged;
		}

		/// <summary>
		/// Validates an end-year-only edit against the latest closing date across all time
		/// accounts, with no staff or region filter. No closing date allows it. An extended end
		/// year is rejected if a closing reaches the holiday in the first added year; otherwise a
		/// closing in an earlier year than the new end year allows it. A null end year counts as
		/// int.MaxValue.
		/// </summary>
		private void CheckForLastRelevantYearOfEditedHolidayDefinition(
			HolidayDefinitionDto oldHolidayDefinition, HolidayDefinitionDto newHolidayDefinition)
		{
			CheckUtils.EnsureNotNull(oldHolidayDefinition, newHolidayDefinition);
			if (oldHolidayDefinition.DateDefinition == null)
			{
				throw new ArgumentNullException("oldHolidayDefinition.DateDefinition");
			}
			if (newHolidayDefinition.DateDefinition == null)
			{
				throw new ArgumentNullException("newHolidayDefinition.DateDefinition");
			}

			// Equal end years need no check.
			if (oldHolidayDefinition.DateDefinition.LastRelevantYear
				== newHolidayDefinition.DateDefinition.LastRelevantYear)
			{
				return;
			}

			int lastRelevantYearOfEditedHolidayDefinition =
				newHolidayDefinition.DateDefinition.LastRelevantYear != null
					? (int)newHolidayDefinition.DateDefinition.LastRelevantYear
					: int.MaxValue;

			// This is the latest closing date over all time accounts, not only those of staff in
			// the definition's region.
			Date? latestClosingDate = TimeAccountCore.GetLatestClosingDate();
			if (latestClosingDate == null)
			{
				return;
			}

			int firstRelevantYearOfOriginalHolidayDefinition =
				oldHolidayDefinition.DateDefinition.FirstRelevantYear;

			int? lastRelevantYearOfOriginalHolidayDefinition = oldHolidayDefinition.DateDefinition.LastRelevantYear;
			// Extension branch. Going from last year 2022 to 2025, or to a null end year
			// (int.MaxValue), tests only the first added year, 2023: a latest closing on or after
			// the holiday's 2023 date throws, otherwise the edit is allowed. An old null end year
			// never enters here.
			if (lastRelevantYearOfOriginalHolidayDefinition != null
				&& lastRelevantYearOfEditedHolidayDefinition > lastRelevantYearOfOriginalHolidayDefinition)
			{
				if (latestClosingDate.Value
					>= GetDateForHolidayDefinitionInYear(
						newHolidayDefinition,
						lastRelevantYearOfOriginalHolidayDefinition.Value + 1))
				{
					throw new HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
				}
				return;
			}

			// Shortening that ends after the latest closing year is allowed. For example, a new
			// last year of 2025 with the latest closing in 2024 passes.
			if (latestClosingDate.Value.Year < lastRelevantYearOfEditedHolidayDefinition)
			{
				return;
			}

			// When the new end year equals the first year and the latest closing is in that year
			// or earlier, the edit is allowed. For example, first year 2020, new last year 2020
			// and a closing in 2020 pass without comparing against the holiday's date.
			if (lastRelevantYearOfEditedHolidayDefinition
					== firstRelevantYearOfOriginalHolidayDefinition
				&& latestClosingDate.Value.Year <= firstRelevantYearOfOriginalHolidayDefinition)
			{
				return;
			}

			// A closing in a later year than the new end year throws. In the same year, it throws
			// only if the closing is on or after that year's holiday date. For example, with new
			// last year 2023, a closing on 30 June 2023 blocks 1 May but allows 25 December.
			if (latestClosingDate.Value.Year > lastRelevantYearOfEditedHolidayDefinition
				|| (latestClosingDate.Value.Year == lastRelevantYearOfEditedHolidayDefinition
					&& latestClosingDate.Value
						>= GetDateForHolidayDefinitionInYear(
							newHolidayDefinition,
							latestClosingDate.Value.Year)))
			{
				throw new HolidayCannotBeManipulatedBecauseUsageInClosedTimeAccountTimeRangeException();
			}
		}

		#endregion
	}
}
