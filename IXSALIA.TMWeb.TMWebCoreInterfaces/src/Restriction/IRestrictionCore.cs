/*
 * Groups six restriction holders behind read-only properties: four plain int holders (staff
 * amount, app, workflow, shift) and the specialised expiration-date and Plus7 premium holders. Two
 * async methods run checks, one for all restrictions and one for the evaluation restriction.
 */
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebUtils.Restriction;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction
{
	public interface IRestrictionCore
	{
		IRestrictionHolder<int> StaffAmountRestrictionHolder
		{
			get;
		}

		IExpirationDateRestrictionHolder ExpirationDateRestrictionHolder
		{
			get;
		}

		IRestrictionHolder<int> AppRestrictionHolder
		{
			get;
		}

		IPlus7PremiumRestrictionHolder Plus7PremiumRestrictionHolder
		{
			get;
		}

		IRestrictionHolder<int> WorkflowRestrictionHolder
		{
			get;
		}

		IRestrictionHolder<int> ShiftRestrictionHolder
		{
			get;
		}

		Task CheckAllRestrictionsAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		Task CheckRestrictionsForEvaluationRestrictionAsync(
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
