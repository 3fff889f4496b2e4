/*
 * One staff member's row in the time account list: staff details, a validity flag, the summed
 * account values, and the balances before, within and after the month. All of these except the
 * flag are nullable.
 */
using System;

using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeAccountList
{
    public class TimeAccountListDto
    {
        public TimeAccountListDto()
        {
        }

        public ExtendedStaffInformationDto? Staff { get; set; }

        public bool IsValid { get; set; }

        public TimeAccountSumForTimeAccountListDto? Sums { get; set; }

        public TimeSpan? BalanceBeforeMonth { get; set; }

        public TimeSpan? BalanceAfterMonth { get; set; }

        public TimeSpan? BalanceInMonth { get; set; }
    }
}
