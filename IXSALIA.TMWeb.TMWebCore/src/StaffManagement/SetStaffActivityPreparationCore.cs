/*
 * Prepares a staff member for deactivation by checking the leaving date against the current
 * working day, replacing contract assignments from that day on with a no-contract assignment,
 * deleting the linked user and, when the leaving date lies in a past working day, closing the time
 * account on that date. Each of the three write steps runs in its own try block, so a failure is
 * logged and recorded as an error type while the later steps still run. The collected error types
 * are returned, not thrown; StaffActivityCore merges them into its result and rolls its
 * transaction back when its result is not successful.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.Activity;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.StaffManagement
{
    /// <summary>
    /// handles staff link deletions
    /// </summary>
    public class SetStaffActivityPreparationCore : ISetStaffActivityPreparationCore
    {
        /// <summary>
        /// the core for contract analysis 
        /// </summary>
        private readonly IContractAnalysisCore contractAnalysisCore;

        /// <summary>
        /// the core for contracts
        /// </summary>
        private readonly IContractCore contractCore;

        /// <summary>
        /// the core for users
        /// </summary>
        private readonly IUserCore userCore;

        /// <summary>
        /// the core for staff
        /// </summary>
        private readonly IStaffCore staffCore;

        /// <summary>
        /// the data accessor for time accounts
        /// </summary>
        private readonly ITimeAccountDataAccessor timeAccountDataAccessor;

        /// <summary>
        /// a logger for the staff activity preparation core
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SetStaffActivityPreparationCore>();

        /// <summary>
        /// initializes a new instance of the SetStaffActivityPreparationCore class
        /// </summary>
        /// <param name="contractAnalysisCore"></param>
        /// <param name="contractCore"></param>
        /// <param name="staffCore"></param>
        /// <param name="userCore"></param>
        /// <param name="timeAccountDataAccessor"></param>
        public SetStaffActivityPreparationCore(IContractAnalysisCore contractAnalysisCore, IContractCore contractCore, IUserCore userCore, IStaffCore staffCore, ITimeAccountDataAccessor timeAccountDataAccessor)
        {
            this.contractAnalysisCore = contractAnalysisCore;
            this.contractCore = contractCore;
            this.userCore = userCore;
            this.staffCore = staffCore;
            this.timeAccountDataAccessor = timeAccountDataAccessor;
        }

        /// <summary>
        /// prepares the deactivation of an employee
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<PreparationForSettingStaffActivityResultDto> PrepareStaffDeactivationAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Every problem found is added here; the list stays empty only when the leaving date
            // lies in a past working day and all write steps succeed.
            IList<PrepareSettingStaffActivityErrorType> errorTypes = new List<PrepareSettingStaffActivityErrorType>();

            // The working day is resolved for this staff by the contract analysis core for the
            // current timestamp, and only its date is kept; it is both the start of the
            // no-contract assignment and the cut-off for the leaving date.
            var currentWorkingDay = (await this.contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staffId, DateTime.Now, cancellationToken)).Date;
            var staff = await this.staffCore.GetStaffWithMasterDataAsync(staffId, cancellationToken);
            var leavingDate = staff.MasterData.Common.LeavingDate;
            bool isLeavingDateBelongingToPastWorkingDay = false;

            if (leavingDate.HasValue)
            {
                // Only a strictly earlier date counts as past: a leaving date one day before the
                // current working day sets the flag and adds no error, while a leaving date equal
                // to the current working day, or later, keeps the flag false and adds an error
                // type.
                isLeavingDateBelongingToPastWorkingDay = leavingDate.Value < currentWorkingDay;

                if (!isLeavingDateBelongingToPastWorkingDay)
                {
                    errorTypes.Add(PrepareSettingStaffActivityErrorType.StaffHasSetLeavingDateNotBelongingToPastWorkingDay);
                }
            }
            else
            {
                // A missing leaving date also keeps the flag false, so the time account is not
                // closed, but the next two steps still run.
                errorTypes.Add(PrepareSettingStaffActivityErrorType.StaffHasNoSetLeavingDate);
            }

            try
            {
                // Runs whatever the leaving date checks found; the catch keeps a failure here from
                // stopping the user deletion or the time account closing.
                await assignNoContractAssignmentAsync(staffId, currentWorkingDay, cancellationToken);
            }
            catch (Exception ex)
            {
                logger.Error(
                    string.Format(
                        "cannot not assign no contract to staff during deactivation (staff id: {0})",
                        staffId),
                    ex);

                errorTypes.Add(PrepareSettingStaffActivityErrorType.CannotCreateNoContractAssignment);
            }

            try
            {
                await deleteAssignedUserAsync(staffId, cancellationToken);
            }
            catch (Exception ex)
            {
                logger.Error(
                    string.Format(
                        "cannot not remove staff from user (staff id: {0})",
                        staffId),
                    ex);

                errorTypes.Add(PrepareSettingStaffActivityErrorType.CannotDeleteAssignedUser);
            }

            // The leaving date becomes the closing date, so closing needs one in a past working
            // day; otherwise this step is skipped without adding a further error type.
            if (isLeavingDateBelongingToPastWorkingDay)
            {
                try
                {
                    await this.closeTimeAccountAsync(staffId, leavingDate.Value, cancellationToken);
                }
                catch (Exception ex)
                {
                    logger.Error(
                        string.Format(
                            "cannot not close time account of staff (staff id: {0})",
                            staffId),
                        ex);

                    errorTypes.Add(PrepareSettingStaffActivityErrorType.CannotCloseTimeAccount);
                }
            }

            return new PreparationForSettingStaffActivityResultDto
            {
                ErrorTypes = errorTypes
            };
        }

        /// <summary>
        /// assignes a no contract assignment
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="currentWorkingDay"></param>
        /// <returns></returns>
        private async Task assignNoContractAssignmentAsync(long staffId, Itenso.TimePeriod.Date currentWorkingDay, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Assignments from the current working day on are deleted first, then the no-contract
            // assignment starting that same day is created; if the deletion throws, nothing is
            // created and the caller records CannotCreateNoContractAssignment.
            await this.contractCore.DeleteContractAssignmentsFromAssignmentDateOnAsync(staffId, currentWorkingDay, cancellationToken);

            ContractAssignmentDataDto noContractAssignmentData = new ContractAssignmentDataDto
            {
                ContractId = null,
                StaffId = staffId,
                StartOfAssignment = currentWorkingDay
            };

            await this.contractCore.CreateNoContractAssignmentOfStaffAsync(noContractAssignmentData, cancellationToken);
        }

        /// <summary>
        /// deletes the staff from the user if there exists an assignment
        /// </summary>
        /// <param name="staffId"></param>
        /// <returns></returns>
        private async Task deleteAssignedUserAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The staff is loaded again here instead of reusing the master data read earlier;
            // without a linked user id the step does nothing and records no error.
            StaffDto staff = await this.staffCore.GetStaffAsync(staffId, cancellationToken);

            if (staff.UserId.HasValue)
            {
                await this.userCore.DeleteUserAsync(staff.UserId.Value, cancellationToken);
            }
        }

        /// <summary>
        /// closes the staff's time account
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="closingDate"></param>
        /// <returns></returns>
        private async Task closeTimeAccountAsync(long staffId, Itenso.TimePeriod.Date closingDate, CancellationToken cancellationToken = default(CancellationToken))
        {
            await this.timeAccountDataAccessor.UpdateClosingDateOfTimeAccountOfStaffAsync(staffId, closingDate, cancellationToken);
        }
    }
}
