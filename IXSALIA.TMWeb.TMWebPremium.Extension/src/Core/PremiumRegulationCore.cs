/*
 * Manages premium regulations and the four premium kinds they hold, passing reads straight to the
 * regulation data accessor. Premium edits are validated before any data access; edits, deletes and
 * adds then run through ChangePremiumRegulationAsync, which loads the regulation, applies the
 * change, reloads it and publishes the new and the old state. Adds go through AddPremiumAsync,
 * which first rejects a definition the regulation already uses or an inactive one. Creating and
 * copying a regulation call the accessor directly and publish one Added event at the end.
 * Observers sit in a list shared with the Unsubscriber objects and are each notified on a
 * scheduled task.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebException.Premium;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;
using IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.Core
{
    /// <summary>
    /// Service for premium regulations and their premiums; every change of a regulation or of one of its premiums is
    /// published to the subscribed observers as a <see cref="PremiumRegulationChangedEvent"/>.
    /// </summary>
    public class PremiumRegulationCore : IPremiumRegulationCore
    {
        private readonly IPremiumRegulationDataAccessor premiumRegulationDataAccessor;

        private readonly IPremiumDefinitionDataAccessor premiumDefinitionDataAccessor;

        /// <summary>
        /// Lazy, so the staff core is only created on the first read of Value in
        /// GetPremiumRegulationManipulabilityWithReasonsAsync, not when this core is constructed.
        /// </summary>
        private readonly Lazy<IStaffCore> lazyStaffCore;

        private readonly Lazy<ITimeAccountManagementCore> lazyTimeAccountManagementCore;

        public PremiumRegulationCore(IPremiumRegulationDataAccessor premiumRegulationDataAccessor, IPremiumDefinitionDataAccessor premiumDefinitionDataAccessor, Lazy<IStaffCore> lazyStaffCore, Lazy<ITimeAccountManagementCore> lazyTimeAccountManagementCore)
        {
            this.premiumRegulationDataAccessor = premiumRegulationDataAccessor;
            this.premiumDefinitionDataAccessor = premiumDefinitionDataAccessor;
            this.lazyStaffCore = lazyStaffCore;
            this.lazyTimeAccountManagementCore = lazyTimeAccountManagementCore;
        }

        #region Premium regulation

        /// <summary>
        /// This read and the three below it pass straight to the accessor and publish nothing; only
        /// writes notify observers.
        /// </summary>
        public Task<IEnumerable<MinimumPremiumRegulationDto>> GetMinimumPremiumRegulationsAsync(CancellationToken cancellationToken = default)
        {
            return this.premiumRegulationDataAccessor.GetMinimumPremiumRegulationsAsync(cancellationToken);
        }

        public Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(CancellationToken cancellationToken = default)
        {
            return this.premiumRegulationDataAccessor.GetPremiumRegulationsAsync(cancellationToken);
        }

        public Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(IEnumerable<long> premiumRegulationIds, CancellationToken cancellationToken = default)
        {
            return this.premiumRegulationDataAccessor.GetPremiumRegulationsAsync(premiumRegulationIds, cancellationToken);
        }

        public Task<PremiumRegulationDto> GetPremiumRegulationAsync(long premiumRegulationId, CancellationToken cancellationToken = default)
        {
            return this.premiumRegulationDataAccessor.GetPremiumRegulationAsync(premiumRegulationId, cancellationToken);
        }

        /// <summary>
        /// With shouldCreateAutomaticallyCreatedPremiums false, the regulation is saved without
        /// premiums and the instance returned by the accessor is published and returned as is.
        /// </summary>
        public async Task<PremiumRegulationDto> CreatePremiumRegulationAsync(MinimumPremiumRegulationDto premiumRegulationToCreate, bool shouldCreateAutomaticallyCreatedPremiums = true, CancellationToken cancellationToken = default)
        {
            PremiumRegulationDto createdPremiumRegulation = await this.premiumRegulationDataAccessor.CreatePremiumRegulationAsync(premiumRegulationToCreate, cancellationToken);

            if (shouldCreateAutomaticallyCreatedPremiums)
            {
                // Only active definitions marked for new regulations get a premium with the default values.
                foreach (PremiumDefinitionDto premiumDefinition in (await this.premiumDefinitionDataAccessor.GetPremiumDefinitionsAsync(cancellationToken))
                    .Where(premiumDefinition => premiumDefinition.IsActive && premiumDefinition.IsAddedAutomaticallyToNewPremiumRegulation))
                {
                    // Premiums are created through CreatePremiumAsync, not AddPremiumAsync, so no
                    // duplicate check runs and no event is published per premium; the Where filter
                    // above is the only condition.
                    await this.CreatePremiumAsync(createdPremiumRegulation.Id, premiumDefinition, cancellationToken);
                }

                // Reloads the regulation so that the returned and published instance includes the
                // premiums just created; the instance from the create call was obtained before
                // they existed.
                createdPremiumRegulation = await this.premiumRegulationDataAccessor.GetPremiumRegulationAsync(createdPremiumRegulation.Id, cancellationToken);
            }

            // One Added event for the whole regulation, published only after all automatic
            // premiums are saved.
            this.InformObservers(new PremiumRegulationChangedEvent(ChangedEventType.Added, createdPremiumRegulation));

            return createdPremiumRegulation;
        }

        /// <summary>
        /// The copy is saved with only the basic information passed in; each premium of the source
        /// is then recreated and filled in one at a time. If a call fails part way, the copy stays
        /// saved with the premiums created so far, and nothing is published.
        /// </summary>
        public async Task<PremiumRegulationDto> CopyPremiumRegulationAsync(long premiumRegulationId, MinimumPremiumRegulationDto basicInformationOfNewRegulation, CancellationToken cancellationToken = default)
        {
            PremiumRegulationDto premiumRegulationToCopy = await this.premiumRegulationDataAccessor.GetPremiumRegulationAsync(premiumRegulationId, cancellationToken);
            long copyId = (await this.premiumRegulationDataAccessor.CreatePremiumRegulationAsync(basicInformationOfNewRegulation, cancellationToken)).Id;

            // Each premium is created for its definition in the copy and then given the values of the copied premium.
            foreach (OvertimePremiumDto premium in premiumRegulationToCopy.OvertimePremiums)
            {
                // The loaded premium object is reused: its Id is overwritten with the Id of the
                // new premium in the copy, so the following edit writes the source values onto the
                // copy's premium and not onto the source's. No validation, active check or
                // per-premium event runs on this path.
                premium.Id = (await this.premiumRegulationDataAccessor.CreateOvertimePremiumAsync(copyId, premium.PremiumDefinitionId, cancellationToken)).Id;
                await this.premiumRegulationDataAccessor.EditOvertimePremiumAsync(copyId, premium, cancellationToken);
            }

            foreach (PeriodDependentPremiumDto premium in premiumRegulationToCopy.PeriodDependentPremiums)
            {
                premium.Id = (await this.premiumRegulationDataAccessor.CreatePeriodDependentPremiumAsync(copyId, premium.PremiumDefinitionId, cancellationToken)).Id;
                await this.premiumRegulationDataAccessor.EditPeriodDependentPremiumAsync(copyId, premium, cancellationToken);
            }

            foreach (WorkingDayTotalTimePremiumDto premium in premiumRegulationToCopy.WorkingDayTotalTimePremiums)
            {
                premium.Id = (await this.premiumRegulationDataAccessor.CreateWorkingDayTotalTimePremiumAsync(copyId, premium.PremiumDefinitionId, cancellationToken)).Id;
                await this.premiumRegulationDataAccessor.EditWorkingDayTotalTimePremiumAsync(copyId, premium, cancellationToken);
            }

            foreach (HolidayPremiumDto premium in premiumRegulationToCopy.HolidayPremiums)
            {
                premium.Id = (await this.premiumRegulationDataAccessor.CreateHolidayPremiumAsync(copyId, premium.PremiumDefinitionId, cancellationToken)).Id;
                await this.premiumRegulationDataAccessor.EditHolidayPremiumAsync(copyId, premium, cancellationToken);
            }

            // Reloaded after all four loops so the published and returned regulation carries every
            // copied premium.
            PremiumRegulationDto copiedPremiumRegulation = await this.premiumRegulationDataAccessor.GetPremiumRegulationAsync(copyId, cancellationToken);
            this.InformObservers(new PremiumRegulationChangedEvent(ChangedEventType.Added, copiedPremiumRegulation));

            return copiedPremiumRegulation;
        }

        public async Task<PremiumRegulationDto> EditPremiumRegulationAsync(MinimumPremiumRegulationDto premiumRegulationToEdit, CancellationToken cancellationToken = default)
        {
            // Checked first because its Id is read to load the previous state.
            CheckUtils.EnsureNotNull(premiumRegulationToEdit);

            // Loaded before the edit so the event can carry the state before and after.
            PremiumRegulationDto oldPremiumRegulation = await this.premiumRegulationDataAccessor.GetPremiumRegulationAsync(premiumRegulationToEdit.Id, cancellationToken);
            PremiumRegulationDto editedPremiumRegulation = await this.premiumRegulationDataAccessor.EditPremiumRegulationAsync(premiumRegulationToEdit, cancellationToken);
            // The event receives the edited regulation first and the previous one second.
            this.InformObservers(new PremiumRegulationChangedEvent(editedPremiumRegulation, oldPremiumRegulation));

            return editedPremiumRegulation;
        }

        public async Task<PremiumRegulationDto> DeletePremiumRegulationAsync(long premiumRegulationId, CancellationToken cancellationToken = default)
        {
            PremiumRegulationDto deletedPremiumRegulation = await this.premiumRegulationDataAccessor.DeletePremiumRegulationAsync(premiumRegulationId, cancellationToken);
            // The instance returned by the delete call is the one published as Deleted.
            this.InformObservers(new PremiumRegulationChangedEvent(ChangedEventType.Deleted, deletedPremiumRegulation));

            return deletedPremiumRegulation;
        }

        /// <summary>
        /// The regulation can't be edited or deleted while a time account from its first day of time account relevance on
        /// is closed.
        /// </summary>
        public async Task<ObjectManipulabilityDto> GetPremiumRegulationManipulabilityWithReasonsAsync(long premiumRegulationId, CancellationToken cancellationToken = default)
        {
            // Without a first date the method returns a fresh ObjectManipulabilityDto at once and
            // never touches the staff or time account cores.
            Date? firstDateOfTimeAccountRelevance = await this.GetFirstDateOfTimeAccountRelevanceOfPremiumRegulationAsync(premiumRegulationId, cancellationToken);
            if (!firstDateOfTimeAccountRelevance.HasValue)
            {
                return new ObjectManipulabilityDto();
            }

            // Every returned staff id is mapped to the same date, e.g. staff 3 and 7 with first
            // date D give the dictionary {3: D, 7: D}; the time account core then decides for that
            // whole map.
            IList<long> staffIds = await this.lazyStaffCore.Value.GetIdsOfStaffAsync(staffActivity: null, cancellationToken);
            return await this.lazyTimeAccountManagementCore.Value.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
                staffIds.ToDictionary(staffId => staffId, staffId => firstDateOfTimeAccountRelevance.Value), cancellationToken);
        }

        /// <summary>
        /// The first working day of a contract that carries the regulation.
        /// </summary>
        public Task<Date?> GetFirstDateOfTimeAccountRelevanceOfPremiumRegulationAsync(long premiumRegulationId, CancellationToken cancellationToken = default)
        {
            return this.premiumRegulationDataAccessor.GetFirstWorkingDayWithAssignedPremiumRegulationInAssignedContractAsync(premiumRegulationId, cancellationToken);
        }

        #endregion

        #region Overtime premium

        /// <summary>
        /// Goes through AddPremiumAsync, so a definition already used in the regulation or an
        /// inactive one throws before anything is saved.
        /// </summary>
        public Task<OvertimePremiumDto> CreateOvertimePremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            return this.AddPremiumAsync(premiumRegulationId, premiumDefinitionId, () => this.premiumRegulationDataAccessor.CreateOvertimePremiumAsync(premiumRegulationId, premiumDefinitionId, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// This method is not async, so an invalid premium makes the check throw directly from the
        /// call, before any task is returned or any data is read.
        /// </summary>
        public Task<OvertimePremiumDto> EditOvertimePremiumAsync(long premiumRegulationId, OvertimePremiumDto overtimePremium, CancellationToken cancellationToken = default)
        {
            this.CheckIsOvertimePremiumValid(overtimePremium);

            // The lambda ignores the loaded regulation; it only serves as the old state of the
            // published event.
            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.EditOvertimePremiumAsync(premiumRegulationId, overtimePremium, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Runs without a validity check; the regulation is still reloaded before and after so
        /// observers get both states.
        /// </summary>
        public Task<OvertimePremiumDto> DeleteOvertimePremiumAsync(long premiumRegulationId, long overtimePremiumId, CancellationToken cancellationToken = default)
        {
            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.DeleteOvertimePremiumAsync(premiumRegulationId, overtimePremiumId, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// False for a null premium or null Configurations; an empty Configurations passes, as All
        /// is true for an empty sequence.
        /// </summary>
        public bool IsOvertimePremiumValid(OvertimePremiumDto overtimePremium)
        {
            return overtimePremium?.Configurations != null && overtimePremium.Configurations.All(this.IsOvertimePremiumConfigurationValid);
        }

        public void CheckIsOvertimePremiumValid(OvertimePremiumDto overtimePremium)
        {
            if (!this.IsOvertimePremiumValid(overtimePremium))
            {
                throw new OvertimePremiumIsInvalidException();
            }
        }

        public bool IsOvertimePremiumConfigurationValid(OvertimePremiumConfigurationDto configuration)
        {
            return configuration != null && IsTimeSpanBasedConfigurationValid(configuration.From, configuration.To, configuration.PercentalPremium, configuration.WeekdaysAssignment);
        }

        #endregion

        #region PeriodDependent premium

        public Task<PeriodDependentPremiumDto> CreatePeriodDependentPremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            return this.AddPremiumAsync(premiumRegulationId, premiumDefinitionId, () => this.premiumRegulationDataAccessor.CreatePeriodDependentPremiumAsync(premiumRegulationId, premiumDefinitionId, cancellationToken), cancellationToken);
        }

        public Task<PeriodDependentPremiumDto> EditPeriodDependentPremiumAsync(long premiumRegulationId, PeriodDependentPremiumDto periodDependentPremium, CancellationToken cancellationToken = default)
        {
            this.CheckIsPeriodDependentPremiumValid(periodDependentPremium);

            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.EditPeriodDependentPremiumAsync(premiumRegulationId, periodDependentPremium, cancellationToken), cancellationToken);
        }

        public Task<PeriodDependentPremiumDto> DeletePeriodDependentPremiumAsync(long premiumRegulationId, long periodDependentPremiumId, CancellationToken cancellationToken = default)
        {
            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.DeletePeriodDependentPremiumAsync(premiumRegulationId, periodDependentPremiumId, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Besides the configurations, MinRequiredWorkingTimes must be zero or more; each
        /// configuration is checked against the premium's own IsEvaluationBasedOnWorkingDays.
        /// </summary>
        public bool IsPeriodDependentPremiumValid(PeriodDependentPremiumDto periodDependentPremium)
        {
            return periodDependentPremium?.Configurations != null
                && periodDependentPremium.MinRequiredWorkingTimes >= TimeSpan.Zero
                && periodDependentPremium.Configurations.All(configuration => this.IsPeriodDependentPremiumConfigurationValid(configuration, periodDependentPremium.IsEvaluationBasedOnWorkingDays));
        }

        public void CheckIsPeriodDependentPremiumValid(PeriodDependentPremiumDto periodDependentPremium)
        {
            if (!this.IsPeriodDependentPremiumValid(periodDependentPremium))
            {
                throw new PeriodDependentPremiumIsInvalidException();
            }
        }

        /// <summary>
        /// The times of day lie within the calendar day; on working days they may reach into the day after (e.g. 22:00
        /// to 30:00).
        /// </summary>
        public bool IsPeriodDependentPremiumConfigurationValid(PeriodDependentPremiumConfigurationDto configuration, bool isEvaluationBasedOnWorkingDays)
        {
            // Upper bound for From and To, inclusive: e.g. To of 30 hours passes with working days
            // (limit 48 hours) but fails otherwise (limit 24 hours).
            TimeSpan latestTime = TimeSpan.FromDays(isEvaluationBasedOnWorkingDays ? 2 : 1);

            // A null WeekdaysAssignment or a negative PercentalPremium fails regardless of the
            // times.
            return configuration != null
                && configuration.WeekdaysAssignment != null
                && configuration.PercentalPremium >= 0
                && configuration.From >= TimeSpan.Zero && configuration.From <= latestTime
                && configuration.To >= TimeSpan.Zero && configuration.To <= latestTime;
        }

        #endregion

        #region WorkingDayTotalTime premium

        public Task<WorkingDayTotalTimePremiumDto> CreateWorkingDayTotalTimePremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            return this.AddPremiumAsync(premiumRegulationId, premiumDefinitionId, () => this.premiumRegulationDataAccessor.CreateWorkingDayTotalTimePremiumAsync(premiumRegulationId, premiumDefinitionId, cancellationToken), cancellationToken);
        }

        public Task<WorkingDayTotalTimePremiumDto> EditWorkingDayTotalTimePremiumAsync(long premiumRegulationId, WorkingDayTotalTimePremiumDto workingDayTotalTimePremium, CancellationToken cancellationToken = default)
        {
            this.CheckIsWorkingDayTotalTimePremiumValid(workingDayTotalTimePremium);

            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.EditWorkingDayTotalTimePremiumAsync(premiumRegulationId, workingDayTotalTimePremium, cancellationToken), cancellationToken);
        }

        public Task<WorkingDayTotalTimePremiumDto> DeleteWorkingDayTotalTimePremiumAsync(long premiumRegulationId, long workingDayTotalTimePremiumId, CancellationToken cancellationToken = default)
        {
            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.DeleteWorkingDayTotalTimePremiumAsync(premiumRegulationId, workingDayTotalTimePremiumId, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Same rule as for overtime premiums: null premium or null Configurations fails, an empty
        /// list passes, and each entry goes through IsTimeSpanBasedConfigurationValid.
        /// </summary>
        public bool IsWorkingDayTotalTimePremiumValid(WorkingDayTotalTimePremiumDto workingDayTotalTimePremium)
        {
            return workingDayTotalTimePremium?.Configurations != null && workingDayTotalTimePremium.Configurations.All(this.IsWorkingDayTotalTimePremiumConfigurationValid);
        }

        public void CheckIsWorkingDayTotalTimePremiumValid(WorkingDayTotalTimePremiumDto workingDayTotalTimePremium)
        {
            if (!this.IsWorkingDayTotalTimePremiumValid(workingDayTotalTimePremium))
            {
                throw new WorkingDayTotalTimePremiumIsInvalidException();
            }
        }

        public bool IsWorkingDayTotalTimePremiumConfigurationValid(WorkingDayTotalTimePremiumConfigurationDto configuration)
        {
            return configuration != null && IsTimeSpanBasedConfigurationValid(configuration.From, configuration.To, configuration.PercentalPremium, configuration.WeekdaysAssignment);
        }

        #endregion

        #region Holiday premium

        public Task<HolidayPremiumDto> CreateHolidayPremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            return this.AddPremiumAsync(premiumRegulationId, premiumDefinitionId, () => this.premiumRegulationDataAccessor.CreateHolidayPremiumAsync(premiumRegulationId, premiumDefinitionId, cancellationToken), cancellationToken);
        }

        public Task<HolidayPremiumDto> EditHolidayPremiumAsync(long premiumRegulationId, HolidayPremiumDto holidayPremium, CancellationToken cancellationToken = default)
        {
            this.CheckIsHolidayPremiumValid(holidayPremium);

            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.EditHolidayPremiumAsync(premiumRegulationId, holidayPremium, cancellationToken), cancellationToken);
        }

        public Task<HolidayPremiumDto> DeleteHolidayPremiumAsync(long premiumRegulationId, long holidayPremiumId, CancellationToken cancellationToken = default)
        {
            return this.ChangePremiumRegulationAsync(premiumRegulationId, _ => this.premiumRegulationDataAccessor.DeleteHolidayPremiumAsync(premiumRegulationId, holidayPremiumId, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// A null DefaultTimeRangeForHalfHolidays passes, since IsTimeRangeValid accepts null, but
        /// null IndividualHolidayPremiumConfigurations fails; both percentages may be zero but not
        /// negative.
        /// </summary>
        public bool IsHolidayPremiumPremiumValid(HolidayPremiumDto holidayPremium)
        {
            return holidayPremium?.IndividualHolidayPremiumConfigurations != null
                && holidayPremium.FullHolidayPercentalPremium >= 0
                && holidayPremium.HalfHolidayPercentalPremium >= 0
                && IsTimeRangeValid(holidayPremium.DefaultTimeRangeForHalfHolidays)
                && holidayPremium.IndividualHolidayPremiumConfigurations.All(this.IsIndividualHolidayPremiumConfigurationValid);
        }

        public void CheckIsHolidayPremiumValid(HolidayPremiumDto holidayPremium)
        {
            if (!this.IsHolidayPremiumPremiumValid(holidayPremium))
            {
                throw new HolidayPremiumIsInvalidException();
            }
        }

        public bool IsIndividualHolidayPremiumConfigurationValid(IndividualHolidayPremiumConfigurationDto individualHolidayPremiumConfiguration)
        {
            return individualHolidayPremiumConfiguration != null
                && individualHolidayPremiumConfiguration.PercentalPremium >= 0
                && IsTimeRangeValid(individualHolidayPremiumConfiguration.TimeRange);
        }

        #endregion

        #region Observer pattern

        /// <summary>
        /// Shared state: this list instance is handed to every Unsubscriber created by Subscribe,
        /// and InformObservers iterates it on each change.
        /// </summary>
        private readonly List<IObserver<IEnumerable<PremiumRegulationChangedEvent>>> observers = new List<IObserver<IEnumerable<PremiumRegulationChangedEvent>>>();

        /// <summary>
        /// Each observer goes through Subscribe, so duplicates are skipped; the returned
        /// IDisposable objects are discarded here.
        /// </summary>
        public void SubscribeMany(IObserver<IEnumerable<PremiumRegulationChangedEvent>>[] observers)
        {
            foreach (IObserver<IEnumerable<PremiumRegulationChangedEvent>> observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<PremiumRegulationChangedEvent>> observer)
        {
            // Uses default equality, so subscribing the same observer twice adds it once but still
            // returns a new Unsubscriber.
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<PremiumRegulationChangedEvent>>(this.observers, observer);
        }

        /// <summary>
        /// Each observer is notified on its own scheduled task, after the change is saved.
        /// </summary>
        private void InformObservers(PremiumRegulationChangedEvent premiumRegulationChangedEvent)
        {
            // The same sequence instance is handed to every observer.
            IEnumerable<PremiumRegulationChangedEvent> changedEvents = premiumRegulationChangedEvent.ToEnumerable();
            foreach (IObserver<IEnumerable<PremiumRegulationChangedEvent>> observer in this.observers)
            {
                // The loop variable is a fresh variable per iteration, so each task calls its own
                // observer; the calling method does not wait for these tasks and returns while
                // observers may still run.
                DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents), "observer pattern for premium regulations");
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// A premium is added to the regulation only for an active definition that no other premium of the regulation
        /// uses.
        /// </summary>
        private Task<T> AddPremiumAsync<T>(long premiumRegulationId, long premiumDefinitionId, Func<Task<T>> createPremium, CancellationToken cancellationToken)
        {
            // The checks run inside the change callback after the regulation is loaded, so a
            // rejected add throws before anything is saved, and ChangePremiumRegulationAsync
            // publishes nothing because the exception leaves it before InformObservers.
            return this.ChangePremiumRegulationAsync(premiumRegulationId, async oldPremiumRegulation =>
            {
                // Compared against the definitions the loaded regulation already uses, e.g. a
                // regulation using definitions 4 and 9 rejects adding 9.
                if (oldPremiumRegulation.PremiumDefinitions.Any(premiumDefinition => premiumDefinition.Id == premiumDefinitionId))
                {
                    throw new PremiumOfPremiumDefinitionIsAlreadyUsedInRegulationException();
                }

                if (!(await this.premiumDefinitionDataAccessor.GetPremiumDefinitionAsync(premiumDefinitionId, cancellationToken)).IsActive)
                {
                    throw new DeactivatedPremiumDefinitionCanNotBeAddedToPremiumRegulationException();
                }

                // The premium is created only after both checks passed.
                return await createPremium();
            }, cancellationToken);
        }

        /// <summary>
        /// Changes a premium of the regulation (which must exist) and publishes the regulation before and after the change.
        /// </summary>
        private async Task<T> ChangePremiumRegulationAsync<T>(long premiumRegulationId, Func<PremiumRegulationDto, Task<T>> changePremium, CancellationToken cancellationToken)
        {
            // Read before the change so the event carries the prior state; each change thus costs
            // two reads of the regulation.
            PremiumRegulationDto oldPremiumRegulation = await this.premiumRegulationDataAccessor.GetPremiumRegulationAsync(premiumRegulationId, cancellationToken);
            T changedPremium = await changePremium(oldPremiumRegulation);
            // The regulation is reloaded after the change and published with the new state first
            // and the old state second.
            this.InformObservers(new PremiumRegulationChangedEvent(await this.premiumRegulationDataAccessor.GetPremiumRegulationAsync(premiumRegulationId, cancellationToken), oldPremiumRegulation));

            return changedPremium;
        }

        /// <summary>
        /// Picks the accessor create method by PremiumType and discards the created premium; an
        /// unknown type throws ArgumentOutOfRangeException after the regulation itself is already
        /// saved by CreatePremiumRegulationAsync.
        /// </summary>
        private Task CreatePremiumAsync(long premiumRegulationId, MinimumPremiumDefinitionDto premiumDefinition, CancellationToken cancellationToken)
        {
            switch (premiumDefinition.PremiumType)
            {
                case PremiumType.OvertimePremium:
                    return this.premiumRegulationDataAccessor.CreateOvertimePremiumAsync(premiumRegulationId, premiumDefinition.Id, cancellationToken);
                case PremiumType.PeriodDependentPremium:
                    return this.premiumRegulationDataAccessor.CreatePeriodDependentPremiumAsync(premiumRegulationId, premiumDefinition.Id, cancellationToken);
                case PremiumType.WorkingDayTotalTimePremium:
                    return this.premiumRegulationDataAccessor.CreateWorkingDayTotalTimePremiumAsync(premiumRegulationId, premiumDefinition.Id, cancellationToken);
                case PremiumType.HolidayPremium:
                    return this.premiumRegulationDataAccessor.CreateHolidayPremiumAsync(premiumRegulationId, premiumDefinition.Id, cancellationToken);
                default:
                    throw new ArgumentOutOfRangeException(nameof(premiumDefinition), premiumDefinition.PremiumType, null);
            }
        }

        /// <summary>
        /// From and To of a range of a time span (null: unbounded on that side) are not negative, and From lies before To.
        /// </summary>
        private static bool IsTimeSpanBasedConfigurationValid(TimeSpan? from, TimeSpan? to, double percentalPremium, PremiumWeekdaysAssignmentDto weekdaysAssignment)
        {
            // To must be strictly greater than From, or than zero when From is null. Traced: From
            // null and To 2h passes; From 2h and To 2h fails; From 3h and To null passes; From
            // null and To 0 fails.
            return weekdaysAssignment != null
                && percentalPremium >= 0
                && (!from.HasValue || from.Value >= TimeSpan.Zero)
                && (!to.HasValue || to.Value > (from ?? TimeSpan.Zero));
        }

        /// <summary>
        /// A range of times of day (null: not restricted) lies within a day.
        /// </summary>
        private static bool IsTimeRangeValid(PremiumTimeRangeDto timeRange)
        {
            // Both bounds are inclusive, so From or To of exactly 0 or exactly 24 hours passes,
            // while 24h plus one second fails.
            return timeRange == null
                || (timeRange.From >= TimeSpan.Zero && timeRange.From <= TimeSpan.FromDays(1) && timeRange.To >= TimeSpan.Zero && timeRange.To <= TimeSpan.FromDays(1));
        }

        #endregion
    }
}
