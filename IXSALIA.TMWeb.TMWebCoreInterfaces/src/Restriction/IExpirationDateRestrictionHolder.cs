/*
 * Extends a Date-valued restriction holder with two ways to feed it assembly build dates to take
 * into account: one at a time or as a sequence.
 */
using Itenso.TimePeriod;

using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebModel;

using IXSALIA.TMWeb.TMWebUtils.Restriction;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction
{
	public interface IExpirationDateRestrictionHolder : IRestrictionHolder<Date>
	{
		void ConsiderUsageTimestampOfLoadedAssembly(AssemblyBuildDate assemblyBuildDate);

		void ConsiderUsageTimestampsOfLoadedAssemblies(IEnumerable<AssemblyBuildDate> assemblyBuildDates);
	}
}
