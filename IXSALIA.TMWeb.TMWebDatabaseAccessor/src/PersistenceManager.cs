/*
 * Reports whether the database behind the context can be reached by running a trivial query, and
 * returns an availability flag with any exception raised. GetOverview blocks on the async version
 * through RunSync.
 */
using System;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
  [SuppressMessage(
    "StyleCop.CSharp.LayoutRules",
    "SA1503:CurlyBracketsMustNotBeOmitted",
    Justification = "Leave if statement curly brackets in order to have a context when jusfiying SuppressMessage/NoCoverage attributes")]
  public class PersistenceManager : BaseDataAccessor, IPersistenceManager
  {
    public PersistenceManager(TMWebEntities entities) : base(entities) { }

    /// <inheritdoc />
    public PersistenceOverviewDto GetOverview()
    {
      return TMWebUtils.AsyncHelper.RunSync(() => this.GetOverviewAsync());
    }

    /// <inheritdoc />
    public async Task<PersistenceOverviewDto> GetOverviewAsync(CancellationToken cancellationToken = default)
    {
      var isAvailable = true;
      Exception persistenceException = null;
      try
      {
        // The Any result is discarded; only whether the query throws matters, so an empty Staff
        // table still counts as available.
        await this.Entities.Staff.AnyAsync(cancellationToken);
      }
      catch (Exception e)
      {
        // Every exception is caught, including OperationCanceledException from a cancelled token,
        // so cancellation is also reported as unavailable instead of being thrown.
        isAvailable = false;
        persistenceException = e;
      }

      return new PersistenceOverviewDto
      {
        IsAvailable = isAvailable, 
        Exception = persistenceException
      };
    }
  }
}
