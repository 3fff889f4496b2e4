using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff
{
    /// <summary>
    /// Core for handling deviant staff numbers in context of the lodas payroll system.
    /// </summary>
    public interface ILodasDeviantStaffNumberCore
    {
        /// <summary>
        /// Gets the deviant staff number mapping of a specific <paramref name="staffId"/> in context of the lodas payroll system.
        /// </summary>
        /// <param name="staffId">The id of the staff to get the deviant staff number mapping.</param>
        /// <param name="payrollSystemType">The minor payroll system type which contract is in scope.</param>
        /// <returns>The deviant staff number.</returns>
        LodasDeviantStaffNumberDto GetDeviantStaffNumber(long staffId, PayrollSystemType payrollSystemType);

        /// <summary>
        /// Gets the deviant staff number mapping of <paramref name="staffIds"/> in context of the lodas payroll system.
        /// </summary>
        /// <param name="staffIds">The ids of staffs which corresponding deviant staff number mappings to get.</param>
        /// <returns>The deviant staff numbers.</returns>
        IEnumerable<LodasDeviantStaffNumberDto> GetDeviantStaffNumbers(IEnumerable<long> staffIds);

        /// <summary>
        /// Sets the <paramref name="deviantStaffNumber"/> in context of the lodas payroll system.
        /// </summary>
        /// <returns>The set deviant staff number.</returns>
        LodasDeviantStaffNumberDto SetDeviantStaffNumber(LodasDeviantStaffNumberDto deviantStaffNumber);

        /// <summary>
        /// Sets the <paramref name="deviantStaffNumbers"/> in context of the lodas payroll system.
        /// </summary>
        /// <returns>The set deviant staff numbers.</returns>
        Task<IEnumerable<LodasDeviantStaffNumberDto>> SetDeviantStaffNumbersAsync(IEnumerable<LodasDeviantStaffNumberDto> deviantStaffNumbers, CancellationToken cancellationToken = default);
    }
}
