/*
 * Reshapes Interdependency. Up removes the link to InterdependencyClassName and drops the
 * ClassName and UnderlyingSqlStatement columns. It adds required MessageID, ItemID and
 * DependantItemID columns, plus a nullable InterDependency_InterDependencyID that is keyed back to
 * Interdependency.InterDependencyID. Down drops the new columns and rebuilds the old columns and
 * key.
 */
using System;
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class UniqueKeyInterdepandency : DbMigration
    {
        public override void Up()
        {
            // The key and the index on ClassName are removed first, because they sit on ClassName
            // and that column is dropped at the end of Up.
            DropForeignKey("dbo.Interdependency", "ClassName", "dbo.InterdependencyClassName");
            DropIndex("dbo.Interdependency", new[] { "ClassName" });
            // These three columns are plain required longs; this migration gives them no index or
            // foreign key.
            AddColumn("dbo.Interdependency", "MessageID", c => c.Long(nullable: false));
            AddColumn("dbo.Interdependency", "ItemID", c => c.Long(nullable: false));
            AddColumn("dbo.Interdependency", "DependantItemID", c => c.Long(nullable: false));
            // The column is nullable, so a row need not point at another row; the self-referencing
            // key ties any value it holds to an existing InterDependencyID.
            AddColumn("dbo.Interdependency", "InterDependency_InterDependencyID", c => c.Long());
            CreateIndex("dbo.Interdependency", "InterDependency_InterDependencyID");
            AddForeignKey("dbo.Interdependency", "InterDependency_InterDependencyID", "dbo.Interdependency", "InterDependencyID");
            DropColumn("dbo.Interdependency", "UnderlyingSqlStatement");
            DropColumn("dbo.Interdependency", "ClassName");
        }
        
        public override void Down()
        {
            // ClassName comes back as a required long with none of its former values. Its index
            // and its key to InterdependencyClassName are rebuilt only at the end, once the column
            // exists again.
            AddColumn("dbo.Interdependency", "ClassName", c => c.Long(nullable: false));
            AddColumn("dbo.Interdependency", "UnderlyingSqlStatement", c => c.String(unicode: false));
            DropForeignKey("dbo.Interdependency", "InterDependency_InterDependencyID", "dbo.Interdependency");
            DropIndex("dbo.Interdependency", new[] { "InterDependency_InterDependencyID" });
            DropColumn("dbo.Interdependency", "InterDependency_InterDependencyID");
            DropColumn("dbo.Interdependency", "DependantItemID");
            DropColumn("dbo.Interdependency", "ItemID");
            DropColumn("dbo.Interdependency", "MessageID");
            CreateIndex("dbo.Interdependency", "ClassName");
            AddForeignKey("dbo.Interdependency", "ClassName", "dbo.InterdependencyClassName", "InterDependencyClassName");
        }
    }
}
