namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class V1_15 : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1_15));
        
        string IMigrationMetadata.Id {
            get { return "202111011633405_V1_15"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.SoftwareUpdateInformation",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        LastUpdateCheck = c.DateTime(nullable: false),
                        RemindMeLaterTimestamp = c.DateTime(nullable: false),
                        CreationTime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.SoftwareUpdateReleaseInformation",
                c => new
                    {
                        SoftwareUpdateInformationId = c.Long(nullable: false),
                        Version = c.String(nullable: false, maxLength: 15),
                        CreationTime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => new { t.SoftwareUpdateInformationId, t.Version })
                .ForeignKey("dbo.SoftwareUpdateInformation", t => t.SoftwareUpdateInformationId, cascadeDelete: true)
                .Index(t => t.SoftwareUpdateInformationId);
            
            CreateTable(
                "dbo.SoftwareUpdateInformationUserData",
                c => new
                    {
                        UserId = c.Long(nullable: false),
                        CreationTime = c.DateTime(),
                        ModificationTime = c.DateTime(),
                    })
                .PrimaryKey(t => t.UserId)
                .ForeignKey("dbo.User", t => t.UserId)
                .Index(t => t.UserId);
            
            AddColumn("dbo.AutoFixedTimeAccountCorrection", "IncludingNegativeValues", c => c.Boolean(nullable: false));
            AddColumn("dbo.DailyWorkSchedule", "CreditedTimeForAbsencesAndHolidays", c => c.Long());
            AddColumn("dbo.DailyWorkScheduleTemplate", "CreditedTimeForAbsencesAndHolidays", c => c.Long());
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.SoftwareUpdateInformationUserData", "UserId", "dbo.User");
            DropForeignKey("dbo.SoftwareUpdateReleaseInformation", "SoftwareUpdateInformationId", "dbo.SoftwareUpdateInformation");
            DropIndex("dbo.SoftwareUpdateInformationUserData", new[] { "UserId" });
            DropIndex("dbo.SoftwareUpdateReleaseInformation", new[] { "SoftwareUpdateInformationId" });
            DropColumn("dbo.DailyWorkScheduleTemplate", "CreditedTimeForAbsencesAndHolidays");
            DropColumn("dbo.DailyWorkSchedule", "CreditedTimeForAbsencesAndHolidays");
            DropColumn("dbo.AutoFixedTimeAccountCorrection", "IncludingNegativeValues");
            DropTable("dbo.SoftwareUpdateInformationUserData");
            DropTable("dbo.SoftwareUpdateReleaseInformation");
            DropTable("dbo.SoftwareUpdateInformation");
        }
    }
}
