/*
 * Implements the premium regulation operations with no stored data and no fields. The
 * whole-collection queries complete at once with empty sequences. Every operation aimed at one
 * regulation or premium throws PremiumDistributionModuleIsNotActivatedException, including
 * creation, copying, editing, deletion and each validation check. The query by a list of ids
 * returns empty output for empty input and throws for anything else. The observer members accept
 * subscribers but keep none, so calls may come in any order.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Premium
{
    public class DefaultPremiumRegulationCore : IPremiumRegulationCore
    {
        // methods

        public Task<IEnumerable<MinimumPremiumRegulationDto>> GetMinimumPremiumRegulationsAsync(CancellationToken cancellationToken = default) => Task.FromResult(Enumerable.Empty<MinimumPremiumRegulationDto>());

        /// <summary>
        /// Returns an already completed task holding an empty sequence, so awaiting it never waits
        /// and enumerating it yields nothing.
        /// </summary>
        public Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(CancellationToken cancellationToken = default) => Task.FromResult(Enumerable.Empty<PremiumRegulationDto>());

        /// <summary>
        /// The result depends only on whether the id list has elements. For example, an empty list
        /// returns an empty result, while a list holding a single id such as 5 throws.
        /// </summary>
        public Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(IEnumerable<long> premiumRegulationIds, CancellationToken cancellationToken = default)
        {
            // The null check runs before Empty(), so a null argument is handled by CheckUtils
            // rather than by the emptiness test.
            CheckUtils.EnsureNotNull(premiumRegulationIds);
            // A non-empty list is never looked up, not even in part. The conditional throw
            // expression raises the exception directly from this call instead of returning a
            // faulted task.
            return premiumRegulationIds.Empty() ? Task.FromResult(Enumerable.Empty<PremiumRegulationDto>()) : throw new PremiumDistributionModuleIsNotActivatedException();
        }

        /// <summary>
        /// These members are not async, so the throw happens while the call runs and before any
        /// task exists. A caller that stores the task and awaits it later sees the exception at the
        /// call, not at the await.
        /// </summary>
        public Task<PremiumRegulationDto> GetPremiumRegulationAsync(long premiumRegulationId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// The flag for automatically created premiums is never read; creation throws whatever its
        /// value.
        /// </summary>
        public Task<PremiumRegulationDto> CreatePremiumRegulationAsync(MinimumPremiumRegulationDto premiumRegulationToCreate, bool shouldCreateAutomaticallyCreatedPremiums = true, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<PremiumRegulationDto> CopyPremiumRegulationAsync(long premiumRegulationId, MinimumPremiumRegulationDto basicInformationOfNewRegulation, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<PremiumRegulationDto> EditPremiumRegulationAsync(MinimumPremiumRegulationDto premiumRegulationToEdit, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// Deletion throws rather than returning a result, so a caller cannot mistake the inactive
        /// module for a completed delete.
        /// </summary>
        public Task<PremiumRegulationDto> DeletePremiumRegulationAsync(long premiumRegulationId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// Manipulability is not reported as a denial with reasons; the query throws instead of
        /// returning an ObjectManipulabilityDto.
        /// </summary>
        public Task<ObjectManipulabilityDto> GetPremiumRegulationManipulabilityWithReasonsAsync(long premiumRegulationId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// The nullable Date is never produced, so a null meaning "no relevant date" cannot come
        /// from here; the call throws.
        /// </summary>
        public Task<Date?> GetFirstDateOfTimeAccountRelevanceOfPremiumRegulationAsync(long premiumRegulationId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<OvertimePremiumDto> CreateOvertimePremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<OvertimePremiumDto> EditOvertimePremiumAsync(long premiumRegulationId, OvertimePremiumDto overtimePremium, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<OvertimePremiumDto> DeleteOvertimePremiumAsync(long premiumRegulationId, long overtimePremiumId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// The Is...Valid predicates throw instead of answering false, so a caller cannot use them
        /// to filter invalid premiums without handling the exception.
        /// </summary>
        public bool IsOvertimePremiumValid(OvertimePremiumDto overtimePremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// The Check...Valid variants throw the module exception for every input, valid or not, so
        /// this exception type also reaches callers through validation paths.
        /// </summary>
        public void CheckIsOvertimePremiumValid(OvertimePremiumDto overtimePremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// Configuration checks throw before the configuration is read, so a null configuration
        /// gets the same exception as a filled one.
        /// </summary>
        public bool IsOvertimePremiumConfigurationValid(OvertimePremiumConfigurationDto configuration) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<PeriodDependentPremiumDto> CreatePeriodDependentPremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<PeriodDependentPremiumDto> EditPeriodDependentPremiumAsync(long premiumRegulationId, PeriodDependentPremiumDto periodDependentPremium, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<PeriodDependentPremiumDto> DeletePeriodDependentPremiumAsync(long premiumRegulationId, long periodDependentPremiumId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public bool IsPeriodDependentPremiumValid(PeriodDependentPremiumDto periodDependentPremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        public void CheckIsPeriodDependentPremiumValid(PeriodDependentPremiumDto periodDependentPremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// The working-days flag does not change the outcome; both values throw.
        /// </summary>
        public bool IsPeriodDependentPremiumConfigurationValid(PeriodDependentPremiumConfigurationDto configuration, bool isEvaluationBasedOnWorkingDays) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<WorkingDayTotalTimePremiumDto> CreateWorkingDayTotalTimePremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<WorkingDayTotalTimePremiumDto> EditWorkingDayTotalTimePremiumAsync(long premiumRegulationId, WorkingDayTotalTimePremiumDto workingDayTotalTimePremium, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<WorkingDayTotalTimePremiumDto> DeleteWorkingDayTotalTimePremiumAsync(long premiumRegulationId, long workingDayTotalTimePremiumId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public bool IsWorkingDayTotalTimePremiumValid(WorkingDayTotalTimePremiumDto workingDayTotalTimePremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        public void CheckIsWorkingDayTotalTimePremiumValid(WorkingDayTotalTimePremiumDto workingDayTotalTimePremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        public bool IsWorkingDayTotalTimePremiumConfigurationValid(WorkingDayTotalTimePremiumConfigurationDto configuration) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<HolidayPremiumDto> CreateHolidayPremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<HolidayPremiumDto> EditHolidayPremiumAsync(long premiumRegulationId, HolidayPremiumDto holidayPremium, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        public Task<HolidayPremiumDto> DeleteHolidayPremiumAsync(long premiumRegulationId, long holidayPremiumId, CancellationToken cancellationToken = default) => throw new PremiumDistributionModuleIsNotActivatedException();

        /// <summary>
        /// Holiday premiums follow the same pattern as the overtime, period-dependent and
        /// working-day total time premiums: create, edit, delete and both validation forms all
        /// throw.
        /// </summary>
        public bool IsHolidayPremiumPremiumValid(HolidayPremiumDto holidayPremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        public void CheckIsHolidayPremiumValid(HolidayPremiumDto holidayPremium) => throw new PremiumDistributionModuleIsNotActivatedException();

        public bool IsIndividualHolidayPremiumConfigurationValid(IndividualHolidayPremiumConfigurationDto individualHolidayPremiumConfiguration) => throw new PremiumDistributionModuleIsNotActivatedException();

        // observable

        public void SubscribeMany(IObserver<IEnumerable<PremiumRegulationChangedEvent>>[] observers)
        {
            // Each observer is passed to Subscribe in array order, and the returned disposables
            // are dropped. A null array throws as soon as enumeration starts.
            foreach (var observer in observers)
            {
                // Each call builds its own Unsubscriber over a fresh list, so subscribing many
                // observers leaves no shared record of them in this class.
                Subscribe(observer);
            }
        }

        /// <summary>
        /// The list handed to Unsubscriber is created for this call only and never stored here. No
        /// observer is therefore kept by this class, and it never calls OnNext with any
        /// PremiumRegulationChangedEvent.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<PremiumRegulationChangedEvent>> observer) => new Unsubscriber<IEnumerable<PremiumRegulationChangedEvent>>(new List<IObserver<IEnumerable<PremiumRegulationChangedEvent>>>(), observer);
    }
}
