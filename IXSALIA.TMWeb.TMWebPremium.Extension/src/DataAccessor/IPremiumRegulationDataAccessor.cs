using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor
{
    /// <summary>
    /// Represents the interface of a data accessor for premium regulations.
    /// </summary>
    public interface IPremiumRegulationDataAccessor
    {

        /// <summary>
        /// Queries all minimum premium regulations.
        /// </summary>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An enumeration of instances of type <see cref="MinimumPremiumRegulationDto"/>.</returns>
        Task<IEnumerable<MinimumPremiumRegulationDto>> GetMinimumPremiumRegulationsAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries all premium regulations.
        /// </summary>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An enumeration of instances of type <see cref="PremiumRegulationDto"/>.</returns>
        Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries all premium regulations with the specified IDs.
        /// </summary>
        /// <param name="premiumRegulationIds">An enumeration of premium regulation IDs to search.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An enumeration of instances of type <see cref="PremiumRegulationDto"/>.</returns>
        Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(
            IEnumerable<long> premiumRegulationIds,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries the premium regulation by ID.
        /// </summary>
        /// <param name="premiumRegulationId">The ID of the premium regulation to search.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An instance of type <see cref="PremiumRegulationDto"/>.</returns>
        Task<PremiumRegulationDto> GetPremiumRegulationAsync(
            long premiumRegulationId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates the new premium regulation.
        /// </summary>
        /// <param name="premiumRegulationToCreate">The premium regulation to create.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The created instance of type <see cref="PremiumRegulationDto"/>.</returns>
        Task<PremiumRegulationDto> CreatePremiumRegulationAsync(
            MinimumPremiumRegulationDto premiumRegulationToCreate,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits the premium regulation.
        /// </summary>
        /// <param name="premiumRegulationToEdit">The premium regulation to edit.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The edited instance of type <see cref="PremiumRegulationDto"/>.</returns>
        Task<PremiumRegulationDto> EditPremiumRegulationAsync(
            MinimumPremiumRegulationDto premiumRegulationToEdit,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the premium regulation.
        /// </summary>
        /// <param name="premiumRegulationId">The ID of the premium regulation to delete.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The deleted instance of type <see cref="PremiumRegulationDto"/>.</returns>
        Task<PremiumRegulationDto> DeletePremiumRegulationAsync(
            long premiumRegulationId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates the new overtime premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to create the overtime premium for.</param>
        /// <param name="premiumDefinitionId">The premium definition ID of the overtime premium to create.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The created instance of type <see cref="OvertimePremiumDto"/>.</returns>
        Task<OvertimePremiumDto> CreateOvertimePremiumAsync(
            long premiumRegulationId,
            long premiumDefinitionId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits the overtime premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to edit the overtime premium for.</param>
        /// <param name="overtimePremium">The overtime premium to edit.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The edited instance of type <see cref="OvertimePremiumDto"/>.</returns>
        Task<OvertimePremiumDto> EditOvertimePremiumAsync(
            long premiumRegulationId,
            OvertimePremiumDto overtimePremium,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the overtime premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to delete the overtime premium for.</param>
        /// <param name="overtimePremiumId">The ID of the overtime premium to delete.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The deleted instance of type <see cref="OvertimePremiumDto"/>.</returns>
        Task<OvertimePremiumDto> DeleteOvertimePremiumAsync(
            long premiumRegulationId,
            long overtimePremiumId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates the new period dependent premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to create the period dependent premium for.</param>
        /// <param name="premiumDefinitionId">The premium definition ID of the period dependent premium to create.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The created instance of type <see cref="PeriodDependentPremiumDto"/>.</returns>
        Task<PeriodDependentPremiumDto> CreatePeriodDependentPremiumAsync(
            long premiumRegulationId,
            long premiumDefinitionId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits the period dependent premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to edit the period dependent premium for.</param>
        /// <param name="periodDependentPremium">The period dependent premium to edit.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The edited instance of type <see cref="PeriodDependentPremiumDto"/>.</returns>
        Task<PeriodDependentPremiumDto> EditPeriodDependentPremiumAsync(
            long premiumRegulationId,
            PeriodDependentPremiumDto periodDependentPremium,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the period dependent premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to delete the period dependent premium for.</param>
        /// <param name="periodDependentPremiumId">The ID of the period dependent premium to delete.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The deleted instance of type <see cref="PeriodDependentPremiumDto"/>.</returns>
        Task<PeriodDependentPremiumDto> DeletePeriodDependentPremiumAsync(
            long premiumRegulationId,
            long periodDependentPremiumId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates the new working day total time premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to create the working day total time premium for.</param>
        /// <param name="premiumDefinitionId">The premium definition ID of the working day total time premium to create.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The created instance of type <see cref="WorkingDayTotalTimePremiumDto"/>.</returns>
        Task<WorkingDayTotalTimePremiumDto> CreateWorkingDayTotalTimePremiumAsync(
            long premiumRegulationId,
            long premiumDefinitionId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits the working day total time premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to edit the working day total time premium for.</param>
        /// <param name="workingDayTotalTimePremium">The working day total time premium to edit.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The edited instance of type <see cref="WorkingDayTotalTimePremiumDto"/>.</returns>
        Task<WorkingDayTotalTimePremiumDto> EditWorkingDayTotalTimePremiumAsync(
            long premiumRegulationId,
            WorkingDayTotalTimePremiumDto workingDayTotalTimePremium,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the working day total time premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to delete the working day total time premium for.</param>
        /// <param name="workingDayTotalTimePremiumId">The ID of the working day total time premium to delete.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The deleted instance of type <see cref="WorkingDayTotalTimePremiumDto"/>.</returns>
        Task<WorkingDayTotalTimePremiumDto> DeleteWorkingDayTotalTimePremiumAsync(
            long premiumRegulationId,
            long workingDayTotalTimePremiumId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates the new holiday premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to create the new holiday premium for.</param>
        /// <param name="premiumDefinitionId">The premium definition ID of the holiday premium to create.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The created instance of type <see cref="HolidayPremiumDto"/>.</returns>
        Task<HolidayPremiumDto> CreateHolidayPremiumAsync(
            long premiumRegulationId,
            long premiumDefinitionId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits the holiday premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to edit the holiday premium for.</param>
        /// <param name="holidayPremium">The holiday premium to edit.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The edited instance of type <see cref="HolidayPremiumDto"/>.</returns>
        Task<HolidayPremiumDto> EditHolidayPremiumAsync(
            long premiumRegulationId,
            HolidayPremiumDto holidayPremium,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the holiday premium.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to delete the holiday premium for.</param>
        /// <param name="holidayPremiumId">The ID of the holiday premium to delete.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The deleted instance of type <see cref="HolidayPremiumDto"/>.</returns>
        Task<HolidayPremiumDto> DeleteHolidayPremiumAsync(
            long premiumRegulationId,
            long holidayPremiumId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries the first working day with an assigned premium regulation.
        /// </summary>
        /// <param name="premiumRegulationId">The premium regulation ID to search for.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>If found the instance of type <see cref="Date"/> or otherwise null.</returns>
        Task<Date?> GetFirstWorkingDayWithAssignedPremiumRegulationInAssignedContractAsync(
            long premiumRegulationId,
            CancellationToken cancellationToken);

    }
}
