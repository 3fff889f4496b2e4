/*
 * Entity Framework data access for working-time status dashboards and their boards, mapping
 * entities to DTOs. Each user has at most one dashboard; asking for a user's dashboard creates it
 * when absent. Board edits run in a transaction and replace all of a board's staff entries with
 * those of the DTO, then copy the name and column count.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebBoss.Extension.Model.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board;
using IXSALIA.TMWeb.TMWebBoss.Extension.Exception.WorkingTimeStatus;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.DataAccessor
{
	public class WorkingTimeStatusDashboardDataAccessor : BaseDataAccessor, IWorkingTimeStatusDashboardDataAccessor
	{
		#region Constructors

		public WorkingTimeStatusDashboardDataAccessor(TMWebEntities entities) : base(entities)
		{ }

		#endregion Constructors

		public long? GetDashboardIdOfUser(long userId)
		{
			// SingleOrDefault returns null when the user has no dashboard and throws when more
			// than one matches.
			return Entities.WorkingTimeStatusDashboards
				.SingleOrDefault(x => x.UserId == userId)
				?.Id;
		}

		public async Task<WorkingTimeStatusDashboardPersistenceDto> CreateWorkingTimeStatusDashboardAsync(long userId, CancellationToken cancellationToken = default)
		{
			return await GenerateTransactionHandlerWrapper()
				.ExecuteWithTransactionAsync(async () =>
				{
					// The existence check runs inside the same transaction as the insert, and a
					// second dashboard for a user is refused.
					if (Entities.WorkingTimeStatusDashboards
							.Any(x => x.UserId == userId))
					{
						throw new NotSupportedException($"currently only one dashboard per user is supported");
					}

					var dashboardAsEntity = Entities.WorkingTimeStatusDashboards.Add(new WorkingTimeStatusDashboard()
					{
						UserId = userId,
					});

					await Entities.SaveChangesAsync(cancellationToken);

					// Built after SaveChangesAsync so the database-generated Id is already set on
					// the entity.
					return new WorkingTimeStatusDashboardPersistenceDto(dashboardAsEntity);
				});
		}

		public async Task<WorkingTimeStatusDashboardPersistenceDto> GetWorkingTimeStatusDashboardAsync(long dashboardId, CancellationToken cancellationToken = default)
		{
			// AsNoTracking returns a detached graph with boards loaded, so changes to it are not
			// saved by this context.
			var rawResult = await Entities.WorkingTimeStatusDashboards
				.Include(x => x.Boards)
				.AsNoTracking()
				.FirstOrDefaultAsync(x => x.Id == dashboardId, cancellationToken);

			if (rawResult == null)
			{
				throw new WorkingTimeStatusDashboardNotFoundException();
			}

			return new WorkingTimeStatusDashboardPersistenceDto(rawResult);
		}

		public async Task<WorkingTimeStatusDashboardPersistenceDto> GetWorkingTimeStatusDashboardOfUserAsync(long userId, CancellationToken cancellationToken = default)
		{
			// This read can insert: a user without a dashboard gets a new, empty one.
			var dashboardAsEntity = Entities.WorkingTimeStatusDashboards
				.SingleOrDefault(x => x.UserId == userId);

			if (dashboardAsEntity == null)
			{
				return await CreateWorkingTimeStatusDashboardAsync(userId, cancellationToken);
			}

			return await GetWorkingTimeStatusDashboardAsync(dashboardAsEntity.Id, cancellationToken);
		}

		public IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards()
		{
			// The first ToList runs the query so the DTO constructor runs in memory; the second
			// gives callers a fixed list.
			return GetBoardsAsEntities()
				.ToList()
				.Select(x => new WorkingTimeStatusBoardDto(x))
				.ToList();
		}

		public IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoards(long workingTimeStatusDashboardId)
		{
			// Unlike the parameterless overload, the result is a lazy Select, so DTOs are rebuilt
			// on each enumeration; an unknown dashboard id throws
			// WorkingTimeStatusDashboardNotFoundException.
			return GetDashboardAsEntity(workingTimeStatusDashboardId)
				.Boards
				.ToList()
				.Select(x => new WorkingTimeStatusBoardDto(x));
		}

		public IEnumerable<WorkingTimeStatusBoardDto> GetWorkingTimeStatusBoardsContainingStaff(long staffId)
		{
			// Projects each matching staff entry to its board, so a board holding two entries for
			// this staff id is returned twice.
			var filteredResult = Entities.StaffEntriesOfWorkingTimeStatusBoard
							.Where(s => s.StaffId == staffId)
							.Select(s => s.Board);

			return filteredResult
				.ToList()
				.Select(b => new WorkingTimeStatusBoardDto(b))
				.ToList();
		}

		public WorkingTimeStatusBoardDto GetWorkingTimeStatusBoard(long workingTimeStatusBoardId)
		{
			return new WorkingTimeStatusBoardDto(GetBoardAsEntity(workingTimeStatusBoardId));
		}

		public WorkingTimeStatusBoardDto CreateWorkingTimeStatusBoard(long workingTimeStatusDashboardId, WorkingTimeStatusBoardDto boardToCreate)
		{
			CheckUtils.EnsureNotNull(boardToCreate);

			var dashboardAsEntity = GetDashboardAsEntity(workingTimeStatusDashboardId);
			// The entity is created with the dashboard id before being added to the tracked
			// dashboard's collection, and SaveChanges inserts it.
			var boardAsEntity = boardToCreate.ToEntity(workingTimeStatusDashboardId);

			dashboardAsEntity.Boards.Add(boardAsEntity);
			Entities.SaveChanges();

			return new WorkingTimeStatusBoardDto(boardAsEntity);
		}

		public async Task<WorkingTimeStatusBoardDto> EditWorkingTimeStatusBoardAsync(WorkingTimeStatusBoardDto boardToEdit, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(boardToEdit);

			return await GenerateTransactionHandlerWrapper()
				.ExecuteWithTransactionAsync(async () =>
				{
					// Loaded with tracking and with its staff entries included, so RemoveRange
					// below can delete them; an unknown id throws
					// WorkingTimeStatusBoardNotFoundException.
					var boardAsEntity = GetBoardAsEntity(boardToEdit.Id);

					// remove old staff entries
					Entities.StaffEntriesOfWorkingTimeStatusBoard.RemoveRange(boardAsEntity.StaffEntries);
					// The removal is saved before the replacements are added, so old and new entry
					// rows are never pending in the same save.
					await Entities.SaveChangesAsync(cancellationToken);

					// add new staff entries
					Entities.StaffEntriesOfWorkingTimeStatusBoard.AddRange(boardToEdit.StaffEntries
						.Select(x => x.ToEntity(boardAsEntity))
						.ToList());
					await Entities.SaveChangesAsync(cancellationToken);

					// update board itself
					boardAsEntity.Name = boardToEdit.Name;
					// Only Name and AmountOfColumns are copied from the DTO; other board fields
					// keep their stored values.
					boardAsEntity.AmountOfColumns = boardToEdit.AmountOfColumns;
					await Entities.SaveChangesAsync(cancellationToken);

					// Reloads the board so the returned DTO shows the entries as now stored rather
					// than the caller's input.
					return new WorkingTimeStatusBoardDto(GetBoardAsEntity(boardToEdit.Id));
				});
		}

		public WorkingTimeStatusBoardDto DeleteWorkingTimeStatusBoard(long workingTimeStatusBoardId)
		{
			var boardAsEntity = GetBoardAsEntity(workingTimeStatusBoardId);
			// DbSet.Remove returns the removed entity, which is still used to build the returned
			// DTO after the save.
			var deletedBoardAsEntity = Entities.WorkingTimeStatusBoards.Remove(boardAsEntity);
			Entities.SaveChanges();

			return new WorkingTimeStatusBoardDto(deletedBoardAsEntity);
		}

		#region private

		private WorkingTimeStatusDashboard GetDashboardAsEntity(long workingTimeStatusDashboardId)
		{
			// The second Include also loads each board's staff entries; the result is tracked, so
			// callers can change it and call SaveChanges.
			var rawResult = Entities.WorkingTimeStatusDashboards
							.Include(x => x.Boards)
							.Include(d => d.Boards.Select(b => b.StaffEntries))
							.SingleOrDefault(x => x.Id == workingTimeStatusDashboardId);

			if (rawResult == null)
			{
				throw new WorkingTimeStatusDashboardNotFoundException();
			}

			return rawResult;
		}

		private IQueryable<WorkingTimeStatusBoard> GetBoardsAsEntities()
		{
			// Returns an unexecuted query; callers decide when it runs.
			return Entities.WorkingTimeStatusBoards
				.Include(b => b.StaffEntries);
		}

		private WorkingTimeStatusBoard GetBoardAsEntity(long workingTimeStatusBoardId)
		{
			var rawResult = Entities.WorkingTimeStatusBoards
				.Include(b => b.StaffEntries)
				.SingleOrDefault(x => x.Id == workingTimeStatusBoardId);

			if (rawResult == null)
			{
				throw new WorkingTimeStatusBoardNotFoundException();
			}

			return rawResult;
		}

		#endregion private
	}
}
