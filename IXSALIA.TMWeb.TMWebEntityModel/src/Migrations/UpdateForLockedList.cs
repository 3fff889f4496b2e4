/*
 * Drops ItemList.isLockList and adds a required Message.IsLockList, copying no values between
 * them. It replaces Category on TypItemRevisionClasses with a required integer AppliesTo and makes
 * RevisionClassName required. It also removes the Item.ItemType link to TypReviewableObject along
 * with ItemList.DateProduced and TypReviewableObject.Type. Down re-adds the dropped columns and
 * rebuilds the link.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateForLockedList : DbMigration
    {
        public override void Up()
        {
            // The key and the index on ItemType are removed before the column.
            // TypReviewableObject.Type, which the key pointed at, is dropped only after that.
            DropForeignKey("dbo.Item", "ItemType", "dbo.TypReviewableObject");
            DropIndex("dbo.Item", new[] { "ItemType" });
            AddColumn("dbo.Message", "IsLockList", c => c.Boolean(nullable: false));
            AddColumn("dbo.TypItemRevisionClasses", "AppliesTo", c => c.Int(nullable: false));
            // Rows with a null RevisionClassName conflict with the new required rule; the
            // 120-character limit stays the same.
            AlterColumn("dbo.TypItemRevisionClasses", "RevisionClassName", c => c.String(nullable: false, unicode: false, maxLength: 120));
            DropColumn("dbo.Item", "ItemType");
            DropColumn("dbo.ItemList", "DateProduced");
            DropColumn("dbo.ItemList", "isLockList");
            DropColumn("dbo.TypItemRevisionClasses", "Category");
            DropColumn("dbo.TypReviewableObject", "Type");
        }
        
        public override void Down()
        {
            // Type is re-added first because the key rebuilt at the end of Down points at it.
            // Every re-added column comes back without its old values.
            AddColumn("dbo.TypReviewableObject", "Type", c => c.Int(nullable: false));
            AddColumn("dbo.TypItemRevisionClasses", "Category", c => c.Int(nullable: false));
            AddColumn("dbo.ItemList", "isLockList", c => c.Boolean(nullable: false));
            AddColumn("dbo.ItemList", "DateProduced", c => c.DateTime(nullable: false, precision: 0));
            AddColumn("dbo.Item", "ItemType", c => c.Long(nullable: false));
            // RevisionClassName becomes nullable again and keeps its 120-character limit.
            AlterColumn("dbo.TypItemRevisionClasses", "RevisionClassName", c => c.String(unicode: false, maxLength: 120));
            DropColumn("dbo.TypItemRevisionClasses", "AppliesTo");
            DropColumn("dbo.Message", "IsLockList");
            CreateIndex("dbo.Item", "ItemType");
            AddForeignKey("dbo.Item", "ItemType", "dbo.TypReviewableObject", "Type");
        }
    }
}
