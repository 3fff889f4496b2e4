namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class V1_12 : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Workflow",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        EventTimestamp = c.DateTimeOffset(nullable: false, precision: 7),
                        CreationTimestamp = c.DateTimeOffset(nullable: false, precision: 7),
                        State = c.Int(nullable: false),
                        CreatorId = c.Long(),
                        WorkflowType = c.Int(nullable: false),
                        Start = c.DateTimeOffset(nullable: false, precision: 7),
                        End = c.DateTimeOffset(nullable: false, precision: 7),
                        StaffId = c.Long(nullable: false),
                        CreatorComment = c.String(maxLength: 250),
                        StaffComment = c.String(maxLength: 250),
                        PreviousState = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.CreatorId)
                .ForeignKey("dbo.Staff", t => t.StaffId, cascadeDelete: true)
                .Index(t => t.CreatorId)
                .Index(t => t.StaffId);

            CreateTable(
                "dbo.WorkflowChangeStateHistoryEntry",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        WorkflowId = c.Long(nullable: false),
                        IssuerId = c.Long(),
                        PreviousState = c.Int(),
                        State = c.Int(nullable: false),
                        IssuerRole = c.Int(),
                        Comment = c.String(maxLength: 250),
                        Timestamp = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.IssuerId)
                .ForeignKey("dbo.Workflow", t => t.WorkflowId, cascadeDelete: true)
                .Index(t => t.WorkflowId)
                .Index(t => t.IssuerId);

            CreateTable(
                "dbo.TimeBookingOfWorkflowToSupplement",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Date = c.DateTimeOffset(nullable: false, precision: 7),
                        DailyWorkingTimeForTimeDifferenceInSeconds = c.Int(nullable: false),
                        SupplementTimeBookingsWorkflowId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.SupplementTimeBookingsWorkflow", t => t.SupplementTimeBookingsWorkflowId)
                .Index(t => t.SupplementTimeBookingsWorkflowId);

            CreateTable(
                "dbo.GlobalWorkflowSettings",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        IsAllowWorkflow = c.Boolean(nullable: false),
                        IsApproveWorkflow = c.Boolean(nullable: false),
                        IsAllowDeleteTimeBookingsWorkflow = c.Boolean(nullable: false),
                        IsAllowLeaveAbsenceWorkflow = c.Boolean(nullable: false),
                        IsApproveLeaveAbsenceWorkflow = c.Boolean(nullable: false),
                        IsManageVacationDaysLeaveAbsenceWorkflow = c.Boolean(nullable: false),
                        IsAllowOvertimeCompensationAbsenceWorkflow = c.Boolean(nullable: false),
                        IsApproveOvertimeCompensationAbsenceWorkflow = c.Boolean(nullable: false),
                        IsDayBeginHasBeenSet = c.Boolean(nullable: false),
                        IsDayEndHasBeenSet = c.Boolean(nullable: false),
                        IsMaximumSupplementHoursHasBeenSet = c.Boolean(nullable: false),
                        IsAllowSupplementTimeBookingsWorkflow = c.Boolean(nullable: false),
                        IsApproveSupplementTimeBookingsWorkflow = c.Boolean(nullable: false),
                        IsApproveSupplementTimeBookingsWorkflowAfterApproveLeaveAbsenceWorkflow = c.Boolean(nullable: false),
                        IsApproveSupplementTimeBookingsWorkflowAfterApproveOvertimeCompensationAbsenceWorkflow = c.Boolean(nullable: false),
                        IsApproveOvertimeCompensationAbsenceWorkflowAfterApproveLeaveAbsenceWorkflow = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            CreateTable(
                "dbo.TimeBookingDeleteTimeBookingsWorkflowEntity",
                c => new
                    {
                        TimeBooking_Id = c.Long(nullable: false),
                        DeleteTimeBookingsWorkflowEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => new { t.TimeBooking_Id, t.DeleteTimeBookingsWorkflowEntity_Id })
                .ForeignKey("dbo.TimeBooking", t => t.TimeBooking_Id, cascadeDelete: true)
                .ForeignKey("dbo.DeleteTimeBookingsWorkflow", t => t.DeleteTimeBookingsWorkflowEntity_Id, cascadeDelete: true)
                .Index(t => t.TimeBooking_Id)
                .Index(t => t.DeleteTimeBookingsWorkflowEntity_Id);

            CreateTable(
                "dbo.DeleteTimeBookingsWorkflow",
                c => new
                    {
                        Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Workflow", t => t.Id)
                .Index(t => t.Id);

            CreateTable(
                "dbo.LeaveAbsenceWorkflow",
                c => new
                    {
                        Id = c.Long(nullable: false),
                        LeaveType = c.Int(nullable: false),
                        LeaveDays = c.Double(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Workflow", t => t.Id)
                .Index(t => t.Id);

            CreateTable(
                "dbo.OvertimeCompensationAbsenceWorkflow",
                c => new
                    {
                        Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Workflow", t => t.Id)
                .Index(t => t.Id);

            CreateTable(
                "dbo.SupplementTimeBookingsWorkflow",
                c => new
                    {
                        Id = c.Long(nullable: false),
                        DeadlineToUncheck = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Workflow", t => t.Id)
                .Index(t => t.Id);
            
            AddColumn("dbo.User", "LicenseSettings_IsAllowedToUseApp", c => c.Boolean(nullable: false));
            AddColumn("dbo.User", "LicenseSettings_IsAllowedToUseWorkflow", c => c.Boolean(nullable: false));
            DropColumn("dbo.User", "AppSettings_IsAllowedToUseApp");
        }
        
        public override void Down()
        {
            AddColumn("dbo.User", "AppSettings_IsAllowedToUseApp", c => c.Boolean(nullable: false));
            DropForeignKey("dbo.SupplementTimeBookingsWorkflow", "Id", "dbo.Workflow");
            DropForeignKey("dbo.OvertimeCompensationAbsenceWorkflow", "Id", "dbo.Workflow");
            DropForeignKey("dbo.LeaveAbsenceWorkflow", "Id", "dbo.Workflow");
            DropForeignKey("dbo.DeleteTimeBookingsWorkflow", "Id", "dbo.Workflow");
            DropForeignKey("dbo.TimeBookingDeleteTimeBookingsWorkflowEntity", "DeleteTimeBookingsWorkflowEntity_Id", "dbo.DeleteTimeBookingsWorkflow");
            DropForeignKey("dbo.TimeBookingDeleteTimeBookingsWorkflowEntity", "TimeBooking_Id", "dbo.TimeBooking");
            DropForeignKey("dbo.TimeBookingOfWorkflowToSupplement", "SupplementTimeBookingsWorkflowId", "dbo.SupplementTimeBookingsWorkflow");
            DropForeignKey("dbo.WorkflowChangeStateHistoryEntry", "WorkflowId", "dbo.Workflow");
            DropForeignKey("dbo.Workflow", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.Workflow", "CreatorId", "dbo.Staff");
            DropForeignKey("dbo.WorkflowChangeStateHistoryEntry", "IssuerId", "dbo.Staff");
            DropIndex("dbo.SupplementTimeBookingsWorkflow", new[] { "Id" });
            DropIndex("dbo.OvertimeCompensationAbsenceWorkflow", new[] { "Id" });
            DropIndex("dbo.LeaveAbsenceWorkflow", new[] { "Id" });
            DropIndex("dbo.DeleteTimeBookingsWorkflow", new[] { "Id" });
            DropIndex("dbo.TimeBookingDeleteTimeBookingsWorkflowEntity", new[] { "DeleteTimeBookingsWorkflowEntity_Id" });
            DropIndex("dbo.TimeBookingDeleteTimeBookingsWorkflowEntity", new[] { "TimeBooking_Id" });
            DropIndex("dbo.TimeBookingOfWorkflowToSupplement", new[] { "SupplementTimeBookingsWorkflowId" });
            DropIndex("dbo.WorkflowChangeStateHistoryEntry", new[] { "IssuerId" });
            DropIndex("dbo.WorkflowChangeStateHistoryEntry", new[] { "WorkflowId" });
            DropIndex("dbo.Workflow", new[] { "StaffId" });
            DropIndex("dbo.Workflow", new[] { "CreatorId" });
            DropColumn("dbo.User", "LicenseSettings_IsAllowedToUseWorkflow");
            DropColumn("dbo.User", "LicenseSettings_IsAllowedToUseApp");
            DropTable("dbo.SupplementTimeBookingsWorkflow");
            DropTable("dbo.OvertimeCompensationAbsenceWorkflow");
            DropTable("dbo.LeaveAbsenceWorkflow");
            DropTable("dbo.DeleteTimeBookingsWorkflow");
            DropTable("dbo.TimeBookingDeleteTimeBookingsWorkflowEntity");
            DropTable("dbo.GlobalWorkflowSettings");
            DropTable("dbo.TimeBookingOfWorkflowToSupplement");
            DropTable("dbo.WorkflowChangeStateHistoryEntry");
            DropTable("dbo.Workflow");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202010301510401_V1_12"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }

        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(V1_12));
    }
}
