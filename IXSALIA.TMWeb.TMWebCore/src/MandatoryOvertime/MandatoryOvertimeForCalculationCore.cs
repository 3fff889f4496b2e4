/*
 * Collects the mandatory overtimes a calculation needs for given staff and working days from two
 * sources. One is the records stored per staff member through the data accessor. The other is the
 * records derived from staff group mandatory overtimes, supplied by the staff grouping
 * distribution module. The two results are awaited one after the other and joined into a single
 * list.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

#endregion

namespace IXSALIA.TMWeb.TMWebCore.MandatoryOvertime {

    ///<inheritdoc/>
    public class MandatoryOvertimeForCalculationCore : IMandatoryOvertimeForCalculationCore {

        #region constructor

        public MandatoryOvertimeForCalculationCore(IMandatoryOvertimeDataAccessor mandatoryOvertimeDataAccessor,
            IMandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule
                mandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule) {
            this.mandatoryOvertimeDataAccessor = mandatoryOvertimeDataAccessor;
            this.mandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule =
                mandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule;
        }

        #endregion

        #region get

        public async Task<IEnumerable<CalculationMandatoryOvertimeDto>>
            GetCalculationMandatoryOvertimesAsync(IEnumerable<long> staffIds, IDateFrame workingDays,
                CancellationToken cancellationToken = default) {
            // Null staff ids or a null date frame are rejected by CheckUtils before either source
            // is queried.
            CheckUtils.EnsureNotNull(staffIds, workingDays);
            IEnumerable<CalculationMandatoryOvertimeDto>
                calculationMandatoryOvertimesBasedOnStaffMandatoryOvertimes =
                    await mandatoryOvertimeDataAccessor.GetCalculationMandatoryOvertimesAsync(staffIds, workingDays,
                        cancellationToken);
            // The group-based query starts only after the staff-based one has finished; the same
            // ids and frame go to both.
            IEnumerable<CalculationMandatoryOvertimeDto>
                calculationMandatoryOvertimesBasedOnStaffGroupMandatoryOvertimes =
                    await mandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule
                        .GetCalculationMandatoryOvertimesAsync(staffIds, workingDays, cancellationToken);
            // Staff-based entries come first, then group-based ones. Concat removes no duplicates,
            // and ToList materializes the result so callers get a fixed list.
            return calculationMandatoryOvertimesBasedOnStaffMandatoryOvertimes.Concat(
                calculationMandatoryOvertimesBasedOnStaffGroupMandatoryOvertimes).ToList();
        }

        #endregion

        #region fields

        /// <summary>
        /// Supplies the per-staff records; the distribution module below supplies the group-based
        /// ones.
        /// </summary>
        private readonly IMandatoryOvertimeDataAccessor mandatoryOvertimeDataAccessor;
        private readonly IMandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule
            mandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule;

        #endregion

    }

}
