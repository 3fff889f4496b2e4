namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddErrorEntryForNonConnectedSyncService : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddErrorEntryForNonConnectedSyncService));
        
        string IMigrationMetadata.Id
        {
            get { return "201708070824099_AddErrorEntryForNonConnectedSyncService"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.SyncServiceWasNotConnectedErrorEntry",
                c => new
                    {
                        Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ErrorEntry", t => t.Id)
                .Index(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.SyncServiceWasNotConnectedErrorEntry", "Id", "dbo.ErrorEntry");
            DropIndex("dbo.SyncServiceWasNotConnectedErrorEntry", new[] { "Id" });
            DropTable("dbo.SyncServiceWasNotConnectedErrorEntry");
        }
    }
}
