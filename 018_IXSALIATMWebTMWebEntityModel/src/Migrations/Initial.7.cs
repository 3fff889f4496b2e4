namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Up creates fourteen independent tables. No foreign keys or indexes besides the primary
        /// keys are declared, so the order of the CreateTable calls has no effect on whether the
        /// migration succeeds.
        /// </summary>
        public override void Up()
        {
            // ParentID is non-nullable and not tied to another table, so every row needs a value,
            // including rows that have no parent.
            CreateTable(
                "dbo.BusinessLine",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        BusinessLineID = c.Long(nullable: false),
                        HasQualityRemark = c.Boolean(nullable: false),
                        IsSchoolDayCapacityLocked = c.Boolean(nullable: false),
                        ParentID = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // A Long() or Double() without nullable: false is nullable. Here only CourseCategoryID
            // and CreatedByID may be left empty; every other column needs a value on insert.
            CreateTable(
                "dbo.Course",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        BusinessLineID = c.Long(nullable: false),
                        CourseCategoryID = c.Long(),
                        CreatedByID = c.Long(),
                        MQAPercentimeter = c.Double(nullable: false),
                        CreatedDateTime = c.Boolean(nullable: false),
                        CreatedFromRequest = c.Boolean(nullable: false),
                        DefaultWeekendLocked = c.Boolean(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        IsSchoolDayCapacityLocked = c.Boolean(nullable: false),
                        IsSubjectLocked = c.Boolean(nullable: false),
                        IsLocked = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.BlockPeriodTimeFrame",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        BlockOrder = c.DateTime(),
                        ClassAdvisorGroupID = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // MAEndTypeID is the only optional column. Both dates must always be supplied, even
            // for proposals.
            CreateTable(
                "dbo.ClassAdvisorGroup",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        SchoolYearID = c.Long(nullable: false),
                        SchoolCalendarDetailsClassAdvisorTemplateID = c.Long(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ConfirmationDate = c.DateTime(nullable: false),
                        IsScheduleProposal = c.Boolean(nullable: false),
                        FlexScale = c.Int(nullable: false),
                        LockingScope = c.Int(nullable: false),
                        MAEndTypeID = c.Long(),
                    })
                .PrimaryKey(t => t.ID);
            
            // ID has no identity here, so the application must assign it, and a duplicate value
            // fails on the primary key. CalendarYear holds at most two characters and Version at
            // most fifty.
            CreateTable(
                "dbo.MarkingPeriod",
                c => new
                    {
                        ID = c.Long(nullable: false),
                        StartCalendarDate = c.Boolean(nullable: false),
                        Version = c.String(maxLength: 50),
                        CalendarYear = c.String(maxLength: 2),
                        MarkingPeriodNo = c.DateTime(nullable: false),
                        MAID = c.DateTime(nullable: false),
                        SchoolYearID = c.Int(nullable: false),
                        SchoolWeekRuleID = c.Long(),
                        Closed = c.Boolean(nullable: false),
                        CalendarDetailID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.MarkingPeriodSchoolWeekDaysXref",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        SchoolCalendarID = c.Long(nullable: false),
                        SchoolCalendarDetailsClassAdvisorGroupTemplateID = c.Int(nullable: false),
                        StartCalendarDate = c.DateTime(nullable: false),
                        EndCalendarDate = c.DateTime(nullable: false),
                        Name = c.String(maxLength: 250),
                    })
                .PrimaryKey(t => t.ID);
            
            // A String() without maxLength becomes an unbounded nvarchar(max) column on SQL
            // Server.
            CreateTable(
                "dbo.Timeframe",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        TimeframeGroupver = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.TimeframeVersion",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        TimeframeVersionData = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            // The key is a string of up to 128 characters rather than a generated number, so the
            // caller supplies the Id.
            CreateTable(
                "dbo.Roles",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        Name = c.String(maxLength: 256),
                    })
                .PrimaryKey(t => t.Id);
            
            // MarkingPeriodID is nullable, so a date can exist without a marking period. No
            // constraint links it to dbo.MarkingPeriod.
            CreateTable(
                "dbo.SchoolCalendarDate",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        SchoolCalendarID = c.Long(nullable: false),
                        SchoolYearID = c.Long(nullable: false),
                        StartCalendarDate = c.DateTime(nullable: false),
                        EndCalendarDate = c.DateTime(nullable: false),
                        IsWeekend = c.Boolean(nullable: false),
                        CalendarDateDay = c.Int(nullable: false),
                        CalendarDateMonth = c.Int(nullable: false),
                        MarkingPeriodID = c.Long(),
                    })
                .PrimaryKey(t => t.ID);
            
            // Like MarkingPeriod, ID is not generated. HolidayCode allows two characters and
            // Holiday allows fifty.
            CreateTable(
                "dbo.SchoolCalendarHoliday",
                c => new
                    {
                        ID = c.Long(nullable: false),
                        HolidayType = c.Boolean(nullable: false),
                        Holiday = c.String(maxLength: 50),
                        HolidayCode = c.String(maxLength: 2),
                        StartCalendarDate = c.DateTime(nullable: false),
                        EndCalendarDate = c.DateTime(nullable: false),
                        IsSchoolCalendarDate = c.Int(nullable: false),
                        CalendarID = c.Long(),
                        IsWeekend = c.Boolean(nullable: false),
                        IsActive = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.SchoolCalendarWeek",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        SchoolCalendarID = c.Long(nullable: false),
                        SchoolYearID = c.Long(nullable: false),
                        StartCalendarDate = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // TimeFrameName is the only required string in this migration. An empty name is still
            // accepted, but null is not.
            CreateTable(
                "dbo.TimeFrame",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        SchoolCalendarDetailID = c.Long(nullable: false),
                        TimeFrameName = c.String(nullable: false, maxLength: 50),
                        TimeFrameNumber = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.Timeframegroup",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        TimeframeGroupimpl = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        /// <summary>
        /// Down drops the tables in the reverse order of Up. All rows are lost, so rolling back
        /// cannot be undone by running Up again.
        /// </summary>
        public override void Down()
        {
            // Because there are no foreign keys between these tables, each drop succeeds on its
            // own. If keys are added later, the order matters.
            DropTable("dbo.Timeframegroup");
            DropTable("dbo.TimeFrame");
            DropTable("dbo.SchoolCalendarWeek");
            DropTable("dbo.SchoolCalendarHoliday");
            DropTable("dbo.SchoolCalendarDate");
            DropTable("dbo.Roles");
            DropTable("dbo.TimeframeVersion");
            DropTable("dbo.Timeframe");
            DropTable("dbo.MarkingPeriodSchoolWeekDaysXref");
            DropTable("dbo.MarkingPeriod");
            DropTable("dbo.ClassAdvisorGroup");
            DropTable("dbo.BlockPeriodTimeFrame");
            DropTable("dbo.Course");
            DropTable("dbo.BusinessLine");
        }
    }
}
