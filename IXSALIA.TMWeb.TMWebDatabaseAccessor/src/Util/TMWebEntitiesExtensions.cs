/*
 * Existence guards on a TMWebEntities context: each method asks the database whether one set holds
 * a row with the given id, and throws that entity's not-found exception if none does, returning
 * normally otherwise. The staff, weekly work schedule and shift schedule checks block, while the
 * contract, contract assignment and time booking checks are awaited and accept a cancellation
 * token.
 */
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebException.Contract;
using IXSALIA.TMWeb.TMWebException.Contract.Assignment;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebException.TimeBooking;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Util
{
    public static class TMWebEntitiesExtensions
    {
        public static void CheckIsStaffExisting(this TMWebEntities entities, long staffId)
        {
            // Any is sent as an existence query, so no entity is loaded. An id that matches no
            // row, such as zero when no row has it, throws.
            if (!entities.Staff.Any(x => x.Id == staffId))
            {
                throw new StaffNotFoundException(staffId);
            }
        }

        public static async Task CheckIsContractExistingAsync(this TMWebEntities entities, long contractId, CancellationToken cancellationToken = default)
        {
            // The token is passed to the query, so cancelling ends the await with a cancellation
            // exception, not ContractNotFoundException.
            if (!await entities.Contracts.AnyAsync(x => x.Id == contractId, cancellationToken))
            {
                throw new ContractNotFoundException(contractId);
            }
        }

        public static async Task CheckIsContractAssignmentExistingAsync(this TMWebEntities entities, long contractAssignmentId, CancellationToken cancellationToken = default)
        {
            if (!await entities.ContractAssignments.AnyAsync(x => x.Id == contractAssignmentId, cancellationToken))
            {
                // Unlike the other checks, this exception is built without the id, so the missing
                // id isn't carried by it.
                throw new ContractAssignmentNotFoundException();
            }
        }

        public static void CheckIsWeeklyWorkScheduleExisting(this TMWebEntities entities, long weeklyWorkScheduleId)
        {
            if (!entities.WeeklyWorkSchedules.Any(x => x.Id == weeklyWorkScheduleId))
            {
                throw new WeeklyWorkScheduleNotFoundException(weeklyWorkScheduleId);
            }
        }

        public static void CheckIsShiftScheduleExisting(this TMWebEntities entities, long shiftScheduleId)
        {
            if (!entities.ShiftSchedules.Any(x => x.Id == shiftScheduleId))
            {
                throw new ShiftScheduleNotFoundException(shiftScheduleId);
            }
        }

        public static async Task CheckIsTimeBookingExistingAsync(this TMWebEntities entities, long timeBookingId, CancellationToken cancellationToken = default)
        {
            // When the token is left at its default, this query cannot be cancelled.
            if (!await entities.TimeBooking.AnyAsync(x => x.Id == timeBookingId, cancellationToken))
            {
                throw new TimeBookingNotFoundException(timeBookingId);
            }
        }
    }
}
