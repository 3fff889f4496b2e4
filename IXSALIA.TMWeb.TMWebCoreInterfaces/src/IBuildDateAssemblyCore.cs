/*
 * Declares one parameterless method that returns a sequence of AssemblyBuildDate values.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  public interface IBuildDateAssemblyCore
  {
    #region GetBuildDatesOfLoadedAssemblies

    IEnumerable<AssemblyBuildDate> GetBuildDatesOfLoadedAssemblies();

    #endregion
  }
}
