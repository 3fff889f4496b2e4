namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class V1_14_1 : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1_14_1));
        
        string IMigrationMetadata.Id {
            get { return "202108130845446_V1_14_1"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
        
        public override void Up()
        {
            DropForeignKey("dbo.PremiumRegulationSettingsOfContractEntity", "ContractId", "dbo.Contract");
            AddForeignKey("dbo.PremiumRegulationSettingsOfContractEntity", "ContractId", "dbo.Contract", "Id", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.PremiumRegulationSettingsOfContractEntity", "ContractId", "dbo.Contract");
            AddForeignKey("dbo.PremiumRegulationSettingsOfContractEntity", "ContractId", "dbo.Contract", "Id");
        }
    }
}
