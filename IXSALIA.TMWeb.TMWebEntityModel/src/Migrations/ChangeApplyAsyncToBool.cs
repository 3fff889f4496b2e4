/*
 * Replaces the long column Message.ApplyAsyncronously with a required Boolean ApplyAsync, and
 * indexes Message.ItemId under a foreign key to Item.ItemId. Down puts the long column back and
 * removes the key, the index and the Boolean.
 */
using System;
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class ChangeApplyAsyncToBool : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Message", "ApplyAsync", c => c.Boolean(nullable: false));
            CreateIndex("dbo.Message", "ItemId");
            AddForeignKey("dbo.Message", "ItemId", "dbo.Item", "ItemId");
            // No values are copied from the old column into ApplyAsync, so dropping it here
            // discards what it held.
            DropColumn("dbo.Message", "ApplyAsyncronously");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Message", "ApplyAsyncronously", c => c.Long());
            // The key is dropped before its index, the reverse of Up.
            DropForeignKey("dbo.Message", "ItemId", "dbo.Item");
            DropIndex("dbo.Message", new[] { "ItemId" });
            DropColumn("dbo.Message", "ApplyAsync");
        }
    }
}
