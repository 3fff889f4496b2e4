/*
 * Widens Item.ItemName and CircularReferenceDefinition.RevisionClassName to 140 non-Unicode
 * characters. Down narrows ItemName to 50 and RevisionClassName to 120, so stored values longer
 * than that no longer fit.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateForLength : DbMigration {
        public override void Up() {
            AlterColumn("dbo.Item", "ItemName", c => c.String(unicode: false, maxLength: 140));
            AlterColumn("dbo.CircularReferenceDefinition", "RevisionClassName", c => c.String(unicode: false, maxLength: 140));
        }
        
        public override void Down() {
            AlterColumn("dbo.CircularReferenceDefinition", "RevisionClassName", c => c.String(unicode: false, maxLength: 120));
            AlterColumn("dbo.Item", "ItemName", c => c.String(unicode: false, maxLength: 50));
        }
    }
}
