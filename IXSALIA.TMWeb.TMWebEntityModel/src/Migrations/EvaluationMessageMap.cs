/*
 * Creates the EvaluationMessage table, linking Evaluation rows to Message rows, with an optional
 * result text of up to 240 non-Unicode characters. Down removes the foreign keys, then the
 * indexes, then the table.
 */
using System;
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class EvaluationMessageMap : DbMigration
    {
        public override void Up()
        {
            // EleventID is an identity key and nothing makes the pair of EvaluationID and
            // MessageID unique, so one pair may appear in several rows. Both foreign-key columns
            // are indexed, so lookups work from either side.
            CreateTable(
                "dbo.EvaluationMessage",
                t => new
                    {
                        EleventID = t.Long(nullable: false, identity: true),
                        EvaluationID = t.Long(nullable: false),
                        MessageID = t.Long(nullable: false),
                        MessageResult = t.String(unicode: false, maxLength: 240),
                    })
                .PrimaryKey(t => t.EleventID)
                .ForeignKey("dbo.Evaluation", t => t.EvaluationID)
                .ForeignKey("dbo.Message", t => t.MessageID)
                .Index(t => t.EvaluationID)
                .Index(t => t.MessageID);
            
        }
        
        public override void Down()
        {
            // The constraints go before the indexes that back them, which reverses the order of
            // Up.
            DropForeignKey("dbo.EvaluationMessage", "MessageID", "dbo.Message");
            DropForeignKey("dbo.EvaluationMessage", "EvaluationID", "dbo.Evaluation");
            DropIndex("dbo.EvaluationMessage", new[] { "MessageID" });
            DropIndex("dbo.EvaluationMessage", new[] { "EvaluationID" });
            DropTable("dbo.EvaluationMessage");
        }
    }
}
