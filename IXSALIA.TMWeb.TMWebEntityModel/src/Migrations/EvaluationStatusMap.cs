/*
 * Gives each Evaluation a required MessageID, indexed and keyed to Message.MessageID, and a
 * required integer completion_status. Down removes them in reverse order: the key, then the index,
 * then the columns.
 */
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class EvaluationStatusMap : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Evaluation", "MessageID", c => c.Long(nullable: false));
            AddColumn("dbo.Evaluation", "completion_status", c => c.Int(nullable: false));
            CreateIndex("dbo.Evaluation", "MessageID");
            // The index on MessageID exists before the key is added to that column.
            AddForeignKey("dbo.Evaluation", "MessageID", "dbo.Message", "MessageID");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Evaluation", "MessageID", "dbo.Message");
            DropIndex("dbo.Evaluation", new[] { "MessageID" });
            DropColumn("dbo.Evaluation", "completion_status");
            DropColumn("dbo.Evaluation", "MessageID");
        }
    }
}
