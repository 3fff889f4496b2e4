/*
 * Prepares a staff member for deactivation by removing them from every working-time status board
 * that lists them, using the dashboard core to find and save those boards.
 * PrepareStaffDeactivationAsync runs the removal and turns any exception into a logged error type
 * in the result instead of letting it escape. On success the result carries an empty error list.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff.Activity;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebBoss.Extension.Core
{
	public class SetStaffActivityPreparationCoreForBossDistributionModule : ISetStaffActivityPreparationCore
	{
		#region Constructor

		private static readonly ILogger logger = LoggingFactory.CreateLogger<SetStaffActivityPreparationCoreForBossDistributionModule>();
		private readonly IWorkingTimeStatusDashboardCore workingTimeStatusDashboardCore;

		public SetStaffActivityPreparationCoreForBossDistributionModule(IWorkingTimeStatusDashboardCore workingTimeStatusDashboardCore)
		{
			this.workingTimeStatusDashboardCore = workingTimeStatusDashboardCore;
		}

		#endregion Constructor

		public async Task<PreparationForSettingStaffActivityResultDto> PrepareStaffDeactivationAsync(long staffId, CancellationToken cancellationToken = default)
		{
			IList<PrepareSettingStaffActivityErrorType> errorTypes = new List<PrepareSettingStaffActivityErrorType>();

			try
			{
				await UnassignStaffFromWorkingTimeStatusBoardsAsync(staffId, cancellationToken);
			}
			catch (System.Exception ex)
			{
				logger.Error($"cannot unassign staff from working time status board (staff id: {staffId})", ex);
				// Only one error type is recorded whatever failed, because the first exception
				// stops the board loop; boards whose edit call already completed stay edited.
				errorTypes.Add(PrepareSettingStaffActivityErrorType.CannotUnassignStaffFromWorkingTimeStatusBoards);
			}

			return new PreparationForSettingStaffActivityResultDto()
			{
				ErrorTypes = errorTypes,
			};
		}

		private async Task UnassignStaffFromWorkingTimeStatusBoardsAsync(long staffId, CancellationToken cancellationToken = default)
		{
			var boards = workingTimeStatusDashboardCore.GetWorkingTimeStatusBoardsContainingStaff(staffId);

			foreach (var board in boards)
			{
				// The filter drops every entry with this staff id and is only evaluated when the
				// edit call enumerates StaffEntries.
				board.StaffEntries = board.StaffEntries.Where(s => s.StaffId != staffId);

				await workingTimeStatusDashboardCore.EditWorkingTimeStatusBoardAsync(board, cancellationToken);
			}
		}
	}
}
