using System;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebEntityModel.Util
{
    /// <summary>
    /// Switches off automatic change detection and validation on save of the context until it is
    /// disposed, then restores the previous settings. Changes made to tracked entities meanwhile
    /// are only seen by SaveChanges if the entities were added or attached after the change.
    /// </summary>
    public sealed class PerformanceContext : IDisposable
    {
        private readonly System.Data.Entity.DbContext context;

        private readonly bool wasAutoDetectChangesEnabled;

        private readonly bool wasValidateOnSaveEnabled;

        public PerformanceContext(System.Data.Entity.DbContext context)
        {
            CheckUtils.EnsureNotNull(context);

            this.context = context;
            wasAutoDetectChangesEnabled = context.Configuration.AutoDetectChangesEnabled;
            wasValidateOnSaveEnabled = context.Configuration.ValidateOnSaveEnabled;

            context.Configuration.AutoDetectChangesEnabled = false;
            context.Configuration.ValidateOnSaveEnabled = false;
        }

        public void Dispose()
        {
            context.Configuration.AutoDetectChangesEnabled = wasAutoDetectChangesEnabled;
            context.Configuration.ValidateOnSaveEnabled = wasValidateOnSaveEnabled;
        }
    }
}
