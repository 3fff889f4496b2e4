namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class V1_9 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1_9));

        string IMigrationMetadata.Id
        {
            get { return "201912191124158_V1_9"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }

        public override void Up()
        {
            DropForeignKey("dbo.WorkerTask", "OwnerId", "dbo.User");
            DropForeignKey("dbo.UserDocument", "WorkerTaskId", "dbo.WorkerTask");
            DropForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Id", "dbo.WorkerTask");
            DropForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Target_Id", "dbo.WorkerTaskTarget");
            DropIndex("dbo.UserDocument", new[] { "WorkerTaskId" });
            DropIndex("dbo.WorkerTask", new[] { "OwnerId" });
            DropIndex("dbo.CreateTimeBalanceListWorkerTask", new[] { "Id" });
            DropIndex("dbo.CreateTimeBalanceListWorkerTask", new[] { "Target_Id" });
            CreateTable(
                "dbo.AutoBookingCorrectionSettingsOfContractEntity",
                c => new
                    {
                        ContractId = c.Long(nullable: false),
                        AutoClockOutCorrectionTimingPolicyType = c.Int(nullable: false),
                        AutoClockOutCorrectionTimePeriodType = c.Int(nullable: false),
                        AutoClockOutCorrectionTimeAsTicks = c.Long(nullable: false),
                        AutoClockOutCorrectionIfNoEmployerDefault = c.Boolean(nullable: false),
                        AutoClockInCorrectionTimingPolicyType = c.Int(),
                        AutoClockInCorrectionTimePeriodType = c.Int(),
                        AutoClockInCorrectionTimeAsTicks = c.Long(),
                        AutoClockInCorrectionIfNoEmployerDefault = c.Boolean(nullable: false),
                        NotifyOnBookingCorrectionsInWorkbox = c.Boolean(nullable: false),
                        Limitation_RestrictToRoundingTimePeriod = c.Boolean(nullable: false),
                        Limitation_RestrictToAcceptedAutoCorrectionThresholdValueAsTicks = c.Long(),
                        Limitation_RestrictToAcceptedAutoCorrectionThresholdIfNoEmployerDefault = c.Boolean(nullable: false),
                        Limitation_RestrictWithMaximumClockOutCorrectionTimeAsTicks = c.Long(),
                        Limitation_RestrictWithMaximumClockOutCorrectionIfNoEmployerDefault = c.Boolean(nullable: false),
                        Limitation_RestrictWithMaximumClockInCorrectionTimeAsTicks = c.Long(),
                        Limitation_RestrictWithMaximumClockInCorrectionIfNoEmployerDefault = c.Boolean(nullable: false),
                        Limitation_RestrictToFlexitimePeriod = c.Boolean(nullable: false),
                        Limitation_RestrictToCoreTimePeriod = c.Boolean(nullable: false),
                        Limitation_TakeIntoAccountTimeSpanOfBookingTimePeriod = c.Boolean(nullable: false),
                        Limitation_RestrictToTimeSpanOfFollowingBookingTimePeriod = c.Boolean(nullable: false),
                        Limitation_TakeIntoAccountTimeSpanOfPrecedingBookingTimePeriod = c.Boolean(nullable: false),
                        Limitation_RestrictToTimeSpanOfFollowingAbsenceTimePeriod = c.Boolean(nullable: false),
                        Limitation_TakeIntoAccountTimeSpanOfPrecedingAbsenceTimePeriod = c.Boolean(nullable: false),
                        Limitation_AccountAutoCorrectionsOnCreditedWorkingTimeBalanceLimit = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ContractId)
                .ForeignKey("dbo.Contract", t => t.ContractId)
                .Index(t => t.ContractId);
            
            CreateTable(
                "dbo.AutoIncludedOvertimeTimeAccountCorrection",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        StaffId = c.Long(nullable: false),
                        CreationDay = c.DateTime(nullable: false),
                        CreationTime = c.Long(),
                        CreationReason = c.String(maxLength: 250),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.StaffId, cascadeDelete: true)
                .Index(t => t.StaffId);
            
            AddColumn("dbo.Contract", "IncludedOvertimeSettings_ValueAsTicks", c => c.Long());
            AddColumn("dbo.Contract", "IncludedOvertimeSettings_Comment", c => c.String(maxLength: 250));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_TotalTimeReductionSettings_Type", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_TotalTimeReductionSettings_Type", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_TotalTimeReductionSettings_Type", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_TotalTimeReductionSettings_Type", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.EvaluationParameters", "RestrictPremiumBasesToCreditedWorkingTime", c => c.Boolean(nullable: false));
            AddColumn("dbo.HolidayPremium", "IsReducingAllocatedTimeForHalfHolidays", c => c.Boolean(nullable: false));
            AddColumn("dbo.IndividualHolidayPremiumConfiguration", "IsReducingAllocatedTimeForHalfHolidays", c => c.Boolean(nullable: false));
            AddColumn("dbo.GroupAbsence", "WeekdayValidity_Mon", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.GroupAbsence", "WeekdayValidity_Tue", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.GroupAbsence", "WeekdayValidity_Wed", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.GroupAbsence", "WeekdayValidity_Thu", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.GroupAbsence", "WeekdayValidity_Fri", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.GroupAbsence", "WeekdayValidity_Sat", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.GroupAbsence", "WeekdayValidity_Sun", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.StaffAbsence", "WeekdayValidity_Mon", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.StaffAbsence", "WeekdayValidity_Tue", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.StaffAbsence", "WeekdayValidity_Wed", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.StaffAbsence", "WeekdayValidity_Thu", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.StaffAbsence", "WeekdayValidity_Fri", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.StaffAbsence", "WeekdayValidity_Sat", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.StaffAbsence", "WeekdayValidity_Sun", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.TimeBalance", "AutoIncludedOvertimeTimeAccountCorrection", c => c.Long(nullable: false));
            DropColumn("dbo.UserDocument", "WorkerTaskId");
            DropTable("dbo.WorkerTask");
            DropTable("dbo.WorkerTaskTarget");
            DropTable("dbo.CreateTimeBalanceListWorkerTask");

            var sqlStatement = this.GetSqlForSettingDefaultValueForMaximumCreditedHoursProcessingTypeOfGlobalEvaluationParameters();
            this.Sql(sqlStatement);
        }

        public override void Down()
        {
            CreateTable(
                "dbo.CreateTimeBalanceListWorkerTask",
                c => new
                    {
                        Id = c.Long(nullable: false),
                        Target_Id = c.Long(),
                        Year = c.Int(nullable: false),
                        Version = c.Int(nullable: false),
                        Mode = c.Int(nullable: false),
                        IsCompletedSuccessfully = c.Boolean(nullable: false),
                        DeleteUnprocessed = c.Boolean(nullable: false),
                        TaskGuid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            CreateTable(
                "dbo.WorkerTaskTarget",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        SetIndex = c.Long(nullable: false),
                        Version = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            CreateTable(
                "dbo.WorkerTask",
                c => new
                {
                    Id = c.Long(nullable: false, identity: true),
                    OwnerId = c.Long(),
                    QueuedForHandlingOn = c.DateTimeOffset(nullable: false, precision: 7),
                    HandlingStartedOn = c.DateTimeOffset(nullable: false, precision: 7),
                    HandlingFinishedOn = c.DateTimeOffset(precision: 7),
                    LocalProgress = c.Int(nullable: false),
                    TotalProgress = c.Int(nullable: false),
                    Version = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.Id);

            AddColumn("dbo.UserDocument", "WorkerTaskId", c => c.Long());
            DropForeignKey("dbo.AutoIncludedOvertimeTimeAccountCorrection", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.AutoBookingCorrectionSettingsOfContractEntity", "ContractId", "dbo.Contract");
            DropIndex("dbo.AutoIncludedOvertimeTimeAccountCorrection", new[] { "StaffId" });
            DropIndex("dbo.AutoBookingCorrectionSettingsOfContractEntity", new[] { "ContractId" });
            DropColumn("dbo.TimeBalance", "AutoIncludedOvertimeTimeAccountCorrection");
            DropColumn("dbo.StaffAbsence", "WeekdayValidity_Sun");
            DropColumn("dbo.StaffAbsence", "WeekdayValidity_Sat");
            DropColumn("dbo.StaffAbsence", "WeekdayValidity_Fri");
            DropColumn("dbo.StaffAbsence", "WeekdayValidity_Thu");
            DropColumn("dbo.StaffAbsence", "WeekdayValidity_Wed");
            DropColumn("dbo.StaffAbsence", "WeekdayValidity_Tue");
            DropColumn("dbo.StaffAbsence", "WeekdayValidity_Mon");
            DropColumn("dbo.GroupAbsence", "WeekdayValidity_Sun");
            DropColumn("dbo.GroupAbsence", "WeekdayValidity_Sat");
            DropColumn("dbo.GroupAbsence", "WeekdayValidity_Fri");
            DropColumn("dbo.GroupAbsence", "WeekdayValidity_Thu");
            DropColumn("dbo.GroupAbsence", "WeekdayValidity_Wed");
            DropColumn("dbo.GroupAbsence", "WeekdayValidity_Tue");
            DropColumn("dbo.GroupAbsence", "WeekdayValidity_Mon");
            DropColumn("dbo.IndividualHolidayPremiumConfiguration", "IsReducingAllocatedTimeForHalfHolidays");
            DropColumn("dbo.HolidayPremium", "IsReducingAllocatedTimeForHalfHolidays");
            DropColumn("dbo.EvaluationParameters", "RestrictPremiumBasesToCreditedWorkingTime");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_TotalTimeReductionSettings_Type");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_TotalTimeReductionSettings_Type");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_TotalTimeReductionSettings_Type");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_TotalTimeReductionSettings_Type");
            DropColumn("dbo.Contract", "IncludedOvertimeSettings_Comment");
            DropColumn("dbo.Contract", "IncludedOvertimeSettings_ValueAsTicks");
            DropTable("dbo.AutoIncludedOvertimeTimeAccountCorrection");
            DropTable("dbo.AutoBookingCorrectionSettingsOfContractEntity");
            CreateIndex("dbo.CreateTimeBalanceListWorkerTask", "Target_Id");
            CreateIndex("dbo.CreateTimeBalanceListWorkerTask", "Id");
            CreateIndex("dbo.WorkerTask", "OwnerId");
            CreateIndex("dbo.UserDocument", "WorkerTaskId");
            AddForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Target_Id", "dbo.WorkerTaskTarget", "Id");
            AddForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Id", "dbo.WorkerTask", "Id");
            AddForeignKey("dbo.UserDocument", "WorkerTaskId", "dbo.WorkerTask", "Id");
            AddForeignKey("dbo.WorkerTask", "OwnerId", "dbo.User", "Id");
        }

        private string GetSqlForSettingDefaultValueForMaximumCreditedHoursProcessingTypeOfGlobalEvaluationParameters()
        {
            // hardcoded on 02.01.2019: from enum MaximumCreditedHoursProcessingType
            //                                  { Unknown = 0, CapToAverageCreditedHours = 1, CapToEmployerDefault = 2 }                                
            const int MaximumCreditedHoursProcessingType = 1;

            var sqlStatement = new System.Text.StringBuilder();

            sqlStatement.Append("UPDATE [dbo].[EvaluationParameters] ")
                        .Append("SET[MaximumCreditedHoursProcessingType] = ").Append(MaximumCreditedHoursProcessingType);

            return sqlStatement.ToString();
        }
    }
}
