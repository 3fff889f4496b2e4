using System;
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class Initial : DbMigration
    {
        /// <summary>
        /// Creates the base tables. Foreign keys name tables this step never creates, so those
        /// tables must already exist in the database before it runs.
        /// </summary>
        public override void Up()
        {
            // ScheduledTaskStatus and ApplyAsyncronously are nullable longs, so a message may have
            // neither link; each gets an index to back its foreign key.
            CreateTable(
                "dbo.Message",
                t => new
                    {
                        MessageID = t.Long(nullable: false, identity: true),
                        MessageType = t.Long(nullable: false),
                        RevisionClass = t.String(maxLength: 50),
                        ScheduledTaskStatus = t.Long(),
                        ApplyAsyncronously = t.Long(),
                        BodyDocument = t.String(maxLength: 120),
                        Comments = t.String(maxLength: 250),
                        RequestReExecution = t.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.MessageID)
                .ForeignKey("dbo.ScheduledTask", t => t.ScheduledTaskStatus)
                .ForeignKey("dbo.RuleStatus", t => t.ApplyAsyncronously)
                .Index(t => t.ScheduledTaskStatus)
                .Index(t => t.ApplyAsyncronously);
            
            // Status is required while ItemType and Site may be null; each of the three keys gets
            // its own index.
            CreateTable(
                "dbo.Item",
                t => new
                    {
                        ItemId = t.Long(nullable: false, identity: true),
                        ItemType = t.Long(),
                        Site = t.Long(),
                        ItemName = t.String(unicode: false, maxLength: 50),
                        Status = t.Long(nullable: false),
                        RevisionClass = t.String(unicode: false, maxLength: 120),
                        Comments = t.String(unicode: false),
                        LockList = t.Boolean(nullable: false),
                        recipeReconcileFlag = t.Boolean(nullable: false),
                        changeEntity = t.Int(nullable: false),
                        PriorityForRAC = t.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ItemId)
                .ForeignKey("dbo.TypReviewableObject", t => t.ItemType)
                .ForeignKey("dbo.EquipmentClass", t => t.Site)
                .ForeignKey("dbo.ListStatus", t => t.Status)
                .Index(t => t.ItemType)
                .Index(t => t.Site)
                .Index(t => t.Status);
            
            // DateRevised uses precision 0, so fractional seconds are not stored.
            CreateTable(
                "dbo.ItemList",
                t => new
                    {
                        ItemListId = t.Long(nullable: false, identity: true),
                        DateRevised = t.DateTime(nullable: false, precision: 0),
                        Name = t.String(unicode: false, maxLength: 50),
                        Comment = t.String(unicode: false, maxLength: 250),
                    })
                .PrimaryKey(t => t.ItemListId);
            
            CreateTable(
                "dbo.Rule",
                t => new
                    {
                        RuleID = t.Long(nullable: false, identity: true),
                        RuleClass = t.String(unicode: false, maxLength: 240),
                    })
                .PrimaryKey(t => t.RuleID);
            
            // SignedBy is nullable, so a script need not reference an approver.
            CreateTable(
                "dbo.Script",
                t => new
                    {
                        ScriptId = t.Long(nullable: false, identity: true),
                        Buildscript = t.String(unicode: false, maxLength: 120),
                        Rundescription = t.String(unicode: false, maxLength: 250),
                        SignedBy = t.Long(),
                        ApplyAsyncronously = t.Boolean(nullable: false),
                        IsCallable = t.Boolean(nullable: false),
                        IsTrigger = t.Boolean(nullable: false),
                        TriggerEventType = t.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ScriptId)
                .ForeignKey("dbo.Approvers", t => t.SignedBy)
                .Index(t => t.SignedBy);
            
            CreateTable(
                "dbo.ScriptEntry",
                t => new
                    {
                        ScriptEntryID = t.Long(nullable: false, identity: true),
                        script_text = t.String(unicode: false, maxLength: 250),
                        entity_type = t.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ScriptEntryID);
            
        }
        
        /// <summary>
        /// Reverses Up in dependency order: foreign keys first, then their indexes, then the
        /// tables, since a table cannot be dropped while a constraint still references it.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.Script", "SignedBy", "dbo.Approvers");
            DropForeignKey("dbo.Item", "Status", "dbo.ListStatus");
            DropForeignKey("dbo.Item", "Site", "dbo.EquipmentClass");
            DropForeignKey("dbo.Item", "ItemType", "dbo.TypReviewableObject");
            DropForeignKey("dbo.Message", "ApplyAsyncronously", "dbo.RuleStatus");
            DropForeignKey("dbo.Message", "ScheduledTaskStatus", "dbo.ScheduledTask");
            DropIndex("dbo.Script", new[] { "SignedBy" });
            DropIndex("dbo.Item", new[] { "Status" });
            DropIndex("dbo.Item", new[] { "Site" });
            DropIndex("dbo.Item", new[] { "ItemType" });
            DropIndex("dbo.Message", new[] { "ApplyAsyncronously" });
            DropIndex("dbo.Message", new[] { "ScheduledTaskStatus" });
            // Tables are dropped in reverse creation order; none of them references another, so
            // this order carries no constraint of its own.
            DropTable("dbo.ScriptEntry");
            DropTable("dbo.Script");
            DropTable("dbo.Rule");
            DropTable("dbo.ItemList");
            DropTable("dbo.Item");
            DropTable("dbo.Message");
        }
    }
}
