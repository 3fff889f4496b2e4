namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddRoundingBaseToGlobalEvaluationParameters : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddRoundingBaseToGlobalEvaluationParameters));
        
        string IMigrationMetadata.Id
        {
            get { return "201705150947219_AddRoundingBaseToGlobalEvaluationParameters"; }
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
            AddColumn("dbo.EvaluationParameters", "RoundingBase", c => c.Int(nullable: false, defaultValue: 1));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EvaluationParameters", "RoundingBase");
        }
    }
}
