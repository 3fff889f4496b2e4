/*
 * Restriction holder for the number of activated workflow users. The limit comes from the base
 * class and starts at 0. The currently loaded value is read from IUserLicenseCore on each call
 * through a newly created resolver.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.User;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace IXSALIA.TMWeb.TMWebCore.Restriction
{
    public class WorkflowRestrictionHolder : BaseIntRestrictionHolder
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<WorkflowRestrictionHolder>();

        /// <summary>
        /// A limit of 0 admits no workflow users until SetLimit raises it.
        /// </summary>
        private const int defaultLimit = 0;

        public WorkflowRestrictionHolder() : base(defaultLimit)
        {
        }

        public override Task<int> GetLimitAsync(CancellationToken cancellationToken = default)
        {
            return base.GetLimitAsync(cancellationToken);
        }

        public override void SetLimit(int quantity)
        {
            base.SetLimit(quantity);
            logger.Info($"set maximal workflow user amount: {quantity}");
        }

        /// <summary>
        /// The count is fetched live on every call; the resolver is disposed only after the await
        /// completes.
        /// </summary>
        public override async Task<int> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default)
        {
            using var resolver = DependencyResolving.GetResolver();

            return await resolver.Resolve<IUserLicenseCore>()
                .GetActivatedWorkflowUsersAsync(cancellationToken);
        }

        protected override void ThrowExceptionForExceededLimit()
        {
            throw new WorkflowUserLimitExceededException();
        }
    }
}
