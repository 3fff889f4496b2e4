/*
 * Adds a RevisionInstance table whose rows hold an object id, an integer OpType, revision and
 * update times and a deleted flag. It gives Item deletion, activity and revision-date columns and
 * drops four older Item columns. Down restores those four as required columns, then removes the
 * new columns and the table.
 */
using System;
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class UpdateForRevisable : DbMigration
    {
        public override void Up()
        {
            // The table has no foreign keys, so the database does not tie ObjectID to any table.
            // RevisionClassID here holds at most 50 characters.
            CreateTable(
                "dbo.RevisionInstance",
                t => new
                    {
                        RevisionInstanceId = t.Long(nullable: false, identity: true),
                        RevisionClassID = t.String(unicode: false, maxLength: 50),
                        ObjectID = t.Long(nullable: false),
                        OpType = t.Int(nullable: false),
                        DateRevised = t.DateTimeOffset(nullable: false, precision: 7),
                        DateUpdated = t.DateTimeOffset(nullable: false, precision: 7),
                        IsDeleted = t.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.RevisionInstanceId);
            
            AddColumn("dbo.Item", "IsDeleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Item", "Active", c => c.Boolean(nullable: false));
            // These times use DateTimeOffset with precision 7, so each value keeps its offset
            // along with the time.
            AddColumn("dbo.Item", "ActiveSince", c => c.DateTimeOffset(nullable: false, precision: 7));
            AddColumn("dbo.Item", "DateRevised", c => c.DateTimeOffset(nullable: false, precision: 7));
            AlterColumn("dbo.Item", "RevisionClassID", c => c.String(name: "RevisionClass", unicode: false, maxLength: 120));
            // The four dropped columns lose their data; Down re-adds them as required columns with
            // no values carried back.
            DropColumn("dbo.Item", "LockList");
            DropColumn("dbo.Item", "recipeReconcileFlag");
            DropColumn("dbo.Item", "changeEntity");
            DropColumn("dbo.Item", "PriorityForRAC");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Item", "PriorityForRAC", c => c.Int(nullable: false));
            AddColumn("dbo.Item", "changeEntity", c => c.Int(nullable: false));
            AddColumn("dbo.Item", "recipeReconcileFlag", c => c.Boolean(nullable: false));
            AddColumn("dbo.Item", "LockList", c => c.Boolean(nullable: false));
            AlterColumn("dbo.Item", "RevisionClassID", c => c.String(name: "RevisionClass", unicode: false, maxLength: 120));
            DropColumn("dbo.Item", "DateRevised");
            DropColumn("dbo.Item", "ActiveSince");
            DropColumn("dbo.Item", "Active");
            DropColumn("dbo.Item", "IsDeleted");
            // Dropping the table discards every RevisionInstance row.
            DropTable("dbo.RevisionInstance");
        }
    }
}
