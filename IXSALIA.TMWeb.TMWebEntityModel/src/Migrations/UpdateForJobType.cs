/*
 * Adds to Message a required SubmitterID keyed to Approvers.ID, a required DataWarehouseVisible
 * flag and an optional EquipmentClassSite keyed to EquipmentClass.DeviceClassID. It also adds a
 * required Priority to Item, makes Item.Site and Message.ScheduledTaskStatus non-null, and drops
 * Message.Comments. Down undoes these steps in reverse order.
 */
using System;
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class UpdateForJobType : DbMigration
    {
        public override void Up()
        {
            // The indexes on Site and ScheduledTaskStatus are dropped before those columns change
            // from nullable to required, and are created again once the change is done.
            DropIndex("dbo.Item", new[] { "Site" });
            DropIndex("dbo.Message", new[] { "ScheduledTaskStatus" });
            AddColumn("dbo.Item", "Priority", c => c.Int(nullable: false));
            AddColumn("dbo.Message", "SubmitterID", c => c.Long(nullable: false));
            AddColumn("dbo.Message", "DataWarehouseVisible", c => c.Boolean(nullable: false));
            AddColumn("dbo.Message", "EquipmentClassSite", c => c.Long());
            // Rows that still hold null in Site or ScheduledTaskStatus conflict with the new
            // non-null rule.
            AlterColumn("dbo.Item", "Site", c => c.Long(nullable: false));
            AlterColumn("dbo.Message", "ScheduledTaskStatus", c => c.Long(nullable: false));
            CreateIndex("dbo.Item", "Site");
            CreateIndex("dbo.Message", "SubmitterID");
            CreateIndex("dbo.Message", "ScheduledTaskStatus");
            CreateIndex("dbo.Message", "EquipmentClassSite");
            // SubmitterID is required, so every message must refer to an Approvers row;
            // EquipmentClassSite is nullable, so a message may have no equipment class.
            AddForeignKey("dbo.Message", "SubmitterID", "dbo.Approvers", "ID");
            AddForeignKey("dbo.Message", "EquipmentClassSite", "dbo.EquipmentClass", "DeviceClassID");
            // The Comments text is discarded; Down re-adds the column without its values.
            DropColumn("dbo.Message", "Comments");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Message", "Comments", c => c.String(unicode: false));
            // The keys go first because they sit on columns that Down drops further on.
            DropForeignKey("dbo.Message", "EquipmentClassSite", "dbo.EquipmentClass");
            DropForeignKey("dbo.Message", "SubmitterID", "dbo.Approvers");
            DropIndex("dbo.Message", new[] { "EquipmentClassSite" });
            DropIndex("dbo.Message", new[] { "ScheduledTaskStatus" });
            DropIndex("dbo.Message", new[] { "SubmitterID" });
            DropIndex("dbo.Item", new[] { "Site" });
            // Both columns become nullable again while their indexes are absent, which mirrors Up.
            AlterColumn("dbo.Message", "ScheduledTaskStatus", c => c.Long());
            AlterColumn("dbo.Item", "Site", c => c.Long());
            DropColumn("dbo.Message", "EquipmentClassSite");
            DropColumn("dbo.Message", "DataWarehouseVisible");
            DropColumn("dbo.Message", "SubmitterID");
            DropColumn("dbo.Item", "Priority");
            // Only the two indexes that Up dropped are rebuilt; the ones Up created went away with
            // their indexes and columns above.
            CreateIndex("dbo.Message", "ScheduledTaskStatus");
            CreateIndex("dbo.Item", "Site");
        }
    }
}
