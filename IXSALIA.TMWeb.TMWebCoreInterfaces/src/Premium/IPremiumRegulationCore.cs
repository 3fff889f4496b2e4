/*
 * Declares the contract for premium regulations and the four kinds of premium held in them:
 * overtime, period-dependent, working-day total time and holiday premiums. A regulation is
 * created, copied and edited from a MinimumPremiumRegulationDto and returned as the fuller
 * PremiumRegulationDto. Each premium kind follows one pattern: create from a regulation id plus a
 * premium definition id, edit or delete under a regulation id, then a bool validity check, a void
 * Check form and a configuration check. Changes are published as batches of
 * PremiumRegulationChangedEvent.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Premium
{
	public interface IPremiumRegulationCore : ITMWebObservable<IEnumerable<PremiumRegulationChangedEvent>>
	{
		/// <summary>
		/// Returns MinimumPremiumRegulationDto, the same reduced shape that the create, copy and
		/// edit methods take as input.
		/// </summary>
		Task<IEnumerable<MinimumPremiumRegulationDto>> GetMinimumPremiumRegulationsAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// This overload is restricted to the given regulation ids; the parameterless overload
		/// above takes no filter.
		/// </summary>
		Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(
			IEnumerable<long> premiumRegulationIds,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumRegulationDto> GetPremiumRegulationAsync(
			long premiumRegulationId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// shouldCreateAutomaticallyCreatedPremiums defaults to true, so a caller that passes only
		/// the DTO gets whatever this flag switches on; it must pass false explicitly to turn it
		/// off.
		/// </summary>
		Task<PremiumRegulationDto> CreatePremiumRegulationAsync(
			MinimumPremiumRegulationDto premiumRegulationToCreate,
			bool shouldCreateAutomaticallyCreatedPremiums = true,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Takes the id of the regulation to copy from plus a separate MinimumPremiumRegulationDto
		/// for the new regulation's basic data, and returns the resulting PremiumRegulationDto.
		/// </summary>
		Task<PremiumRegulationDto> CopyPremiumRegulationAsync(
			long premiumRegulationId,
			MinimumPremiumRegulationDto basicInformationOfNewRegulation,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumRegulationDto> EditPremiumRegulationAsync(
			MinimumPremiumRegulationDto premiumRegulationToEdit,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumRegulationDto> DeletePremiumRegulationAsync(
			long premiumRegulationId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// A single ObjectManipulabilityDto answers for the whole regulation, whereas
		/// IMandatoryOvertimeCore asks editability and removability separately.
		/// </summary>
		Task<ObjectManipulabilityDto> GetPremiumRegulationManipulabilityWithReasonsAsync(
			long premiumRegulationId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// The result is a nullable Itenso Date, so callers must handle null as a possible answer.
		/// </summary>
		Task<Date?> GetFirstDateOfTimeAccountRelevanceOfPremiumRegulationAsync(
			long premiumRegulationId,
			CancellationToken cancellationToken = default(CancellationToken));

		// Premium Types

		// OvertimePremium
		Task<OvertimePremiumDto> CreateOvertimePremiumAsync(
			long premiumRegulationId,
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Each edit and delete for a premium kind takes the owning regulation id as well as the
		/// premium or its id, and returns the premium DTO of that kind.
		/// </summary>
		Task<OvertimePremiumDto> EditOvertimePremiumAsync(
			long premiumRegulationId,
			OvertimePremiumDto overtimePremium,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<OvertimePremiumDto> DeleteOvertimePremiumAsync(
			long premiumRegulationId,
			long overtimePremiumId,
			CancellationToken cancellationToken = default(CancellationToken));

		bool IsOvertimePremiumValid(OvertimePremiumDto overtimePremium);

		/// <summary>
		/// The void Check form returns nothing, so any invalidity it reports must come as an
		/// exception or side effect, not as a value as with IsOvertimePremiumValid.
		/// </summary>
		void CheckIsOvertimePremiumValid(OvertimePremiumDto overtimePremium);

		/// <summary>
		/// Validates only the configuration part, without needing a whole OvertimePremiumDto.
		/// </summary>
		bool IsOvertimePremiumConfigurationValid(OvertimePremiumConfigurationDto configuration);

		// PeriodDependentPremium
		Task<PeriodDependentPremiumDto> CreatePeriodDependentPremiumAsync(
			long premiumRegulationId,
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PeriodDependentPremiumDto> EditPeriodDependentPremiumAsync(
			long premiumRegulationId,
			PeriodDependentPremiumDto periodDependentPremium,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PeriodDependentPremiumDto> DeletePeriodDependentPremiumAsync(
			long premiumRegulationId,
			long periodDependentPremiumId,
			CancellationToken cancellationToken = default(CancellationToken));

		bool IsPeriodDependentPremiumValid(PeriodDependentPremiumDto periodDependentPremium);

		void CheckIsPeriodDependentPremiumValid(PeriodDependentPremiumDto periodDependentPremium);

		/// <summary>
		/// Unlike the other configuration checks, this one also needs
		/// isEvaluationBasedOnWorkingDays, so the same configuration can be judged differently
		/// depending on that flag.
		/// </summary>
		bool IsPeriodDependentPremiumConfigurationValid(PeriodDependentPremiumConfigurationDto configuration, bool isEvaluationBasedOnWorkingDays);

		// WorkingDayTotalTimePremium
		Task<WorkingDayTotalTimePremiumDto> CreateWorkingDayTotalTimePremiumAsync(
			long premiumRegulationId,
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<WorkingDayTotalTimePremiumDto> EditWorkingDayTotalTimePremiumAsync(
			long premiumRegulationId,
			WorkingDayTotalTimePremiumDto workingDayTotalTimePremium,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<WorkingDayTotalTimePremiumDto> DeleteWorkingDayTotalTimePremiumAsync(
			long premiumRegulationId,
			long workingDayTotalTimePremiumId,
			CancellationToken cancellationToken = default(CancellationToken));

		bool IsWorkingDayTotalTimePremiumValid(WorkingDayTotalTimePremiumDto workingDayTotalTimePremium);

		void CheckIsWorkingDayTotalTimePremiumValid(WorkingDayTotalTimePremiumDto workingDayTotalTimePremium);

		bool IsWorkingDayTotalTimePremiumConfigurationValid(WorkingDayTotalTimePremiumConfigurationDto configuration);

		// HolidayPremium
		Task<HolidayPremiumDto> CreateHolidayPremiumAsync(
			long premiumRegulationId,
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<HolidayPremiumDto> EditHolidayPremiumAsync(
			long premiumRegulationId,
			HolidayPremiumDto holidayPremium,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<HolidayPremiumDto> DeleteHolidayPremiumAsync(
			long premiumRegulationId,
			long holidayPremiumId,
			CancellationToken cancellationToken = default(CancellationToken));

		bool IsHolidayPremiumPremiumValid(HolidayPremiumDto holidayPremium);

		void CheckIsHolidayPremiumValid(HolidayPremiumDto holidayPremium);

		/// <summary>
		/// Takes an IndividualHolidayPremiumConfigurationDto, a different type from those accepted
		/// by the other premium kinds' configuration checks.
		/// </summary>
		bool IsIndividualHolidayPremiumConfigurationValid(IndividualHolidayPremiumConfigurationDto individualHolidayPremiumConfiguration);
	}
}
