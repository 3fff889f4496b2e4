using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection {
    /// <summary>
    /// Provides all means of methods necessary to manage automatic time account correction.
    /// </summary>
    public interface IAutoTimeAccountCorrectionManagementCore {

        /// <summary>
        /// For all staff, existing automatic variable, automatic fixed and automatic included overtime time account corrections
        /// for the staff members are deleted and new ones are created.
        /// </summary>
        /// <param name="staffId">A <see cref="long"/> representing the staff.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task"/>.</returns>
        Task ManageAutoTimeAccountCorrectionsAsync(long staffId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Persists the calculated automatic time account corrections for all given staff and calculation months.
        /// </summary>
        /// <param name="calculatedFixedAndVariableAutoTimeAccountCorrections">A <see cref="IEnumerable{T}"/> of
        /// <see cref="CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto"/>s representing the calculated fixed
        /// and variable automatic time account corrections.</param>
        /// <param name="calculatedAutoIncludedOvertimeTimeAccountCorrections">A <see cref="IEnumerable{T}"/> of
        /// <see cref="CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto"/>s representing the calculated automatic
        /// included overtime time account corrections.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> for asynchronous cancellation.</param>
        /// <returns>A <see cref="Task"/>.</returns>
        /// <remarks>All existing not-completed fixed and variable automatic time account corrections of the staff and
        /// calculation months are marked as completed.
        /// Then new automatic time account corrections will be created with other parameters.
        /// All existing not-completed calculated automatic included overtime time account corrections of the staff and
        /// calculation months are marked as completed.
        /// Then new calculated automatic included overtime time account corrections will be created
        /// with other parameters.</remarks>
        Task PersistCalculatedAutoTimeAccountCorrectionsAsync(
            IEnumerable<CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto> calculatedFixedAndVariableAutoTimeAccountCorrections,
            IEnumerable<CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto> calculatedAutoIncludedOvertimeTimeAccountCorrections,
            CancellationToken cancellationToken = default);
    }
}
