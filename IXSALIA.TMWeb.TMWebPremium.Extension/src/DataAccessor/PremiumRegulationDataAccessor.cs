using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebEntityModel.Premium;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Overtime;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.WorkingDayTotalTime;
using IXSALIA.TMWeb.TMWebException.Holiday;
using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebException.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;
using Itenso.TimePeriod;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor
{
	public class PremiumRegulationDataAccessor : BaseDataAccessor, IPremiumRegulationDataAccessor
	{
		public PremiumRegulationDataAccessor(TMWebEntities entities) : base(entities) { }

		#region Public API

		/// <summary>
		/// Gets all premium regulations.
		/// </summary>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>All existing premium regulations.</returns>
		public async Task<IEnumerable<MinimumPremiumRegulationDto>> GetMinimumPremiumRegulationsAsync(
			CancellationToken cancellationToken = default
			)
		{
			// The whole set is read and then mapped in memory. An empty table gives an empty list.
			var premiumRegulations = await GetFullPremiumRegulationQueryable().ToListAsync(cancellationToken);

			return premiumRegulations.Select(x =>
			{
				return x.ToMinimumDto();
			}).ToList();
		}

		/// <summary>
		/// Gets all existing premium regulations.
		/// </summary>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>All existing premium regulations.</returns>
		public async Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(
			CancellationToken cancellationToken = default
			)
		{
			var premiumRegulations = await GetFullPremiumRegulationQueryable().ToListAsync(cancellationToken);

			return premiumRegulations.Select(x =>
			{
				return x.ToDto();
			}).ToList();
		}

		/// <summary>
		/// Gets only premium regulations with specific <paramref name="premiumRegulationIds"/>.
		/// </summary>
		/// <param name="premiumRegulationIds"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>Premium regulations with specific ids.</returns>
		public async Task<IEnumerable<PremiumRegulationDto>> GetPremiumRegulationsAsync(
			IEnumerable<long> premiumRegulationIds,
			CancellationToken cancellationToken = default
		)
		{
			// A null id list is rejected up front, before any query is built.
			CheckUtils.EnsureNotNull(premiumRegulationIds);
			// Contains on the id list is translated into an IN filter, so only the requested
			// regulations come back. An empty list returns an empty result.
			var premiumRegulations = await GetFullPremiumRegulationQueryable()
				.AsNoTracking().Where(x => premiumRegulationIds.Contains(x.Id))
				.ToListAsync(cancellationToken);

			return premiumRegulations.Select(x => x.ToDto()).ToList();
		}

		/// <summary>
		/// Gets the premium regulation with specific <paramref name="premiumRegulationId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>Premium regulation with specific id.</returns>
		public async Task<PremiumRegulationDto> GetPremiumRegulationAsync(
			long premiumRegulationId,
			CancellationToken cancellationToken = default
		)
		{
			// The read uses no tracking, because the entity is only mapped to a DTO and never
			// saved.
			var premiumRegulation = await GetFullPremiumRegulationAsEntityAsync(premiumRegulationId, true, cancellationToken);
			return premiumRegulation.ToDto();
		}

		/// <summary>
		/// Creates a new premium regulation.
		/// </summary>
		/// <param name="premiumRegulationToCreate">Premium regulation to create.</param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>Created premium regulation.</returns>
		public async Task<PremiumRegulationDto> CreatePremiumRegulationAsync(
			MinimumPremiumRegulationDto premiumRegulationToCreate,
			CancellationToken cancellationToken = default
		)
		{
			CheckUtils.EnsureNotNull(premiumRegulationToCreate);

			await CheckIsNumberUniqueAsync(premiumRegulationToCreate.Number, cancellationToken: cancellationToken);

			// The entity is built from the DTO only after the number has passed the uniqueness
			// check.
			var createdPremiumRegulationEntity = new PremiumRegulation(premiumRegulationToCreate);
			var createdPremiumRegulation = Entities.PremiumRegulations.Add(createdPremiumRegulationEntity);

			await Entities.SaveChangesAsync(cancellationToken);

			// ToDto is called after the save, so values generated by the database, such as the id,
			// are already set.
			return createdPremiumRegulation.ToDto();
		}

		/// <summary>
		/// Edits an existing premium regulation (the premium regulation is located by given id inside <paramref name="premiumRegulationToEdit"/>).
		/// </summary>
		/// <param name="premiumRegulationToEdit">Premium regulation to edit.</param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>Edited premium regulation.</returns>
		public async Task<PremiumRegulationDto> EditPremiumRegulationAsync(
			MinimumPremiumRegulationDto premiumRegulationToEdit,
			CancellationToken cancellationToken = default
		)
		{
			CheckUtils.EnsureNotNull(premiumRegulationToEdit);

			// The number check runs before the load. An unknown id therefore passes the check and
			// then fails with PremiumRegulationNotFoundException from the load below.
			await CheckIsNumberUniqueAsync(premiumRegulationToEdit.Number, premiumRegulationToEdit.Id, cancellationToken);

			//## Load current premium regulation for editing.
			var premiumRegulationToEditAsEntity
				= await GetFullPremiumRegulationAsEntityAsync(premiumRegulationToEdit.Id, false, cancellationToken);

			//## Edit data of found premium regulation.
			premiumRegulationToEditAsEntity.ImportDto(premiumRegulationToEdit);

			await Entities.SaveChangesAsync(cancellationToken);

			return premiumRegulationToEditAsEntity.ToDto();
		}

		/// <summary>
		/// Deletes an existing premium regulation.
		/// </summary>
		/// <param name="premiumRegulationId">Id of the premium regulation to delete.</param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>Deleted premium regulation.</returns>
		public async Task<PremiumRegulationDto> DeletePremiumRegulationAsync(
			long premiumRegulationId,
			CancellationToken cancellationToken = default
		)
		{
			//## Load current premium regulation for deleting.
			var premiumRegulationToDelete = await GetFullPremiumRegulationAsEntityAsync(premiumRegulationId, false, cancellationToken);

			//## Map to data transfer object for returning the entity to the client.
			var deletedPremiumRegulationAsDto = premiumRegulationToDelete.ToDto();

			//## Delete key navigation properties (NOTE: Without these additionally operations the delete operation would fail).
			//##
			//## Delete one-to-many navigation property PremiumRegulation->GlobalEvaluationParameters.
			var assignedGlobalEvaluationParameters
				= Entities.GlobalEvaluationParameters.Where(globalEvaluationParameters => globalEvaluationParameters.PremiumRegulationId == premiumRegulationId);

			// Enumerating the query runs it against the database and tracks each result, which is
			// why setting the property below is enough for it to be saved.
			foreach (GlobalEvaluationParameters globalEvaluationParameter in assignedGlobalEvaluationParameters)
			{
				globalEvaluationParameter.PremiumRegulationId = null;
			}

			//## Delete the premium regulation.
			Entities.PremiumRegulations.Remove(premiumRegulationToDelete);
			await Entities.SaveChangesAsync(cancellationToken);

			return deletedPremiumRegulationAsDto;
		}

		/// <summary>
		/// Gets full fledged <code>PremiumRegulation</code> entity.
		/// </summary>
		/// <param name="premiumRegulationEntityId"></param>
		/// <param name="asNoTracking"></param>
		/// <param name="cancellationToken"></param>
		/// <returns>The <code>PremiumRegulation</code> as entity.</returns>
		private async Task<PremiumRegulation> GetFullPremiumRegulationAsEntityAsync(
			long premiumRegulationEntityId,
			bool asNoTracking,
			CancellationToken cancellationToken = default
		)
		{
			var premiumRegulationQueryable = GetFullPremiumRegulationQueryable();

			// Tracking stays enabled for callers that modify or remove the returned entity. Only
			// read-only callers pass true.
			if (asNoTracking)
			{
				premiumRegulationQueryable = premiumRegulationQueryable.AsNoTracking();
			}

			var premiumRegulation = await premiumRegulationQueryable
				.FirstOrDefaultAsync(x => x.Id == premiumRegulationEntityId, cancellationToken);

			// A missing regulation is reported with this exception instead of returning null, so
			// callers never receive null.
			if (premiumRegulation == null)
				throw new PremiumRegulationNotFoundException();

			return premiumRegulation;
		}

		/// <summary>
		/// Gets a queryable that can be used to get a full fledged <code>PremiumRegulation</code> entity.
		/// </summary>
		/// <returns>Queryable for getting a full fledged <code>PremiumRegulation</code> entity.</returns>
		private IQueryable<PremiumRegulation> GetFullPremiumRegulationQueryable()
		{
			//## Use EF eager loading for loading the whole one-to-many tree from the premium regulation in advance.
			//## => The tree is not getting deep.
			Entities.PremiumRegulations.Load();
			return Entities.PremiumRegulations;
		}

		/// <summary>
		/// Checks that number is not used, except Id is not null and Id==<code>PremiumRegulationId</code>.
		/// </summary>
		/// <param name="number"></param>
		/// <param name="premiumRegulationId"></param>
		/// <param name="cancellationToken"></param>
		/// <exception cref="NumberIsAlreadyUsedException">Number already exists and ids don't fit together.</exception>
		private async Task CheckIsNumberUniqueAsync(
			long number,
			long? premiumRegulationId = null,
			CancellationToken cancellationToken = default
		)
		{
			// On create, premiumRegulationId is null, so "x.Id == premiumRegulationId" never
			// matches and any existing row with this number throws. On edit, only the row being
			// edited may already hold the number. An empty table passes, because All is true for
			// no rows.
			if (!await Entities.PremiumRegulations.AllAsync(x => x.Number != number || x.Id == premiumRegulationId, cancellationToken))
			{
				throw new NumberIsAlreadyUsedException();
			}
		}

		/// <summary>
		/// Gets premium definition entity by id and check that this PremiumDefinition is of type <code>premiumType</code>.
		/// </summary>
		/// <param name="premiumDefinitionId"></param>
		/// <param name="premiumType"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		/// <exception cref="PremiumDefinitionNotFoundException"></exception>
		/// <exception cref="PremiumTypeDoesNotMatchWithPremiumDefinitionException"></exception>
		private async Task<PremiumDefinition> GetPremiumDefinitionAsEntityAsync(
			long premiumDefinitionId,
			PremiumType premiumType,
			CancellationToken cancellationToken = default
		)
		{
			var premiumDefinition = await Entities.PremiumDefinitions.FirstOrDefaultAsync(x => x.Id == premiumDefinitionId, cancellationToken);

			if (premiumDefinition == null)
				throw new PremiumDefinitionNotFoundException();

			// Both the existence check and the type check are done here, so create methods cannot
			// attach a definition of the wrong premium type.
			if (premiumDefinition.PremiumType != premiumType)
				throw new PremiumTypeDoesNotMatchWithPremiumDefinitionException();

			return premiumDefinition;
		}

		#region Overtime premium

		/// <summary>
		/// Creates a new overtime premium for the premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The premium is depended on a <code>PremiumDefinition</code> given by <paramref name="premiumDefinitionId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="premiumDefinitionId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The created overtime premium from the premium regulation</returns>
		public async Task<OvertimePremiumDto> CreateOvertimePremiumAsync(
			long premiumRegulationId,
			long premiumDefinitionId,
			CancellationToken cancellationToken = default
		)
		{
			// The regulation is loaded only to make sure it exists. A missing id throws
			// PremiumRegulationNotFoundException before anything is added.
			await GetFullPremiumRegulationAsEntityAsync(premiumRegulationId, false, cancellationToken);
			// The definition must exist and be of type Overtime. Otherwise the matching exception
			// is thrown and nothing is saved.
			await GetPremiumDefinitionAsEntityAsync(premiumDefinitionId, PremiumType.OvertimePremium, cancellationToken);

			var createdOvertimePremium = GetDefaultOvertimePremium();

			// The foreign keys are set after the defaults are built, so every created premium
			// starts from the same default values and is attached to the requested regulation and
			// definition.
			createdOvertimePremium.PremiumRegulationId = premiumRegulationId;
			createdOvertimePremium.DefinitionId = premiumDefinitionId;

			// The created premium is saved together with its single default configuration, because
			// that configuration sits in the new entity's collection.
			createdOvertimePremium = Entities.OvertimePremiums.Add(createdOvertimePremium);
			await Entities.SaveChangesAsync(cancellationToken);

			return createdOvertimePremium.ToDto();
		}

		/// <summary>
		/// Edits an existing overtime premium from a premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The overtime premium to edit is given by <paramref name="overtimePremium"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="overtimePremium"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The edited overtime premium from a premium regulation</returns>
		public async Task<OvertimePremiumDto> EditOvertimePremiumAsync(
			long premiumRegulationId,
			OvertimePremiumDto overtimePremium,
			CancellationToken cancellationToken = default
		)
		{
			CheckUtils.EnsureNotNull(overtimePremium);

			// The load, configuration removal, import and save all run in one ReadCommitted
			// transaction. A failure in any step is therefore handled by the transaction wrapper
			// as a unit. The string names the operation for the wrapper.
			return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
				.ExecuteWithTransactionAsync(
					async () =>
					{
						//## Load current overtime premium for editing.
						var overtimePremiumToEdit
							= await GetOvertimePremiumEntityFromPremiumRegulation(overtimePremium.Id, false, cancellationToken);

						//## Make one-to-many relationship like a strong entity (without this configurations will remain in data according to strong entity behavior).
						Entities.OvertimePremiumConfigurations.RemoveRange(overtimePremiumToEdit.Configurations);

						//## Edit data of found overtime premium.
						overtimePremiumToEdit.ImportDto(overtimePremium);

						await Entities.SaveChangesAsync(cancellationToken);

						return overtimePremiumToEdit.ToDto();
					}, "EditOvertimePremiumAsync"
				);
		}

		/// <summary>
		/// Deletes an existing overtime premium from a premium regulation.
		/// The premium is given by <paramref name="premiumRegulationId"/> and <paramref name="overtimePremiumId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="overtimePremiumId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The deleted overtime premium from a premium regulation</returns>
		public async Task<OvertimePremiumDto> DeleteOvertimePremiumAsync(
			long premiumRegulationId,
			long overtimePremiumId,
			CancellationToken cancellationToken = default
		)
		{
			//## Load current overtime premium for deleting.
			var overtimePremiumToDelete = await GetOvertimePremiumEntityFromPremiumRegulation(overtimePremiumId, false, cancellationToken);

			//## Map to data transfer object for returning the entity to the client.
			var deletedOvertimePremium = overtimePremiumToDelete.ToDto();

			//## Delete the overtime premium.
			Entities.OvertimePremiums.Remove(overtimePremiumToDelete);

			await Entities.SaveChangesAsync(cancellationToken);

			return deletedOvertimePremium;
		}

		/// <summary>
		/// Gets the default overtime premium with one configuration entry.
		/// </summary>
		/// <returns>The default overtime premium with one configuration entry.</returns>
		private OvertimePremium GetDefaultOvertimePremium()
		{
			// The default has one configuration without a From/To bound that applies on all seven
			// weekdays. All of the reducing and considering flags are off.
			return new OvertimePremium()
			{
				AreHolidayPremiumsReducing = false,
				ArePeriodDependentPremiumsReducing = false,
				IsConsideredInTimeAccount = false,
				IsConsideringCreditedAbsenceHours = false,
				Configurations = new List<OvertimePremiumConfiguration>
				{
					new OvertimePremiumConfiguration()
					{
						// From and To are left null. How null bounds are interpreted is up to the
						// evaluation code.
						From = null,
						To = null,
						PercentalPremium = 1,
						WeekdaysAssignment = new PremiumWeekdaysAssignment()
						{
							IsAssignedOnMonday = true,
							IsAssignedOnTuesday = true,
							IsAssignedOnWednesday = true,
							IsAssignedOnThursday = true,
							IsAssignedOnFriday = true,
							IsAssignedOnSaturday = true,
							IsAssignedOnSunday = true
						}
					}
				}
			};
		}

		/// <summary>
		/// Gets the <code>OvertimePremium</code> from the current premium regulation as entity.
		/// </summary>
		/// <param name="overtimePremiumId">Id of the overtime premium to get.</param>
		/// <param name="asNoTracking">Determines to use EF no tracking mode for improving performance in case of extensively getting entities from the database.</param>
		/// <param name="cancellationToken"></param>
		/// <returns>The <code>OvertimePremium</code> from the current premium regulation as entity.</returns>
		private async Task<OvertimePremium> GetOvertimePremiumEntityFromPremiumRegulation(
			long overtimePremiumId,
			bool asNoTracking,
			CancellationToken cancellationToken = default
		)
		{
			// The cast lets AsNoTracking be applied conditionally while keeping a single variable
			// type.
			var overtimePremiumQueryable = Entities.OvertimePremiums as IQueryable<OvertimePremium>;

			if (asNoTracking)
			{
				overtimePremiumQueryable = overtimePremiumQueryable.AsNoTracking();
			}

			var overtimePremium = await overtimePremiumQueryable
				.FirstOrDefaultAsync(x => x.Id == overtimePremiumId, cancellationToken);

			// A missing id gives the shared "premium in regulation not found" exception, the same
			// one used for the other premium kinds.
			if (overtimePremium == null)
				throw new PremiumInPremiumRegulationNotFoundException();

			return overtimePremium;
		}

		#endregion

		#region PeriodDependent premium

		/// <summary>
		/// Creates a new periodDependent premium for the premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The premium is depended on a <code>PremiumDefinition</code> given by <paramref name="premiumDefinitionId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="premiumDefinitionId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The created periodDependent premium from the premium regulation</returns>
		public async Task<PeriodDependentPremiumDto> CreatePeriodDependentPremiumAsync(
			long premiumRegulationId,
			long premiumDefinitionId,
			CancellationToken cancellationToken = default
		)
		{
			// This is an existence check only. It throws if the regulation id is unknown.
			await GetFullPremiumRegulationAsEntityAsync(premiumRegulationId, false, cancellationToken);
			// The definition must exist and be of type PeriodDependentPremium before the premium
			// is created.
			await GetPremiumDefinitionAsEntityAsync(premiumDefinitionId, PremiumType.PeriodDependentPremium, cancellationToken);

			var createdPeriodDependentPremium = GetDefaultPeriodDependentPremium();

			createdPeriodDependentPremium.PremiumRegulationId = premiumRegulationId;
			createdPeriodDependentPremium.DefinitionId = premiumDefinitionId;

			// Add tracks the new premium, which the later ToDto reads, so the return value of Add
			// is not needed here.
			Entities.PeriodDependentPremiums.Add(createdPeriodDependentPremium);
			await Entities.SaveChangesAsync(cancellationToken);

			return createdPeriodDependentPremium.ToDto();
		}

		/// <summary>
		/// Edits an existing periodDependent premium from a premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The periodDependent premium to edit is given by <paramref name="periodDependentPremium"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="periodDependentPremium"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The edited periodDependent premium from a premium regulation</returns>
		public async Task<PeriodDependentPremiumDto> EditPeriodDependentPremiumAsync(
			long premiumRegulationId,
			PeriodDependentPremiumDto periodDependentPremium,
			CancellationToken cancellationToken = default
		)
		{
			CheckUtils.EnsureNotNull(periodDependentPremium);
			//## Load current periodDependent premium for editing.
			var periodDependentPremiumToEdit
				= await GetPeriodDependentPremiumEntityFromPremiumRegulationAsync(periodDependentPremium.Id, false, cancellationToken);


			//## Make one-to-many relationship like a strong entity (without this configurations will remain in data according to strong entity behavior).
			Entities.PeriodDependentPremiumsConfigurations.RemoveRange(periodDependentPremiumToEdit.Configurations);

			//## Edit data of found periodDependent premium.
			periodDependentPremiumToEdit.ImportDto(periodDependentPremium);

			await Entities.SaveChangesAsync(cancellationToken);

			return periodDependentPremiumToEdit.ToDto();
		}

		/// <summary>
		/// Deletes an existing periodDependent premium from a premium regulation.
		/// The premium is given by <paramref name="premiumRegulationId"/> and <paramref name="periodDependentPremiumId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="periodDependentPremiumId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The deleted periodDependent premium from a premium regulation</returns>
		public async Task<PeriodDependentPremiumDto> DeletePeriodDependentPremiumAsync(
			long premiumRegulationId,
			long periodDependentPremiumId,
			CancellationToken cancellationToken = default
		)
		{
			//## Load current periodDependent premium for deleting.
			var periodDependentPremiumToDelete = await GetPeriodDependentPremiumEntityFromPremiumRegulationAsync(periodDependentPremiumId, false, cancellationToken);

			//## Map to data transfer object for returning the entity to the client.
			var deletedPeriodDependentPremium = periodDependentPremiumToDelete.ToDto();

			//## Delete the periodDependent premium.
			Entities.PeriodDependentPremiums.Remove(periodDependentPremiumToDelete);

			await Entities.SaveChangesAsync(cancellationToken);

			return deletedPeriodDependentPremium;
		}

		/// <summary>
		/// Gets the default periodDependent premium with one configuration entry.
		/// </summary>
		/// <returns>The default periodDependent premium with one configuration entry.</returns>
		private PeriodDependentPremium GetDefaultPeriodDependentPremium()
		{
			// The default has holiday premiums reducing enabled. It evaluates on working days, and
			// the minimum required working time of 2 hours is present but switched off.
			return new PeriodDependentPremium()
			{
				AreHolidayPremiumsReducing = true,
				IsConsideredInTimeAccount = false,
				IsEvaluationBasedOnWorkingDays = true,
				IsUsingMinRequiredWorkingTimes = false,
				MinRequiredWorkingTimes = TimeSpan.FromHours(2),
				Configurations = new List<PeriodDependentPremiumConfiguration>
				{
					new PeriodDependentPremiumConfiguration()
					{
						// The range runs from 0 to 24 hours, which covers the whole day, and
						// applies Monday to Friday only.
						From = TimeSpan.FromHours(0),
						To = TimeSpan.FromHours(24),
						PercentalPremium = 1,
						WeekdaysAssignment = new PremiumWeekdaysAssignment()
						{
							IsAssignedOnMonday = true,
							IsAssignedOnTuesday = true,
							IsAssignedOnWednesday = true,
							IsAssignedOnThursday = true,
							IsAssignedOnFriday = true,
							IsAssignedOnSaturday = false,
							IsAssignedOnSunday = false
						}
					}
				}
			};
		}

		/// <summary>
		/// Gets the <code>PeriodDependentPremium</code> from the current premium regulation as entity.
		/// </summary>
		/// <param name="periodDependentPremiumId">Id of the periodDependent premium to get.</param>
		/// <param name="asNoTracking">Determines to use EF no tracking mode for improving performance in case of extensively getting entities from the database.</param>
		/// <param name="cancellationToken"></param>
		/// <returns>The <code>PeriodDependentPremium</code> from the current premium regulation as entity.</returns>
		private async Task<PeriodDependentPremium> GetPeriodDependentPremiumEntityFromPremiumRegulationAsync(
			long periodDependentPremiumId,
			bool asNoTracking,
			CancellationToken cancellationToken = default
		)
		{
			// The cast lets AsNoTracking be applied conditionally while keeping a single variable
			// type.
			var periodDependentPremiumQueryable = Entities.PeriodDependentPremiums as IQueryable<PeriodDependentPremium>;

			if (asNoTracking)
			{
				periodDependentPremiumQueryable = periodDependentPremiumQueryable.AsNoTracking();
			}

			var periodDependentPremium = await periodDependentPremiumQueryable
				.FirstOrDefaultAsync(x => x.Id == periodDependentPremiumId, cancellationToken);

			if (periodDependentPremium == null)
				throw new PremiumInPremiumRegulationNotFoundException();

			return periodDependentPremium;
		}

		#endregion

		#region WorkingDayTotalTime premium

		/// <summary>
		/// Creates a new workingDayTotalTime premium for the premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The premium is depended on a <code>PremiumDefinition</code> given by <paramref name="premiumDefinitionId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="premiumDefinitionId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The created workingDayTotalTime premium from the premium regulation</returns>
		public async Task<WorkingDayTotalTimePremiumDto> CreateWorkingDayTotalTimePremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default)
		{
			// This is an existence check only. It throws if the regulation id is unknown.
			await GetFullPremiumRegulationAsEntityAsync(premiumRegulationId, false, cancellationToken);
			// The definition must exist and be of type WorkingDayTotalTime before the premium is
			// created.
			await GetPremiumDefinitionAsEntityAsync(premiumDefinitionId, PremiumType.WorkingDayTotalTimePremium, cancellationToken);

			var createdWorkingDayTotalTimePremium = GetDefaultWorkingDayTotalTimePremium();

			createdWorkingDayTotalTimePremium.PremiumRegulationId = premiumRegulationId;
			createdWorkingDayTotalTimePremium.DefinitionId = premiumDefinitionId;

			createdWorkingDayTotalTimePremium = Entities.WorkingDayTotalTimePremiums.Add(createdWorkingDayTotalTimePremium);
			await Entities.SaveChangesAsync(cancellationToken);

			return createdWorkingDayTotalTimePremium.ToDto();
		}

		/// <summary>
		/// Edits an existing workingDayTotalTime premium from a premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The workingDayTotalTime premium to edit is given by <paramref name="workingDayTotalTimePremium"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="workingDayTotalTimePremium"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The edited workingDayTotalTime premium from a premium regulation</returns>
		public async Task<WorkingDayTotalTimePremiumDto> EditWorkingDayTotalTimePremiumAsync(long premiumRegulationId, WorkingDayTotalTimePremiumDto workingDayTotalTimePremium, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(workingDayTotalTimePremium);

			//## Load current workingDayTotalTime premium for editing.
			var workingDayTotalTimePremiumToEdit
				= await GetWorkingDayTotalTimePremiumEntityFromPremiumRegulationAsync(workingDayTotalTimePremium.Id, false, cancellationToken);


			//## Make one-to-many relationship like a strong entity (without this configurations will remain in data according to strong entity behavior).
			Entities.WorkingDayTotalTimePremiumConfigurations.RemoveRange(workingDayTotalTimePremiumToEdit.Configurations);

			//## Edit data of found workingDayTotalTime premium.
			workingDayTotalTimePremiumToEdit.ImportDto(workingDayTotalTimePremium);

			await Entities.SaveChangesAsync(cancellationToken);

			return workingDayTotalTimePremiumToEdit.ToDto();
		}

		/// <summary>
		/// Deletes an existing workingDayTotalTime premium from a premium regulation.
		/// The premium is given by <paramref name="premiumRegulationId"/> and <paramref name="workingDayTotalTimePremiumId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="workingDayTotalTimePremiumId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The deleted workingDayTotalTime premium from a premium regulation</returns>
		public async Task<WorkingDayTotalTimePremiumDto> DeleteWorkingDayTotalTimePremiumAsync(long premiumRegulationId, long workingDayTotalTimePremiumId, CancellationToken cancellationToken = default)
		{
			//## Load current workingDayTotalTime premium for deleting.
			var workingDayTotalTimePremiumToDelete = await GetWorkingDayTotalTimePremiumEntityFromPremiumRegulationAsync(workingDayTotalTimePremiumId, false, cancellationToken);

			//## Map to data transfer object for returning the entity to the client.
			var deletedWorkingDayTotalTimePremium = workingDayTotalTimePremiumToDelete.ToDto();

			//## Delete the workingDayTotalTime premium.
			Entities.WorkingDayTotalTimePremiums.Remove(workingDayTotalTimePremiumToDelete);

			await Entities.SaveChangesAsync(cancellationToken);

			return deletedWorkingDayTotalTimePremium;
		}

		/// <summary>
		/// Gets the default workingDayTotalTime premium with one configuration entry.
		/// </summary>
		/// <returns>The default workingDayTotalTime premium with one configuration entry.</returns>
		private WorkingDayTotalTimePremium GetDefaultWorkingDayTotalTimePremium()
		{
			// The default has one configuration without bounds on all seven weekdays, and holiday
			// premiums reducing is enabled.
			return new WorkingDayTotalTimePremium()
			{
				IsConsideringCreditedAbsenceHours = false,
				IsConsideredInTimeAccount = false,
				AreHolidayPremiumsReducing = true,
				Configurations = new List<WorkingDayTotalTimePremiumConfiguration>
				{
					new WorkingDayTotalTimePremiumConfiguration()
					{
						// From and To are null, so this configuration sets no time-range limit of
						// its own.
						From = null,
						To = null,
						PercentalPremium = 1,
						WeekdaysAssignment = new PremiumWeekdaysAssignment()
						{
							IsAssignedOnMonday = true,
							IsAssignedOnTuesday = true,
							IsAssignedOnWednesday = true,
							IsAssignedOnThursday = true,
							IsAssignedOnFriday = true,
							IsAssignedOnSaturday = true,
							IsAssignedOnSunday = true
						}
					}
				}
			};
		}

		/// <summary>
		/// Gets the <code>WorkingDayTotalTimePremium</code> from the current premium regulation as entity.
		/// </summary>
		/// <param name="workingDayTotalTimePremiumId">Id of the workingDayTotalTime premium to get.</param>
		/// <param name="asNoTracking">Determines to use EF no tracking mode for improving performance in case of extensively getting entities from the database.</param>
		/// <param name="cancellationToken"></param>
		/// <returns>The <code>WorkingDayTotalTimePremium</code> from the current premium regulation as entity.</returns>
		private async Task<WorkingDayTotalTimePremium> GetWorkingDayTotalTimePremiumEntityFromPremiumRegulationAsync(
			long workingDayTotalTimePremiumId,
			bool asNoTracking,
			CancellationToken cancellationToken = default
		)
		{
			// The cast lets AsNoTracking be applied conditionally while keeping a single variable
			// type.
			var workingDayTotalTimePremiumQueryable = Entities.WorkingDayTotalTimePremiums as IQueryable<WorkingDayTotalTimePremium>;

			if (asNoTracking)
			{
				workingDayTotalTimePremiumQueryable = workingDayTotalTimePremiumQueryable.AsNoTracking();
			}

			var workingDayTotalTimePremium = await workingDayTotalTimePremiumQueryable
				.FirstOrDefaultAsync(x => x.Id == workingDayTotalTimePremiumId, cancellationToken);

			if (workingDayTotalTimePremium == null)
				throw new PremiumInPremiumRegulationNotFoundException();

			return workingDayTotalTimePremium;
		}

		#endregion
		#region Holiday premium

		/// <summary>
		/// Creates a new holiday premium for the premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The premium is depended on a <code>PremiumDefinition</code> given by <paramref name="premiumDefinitionId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="premiumDefinitionId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The created holiday premium from the premium regulation</returns>
		public async Task<HolidayPremiumDto> CreateHolidayPremiumAsync(long premiumRegulationId, long premiumDefinitionId, CancellationToken cancellationToken = default)
		{
			// This is an existence check only. It throws if the regulation id is unknown.
			await GetFullPremiumRegulationAsEntityAsync(premiumRegulationId, false, cancellationToken);
			// The definition must exist and be of type Holiday before the premium is created.
			await GetPremiumDefinitionAsEntityAsync(premiumDefinitionId, PremiumType.HolidayPremium, cancellationToken);

			var createdHolidayPremium = GetDefaultHolidayPremium();

			createdHolidayPremium.PremiumRegulationId = premiumRegulationId;
			createdHolidayPremium.DefinitionId = premiumDefinitionId;

			createdHolidayPremium = Entities.HolidayPremiums.Add(createdHolidayPremium);
			await Entities.SaveChangesAsync(cancellationToken);

			return createdHolidayPremium.ToDto();
		}

		/// <summary>
		/// Edits an existing holiday premium from a premium regulation given by <paramref name="premiumRegulationId"/>.
		/// The holiday premium to edit is given by <paramref name="holidayPremium"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="holidayPremium"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The edited holiday premium from a premium regulation</returns>
		public async Task<HolidayPremiumDto> EditHolidayPremiumAsync(long premiumRegulationId, HolidayPremiumDto holidayPremium, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(holidayPremium);

			//## Load current holiday premium for editing.
			var holidayPremiumToEdit
				= await GetHolidayPremiumEntityFromPremiumRegulationAsync(holidayPremium.Id, false, cancellationToken);


			//## Make one-to-many relationship like a strong entity (without this configurations will remain in data according to strong entity behavior).
			Entities.IndividualHolidayPremiumConfigurations.RemoveRange(holidayPremiumToEdit.IndividualHolidayPremiumConfigurations);

			//## Edit data of found holiday premium.
			holidayPremiumToEdit.ImportDto(holidayPremium);

			// If the save fails, each referenced holiday definition is looked up. When one does
			// not exist, a HolidayDefinitionNotExistingException replaces the original error.
			// Otherwise the original exception is rethrown unchanged.
			try
			{
				await Entities.SaveChangesAsync(cancellationToken);
			}
			catch
			{
				foreach (var item in holidayPremium.IndividualHolidayPremiumConfigurations)
				{
					// Find checks the context's tracked entities first and queries the database
					// only when the id is not tracked there. A null result means the definition
					// does not exist.
					if (Entities.HolidayDefinitions.Find(item.HolidayDefinitionId) == default)
					{
						throw new HolidayDefinitionNotExistingException();
					}
				}
				// The bare throw keeps the original exception and its stack trace when every
				// referenced holiday definition exists.
				throw;
			}

			return holidayPremiumToEdit.ToDto();
		}

		/// <summary>
		/// Deletes an existing holiday premium from a premium regulation.
		/// The premium is given by <paramref name="premiumRegulationId"/> and <paramref name="holidayPremiumId"/>.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="holidayPremiumId"></param>
		/// <param name="cancellationToken">Gets called asynchronously.</param>
		/// <returns>The deleted holiday premium from a premium regulation</returns>
		public async Task<HolidayPremiumDto> DeleteHolidayPremiumAsync(long premiumRegulationId, long holidayPremiumId, CancellationToken cancellationToken = default)
		{
			//## Load current holiday premium for deleting.
			var holidayPremiumToDelete = await GetHolidayPremiumEntityFromPremiumRegulationAsync(holidayPremiumId, false, cancellationToken);

			//## Map to data transfer object for returning the entity to the client.
			var deletedHolidayPremium = holidayPremiumToDelete.ToDto();

			//## Delete the holiday premium.
			Entities.HolidayPremiums.Remove(holidayPremiumToDelete);

			await Entities.SaveChangesAsync(cancellationToken);

			return deletedHolidayPremium;
		}

		/// <summary>
		/// Gets the date for the first working day with a assigned premium regulation with SourceType = Contract.
		/// This method is used for the validation for deleting holiday definitions.
		/// </summary>
		/// <param name="premiumRegulationId"></param>
		/// <param name="cancellationToken"></param>
		/// <returns>The date for the first working day with a assigned premium regulation with SourceType = Contract</returns>
		public async Task<Date?> GetFirstWorkingDayWithAssignedPremiumRegulationInAssignedContractAsync(long premiumRegulationId, CancellationToken cancellationToken)
		{
			// Only contracts whose premium regulation settings come from the contract itself and
			// point at this regulation are considered. The earliest StartOfAssignment across all
			// their assignments is taken.
			var firstCaseStart = await Entities.Contracts
				.Where(x => (x.PremiumRegulationSettings.SourceType == PremiumRegulationSourceType.Contract)
					&& x.PremiumRegulationSettings.PremiumRegulationId == premiumRegulationId)
				.SelectMany(x => x.ContractAssignments)
				.MinAsync(x => (DateTime?)x.StartOfAssignment, cancellationToken);

			// A null value means that no matching assignment exists, or that the earliest
			// assignment has no start.
			if (firstCaseStart.HasValue)
			{
				return new Date(firstCaseStart.Value);
			}

			// This returns null for Date? when no contract assignment uses the regulation.
			return default;
		}
		/// <summary>
		/// Gets the default holiday premium with one configuration group.
		/// </summary>
		/// <returns>The default holiday premium with one configuration group.</returns>
		private HolidayPremium GetDefaultHolidayPremium()
		{
			// The default has full and half holiday premium values of 1, no default half-holiday
			// time range, and an empty list of individual configurations, so each one has to be
			// added through an edit.
			return new HolidayPremium
			{
				IsConsideredInTimeAccount = false,
				IsEvaluationBasedOnWorkingDays = true,
				FullHolidayPercentalPremium = 1,
				HalfHolidayPercentalPremium = 1,
				DefaultTimeRangeForHalfHolidays_From = null,
				DefaultTimeRangeForHalfHolidays_To = null,
				IndividualHolidayPremiumConfigurations = new List<IndividualHolidayPremiumConfiguration>()
			};
		}

		/// <summary>
		/// Gets the <code>HolidayPremium</code> from the current premium regulation as entity.
		/// </summary>
		/// <param name="holidayPremiumId">Id of the holiday premium to get.</param>
		/// <param name="asNoTracking">Determines to use EF no tracking mode for improving performance in case of extensively getting entities from the database.</param>
		/// <param name="cancellationToken"></param>
		/// <returns>The <code>HolidayPremium</code> from the current premium regulation as entity.</returns>
		private async Task<HolidayPremium> GetHolidayPremiumEntityFromPremiumRegulationAsync(
			long holidayPremiumId,
			bool asNoTracking,
			CancellationToken cancellationToken = default
		)
		{
			// The cast lets AsNoTracking be applied conditionally while keeping a single variable
			// type.
			var holidayPremiumQueryable = Entities.HolidayPremiums as IQueryable<HolidayPremium>;

			if (asNoTracking)
			{
				holidayPremiumQueryable = holidayPremiumQueryable.AsNoTracking();
			}

			var holidayPremium = await holidayPremiumQueryable
				.FirstOrDefaultAsync(x => x.Id == holidayPremiumId, cancellationToken);

			if (holidayPremium == null)
				throw new PremiumInPremiumRegulationNotFoundException();

			return holidayPremium;
		}

		#endregion

		#endregion
	}
}
