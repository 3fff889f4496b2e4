namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class V1_4 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.User", "AppSettings_IsAllowedToUseApp", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.MandatoryOvertime", "EvaluateWorkingTimesOnNonWorkingDay", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.MandatoryOvertime", "EvaluateWorkingTimesOnNonWorkingDay");
            DropColumn("dbo.User", "AppSettings_IsAllowedToUseApp");
        }
    }
}
