/*
 * Adds a nullable ProcessHistory column to Message, holding non-Unicode text of any length. Down
 * drops the column and its contents.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateForMessageProcessHistory : DbMigration {
        public override void Up() {
            AddColumn("dbo.Message", "ProcessHistory", c => c.String(unicode: false));
        }
        
        public override void Down() {
            DropColumn("dbo.Message", "ProcessHistory");
        }
    }
}
