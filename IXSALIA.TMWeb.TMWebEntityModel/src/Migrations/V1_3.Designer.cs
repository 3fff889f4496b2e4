namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class V1_3 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1_3));
        
        string IMigrationMetadata.Id
        {
            get { return "201804181023276_V1_3"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
    }
}
