/*
 * Reads and writes five kinds of time account corrections (variable, fixed, auto variable, auto
 * fixed and auto included overtime) through the shared TMWebEntities context held by the base
 * accessor. Five private query builders each filter one table by staff ids and an inclusive
 * working-day range, and every bulk read and the per-staff read methods reuse them. Create, edit
 * and delete load a tracked entity, change it and call SaveChangesAsync themselves. For the three
 * auto kinds, the Ensure methods sync the stored rows to a wanted set without saving, and a single
 * SaveChangesAsync at the end of EnsureExistingAutoTimeAccountCorrectionsSinceDateAsync commits
 * all three together.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebException.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
	/// <exception cref="ArgumentNullException">Thrown, if parameter <paramref name="entities" /> is null.</exception>
	public class TimeAccountCorrectionDataAccessor(TMWebEntities entities) : BaseDataAccessor(entities), ITimeAccountCorrectionDataAccessor
	{
		/// <summary>
		/// Runs five queries one after another against the same context, one per correction table,
		/// all untracked, and maps each entity to its calculation DTO. Unlike the display method
		/// below, it keeps auto corrections whose credited time is null or zero, so the calculation
		/// sees every stored row in the range.
		/// </summary>
		public async Task<CalculationTimeAccountCorrectionsDto> GetCalculationTimeAccountCorrectionsOfStaffOnWorkingDaysAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
		{
			// Both arguments must be non-null before any query is built, because the builders
			// capture staffIds and workingDays inside the expression tree.
			CheckUtils.EnsureNotNull(staffIds, workingDays);

			// The builder already applies AsNoTracking when isTracking is false; the extra call
			// here has no further effect. Staff is not included because isLoadingStaff keeps its
			// default of false.
			List<VariableTimeAccountCorrection> variableTimeAccountCorrectionEntitiesOfStaffOnWorkingDays = await GetVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays).AsNoTracking().ToListAsync(cancellationToken);
			IEnumerable<CalculationVariableTimeAccountCorrectionDto> variableTimeAccountCorrections = variableTimeAccountCorrectionEntitiesOfStaffOnWorkingDays.Select(variableTimeAccountCorrectionEntity => variableTimeAccountCorrectionEntity.ToCalculationVariableTimeAccountCorrectionDto()).ToList();

			List<FixedTimeAccountCorrection> fixedTimeAccountCorrectionEntitiesOfStaffOnWorkingDays = await GetFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays).AsNoTracking().ToListAsync(cancellationToken);
			IEnumerable<CalculationFixedTimeAccountCorrectionDto> fixedTimeAccountCorrections = fixedTimeAccountCorrectionEntitiesOfStaffOnWorkingDays.Select(fixedTimeAccountCorrectionEntity => fixedTimeAccountCorrectionEntity.ToCalculationFixedTimeAccountCorrectionDto()).ToList();

			List<AutoVariableTimeAccountCorrectionEntity> autoVariableTimeAccountCorrectionEntitiesOfStaffOnWorkingDays = await GetAutoVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays).AsNoTracking().ToListAsync(cancellationToken);
			IEnumerable<CalculationAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrections = autoVariableTimeAccountCorrectionEntitiesOfStaffOnWorkingDays.Select(autoVariableTimeAccountCorrection => autoVariableTimeAccountCorrection.ToCalculationAutoVariableTimeAccountCorrectionDto()).ToList();

			List<AutoFixedTimeAccountCorrectionEntity> autoFixedTimeAccountCorrectionEntitiesOfStaffOnWorkingDays = await GetAutoFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays).AsNoTracking().ToListAsync();
			IEnumerable<CalculationAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrections = autoFixedTimeAccountCorrectionEntitiesOfStaffOnWorkingDays.Select(autoFixedTimeAccountCorrection => autoFixedTimeAccountCorrection.ToCalculationAutoFixedTimeAccountCorrectionDto()).ToList();

			// Included-overtime corrections follow the same steps in a single expression: query,
			// materialize, then map in memory.
			IEnumerable<CalculationAutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountCorrections = (await GetAutoIncludedOvertimeTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays).AsNoTracking()
																																	  .ToListAsync(cancellationToken))
																																	  .Select(autoIncludedOvertimeTimeAccountCorrection =>
																																			  autoIncludedOvertimeTimeAccountCorrection.ToCalculationAutoIncludedOvertimeTimeAccountCorrectionDto())
																																	  .ToList();
			// Each property holds a fully materialized List, so the DTO no longer depends on the
			// context or an open query.
			return new CalculationTimeAccountCorrectionsDto
			{
				VariableTimeAccountCorrections = variableTimeAccountCorrections,
				FixedTimeAccountCorrections = fixedTimeAccountCorrections,
				AutoVariableTimeAccountCorrections = autoVariableTimeAccountCorrections,
				AutoFixedTimeAccountCorrections = autoFixedTimeAccountCorrections,
				AutoIncludedOvertimeTimeAccountCorrections = autoIncludedOvertimeTimeAccountCorrections
			};
		}

		/// <summary>
		/// Synchronous read for display. Each query includes the Staff navigation. The auto kinds
		/// are filtered in memory after ToList, because the null and zero checks on the credited
		/// time run on the mapped entity and not in SQL.
		/// </summary>
		public TimeAccountCorrectionsDto GetTimeAccountCorrectionsOfStaffOnWorkingDays(IEnumerable<long> staffIds, IDateFrame workingDays)
		{
			// Manual variable and fixed corrections are returned whatever their credited hours,
			// including zero.
			IEnumerable<VariableTimeAccountCorrectionDto> variableTimeAccountCorrections = GetVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays, true)
																							 .ToList()
																							 .Select(variableTimeAccountCorrectionEntity => variableTimeAccountCorrectionEntity.ToDto())
																							 .ToList();

			IEnumerable<FixedTimeAccountCorrectionDto> fixedTimeAccountCorrections = GetFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays, true)
																					 .ToList()
																					 .Select(fixedTimeAccountCorrectionEntity => fixedTimeAccountCorrectionEntity.ToDto())
																					 .ToList();

			// Drops auto variable rows whose CreditedTimes is null or exactly TimeSpan.Zero, so
			// only corrections that actually credit or debit time are shown.
			IEnumerable<AutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrections = GetAutoVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays, true)
																																	  .ToList()
																																	  .Where(correction =>
																																			  correction.CreditedTimes is not null && correction.CreditedTimes.Value != TimeSpan.Zero)
																																	  .Select(correction => correction.ToDto())
																																	  .ToList();

			IEnumerable<AutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrections = GetAutoFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays, true)
																															  .ToList()
																															  .Where(correction =>
																																	  correction.CreditedTimes is not null && correction.CreditedTimes.Value != TimeSpan.Zero)
																															  .Select(correction => correction.ToDto())
																															  .ToList();

			// Included-overtime rows are filtered on CreditedWorkingTimes instead of
			// CreditedTimes, with the same rule that null and zero are left out.
			IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountCorrections =
				GetAutoIncludedOvertimeTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffIds, workingDays, true)
					.ToList()
					.Where(correction => correction.CreditedWorkingTimes is not null && correction.CreditedWorkingTimes.Value != TimeSpan.Zero)
					.Select(correction => correction.ToDto())
					.ToList();

			return new TimeAccountCorrectionsDto
			{
				VariableTimeAccountCorrections = variableTimeAccountCorrections,
				FixedTimeAccountCorrections = fixedTimeAccountCorrections,
				AutoVariableTimeAccountCorrections = autoVariableTimeAccountCorrections,
				AutoFixedTimeAccountCorrections = autoFixedTimeAccountCorrections,
				AutoIncludedOvertimeTimeAccountCorrections = autoIncludedOvertimeTimeAccountCorrections
			};
		}

		/// <summary>
		/// Builds an unexecuted query, so callers can add Where, AsNoTracking or ToListAsync before
		/// anything reaches the database. isLoadingStaff eager-loads Staff, and isTracking decides
		/// whether the returned entities are attached to the context for later saving.
		/// </summary>
		private IQueryable<VariableTimeAccountCorrection> GetVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(IEnumerable<long> staffIds, IDateFrame workingDays,
			bool isLoadingStaff = false, bool isTracking = false)
		{
			IQueryable<VariableTimeAccountCorrection> variableTimeAccountCorrectionsQueryable = Entities.VariableTimeAccountCorrections;

			// Include must be applied to the set before Where so the joined Staff is part of the
			// final query.
			if (isLoadingStaff)
				variableTimeAccountCorrectionsQueryable = variableTimeAccountCorrectionsQueryable.Include(x => x.Staff);

			// Untracked entities are cheaper to load, but changes made to them are not picked up
			// by SaveChangesAsync.
			if (!isTracking)
				variableTimeAccountCorrectionsQueryable = variableTimeAccountCorrectionsQueryable.AsNoTracking();

			// DiffSeconds(a, b) is the number of seconds from a to b, so both conditions together
			// mean FirstDate <= WorkingDay <= LastDate, inclusive at both ends. Example: a working
			// day one day after FirstDate gives 86400 and is kept, and one day before gives -86400
			// and is excluded. staffIds.Contains becomes an IN list in SQL, so an empty staffIds
			// matches no rows.
			return variableTimeAccountCorrectionsQueryable.Where(variableTimeAccPeriodEntity =>
				staffIds.Contains(variableTimeAccPeriodEntity.StaffId)
				&& DbFunctions.DiffSeconds(workingDays.FirstDate.DateTime, variableTimeAccPeriodEntity.WorkingDay) >= 0
				&& DbFunctions.DiffSeconds(variableTimeAccPeriodEntity.WorkingDay, workingDays.LastDate.DateTime) >= 0);
		}

		/// <summary>
		/// Same filter and options as the variable builder, applied to the fixed corrections table.
		/// </summary>
		private IQueryable<FixedTimeAccountCorrection> GetFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(IEnumerable<long> staffIds, IDateFrame workingDays,
			bool isLoadingStaff = false, bool isTracking = false)
		{
			IQueryable<FixedTimeAccountCorrection> fixedTimeAccountCorrectionsQueryable = Entities.FixedTimeAccountCorrections;

			if (isLoadingStaff)
				fixedTimeAccountCorrectionsQueryable = fixedTimeAccountCorrectionsQueryable.Include(x => x.Staff);

			if (!isTracking)
				fixedTimeAccountCorrectionsQueryable = fixedTimeAccountCorrectionsQueryable.AsNoTracking();

			return fixedTimeAccountCorrectionsQueryable.Where(fixedTimeAccPeriodEntity =>
				staffIds.Contains(fixedTimeAccPeriodEntity.StaffId)
				&& DbFunctions.DiffSeconds(workingDays.FirstDate.DateTime, fixedTimeAccPeriodEntity.WorkingDay) >= 0
				&& DbFunctions.DiffSeconds(fixedTimeAccPeriodEntity.WorkingDay, workingDays.LastDate.DateTime) >= 0);
		}

		/// <summary>
		/// Same staff and inclusive date-range filter, applied to the auto variable corrections
		/// table.
		/// </summary>
		private IQueryable<AutoVariableTimeAccountCorrectionEntity> GetAutoVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(IEnumerable<long> staffIds, IDateFrame workingDays,
			bool isLoadingStaff = false, bool isTracking = false)
		{
			IQueryable<AutoVariableTimeAccountCorrectionEntity> autoVariableTimeAccountCorrectionsQueryable = Entities.AutoVariableTimeAccountCorrections;

			if (isLoadingStaff)
				autoVariableTimeAccountCorrectionsQueryable = autoVariableTimeAccountCorrectionsQueryable.Include(x => x.Staff);

			if (!isTracking)
				autoVariableTimeAccountCorrectionsQueryable = autoVariableTimeAccountCorrectionsQueryable.AsNoTracking();

			return autoVariableTimeAccountCorrectionsQueryable.Where(fixedTimeAccPeriodEntity =>
				staffIds.Contains(fixedTimeAccPeriodEntity.StaffId)
				&& DbFunctions.DiffSeconds(workingDays.FirstDate.DateTime, fixedTimeAccPeriodEntity.WorkingDay) >= 0
				&& DbFunctions.DiffSeconds(fixedTimeAccPeriodEntity.WorkingDay, workingDays.LastDate.DateTime) >= 0);
		}

		/// <summary>
		/// Same staff and inclusive date-range filter, applied to the auto fixed corrections table.
		/// </summary>
		private IQueryable<AutoFixedTimeAccountCorrectionEntity> GetAutoFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(IEnumerable<long> staffIds, IDateFrame workingDays,
			bool isLoadingStaff = false, bool isTracking = false)
		{
			IQueryable<AutoFixedTimeAccountCorrectionEntity> autoFixedTimeAccountCorrectionsQueryable = Entities.AutoFixedTimeAccountCorrections;

			if (isLoadingStaff)
				autoFixedTimeAccountCorrectionsQueryable = autoFixedTimeAccountCorrectionsQueryable.Include(x => x.Staff);

			if (!isTracking)
				autoFixedTimeAccountCorrectionsQueryable = autoFixedTimeAccountCorrectionsQueryable.AsNoTracking();

			return autoFixedTimeAccountCorrectionsQueryable.Where(fixedTimeAccPeriodEntity =>
				staffIds.Contains(fixedTimeAccPeriodEntity.StaffId)
				&& DbFunctions.DiffSeconds(workingDays.FirstDate.DateTime, fixedTimeAccPeriodEntity.WorkingDay) >= 0
				&& DbFunctions.DiffSeconds(fixedTimeAccPeriodEntity.WorkingDay, workingDays.LastDate.DateTime) >= 0);
		}

		/// <summary>
		/// Same staff and inclusive date-range filter, applied to the auto included overtime
		/// corrections table.
		/// </summary>
		private IQueryable<AutoIncludedOvertimeTimeAccountCorrectionEntity> GetAutoIncludedOvertimeTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(IEnumerable<long> staffIds,
			IDateFrame workingDays, bool isLoadingStaff = false, bool isTracking = false)
		{
			IQueryable<AutoIncludedOvertimeTimeAccountCorrectionEntity> autoIncludedOvertimeTimeAccountCorrectionsQueryable = Entities.AutoIncludedOvertimeTimeAccountCorrections;

			if (isLoadingStaff)
				autoIncludedOvertimeTimeAccountCorrectionsQueryable = autoIncludedOvertimeTimeAccountCorrectionsQueryable.Include(x => x.Staff);

			if (!isTracking)
				autoIncludedOvertimeTimeAccountCorrectionsQueryable = autoIncludedOvertimeTimeAccountCorrectionsQueryable.AsNoTracking();

			return autoIncludedOvertimeTimeAccountCorrectionsQueryable.Where(autoIncludedOvertimeTimeAccountCorrectionEntity =>
				staffIds.Contains(autoIncludedOvertimeTimeAccountCorrectionEntity.StaffId)
				&& DbFunctions.DiffSeconds(workingDays.FirstDate.DateTime, autoIncludedOvertimeTimeAccountCorrectionEntity.WorkingDay) >= 0
				&& DbFunctions.DiffSeconds(autoIncludedOvertimeTimeAccountCorrectionEntity.WorkingDay, workingDays.LastDate.DateTime) >= 0);
		}

		#region Variable time account correction methods

		/// <summary>
		/// Wraps the single id in a one-element sequence and reuses the shared builder with Staff
		/// included and tracking off.
		/// </summary>
		public async Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(dates);

			List<VariableTimeAccountCorrection> variableTimeAccountCorrectionEntitiesOfStaffForYear = await GetVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffId.ToEnumerable(),
				dates, true).ToListAsync(cancellationToken);
			return variableTimeAccountCorrectionEntitiesOfStaffForYear.Select(x => x.ToDto()).ToList();
		}

		/// <summary>
		/// Multi-staff variant; the result holds the corrections of all given staff members within
		/// the date frame, in whatever order the database returns them.
		/// </summary>
		public async Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(IEnumerable<long> staffIds, IDateFrame dates,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(staffIds, dates);

			// Materializes the ids once, so a lazily produced sequence is not enumerated again
			// while the query is translated.
			IList<long> allStaffIds = staffIds.ToList();
			List<VariableTimeAccountCorrection> variableTimeAccountCorrectionEntitiesOfStaffForYear =
				await GetVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(allStaffIds, dates, true).ToListAsync(cancellationToken);
			return variableTimeAccountCorrectionEntitiesOfStaffForYear.Select(x => x.ToDto()).ToList();
		}

		/// <summary>
		/// Read-only lookup: passes asNoTracking true, so the returned data cannot be used to save
		/// changes. Throws VariableTimeAccountCorrectionNotFoundException when the id does not
		/// exist.
		/// </summary>
		public async Task<VariableTimeAccountCorrectionDto> GetVariableTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default)
		{
			VariableTimeAccountCorrection variableTimeAccountCorrectionEntity = await GetTimeAccountCorrectionEntityAsync(timeAccountCorrectionId, true, cancellationToken);
			return variableTimeAccountCorrectionEntity.ToDto();
		}

		/// <summary>
		/// Builds the entity from the DTO, attaches the Staff loaded by id and inserts it. The
		/// returned DTO comes from the entity after SaveChangesAsync, so values generated by the
		/// database, such as the key, are included.
		/// </summary>
		public async Task<VariableTimeAccountCorrectionDto> CreateVariableTimeAccountCorrectionAsync(VariableTimeAccountCorrectionDto timeAccountCorrectionToCreate,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(timeAccountCorrectionToCreate);

			// FirstOrDefaultAsync returns null when no staff member has this id, so Staff can be
			// null here; the failure then shows up only at save time.
			VariableTimeAccountCorrection variableTimeAccountCorrectionEntity = new(timeAccountCorrectionToCreate)
			{
				Staff = await Entities.Staff.FirstOrDefaultAsync(x => x.Id == timeAccountCorrectionToCreate.StaffId, cancellationToken)
			};
			// DbSet.Add returns the same entity instance it was given, now in the Added state.
			VariableTimeAccountCorrection addedVariableTimeAccountCorrection = Entities.VariableTimeAccountCorrections.Add(variableTimeAccountCorrectionEntity);
			// The save is wrapped so that a failure can be checked against the existence of the
			// staff member first.
			try
			{
				await Entities.SaveChangesAsync(cancellationToken);
			}
			catch
			{
				// Runs the staff existence check before the original exception is rethrown. If the
				// check completes normally, the bare throw rethrows the original exception with
				// its stack trace unchanged.
				await Entities.CheckIsStaffExistingAsync(variableTimeAccountCorrectionEntity.StaffId, cancellationToken);
				throw;
			}

			return addedVariableTimeAccountCorrection.ToDto();
		}

		/// <summary>
		/// Only the credited hours and the comment are copied onto the stored row; staff id,
		/// working day and other fields of the DTO are ignored.
		/// </summary>
		public async Task<VariableTimeAccountCorrectionDto> EditVariableTimeAccountCorrectionAsync(VariableTimeAccountCorrectionDto timeAccountCorrectionToEdit,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(timeAccountCorrectionToEdit);

			// Loads the entity tracked (asNoTracking false), which is required so that the
			// property changes below are detected and written by SaveChangesAsync.
			VariableTimeAccountCorrection timeAccountCorrectionEntityToEdit = await GetTimeAccountCorrectionEntityAsync(timeAccountCorrectionToEdit.Id, false, cancellationToken);
			// The DTO's CreditedHours value is assigned through the entity's TimeSpan-typed
			// property.
			timeAccountCorrectionEntityToEdit.CreditedHoursAsTimeSpan = timeAccountCorrectionToEdit.CreditedHours;
			timeAccountCorrectionEntityToEdit.Comment = timeAccountCorrectionToEdit.Comment;
			try
			{
				await Entities.SaveChangesAsync(cancellationToken);
			}
			catch
			{
				// Uses the staff id from the incoming DTO, not from the loaded entity, for the
				// existence check after a failed save.
				await Entities.CheckIsStaffExistingAsync(timeAccountCorrectionToEdit.StaffId, cancellationToken);
				throw;
			}

			return timeAccountCorrectionEntityToEdit.ToDto();
		}

		/// <summary>
		/// Throws the not-found exception before anything is removed when the id does not exist.
		/// </summary>
		public async Task<VariableTimeAccountCorrectionDto> DeleteVariableTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default)
		{
			VariableTimeAccountCorrection variableTimeAccountCorrectionEntity = await GetTimeAccountCorrectionEntityAsync(timeAccountCorrectionId, false, cancellationToken);
			// The DTO is built before Remove and SaveChangesAsync, so the caller receives the
			// values of the row as it was before deletion.
			VariableTimeAccountCorrectionDto deletedTimeAccountCorrection = variableTimeAccountCorrectionEntity.ToDto();
			Entities.VariableTimeAccountCorrections.Remove(variableTimeAccountCorrectionEntity);

			await Entities.SaveChangesAsync(cancellationToken);
			return deletedTimeAccountCorrection;
		}

		/// <summary>
		/// Single lookup shared by the get, edit and delete methods, always with Staff included.
		/// asNoTracking must be false whenever the caller intends to modify or remove the result.
		/// </summary>
		private async Task<VariableTimeAccountCorrection> GetTimeAccountCorrectionEntityAsync(long timeAccountCorrectionId, bool asNoTracking,
			CancellationToken cancellationToken = default)
		{
			IQueryable<VariableTimeAccountCorrection> variableTimeAccountCorrectionEntityQueryable = Entities.VariableTimeAccountCorrections
																											  .Include(variableTimeAccountCorrectionEntity => variableTimeAccountCorrectionEntity.Staff);

			// Tracked results are needed by edit and delete; read-only callers pass true to avoid
			// attaching the entity.
			if (asNoTracking)
				variableTimeAccountCorrectionEntityQueryable = variableTimeAccountCorrectionEntityQueryable.AsNoTracking();

			VariableTimeAccountCorrection variableTimeAccountCorrectionEntity = await variableTimeAccountCorrectionEntityQueryable.FirstOrDefaultAsync(x => x.Id == timeAccountCorrectionId,
				cancellationToken);
			// A missing id is reported with a domain exception rather than a null result, so
			// callers never receive null.
			if (variableTimeAccountCorrectionEntity == null)
				throw new VariableTimeAccountCorrectionNotFoundException();
			return variableTimeAccountCorrectionEntity;
		}

		#endregion

		#region Fixed time account correction methods

		/// <summary>
		/// Single-staff read of fixed corrections, with Staff included and tracking off.
		/// </summary>
		public async Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default)
		{
			List<FixedTimeAccountCorrection> fixedTimeAccountCorrectionEntitiesOfStaffForYear = await GetFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffId.ToEnumerable(),
				dates, true).ToListAsync(cancellationToken);
			return fixedTimeAccountCorrectionEntitiesOfStaffForYear.Select(x => x.ToDto()).ToList();
		}

		/// <summary>
		/// Multi-staff read of fixed corrections over the date frame; the ids are materialized once
		/// before the query is built.
		/// </summary>
		public async Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(IEnumerable<long> staffIds, IDateFrame dates,
			CancellationToken cancellationToken = default)
		{
			IList<long> allStaffIds = staffIds.ToList();
			List<FixedTimeAccountCorrection> fixedTimeAccountCorrectionEntitiesOfStaffForYear =
				await GetFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(allStaffIds, dates, true).ToListAsync(cancellationToken);
			return fixedTimeAccountCorrectionEntitiesOfStaffForYear.Select(x => x.ToDto()).ToList();
		}

		/// <summary>
		/// Read-only fixed lookup; throws FixedTimeAccountCorrectionNotFoundException for an
		/// unknown id.
		/// </summary>
		public async Task<FixedTimeAccountCorrectionDto> GetFixedTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default)
		{
			FixedTimeAccountCorrection fixedTimeAccountCorrectionEntity = await GetFixedTimeAccountCorrectionEntityAsync(timeAccountCorrectionId, true, cancellationToken);
			return fixedTimeAccountCorrectionEntity.ToDto();
		}

		/// <summary>
		/// Checks for an exact match between WorkingDay and date.DateTime, not a range, so a stored
		/// value with a different time part on the same day is not counted.
		/// </summary>
		public Task<bool> IsFixedTimeAccountCorrectionExistingOnDateForStaffAsync(long staffId, Date date, CancellationToken cancellationToken = default)
		{
			return Entities.FixedTimeAccountCorrections.AnyAsync(fixedTimeAccountCorrectionEntity => fixedTimeAccountCorrectionEntity.StaffId == staffId
																									 && fixedTimeAccountCorrectionEntity.WorkingDay == date.DateTime,
				cancellationToken);
		}

		/// <summary>
		/// Unlike the variable create, there is no staff existence check around the save, so a save
		/// failure propagates as it is.
		/// </summary>
		public async Task<FixedTimeAccountCorrectionDto> CreateFixedTimeAccountCorrectionAsync(CreateFixedTimeAccountCorrectionDto timeAccountCorrectionToCreate,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(timeAccountCorrectionToCreate);

			FixedTimeAccountCorrection fixedTimeAccountCorrectionToCreate = new(timeAccountCorrectionToCreate)
			{
				Staff = await Entities.Staff.FirstOrDefaultAsync(x => x.Id == timeAccountCorrectionToCreate.StaffId, cancellationToken)
			};
			// Reassigning the result of Add keeps the same instance; DbSet.Add returns the entity
			// it was given.
			fixedTimeAccountCorrectionToCreate = Entities.FixedTimeAccountCorrections.Add(fixedTimeAccountCorrectionToCreate);
			await Entities.SaveChangesAsync(cancellationToken);
			return fixedTimeAccountCorrectionToCreate.ToDto();
		}

		/// <summary>
		/// Delegates the field copy to ImportEditFixedTimeAccountCorrectionDto on a tracked entity,
		/// then saves.
		/// </summary>
		public async Task<FixedTimeAccountCorrectionDto> EditFixedTimeAccountCorrectionAsync(EditFixedTimeAccountCorrectionDto timeAccountCorrectionToEdit,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(timeAccountCorrectionToEdit);

			FixedTimeAccountCorrection fixedTimeAccountCorrectionEntity = await GetFixedTimeAccountCorrectionEntityAsync(timeAccountCorrectionToEdit.Id, false, cancellationToken);
			fixedTimeAccountCorrectionEntity.ImportEditFixedTimeAccountCorrectionDto(timeAccountCorrectionToEdit);
			await Entities.SaveChangesAsync(cancellationToken);
			return fixedTimeAccountCorrectionEntity.ToDto();
		}

		/// <summary>
		/// Builds the DTO before removal so the returned value describes the deleted row.
		/// </summary>
		public async Task<FixedTimeAccountCorrectionDto> DeleteFixedTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default)
		{
			FixedTimeAccountCorrection fixedTimeAccountCorrectionEntity = await GetFixedTimeAccountCorrectionEntityAsync(timeAccountCorrectionId, false, cancellationToken);
			FixedTimeAccountCorrectionDto deletedCorrection = fixedTimeAccountCorrectionEntity.ToDto();
			Entities.FixedTimeAccountCorrections.Remove(fixedTimeAccountCorrectionEntity);

			await Entities.SaveChangesAsync(cancellationToken);
			return deletedCorrection;
		}

		/// <summary>
		/// Single fixed lookup with Staff included; tracking follows the asNoTracking flag in the
		/// same way as the variable helper.
		/// </summary>
		private async Task<FixedTimeAccountCorrection> GetFixedTimeAccountCorrectionEntityAsync(long fixedTimeAccountCorrectionEntityId, bool asNoTracking,
			CancellationToken cancellationToken = default)
		{
			IQueryable<FixedTimeAccountCorrection> fixedTimeAccountCorrectionEntityQueryable = Entities.FixedTimeAccountCorrections
																									   .Include(fixedTimeAccountCorrectionEntity =>
																											   fixedTimeAccountCorrectionEntity.Staff);

			if (asNoTracking)
				fixedTimeAccountCorrectionEntityQueryable = fixedTimeAccountCorrectionEntityQueryable.AsNoTracking();

			FixedTimeAccountCorrection fixedTimeAccPeriodEntity = await fixedTimeAccountCorrectionEntityQueryable.FirstOrDefaultAsync(
				fixedTimeAccountCorrectionEntity => fixedTimeAccountCorrectionEntity.Id == fixedTimeAccountCorrectionEntityId,
				cancellationToken);
			// An unknown id is reported with a domain exception instead of a null result.
			if (fixedTimeAccPeriodEntity == null)
				throw new FixedTimeAccountCorrectionNotFoundException();
			return fixedTimeAccPeriodEntity;
		}

		#endregion

		#region Auto time account correction methods

		/// <inheritdoc cref="ITimeAccountCorrectionDataAccessor.EnsureExistingAutoTimeAccountCorrectionsSinceDateAsync"/>
		public async Task<bool> EnsureExistingAutoTimeAccountCorrectionsSinceDateAsync(long staffId, Date date,
			IEnumerable<CreateAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrectionsToCreate,
			IEnumerable<CreateAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrectionsToCreate,
			IEnumerable<CreateAutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountCorrectionsToCreate,
			CancellationToken cancellationToken = default)
		{
			// The included-overtime collection is not checked here; its helper checks it before
			// that helper does any work.
			CheckUtils.EnsureNotNull(autoVariableTimeAccountCorrectionsToCreate, autoFixedTimeAccountCorrectionsToCreate);

			// The three helpers only add, remove or modify tracked entities in the shared context;
			// nothing is written until the save below.
			bool hasPersistedCalculationDataForAutoVariableCorrectionsChanged = await EnsureExistingAutoVariableTimeAccountCorrectionsSinceDateWithoutSavingAsync(staffId, date,
				autoVariableTimeAccountCorrectionsToCreate, cancellationToken);
			bool hasPersistedCalculationDataForAutoFixedCorrectionsChanged = await EnsureExistingAutoFixedTimeAccountCorrectionsSinceDateWithoutSavingAsync(staffId, date,
				autoFixedTimeAccountCorrectionsToCreate, cancellationToken);
			bool hasPersistedCalculationDataForAutoIncludedOvertimeCorrectionsChanged = await EnsureExistingAutoIncludedOvertimeTimeAccountCorrectionsSinceDateWithoutSavingAsync(staffId, date,
				autoIncludedOvertimeTimeAccountCorrectionsToCreate, cancellationToken);
			// One save commits the changes of all three correction kinds in a single call, so a
			// failure leaves the stored rows as they were before this method.
			await Entities.SaveChangesAsync(cancellationToken);

			// True when at least one of the three kinds had rows added or removed; comment-only
			// updates do not count.
			return hasPersistedCalculationDataForAutoVariableCorrectionsChanged |
				   hasPersistedCalculationDataForAutoFixedCorrectionsChanged |
				   hasPersistedCalculationDataForAutoIncludedOvertimeCorrectionsChanged;
		}

		/// <summary>
		/// Attention: This method doesn't immediately save the changes to the database, so <see cref="BaseDataAccessor" />.<see cref="Entities" />.<see cref="TMWebEntities.SaveChangesAsync()"/>
		/// (or similar) always needs to be called after this method!
		/// </summary>
		/// <returns><see langword="true"/>, if the persisted calculation-relevant auto time account correction changed.</returns>
		private async Task<bool> EnsureExistingAutoVariableTimeAccountCorrectionsSinceDateWithoutSavingAsync(long staffId, Date date,
			IEnumerable<CreateAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrectionsToCreate,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(autoVariableTimeAccountCorrectionsToCreate);

			bool hasPersistedCalculationDataChanged = false;

			// Loads every auto variable row of this staff member with WorkingDay on or after the
			// date, tracked, so that comment changes and RemoveRange are applied on save. After
			// the loop this list holds only the rows that no wanted correction matched.
			IList<AutoVariableTimeAccountCorrectionEntity> autoVariableTimeAccountCorrectionsToStaffOnDate =
				await Entities.AutoVariableTimeAccountCorrections.Where(x => x.StaffId == staffId && x.WorkingDay >= date.DateTime).ToListAsync(cancellationToken);

			// Each wanted correction either claims one existing matching row or causes a new row
			// to be added. If two wanted entries are identical, the first claims the stored row
			// and the second finds no match and adds a new one.
			foreach (CreateAutoVariableTimeAccountCorrectionDto variableTimeAccountCorrectionToCreate in autoVariableTimeAccountCorrectionsToCreate)
			{
				// A row matches only when working day, definition value and both balance bounds
				// are all equal; a change in any of them replaces the row instead of editing it.
				AutoVariableTimeAccountCorrectionEntity
					clashingVariableTimeAccountCorrection = autoVariableTimeAccountCorrectionsToStaffOnDate.FirstOrDefault(x => x.WorkingDay == variableTimeAccountCorrectionToCreate.WorkingDay.DateTime
																																 && x.DefinitionValue == variableTimeAccountCorrectionToCreate.DefinitionValue
																																 && x.UpperBalanceBound ==
																																 variableTimeAccountCorrectionToCreate.UpperBalanceBound
																																 && x.LowerBalanceBound ==
																																 variableTimeAccountCorrectionToCreate.LowerBalanceBound);

				if (clashingVariableTimeAccountCorrection != null)
				{
					// The time account correction remains calculation-relevant, so we just update the comment.
					clashingVariableTimeAccountCorrection.Comment = variableTimeAccountCorrectionToCreate.Comment;

					// Ignore existing time account corrections, so they won't be deleted later.
					autoVariableTimeAccountCorrectionsToStaffOnDate.Remove(clashingVariableTimeAccountCorrection);
				}
				else
				{
					// Save that persisted calculation data changed.
					hasPersistedCalculationDataChanged = true;

					// The new entity is built entirely from the DTO, including its staff id and
					// working day.
					clashingVariableTimeAccountCorrection = new AutoVariableTimeAccountCorrectionEntity(variableTimeAccountCorrectionToCreate);
					Entities.AutoVariableTimeAccountCorrections.Add(clashingVariableTimeAccountCorrection);
				}
			}

			// Check if there are outdated entries in the database, which need to be deleted.
			if (autoVariableTimeAccountCorrectionsToStaffOnDate.Any())
				hasPersistedCalculationDataChanged = true;

			// Deletes the rows no wanted correction claimed. Example: stored days D1, D2 and D3;
			// wanted D1 with the same values and D2 with a new definition value. D1 is kept with
			// its comment updated, a new D2 row is added, the old D2 and D3 are removed, and the
			// method returns true.
			Entities.AutoVariableTimeAccountCorrections.RemoveRange(autoVariableTimeAccountCorrectionsToStaffOnDate);

			// False only when every wanted correction matched a stored row and no stored row was
			// left over, meaning only comments may have changed.
			return hasPersistedCalculationDataChanged;
		}

		/// <summary>
		/// Attention: This method doesn't immediately save the changes to the database, so <see cref="BaseDataAccessor" />.<see cref="Entities" />.<see cref="TMWebEntities.SaveChangesAsync()"/>
		/// (or similar) always needs to be called after this method!
		/// </summary>
		/// <returns><see langword="true"/>, if the persisted calculation-relevant auto time account correction changed.</returns>
		private async Task<bool> EnsureExistingAutoFixedTimeAccountCorrectionsSinceDateWithoutSavingAsync(long staffId, Date date,
			IEnumerable<CreateAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrectionsToCreate,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(autoFixedTimeAccountCorrectionsToCreate);

			bool hasPersistedCalculationDataChanged = false;

			// Loads the stored auto fixed rows of this staff member from the date onward, tracked,
			// as the starting set for deletion.
			IList<AutoFixedTimeAccountCorrectionEntity> autoFixedTimeAccountCorrectionsToStaffOnDate =
				await Entities.AutoFixedTimeAccountCorrections.Where(x => x.StaffId == staffId && x.WorkingDay >= date.DateTime).ToListAsync(cancellationToken);

			foreach (CreateAutoFixedTimeAccountCorrectionDto fixedTimeAccountCorrectionToCreate in autoFixedTimeAccountCorrectionsToCreate)
			{
				// Fixed rows match on working day, definition value, upper bound and
				// IncludingNegativeValues; there is no lower bound in this comparison.
				AutoFixedTimeAccountCorrectionEntity clashingFixedTimeAccountCorrection =
					autoFixedTimeAccountCorrectionsToStaffOnDate.FirstOrDefault(x => x.WorkingDay == fixedTimeAccountCorrectionToCreate.WorkingDay.DateTime
																					 && x.DefinitionValue == fixedTimeAccountCorrectionToCreate.DefinitionValue
																					 && x.UpperBalanceBound == fixedTimeAccountCorrectionToCreate.UpperBalanceBound
																					 && x.IncludingNegativeValues == fixedTimeAccountCorrectionToCreate.IncludingNegativeValues);

				if (clashingFixedTimeAccountCorrection != null)
				{
					// The time account correction remains calculation-relevant, so we just update the comment.
					clashingFixedTimeAccountCorrection.Comment = fixedTimeAccountCorrectionToCreate.Comment;

					// Ignore existing time account corrections, so they won't be deleted later.
					autoFixedTimeAccountCorrectionsToStaffOnDate.Remove(clashingFixedTimeAccountCorrection);
				}
				else
				{
					// Save that persisted calculation data changed.
					hasPersistedCalculationDataChanged = true;

					clashingFixedTimeAccountCorrection = new AutoFixedTimeAccountCorrectionEntity(fixedTimeAccountCorrectionToCreate);
					Entities.AutoFixedTimeAccountCorrections.Add(clashingFixedTimeAccountCorrection);
				}
			}

			// Check if there are outdated entries in the database, which need to be deleted.
			if (autoFixedTimeAccountCorrectionsToStaffOnDate.Any())
				hasPersistedCalculationDataChanged = true;

			// Deletes the stored fixed rows that no wanted correction claimed; the deletion takes
			// effect only when the caller saves.
			Entities.AutoFixedTimeAccountCorrections.RemoveRange(autoFixedTimeAccountCorrectionsToStaffOnDate);

			return hasPersistedCalculationDataChanged;
		}

		/// <summary>
		/// Attention: This method doesn't immediately save the changes to the database, so <see cref="BaseDataAccessor" />.<see cref="Entities" />.<see cref="TMWebEntities.SaveChangesAsync()"/>
		/// (or similar) always need to be called after this method!
		/// </summary>
		/// <returns><see langword="true"/>, if the persisted calculation-relevant auto time account correction changed.</returns>
		private async Task<bool> EnsureExistingAutoIncludedOvertimeTimeAccountCorrectionsSinceDateWithoutSavingAsync(long staffId, Date date,
			IEnumerable<CreateAutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountCorrectionsToCreate,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(autoIncludedOvertimeTimeAccountCorrectionsToCreate);

			bool hasPersistedCalculationDataChanged = false;

			// Loads the stored included-overtime rows of this staff member from the date onward,
			// tracked.
			IList<AutoIncludedOvertimeTimeAccountCorrectionEntity> autoIncludedOvertimeTimeAccountCorrectionsToStaffOnDate =
				await Entities.AutoIncludedOvertimeTimeAccountCorrections.Where(x => x.StaffId == staffId && x.WorkingDay >= date.DateTime).ToListAsync(cancellationToken);

			foreach (CreateAutoIncludedOvertimeTimeAccountCorrectionDto autoIncludedOvertimeTimeAccountCorrectionToCreate in
				autoIncludedOvertimeTimeAccountCorrectionsToCreate)
			{
				// Included-overtime rows match by working day alone, so a stored row on the same
				// day is kept and only its comment is replaced, whatever its other values.
				AutoIncludedOvertimeTimeAccountCorrectionEntity clashingAutoIncludedOvertimeTimeAccountCorrection =
					autoIncludedOvertimeTimeAccountCorrectionsToStaffOnDate.FirstOrDefault(x => x.WorkingDay == autoIncludedOvertimeTimeAccountCorrectionToCreate.WorkingDay.DateTime);

				if (clashingAutoIncludedOvertimeTimeAccountCorrection != null)
				{
					// The time account correction remains calculation-relevant, so we just update the comment.
					clashingAutoIncludedOvertimeTimeAccountCorrection.Comment = autoIncludedOvertimeTimeAccountCorrectionToCreate.Comment;

					// Ignore existing time account corrections, so they won't be deleted later.
					autoIncludedOvertimeTimeAccountCorrectionsToStaffOnDate.Remove(clashingAutoIncludedOvertimeTimeAccountCorrection);
				}
				else
				{
					// Save that persisted calculation data changed.
					hasPersistedCalculationDataChanged = true;

					clashingAutoIncludedOvertimeTimeAccountCorrection = new AutoIncludedOvertimeTimeAccountCorrectionEntity(autoIncludedOvertimeTimeAccountCorrectionToCreate);
					Entities.AutoIncludedOvertimeTimeAccountCorrections.Add(clashingAutoIncludedOvertimeTimeAccountCorrection);
				}
			}

			// Check if there are outdated entries in the database, which need to be deleted.
			if (autoIncludedOvertimeTimeAccountCorrectionsToStaffOnDate.Any())
				hasPersistedCalculationDataChanged = true;

			// Deletes stored included-overtime rows on days that are no longer wanted; the
			// deletion takes effect only on the caller's save.
			Entities.AutoIncludedOvertimeTimeAccountCorrections.RemoveRange(autoIncludedOvertimeTimeAccountCorrectionsToStaffOnDate);

			return hasPersistedCalculationDataChanged;
		}

		/// <summary>
		/// Returns the auto variable corrections of one staff member in the inclusive date frame,
		/// leaving out those with null or zero credited time.
		/// </summary>
		public async Task<IEnumerable<AutoVariableTimeAccountCorrectionDto>> GetAutoVariableTimeAccountCorrectionsAsync(long staffId, IDateFrame dates,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(dates);

			// The extra Where repeats the staff and range filter already applied by the builder
			// and does not change the result.
			List<AutoVariableTimeAccountCorrectionEntity> autoVariableTimeAccountCorrectionEntitiesOfStaffForYear =
				await GetAutoVariableTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffId.ToEnumerable(), dates, true).AsNoTracking().Where(x =>
					x.StaffId == staffId && x.WorkingDay >= dates.FirstDate.DateTime && x.WorkingDay <= dates.LastDate.DateTime).ToListAsync(cancellationToken);
			// The null and zero filter runs in memory on the loaded entities, so those rows are
			// still read from the database.
			return autoVariableTimeAccountCorrectionEntitiesOfStaffForYear.Where(correction => correction.CreditedTimes is not null && correction.CreditedTimes.Value != TimeSpan.Zero)
																		  .Select(x => x.ToDto()).ToList();
		}

		/// <summary>
		/// Same as the variable version, applied to the auto fixed table.
		/// </summary>
		public async Task<IEnumerable<AutoFixedTimeAccountCorrectionDto>> GetAutoFixedTimeAccountCorrectionsAsync(long staffId, IDateFrame dates,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(dates);

			List<AutoFixedTimeAccountCorrectionEntity> autoFixedTimeAccountCorrectionEntitiesOfStaffForYear =
				await GetAutoFixedTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffId.ToEnumerable(), dates, true).AsNoTracking().Where(x =>
					x.StaffId == staffId && x.WorkingDay >= dates.FirstDate.DateTime && x.WorkingDay <= dates.LastDate.DateTime).ToListAsync(cancellationToken);
			return autoFixedTimeAccountCorrectionEntitiesOfStaffForYear.Where(correction => correction.CreditedTimes is not null && correction.CreditedTimes.Value != TimeSpan.Zero)
																	   .Select(x => x.ToDto()).ToList();
		}

		/// <summary>
		/// Returns included-overtime corrections in the frame, filtered on CreditedWorkingTimes
		/// being non-null and non-zero.
		/// </summary>
		public async Task<IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto>> GetAutoIncludedOvertimeTimeAccountCorrectionsAsync(long staffId, IDateFrame dates,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(dates);

			List<AutoIncludedOvertimeTimeAccountCorrectionEntity> autoIncludedOvertimeTimeAccountCorrectionEntitiesOfStaffForYear =
				await GetAutoIncludedOvertimeTimeAccountCorrectionsOfStaffOnWorkingDaysQueryable(staffId.ToEnumerable(), dates, true)
					.Where(x => x.StaffId == staffId && x.WorkingDay >= dates.FirstDate.DateTime && x.WorkingDay <= dates.LastDate.DateTime)
					.ToListAsync(cancellationToken);
			return autoIncludedOvertimeTimeAccountCorrectionEntitiesOfStaffForYear
				.Where(correction => correction.CreditedWorkingTimes is not null && correction.CreditedWorkingTimes.Value != TimeSpan.Zero)
				.Select(x => x.ToDto())
				.ToList();
		}

		/// <summary>
		/// Writes calculated values back to already stored auto corrections, one lookup per item,
		/// followed by a single save for all of them.
		/// </summary>
		public async Task UpdateAutoTimeAccountCorrectionsAsync(IEnumerable<ICalculatedAutoTimeAccountCorrectionDto> calculatedAutoTimeAccountCorrectionsToUpdate,
			CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(calculatedAutoTimeAccountCorrectionsToUpdate);

			// An empty input returns before any query or save.
			if (calculatedAutoTimeAccountCorrectionsToUpdate.Empty())
				return;

			foreach (ICalculatedAutoTimeAccountCorrectionDto calculatedAutoTimeAccountCorrectionToUpdate in calculatedAutoTimeAccountCorrectionsToUpdate)
			{
				// Type selects the table in which the Id is looked up, because the three auto
				// kinds are stored in separate tables with their own ids.
				switch (calculatedAutoTimeAccountCorrectionToUpdate.Type)
				{
					case AutoTimeAccountCorrectionType.Variable:
						AutoVariableTimeAccountCorrectionEntity autoVariableTimeAccountCorrectionEntity = await Entities.AutoVariableTimeAccountCorrections
																														.FirstOrDefaultAsync(x => x.Id == calculatedAutoTimeAccountCorrectionToUpdate.Id, cancellationToken);
						// An id that is not found in the selected table is skipped silently, and
						// the rest of the batch continues.
						if (autoVariableTimeAccountCorrectionEntity is not null)
							autoVariableTimeAccountCorrectionEntity.ImportICalculatedAutoTimeAccountCorrectionDto(calculatedAutoTimeAccountCorrectionToUpdate);
						break;
					case AutoTimeAccountCorrectionType.Fixed:
					// FixedIncludingNegative is looked up in the auto fixed table,
					// together with Fixed.
					case AutoTimeAccountCorrectionType.FixedIncludingNegative:
						// Both fixed types resolve against the auto fixed table, so their ids come
						// from that table.
						AutoFixedTimeAccountCorrectionEntity autoFixedTimeAccountCorrectionEntity = await Entities.AutoFixedTimeAccountCorrections
																												  .FirstOrDefaultAsync(x => x.Id == calculatedAutoTimeAccountCorrectionToUpdate.Id, cancellationToken);
						if (autoFixedTimeAccountCorrectionEntity is not null)
							autoFixedTimeAccountCorrectionEntity.ImportICalculatedAutoTimeAccountCorrectionDto(calculatedAutoTimeAccountCorrectionToUpdate);
						break;
					case AutoTimeAccountCorrectionType.IncludedOvertime:
						AutoIncludedOvertimeTimeAccountCorrectionEntity autoIncludedOvertimeTimeAccountCorrectionEntity =
							await Entities.AutoIncludedOvertimeTimeAccountCorrections.FirstOrDefaultAsync(x => x.Id == calculatedAutoTimeAccountCorrectionToUpdate.Id, cancellationToken);
						if (autoIncludedOvertimeTimeAccountCorrectionEntity is not null)
							autoIncludedOvertimeTimeAccountCorrectionEntity.ImportICalculatedAutoTimeAccountCorrectionDto(calculatedAutoTimeAccountCorrectionToUpdate);
						break;
					// An unknown type throws before the save below runs, so the changes already
					// imported in this call are not written by this method.
					default:
						throw new NotSupportedException();
				}
			}

			// Saves the imported values of all items found in one SaveChangesAsync call.
			await Entities.SaveChangesAsync(cancellationToken);
		}

		#endregion
	}
}
