namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class AddRoundingSettings : DbMigration, IMigrationMetadata
    {
    }
}
