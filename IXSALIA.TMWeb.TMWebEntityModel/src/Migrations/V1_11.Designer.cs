namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.0")]
    public sealed partial class V1_11 : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1_11));
        
        string IMigrationMetadata.Id {
            get { return "202008141324053_V1_11"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
    }
}
