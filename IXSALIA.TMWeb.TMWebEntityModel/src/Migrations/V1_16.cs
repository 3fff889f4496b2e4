namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class V1_16 : DbMigration, IMigrationMetadata
    {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1_16));
        
        string IMigrationMetadata.Id
        {
            get { return "202204080830476_V1_16"; }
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
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '4-8' WHERE StructureRepresentation = '33-67';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '6-6' WHERE StructureRepresentation = '50-50';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '12/4-4-4' WHERE StructureRepresentation = '100/33-33-34';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '12/6-6' WHERE StructureRepresentation = '100/50-50';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '12/6-6/12' WHERE StructureRepresentation = '100/50-50/100';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '100/50-50/100', '12/6-6/12') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '100/50-50', '12/6-6') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '100/33-33-34', '12/4-4-4') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '50-50', '6-6') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '33-67', '4-8') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE [dbo].[WorkingTimeStatusBoard] SET [dbo].[WorkingTimeStatusBoard].AmountOfColumns = 12 WHERE [dbo].[WorkingTimeStatusBoard].AmountOfColumns > 12;");
            
            DropForeignKey("dbo.HolidayDefinition", "HolidayRegionId", "dbo.HolidayRegion");
            DropForeignKey("dbo.HolidayDateDefinition", "Id", "dbo.HolidayDefinition");
            DropIndex("dbo.ShiftGroupAssignment", new[] { "StaffId" });
            DropIndex("dbo.ShiftGroupAssignment", new[] { "ShiftScheduleId" });
            CreateTable(
                "dbo.LdapOrganizationalUnitEntity",
                c => new
                    {
                        Name = c.String(nullable: false, maxLength: 450),
                    })
                .PrimaryKey(t => t.Name);
            
            AddColumn("dbo.User", "IsLdapUser", c => c.Boolean(nullable: false));
            CreateIndex("dbo.ShiftGroupAssignment", new[] { "StaffId", "ShiftScheduleId", "StartOfAssignment" }, unique: true, name: "IX_AssignmentOfStaffScheduleDayUnique");
            AddForeignKey("dbo.HolidayDefinition", "HolidayRegionId", "dbo.HolidayRegion", "Id", cascadeDelete: true);
            AddForeignKey("dbo.HolidayDateDefinition", "Id", "dbo.HolidayDefinition", "Id", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.HolidayDateDefinition", "Id", "dbo.HolidayDefinition");
            DropForeignKey("dbo.HolidayDefinition", "HolidayRegionId", "dbo.HolidayRegion");
            DropIndex("dbo.ShiftGroupAssignment", "IX_AssignmentOfStaffScheduleDayUnique");
            DropColumn("dbo.User", "IsLdapUser");
            DropTable("dbo.LdapOrganizationalUnitEntity");
            CreateIndex("dbo.ShiftGroupAssignment", "ShiftScheduleId");
            CreateIndex("dbo.ShiftGroupAssignment", "StaffId");
            AddForeignKey("dbo.HolidayDateDefinition", "Id", "dbo.HolidayDefinition", "Id");
            AddForeignKey("dbo.HolidayDefinition", "HolidayRegionId", "dbo.HolidayRegion", "Id");

            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '12/6-6/12', '100/50-50/100') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '12/6-6', '100/50-50') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '12/4-4-4', '100/33-33-34') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '6-6', '50-50') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.UserConfiguration SET dbo.UserConfiguration.[Value] = REPLACE(dbo.UserConfiguration.[Value], '4-8', '33-67') WHERE dbo.UserConfiguration.[Key] = 'Chronos.Staff-Status-Board.Settings';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '33-67' WHERE StructureRepresentation = '4-8';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '50-50' WHERE StructureRepresentation = '6-6';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '100/33-33-34' WHERE StructureRepresentation = '12/4-4-4';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '100/50-50' WHERE StructureRepresentation = '12/6-6';");
            this.Sql("UPDATE dbo.DashboardStructure SET StructureRepresentation = '100/50-50/100' WHERE StructureRepresentation = '12/6-6/12';");
        }
    }
}
