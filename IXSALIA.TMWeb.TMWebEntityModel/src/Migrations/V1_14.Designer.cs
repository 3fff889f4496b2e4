namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Utilities;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class V1_14 : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1_14));
        
        string IMigrationMetadata.Id {
            get { return "202106291127145_V1_14"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
    }
}
