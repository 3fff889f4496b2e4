/*
 * Gathers the six restriction holders behind one service. Each holder is exposed as an interface,
 * and the class runs their limit checks in a fixed order. CheckAllRestrictionsAsync checks the
 * five integer holders (staff, app, Plus7 premium, workflow, shift) and then the expiration date.
 * CheckRestrictionsForEvaluationRestrictionAsync checks only the expiration date, staff and shift.
 * Checks run one after another, so an exception from one check stops the rest.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace IXSALIA.TMWeb.TMWebCore.Restriction
{
    public class RestrictionCore : IRestrictionCore
    {
        private readonly StaffAmountRestrictionHolder staffAmountRestrictionHolder;
        private readonly ExpirationDateRestrictionHolder softwareUsageRestrictionHolder;
        private readonly AppRestrictionHolder appRestrictionHolder;
        private readonly Plus7PremiumRestrictionHolder plus7PremiumRestrictionHolder;
        private readonly WorkflowRestrictionHolder workflowRestrictionHolder;
        private readonly ShiftRestrictionHolder shiftRestrictionHolder;

        public RestrictionCore(
            StaffAmountRestrictionHolder staffAmountRestrictionHolder,
            ExpirationDateRestrictionHolder softwareUsageRestrictionHolder,
            AppRestrictionHolder appRestrictionHolder,
            Plus7PremiumRestrictionHolder plus7PremiumRestrictionHolder,
            WorkflowRestrictionHolder workflowRestrictionHolder, 
            ShiftRestrictionHolder shiftRestrictionHolder)
        {
            this.staffAmountRestrictionHolder = staffAmountRestrictionHolder;
            this.softwareUsageRestrictionHolder = softwareUsageRestrictionHolder;
            this.appRestrictionHolder = appRestrictionHolder;
            this.plus7PremiumRestrictionHolder = plus7PremiumRestrictionHolder;
            this.workflowRestrictionHolder = workflowRestrictionHolder;
            this.shiftRestrictionHolder = shiftRestrictionHolder;
        }

        /// <summary>
        /// Holders are exposed through their interfaces, while the checks below use the concrete
        /// types directly.
        /// </summary>
        public IRestrictionHolder<int> StaffAmountRestrictionHolder => staffAmountRestrictionHolder;

        public IExpirationDateRestrictionHolder ExpirationDateRestrictionHolder => softwareUsageRestrictionHolder;

        public IRestrictionHolder<int> AppRestrictionHolder => appRestrictionHolder;

        public IPlus7PremiumRestrictionHolder Plus7PremiumRestrictionHolder => plus7PremiumRestrictionHolder;

        public IRestrictionHolder<int> WorkflowRestrictionHolder => workflowRestrictionHolder;

        public IRestrictionHolder<int> ShiftRestrictionHolder => shiftRestrictionHolder;

        public async Task CheckAllRestrictionsAsync(CancellationToken cancellationToken = default)
        {
            foreach (var intRestrictionHolder in GetIntRestrictionHolders())
            {
                // Each check is awaited before the next starts; the first exception leaves the
                // loop and skips the remaining holders and the date check.
                await ((BaseRestrictionHolder<int>)intRestrictionHolder).CheckIsLimitReachedAsync(cancellationToken);
            }

            // The date holder is checked only after every integer holder has passed.
            foreach (var dateRestrictionHolder in GetDateRestrictionHolders())
            {
                await dateRestrictionHolder.CheckIsLimitReachedAsync(cancellationToken);
            }
        }

        /// <summary>
        /// A narrower set of checks: the expiration date first, then staff and shift counts; app,
        /// workflow and Plus7 premium limits are not checked here.
        /// </summary>
        public async Task CheckRestrictionsForEvaluationRestrictionAsync(CancellationToken cancellationToken = default)
        {
            await softwareUsageRestrictionHolder.CheckIsLimitReachedAsync(cancellationToken);

            await ((BaseRestrictionHolder<int>)staffAmountRestrictionHolder).CheckIsLimitReachedAsync(cancellationToken);

            await ((BaseRestrictionHolder<int>)shiftRestrictionHolder).CheckIsLimitReachedAsync(cancellationToken);
        }

        /// <summary>
        /// The order in this array is the order in which CheckAllRestrictionsAsync checks the
        /// holders.
        /// </summary>
        private IEnumerable<BaseIntRestrictionHolder> GetIntRestrictionHolders()
        {
            return new BaseIntRestrictionHolder[] { staffAmountRestrictionHolder, appRestrictionHolder, plus7PremiumRestrictionHolder, workflowRestrictionHolder, shiftRestrictionHolder };
        }

        private IEnumerable<BaseRestrictionHolder<Itenso.TimePeriod.Date>> GetDateRestrictionHolders()
        {
            return new ExpirationDateRestrictionHolder[] { softwareUsageRestrictionHolder };
        }
    }
}
