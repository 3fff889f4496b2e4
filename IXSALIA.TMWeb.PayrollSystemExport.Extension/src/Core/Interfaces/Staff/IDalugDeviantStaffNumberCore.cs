using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff
{
    /// <summary>
    /// Core for handling deviant staff numbers in context of the dalug payroll system.
    /// </summary>
    public interface IDalugDeviantStaffNumberCore
    {
        /// <summary>
        /// Gets the deviant staff number mapping of a specific <paramref name="staffId"/> in context of the dalug payroll system.
        /// </summary>
        /// <param name="staffId">The id of the staff to get the deviant staff number mapping.</param>
        /// <returns>The deviant staff number.</returns>
        DalugDeviantStaffNumberDto GetDeviantStaffNumber(long staffId);

        /// <summary>
        /// Gets the deviant staff number mapping of <paramref name="staffIds"/> in context of the dalug payroll system.
        /// </summary>
        /// <param name="staffIds">The ids of staffs which corresponding deviant staff number mappings to get.</param>
        /// <returns>The deviant staff numbers.</returns>
        IEnumerable<DalugDeviantStaffNumberDto> GetDeviantStaffNumbers(IEnumerable<long> staffIds);

        /// <summary>
        /// Sets the <paramref name="deviantStaffNumber"/> in context of the dalug payroll system.
        /// </summary>
        /// <returns>The set deviant staff number.</returns>
        DalugDeviantStaffNumberDto SetDeviantStaffNumber(DalugDeviantStaffNumberDto deviantStaffNumber);

        /// <summary>
        /// Sets the <paramref name="deviantStaffNumbers"/> in context of the dalug payroll system.
        /// </summary>
        /// <returns>The set deviant staff numbers.</returns>
        Task<IEnumerable<DalugDeviantStaffNumberDto>> SetDeviantStaffNumbersAsync(IEnumerable<DalugDeviantStaffNumberDto> deviantStaffNumbers, CancellationToken cancellationToken = default);
    }
}
