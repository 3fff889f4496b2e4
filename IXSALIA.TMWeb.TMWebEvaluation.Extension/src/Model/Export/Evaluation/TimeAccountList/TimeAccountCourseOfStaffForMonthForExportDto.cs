/*
 * Export form of one staff member's time account course for a month. It carries the validity flag,
 * balances before and after the month, the balance in the month and the time account sum, plus the
 * staff master data that the source DTO lacks.
 */
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using System;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using IXSALIA.TMWeb.TMWebModel.TimeAccount.TimeAccountList;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList
{
    public class TimeAccountCourseOfStaffForMonthForExportDto
    {
        public StaffWithMasterDataDto Staff
        {
            get;
            set;
        }

        public bool IsValid
        {
            get;
            set;
        }

        public BalanceOfTimeAccountDto BalanceBeforeMonth
        {
            get;
            set;
        }

        public BalanceOfTimeAccountDto BalanceAfterMonth
        {
            get;
            set;
        }

        public TimeSpan? BalanceInMonth
        {
            get;
            set;
        }

        public TimeAccountSumForTimeAccountListDto TimeAccountSum
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the five values from dto by reference and attaches the separately supplied staff;
        /// dto is dereferenced, so a null dto throws NullReferenceException.
        /// </summary>
        public static TimeAccountCourseOfStaffForMonthForExportDto FromDto(
            TimeAccountCourseOfStaffForMonthDto dto,
            StaffWithMasterDataDto staff
        ) => new TimeAccountCourseOfStaffForMonthForExportDto
        {
            Staff = staff,
            IsValid = dto.IsValid,
            BalanceAfterMonth = dto.BalanceAfterMonth,
            BalanceBeforeMonth = dto.BalanceBeforeMonth,
            BalanceInMonth = dto.BalanceInMonth,
            TimeAccountSum = dto.TimeAccountSum
        };
    }
}
