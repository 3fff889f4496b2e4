/*
 * Undoes the column swap made by ChangeApplyAsyncToBool. Up restores the nullable long
 * ApplyAsyncronously on Message and drops the Boolean ApplyAsync, Down does the opposite, and no
 * values carry across either way.
 */
using System;
using System.Data.Entity.Migrations;

namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    public partial class ChangeMessageApplyAsyncBackToLong : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Message", "ApplyAsyncronously", c => c.Long());
            DropColumn("dbo.Message", "ApplyAsync");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Message", "ApplyAsync", c => c.Boolean(nullable: false));
            DropColumn("dbo.Message", "ApplyAsyncronously");
        }
    }
}
