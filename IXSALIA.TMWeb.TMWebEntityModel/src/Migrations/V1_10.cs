/*
 * Migration step that changes only data, setting ReferencePointInTimeType to 1 on every schedule
 * and schedule-template row.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class V1_10 : DbMigration
    {
        public override void Up()
        {
            Sql("UPDATE [dbo].[DailyWorkSchedule] SET [ReferencePointInTimeType] = 1");
            Sql("UPDATE [dbo].[DailyWorkScheduleTemplate] SET [ReferencePointInTimeType] = 1;");
        }
        
        /// <summary>
        /// Rolling back leaves these rows as they are, without restoring their earlier values.
        /// </summary>
        public override void Down()
        {
        }
    }
}
