/*
 * Makes Message.ProcessHistory required and keeps it as unbounded non-Unicode text. Rows that hold
 * null conflict with Up, and Down makes the column nullable again.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateForMessageProcessHistoryString : DbMigration {
        public override void Up() {
            AlterColumn("dbo.Message", "ProcessHistory", c => c.String(nullable: false, unicode: false));
        }
        
        public override void Down() {
            AlterColumn("dbo.Message", "ProcessHistory", c => c.String(unicode: false));
        }
    }
}
