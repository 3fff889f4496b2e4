using System.CodeDom.Compiler;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class preinitial : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(preinitial));
        
        string IMigrationMetadata.Id
        {
            get { return "201501311623020_pre-initial"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return Resources.GetString("Source"); }
        }
        
        string IMigrationMetadata.Target
        {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
    }
}
