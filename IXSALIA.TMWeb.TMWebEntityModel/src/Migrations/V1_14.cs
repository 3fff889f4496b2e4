/*
 * Entity Framework 6 schema migration. Up adds a one-row-per-contract premium regulation settings
 * table and fills it for existing contracts, creates the custom workflow and custom absence
 * workflow tables, and adds premium time-account flags and default absence cause columns; Down
 * undoes all of this. Three existing foreign keys are dropped at the start of Up and re-added at
 * its end with cascade delete. Up and Down queue their steps in order, and the raw seeding SQL is
 * queued among them, so it runs only after its table exists. Down drops constraints first, then
 * indexes, columns and tables, and restores the foreign keys last.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Text;
    
    public partial class V1_14 : DbMigration {

        public override void Up()
        {
            // Re-added near the end of Up with cascadeDelete: true.
            this.DropForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "DailyWorkScheduleId", "dbo.DailyWorkSchedule");

            // Both error-history constraints are dropped here and re-added at the end of Up with
            // cascade delete. The second references ErrorHistoryUserNotificationSettings.UserId,
            // which is that table's key.
            this.DropForeignKey("dbo.ErrorHistoryUserNotificationSettings", "UserId", "dbo.User");
            this.DropForeignKey("dbo.EmailStateForErrorCategory", "ErrorHistoryUserNotificationSettings_UserId", "dbo.ErrorHistoryUserNotificationSettings");						            

            // ContractId is both the primary key and a foreign key to Contract, so each contract
            // has at most one settings row. TypeNumber defaults to 2 in the database, and
            // PremiumRegulationId is nullable. The seeding below inserts exactly these values.
            this.CreateTable(
                "dbo.PremiumRegulationSettingsOfContractEntity",
                c => new
                    {
                        ContractId = c.Long(nullable: false),
                        TypeNumber = c.Int(nullable: false, defaultValue: 2),
                        PremiumRegulationId = c.Long(),
                    })
                .PrimaryKey(t => t.ContractId)
                .ForeignKey("dbo.Contract", t => t.ContractId)
                .ForeignKey("dbo.PremiumRegulation", t => t.PremiumRegulationId)
                .Index(t => t.ContractId)
                .Index(t => t.PremiumRegulationId);

            // Must come after the CreateTable above. It gives every existing contract a settings
            // row with type 2 and no premium regulation.
            AddPremiumRegulationSettingsOfAllExistingContracts();

            // The name argument stores the Id property in a column named CustomWorkflowType_Id.
            // Settings_Id is non-nullable, so every workflow type needs a settings row.
            this.CreateTable(
                "dbo.CustomWorkflowType",
                c => new
                    {
                        Id = c.Long(name: "CustomWorkflowType_Id", nullable: false, identity: true), /* workaround: force database.keyName to 'CustomWorkflowType_Id' */
                        TypeName = c.String(maxLength: 50),
                        Settings_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CustomWorkflowTypeSettings", t => t.Settings_Id)
                .Index(t => t.Settings_Id);
            
            // Its key column is named CustomWorkflowTypeSettings_Id in the same way. The four
            // flags are required and have no default.
            this.CreateTable(
                "dbo.CustomWorkflowTypeSettings",
                c => new
                    {
                        Id = c.Long(name: "CustomWorkflowTypeSettings_Id", nullable: false, identity: true), /* workaround: force database.keyName to 'CustomWorkflowTypeSettings_Id' */
                        IsPresence = c.Boolean(nullable: false),
                        IsAbsence = c.Boolean(nullable: false),
                        IsAutomatic = c.Boolean(nullable: false),
                        IsWithApproval = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Shared-key extension: the primary key is also a foreign key to Workflow. A
            // CustomWorkflow row therefore carries the id of an existing Workflow row and cannot
            // exist without it.
            this.CreateTable(
                "dbo.CustomWorkflow",
                c => new
                    {
                        Id = c.Long(name: "Workflow_Id", nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Workflow", t => t.Id)
                .Index(t => t.Id);
            
            // Extends CustomWorkflow in the same shared-key way, one level deeper. An absence
            // workflow row needs a CustomWorkflow row with the same id, which in turn needs a
            // Workflow row.
            this.CreateTable(
                "dbo.CustomAbsenceWorkflow",
                c => new
                    {
                        Id = c.Long(name: "CustomWorkflow_Id", nullable: false),
                        ReportTeamLeaderSubstitute_Id = c.Long(),
                        ReportTeamLeader_Id = c.Long(),
                        ReturnFromAbsence_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CustomWorkflow", t => t.Id)
                .Index(t => t.Id);
            
            // Extends CustomWorkflowType by shared key. All its flags and ApprovalExpirationInDays
            // are required, with no default given.
            this.CreateTable(
                "dbo.CustomAbsenceWorkflowType",
                c => new
                    {
                        Id = c.Long(name: "CustomWorkflowType_Id", nullable: false),
                        IsWithAbsenceOverlapForbidden = c.Boolean(nullable: false),
                        IsUponApproval = c.Boolean(nullable: false),
                        IsWithLimitationOfTeamMembersReported = c.Boolean(nullable: false),
                        IsWithAutomaticAbortForHolidayCalendar = c.Boolean(nullable: false),
                        ApprovalExpirationInDays = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CustomWorkflowType", t => t.Id)
                .Index(t => t.Id);
            
            // Extends CustomWorkflowTypeSettings by shared key. DefaultAbsenceCause_Id is optional
            // but must name an existing AbsenceCause when set.
            this.CreateTable(
                "dbo.CustomAbsenceWorkflowTypeSettings",
                c => new
                    {
                        Id = c.Long(name: "CustomWorkflowTypeSettings_Id", nullable: false),
                        DefaultAbsenceCause_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CustomWorkflowTypeSettings", t => t.Id)
                .ForeignKey("dbo.AbsenceCause", t => t.DefaultAbsenceCause_Id)
                .Index(t => t.Id)
                .Index(t => t.DefaultAbsenceCause_Id);
            
            // Nullable, so existing Workflow rows stay valid without a custom workflow type.
            this.AddColumn("dbo.Workflow", "CustomWorkflowType_Id", c => c.Long());
            // Non-nullable columns on existing premium tables. No default value is specified here.
            this.AddColumn("dbo.HolidayPremium", "IsConsideredInTimeAccount", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.OvertimePremium", "IsConsideredInTimeAccount", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.PeriodDependentPremium", "IsConsideredInTimeAccount", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.WorkingDayTotalTimePremium", "IsConsideredInTimeAccount", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.GlobalWorkflowSettings", "Absence_OvertimeCompensation_DefaultAbsenceCause_Id", c => c.Long());
            this.AddColumn("dbo.GlobalWorkflowSettings", "Absence_Leave_DefaultAbsenceCause_Id", c => c.Long());
            // Added alongside the removal of ConsideredPremium at the end of Up. No data is copied
            // between the two columns.
            this.AddColumn("dbo.TimeBalance", "PremiumTimeAccountCorrection", c => c.Long(nullable: false));
            // Indexes on the new reference columns are created before the matching foreign keys
            // below.
            CreateIndex("dbo.Workflow", "CustomWorkflowType_Id");
            CreateIndex("dbo.GlobalWorkflowSettings", "Absence_OvertimeCompensation_DefaultAbsenceCause_Id");
            CreateIndex("dbo.GlobalWorkflowSettings", "Absence_Leave_DefaultAbsenceCause_Id");
            AddForeignKey("dbo.Workflow", "CustomWorkflowType_Id", "dbo.CustomWorkflowType", "Id");
            AddForeignKey("dbo.GlobalWorkflowSettings", "Absence_Leave_DefaultAbsenceCause_Id", "dbo.AbsenceCause", "Id");
            AddForeignKey("dbo.GlobalWorkflowSettings", "Absence_OvertimeCompensation_DefaultAbsenceCause_Id", "dbo.AbsenceCause", "Id");
            // Re-adds the key dropped at the start of Up. Deleting a DailyWorkSchedule now also
            // deletes its violation settings rows.
            AddForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "DailyWorkScheduleId", "dbo.DailyWorkSchedule", "Id", cascadeDelete: true);            

            //Restore removed inconsistend invisible foreignkeys (from V1_10)
            AddForeignKey("dbo.ErrorHistoryUserNotificationSettings", "UserId", "dbo.User", "Id", cascadeDelete: true);
            // Together with the line above, this forms a cascade chain. Deleting a User deletes
            // its ErrorHistoryUserNotificationSettings row, which in turn deletes that row's
            // EmailStateForErrorCategory rows.
            AddForeignKey("dbo.EmailStateForErrorCategory", "ErrorHistoryUserNotificationSettings_UserId", "dbo.ErrorHistoryUserNotificationSettings", "UserId", cascadeDelete: true);						

            // Dropped last, after all new structure is in place.
            this.DropColumn("dbo.TimeBalance", "ConsideredPremium");
        }

        /// <summary>
        /// Builds and queues a T-SQL cursor script that walks Contract in Id order and inserts one
        /// row per contract. The loop breaks as soon as FETCH reports no row, so an empty Contract
        /// table inserts nothing. The VALUES list is positional and relies on the column order
        /// ContractId, TypeNumber, PremiumRegulationId from the CreateTable above; reordering those
        /// columns would break it. Example: contracts 3 and 7 yield (3, 2, NULL) and (7, 2, NULL).
        /// A contract that already has a row would fail on the primary key.
        /// </summary>
        private void AddPremiumRegulationSettingsOfAllExistingContracts()
        {
            var addPremiumRegulationSettingsOfAllExistingContractsCommand = new StringBuilder();
            addPremiumRegulationSettingsOfAllExistingContractsCommand
                .AppendLine("DECLARE @Enumerator CURSOR")
                .AppendLine("SET @Enumerator = CURSOR LOCAL FAST_FORWARD FOR")
                .AppendLine("SELECT Id")
                .AppendLine("FROM Contract")
                .AppendLine("ORDER BY Id")
                .AppendLine()
                .AppendLine("OPEN @Enumerator")
                .AppendLine()
                .AppendLine("DECLARE @ContractId int")
                .AppendLine()
                .AppendLine("WHILE (1=1)")
                .AppendLine("BEGIN")
                .AppendLine("	FETCH NEXT FROM @Enumerator INTO @ContractId")
                .AppendLine("    IF (@@FETCH_STATUS <> 0)")
                .AppendLine("        break")
                .AppendLine()
                .AppendLine("	INSERT INTO [dbo].[PremiumRegulationSettingsOfContractEntity]")
                .AppendLine("	VALUES (@ContractId, 2, NULL)")
                .AppendLine("END");
            // Sql only queues the script as a migration operation. It executes in order with the
            // surrounding steps.
            Sql(addPremiumRegulationSettingsOfAllExistingContractsCommand.ToString());
        }
        
        public override void Down()
        {
            // Restores the column as non-nullable. Its former values are not restored.
            this.AddColumn("dbo.TimeBalance", "ConsideredPremium", c => c.Long(nullable: false));

            // The child constraint is dropped before the one its table depends on, mirroring Up.
            this.DropForeignKey("dbo.EmailStateForErrorCategory", "ErrorHistoryUserNotificationSettings_UserId", "dbo.ErrorHistoryUserNotificationSettings");
            this.DropForeignKey("dbo.ErrorHistoryUserNotificationSettings", "UserId", "dbo.User");

            this.DropForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "DailyWorkScheduleId", "dbo.DailyWorkSchedule");

            // Every foreign key touching the new tables is dropped before any index, column or
            // table below, since a referenced table or column cannot be dropped while a constraint
            // uses it.
            this.DropForeignKey("dbo.CustomAbsenceWorkflowTypeSettings", "DefaultAbsenceCause_Id", "dbo.AbsenceCause");
            this.DropForeignKey("dbo.CustomAbsenceWorkflowTypeSettings", "Id", "dbo.CustomWorkflowTypeSettings");
            this.DropForeignKey("dbo.CustomAbsenceWorkflowType", "Id", "dbo.CustomWorkflowType");
            this.DropForeignKey("dbo.CustomAbsenceWorkflow", "Id", "dbo.CustomWorkflow");
            this.DropForeignKey("dbo.CustomWorkflow", "Id", "dbo.Workflow");
            this.DropForeignKey("dbo.GlobalWorkflowSettings", "Absence_OvertimeCompensation_DefaultAbsenceCause_Id", "dbo.AbsenceCause");
            this.DropForeignKey("dbo.GlobalWorkflowSettings", "Absence_Leave_DefaultAbsenceCause_Id", "dbo.AbsenceCause");
            this.DropForeignKey("dbo.Workflow", "CustomWorkflowType_Id", "dbo.CustomWorkflowType");
            this.DropForeignKey("dbo.CustomWorkflowType", "Settings_Id", "dbo.CustomWorkflowTypeSettings");

            this.DropForeignKey("dbo.PremiumRegulationSettingsOfContractEntity", "PremiumRegulationId", "dbo.PremiumRegulation");
            this.DropForeignKey("dbo.PremiumRegulationSettingsOfContractEntity", "ContractId", "dbo.Contract");
            
            // The indexes created by CreateTable and CreateIndex in Up are removed once their
            // constraints are gone.
            this.DropIndex("dbo.CustomAbsenceWorkflowTypeSettings", new[] { "DefaultAbsenceCause_Id" });
            this.DropIndex("dbo.CustomAbsenceWorkflowTypeSettings", new[] { "Id" });
            this.DropIndex("dbo.CustomAbsenceWorkflowType", new[] { "Id" });
            this.DropIndex("dbo.CustomAbsenceWorkflow", new[] { "Id" });
            this.DropIndex("dbo.CustomWorkflow", new[] { "Id" });
            this.DropIndex("dbo.GlobalWorkflowSettings", new[] { "Absence_Leave_DefaultAbsenceCause_Id" });
            this.DropIndex("dbo.GlobalWorkflowSettings", new[] { "Absence_OvertimeCompensation_DefaultAbsenceCause_Id" });
            this.DropIndex("dbo.CustomWorkflowType", new[] { "Settings_Id" });
            this.DropIndex("dbo.Workflow", new[] { "CustomWorkflowType_Id" });
            this.DropIndex("dbo.PremiumRegulationSettingsOfContractEntity", new[] { "PremiumRegulationId" });
            this.DropIndex("dbo.PremiumRegulationSettingsOfContractEntity", new[] { "ContractId" });

            // Reverses the AddColumn calls of Up. Any data in these columns is lost.
            this.DropColumn("dbo.TimeBalance", "PremiumTimeAccountCorrection");
            this.DropColumn("dbo.GlobalWorkflowSettings", "Absence_Leave_DefaultAbsenceCause_Id");
            this.DropColumn("dbo.GlobalWorkflowSettings", "Absence_OvertimeCompensation_DefaultAbsenceCause_Id");
            this.DropColumn("dbo.WorkingDayTotalTimePremium", "IsConsideredInTimeAccount");
            this.DropColumn("dbo.PeriodDependentPremium", "IsConsideredInTimeAccount");
            this.DropColumn("dbo.OvertimePremium", "IsConsideredInTimeAccount");
            this.DropColumn("dbo.HolidayPremium", "IsConsideredInTimeAccount");
            this.DropColumn("dbo.Workflow", "CustomWorkflowType_Id");
            // Dependent tables go first: the CustomAbsence tables before CustomWorkflow and the
            // base type tables, and the settings tables after the tables that reference them.
            this.DropTable("dbo.CustomAbsenceWorkflowTypeSettings");
            this.DropTable("dbo.CustomAbsenceWorkflowType");
            this.DropTable("dbo.CustomAbsenceWorkflow");
            this.DropTable("dbo.CustomWorkflow");
            this.DropTable("dbo.CustomWorkflowTypeSettings");
            this.DropTable("dbo.CustomWorkflowType");
            this.DropTable("dbo.PremiumRegulationSettingsOfContractEntity");
            
            // Restores the error-history keys without cascade delete, unlike the versions Up adds.
            AddForeignKey("dbo.EmailStateForErrorCategory", "ErrorHistoryUserNotificationSettings_UserId", "dbo.ErrorHistoryUserNotificationSettings", "UserId");
            AddForeignKey("dbo.ErrorHistoryUserNotificationSettings", "UserId", "dbo.User", "Id");

            // Re-adds the key dropped earlier in Down with cascadeDelete: true, the same form that
            // Up creates.
            this.AddForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "DailyWorkScheduleId", "dbo.DailyWorkSchedule", "Id", cascadeDelete: true);        
        }
    }
}
