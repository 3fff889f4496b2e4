/*
 * Turns the existence query on IWeeklyWorkScheduleCore into a guard: awaiting it completes
 * normally when the schedule exists and throws WeeklyWorkScheduleNotFoundException carrying the id
 * otherwise.
 */
namespace IXSALIA.TMWeb.TMWebCore {

    public static class WeeklyWorkScheduleCoreExtensions {

        public static async System.Threading.Tasks.Task CheckIsWeeklyWorkScheduleExistingAsync(this IXSALIA.TMWeb.TMWebCoreInterfaces.IWeeklyWorkScheduleCore weeklyWorkScheduleCore, long weeklyWorkScheduleId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            // The cancellation token is passed straight through to the existence query.
            if (!await weeklyWorkScheduleCore.IsWeeklyWorkScheduleExistingAsync(weeklyWorkScheduleId, cancellationToken)) {
                throw new IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule.WeeklyWorkScheduleNotFoundException(weeklyWorkScheduleId);
            }
        }
    }
}
