namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.Absence;
    using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides all functions about staff absence of staff groups.
    ///</summary>
    public interface IStaffAbsenceCoreForStaffGroups
    {
        /// <summary>
        /// Retrieves all <see cref="StaffAbsenceDto"/> of all staff of the specified staff group 
        /// within the specified <see cref="CalculationMonthDto">calculation month</see>.
        ///</summary>
        /// <param name="staffGroupId">ID of <see cref="StaffGroup"/> to retrieve staff absences for.</param>
        /// <param name="calculationMonth"><see cref="CalculationMonthDto"/> to search for staff absences in.</param>
        Task<IEnumerable<StaffAbsenceDto>> GetAbsencesForStaffOfStaffGroupAsync(
            long staffGroupId,
            CalculationMonthDto calculationMonth,
            CancellationToken cancellationToken = default);
    }
}
