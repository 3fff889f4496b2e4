/*
 * Serves as an empty starting migration: Up and Down make no schema changes, so applying or
 * reverting it changes no tables.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class preinitial : DbMigration
    {
        public override void Up()
        {
            
        }
        
        public override void Down()
        {
           
        }
    }
}
