/*
 * Holds the expiration-date restriction together with the latest build date seen among loaded
 * assemblies. Callers report build dates one at a time or as a batch, and each date is folded into
 * a single field with ItensoDateUtils.Max under a shared lock. That field is the currently loaded
 * value reported to the base class. This holder is also passed to the staff and Plus7 premium
 * holders, which read IsLimitReachedAsync to replace their own limits.
 */
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebException.UsageRestriction;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace IXSALIA.TMWeb.TMWebCore.Restriction
{
    public class ExpirationDateRestrictionHolder : BaseRestrictionHolder<Date>, IExpirationDateRestrictionHolder
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ExpirationDateRestrictionHolder>();

        /// <summary>
        /// Starting limit until SetLimit supplies a licensed date.
        /// </summary>
        private static readonly Date defaultExpirationDate = new(2000, 1, 1);
        /// <summary>
        /// Static, so every instance of this class shares one lock for updates to the build-date
        /// field.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// Starts at the default value of Date and only changes through the two Consider methods.
        /// </summary>
        private Date buildDateOfLatestLoadedAssembly;

        public ExpirationDateRestrictionHolder() : base(defaultExpirationDate)
        {
        }

        public override Task<Date> GetLimitAsync(CancellationToken cancellationToken = default)
        {
            return base.GetLimitAsync(cancellationToken);
        }

        public override void SetLimit(Date quantity)
        {
            base.SetLimit(quantity);
            logger.Info($"set expiration date: {quantity}");
        }

        public override Task<Date> GetCurrentlyLoadedValueAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult(buildDateOfLatestLoadedAssembly);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void ConsiderUsageTimestampOfLoadedAssembly(AssemblyBuildDate assemblyBuildDate)
        {
            lock (locker)
            {
                buildDateOfLatestLoadedAssembly = ItensoDateUtils.Max(buildDateOfLatestLoadedAssembly, assemblyBuildDate.BuildDate);
            }
        }

        public void ConsiderUsageTimestampsOfLoadedAssemblies(IEnumerable<AssemblyBuildDate> assemblyBuildDates)
        {
            CheckUtils.EnsureNotNull(assemblyBuildDates);

            // Distinct removes repeated dates first: three assemblies built on the same day lead
            // to one Max call instead of three.
            foreach (var buildDate in assemblyBuildDates.Select(buildDate => buildDate.BuildDate).Distinct())
            {
                lock (locker)
                {
                    buildDateOfLatestLoadedAssembly = ItensoDateUtils.Max(buildDateOfLatestLoadedAssembly, buildDate);
                }
            }
        }

        protected override void ThrowExceptionForExceededLimit()
        {
            throw new UsageTimestampOfLoadedAssemblyViolatesAgainstUsageLimitException();
        }

        /// <summary>
        /// Always false, so the "with additional" check never reports this date limit as reached.
        /// </summary>
        public override Task<bool> IsLimitReachedWithAdditionalAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult(false);
        }
    }
}
