using System;
using System.Data.Entity.Migrations;
    
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Initial : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Config",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        NextWaybillId = c.Long(nullable: false),
                        NextShiftId = c.Int(nullable: false),
                        KmbMode = c.Boolean(nullable: false),
                        NextGrouppingId = c.Long(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Driver",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ExternalId = c.String(maxLength: 50),
                        IdType = c.Int(nullable: false),
                        CardNumber = c.String(maxLength: 50),
                        CardId = c.String(maxLength: 50),
                        Duty = c.String(maxLength: 50),
                        CompanyId = c.Long(nullable: false),
                        IdleTime = c.Int(nullable: false),
                        State = c.Int(nullable: false),
                        StateTimestamp = c.Long(nullable: false),
                        LastState = c.Int(nullable: false),
                        LastEngSource = c.Int(nullable: false),
                        EngSourceTimestamp = c.Long(nullable: false),
                        WaybillOn = c.Boolean(),
                        ForcedWaybillOn = c.Boolean(),
                        LastSeenTimestamp = c.Long(nullable: false),
                        LastVehicleLocationId = c.Long(),
                        LastCompanyWaybillId = c.Long(),
                        LastSectionLocationId = c.Long(),
                        LastVehicleTargetId = c.Long(),
                        LastSectionTargetId = c.Long(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId)
                .ForeignKey("dbo.CompanyWaybill", t => t.LastCompanyWaybillId)
                .ForeignKey("dbo.VehicleLocation", t => t.LastVehicleLocationId)
                .ForeignKey("dbo.VehicleLocation", t => t.LastVehicleTargetId)
                .ForeignKey("dbo.SectionLocation", t => t.LastSectionLocationId)
                .ForeignKey("dbo.SectionLocation", t => t.LastSectionTargetId)
                .Index(t => t.CompanyId)
                .Index(t => t.LastVehicleLocationId)
                .Index(t => t.LastCompanyWaybillId)
                .Index(t => t.LastSectionLocationId)
                .Index(t => t.LastVehicleTargetId)
                .Index(t => t.LastSectionTargetId);
            
            CreateTable(
                "dbo.ProductType",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ExternalId = c.String(nullable: false, maxLength: 50),
                        Name = c.String(maxLength: 250),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ProductTypeMass",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        MeasurementPointExternalId = c.String(nullable: false, maxLength: 50),
                        ProductTypeId = c.Long(nullable: false),
                        MinimumFlow = c.Int(nullable: false),
                        NominalFlow = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ProductType", t => t.ProductTypeId)
                .Index(t => t.ProductTypeId);
            
            CreateTable(
                "dbo.ProductMass",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        VehicleLocationId = c.Long(nullable: false),
                        Mass = c.Int(nullable: false),
                        Volume = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ProductTypeMass_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ProductTypeMass", t => t.ProductTypeMass_Id)
                .ForeignKey("dbo.VehicleLocation", t => t.VehicleLocationId)
                .Index(t => t.VehicleLocationId)
                .Index(t => t.ProductTypeMass_Id);
            
            CreateTable(
                "dbo.VehicleLocation",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        VehicleId = c.Long(nullable: false),
                        GpsDateTimestamp = c.Long(nullable: false),
                        OdoMeter = c.Long(),
                        TrackedState = c.String(maxLength: 30),
                        FmsFuel = c.String(maxLength: 30),
                        FmsAvgFuelConsumption = c.String(maxLength: 30),
                        FmsCoolantTemp = c.String(maxLength: 30),
                        FmsAxleLoad = c.String(maxLength: 30),
                        FmsAxleWeight = c.String(maxLength: 30),
                        FmsTotalVehicleWeight = c.String(maxLength: 50),
                        FmsTotalVehicleDistance = c.String(maxLength: 30),
                        FmsEngineHours = c.Long(),
                        FmsEngineSpeed = c.String(maxLength: 30),
                        FmsTachoSpeed = c.String(maxLength: 30),
                        FmsServiceBrakeAirPressure = c.String(maxLength: 30),
                        SensorData1 = c.String(maxLength: 30),
                        SensorData2 = c.String(maxLength: 30),
                        SensorData3 = c.String(maxLength: 30),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Vehicle", t => t.VehicleId)
                .Index(t => t.VehicleId);
            
            CreateTable(
                "dbo.Vehicle",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ExternalId = c.String(nullable: false, maxLength: 50),
                        AlphaCode = c.String(nullable: false, maxLength: 50),
                        VehicleMatches = c.Boolean(),
                        CompanyId = c.Long(nullable: false),
                        LastVehicleLocationId = c.Long(),
                        LastOnline = c.Long(),
                        LastEngSource = c.Int(nullable: false),
                        LastEngSourceTimestamp = c.Long(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId)
                .ForeignKey("dbo.VehicleLocation", t => t.LastVehicleLocationId)
                .Index(t => t.CompanyId)
                .Index(t => t.LastVehicleLocationId);
            
            CreateTable(
                "dbo.VehicleDriver",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        VehicleId = c.Long(nullable: false),
                        DriverId = c.Long(nullable: false),
                        StartTimestamp = c.Long(),
                        VehicleLocationId = c.Long(),
                        SectionLocationId = c.Long(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Driver", t => t.DriverId)
                .ForeignKey("dbo.SectionLocation", t => t.SectionLocationId)
                .ForeignKey("dbo.Vehicle", t => t.VehicleId)
                .ForeignKey("dbo.VehicleLocation", t => t.VehicleLocationId)
                .Index(t => t.VehicleId)
                .Index(t => t.DriverId)
                .Index(t => t.VehicleLocationId)
                .Index(t => t.SectionLocationId);
            
            CreateTable(
                "dbo.Waypoint",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AppointmentExternalId = c.String(maxLength: 50),
                        GeofenceExternalId = c.String(nullable: false, maxLength: 60),
                        AppointmentType = c.String(maxLength: 50),
                        Address = c.String(maxLength: 120),
                        Zipcode = c.String(maxLength: 30),
                        City = c.String(maxLength: 120),
                        Country = c.String(maxLength: 120),
                        StartPlannedTimestamp = c.Long(),
                        EndPlannedTimestamp = c.Long(),
                        CompanyWaybillId = c.Long(),
                        AssignedVehicleExternalId = c.String(maxLength: 20),
                        HasPOD = c.Boolean(),
                        ShortAddess = c.String(maxLength: 120),
                        ResourceExternalId = c.String(maxLength: 31),
                        JobTag = c.String(maxLength: 11),
                        DeliveryAddressExternalCode = c.String(maxLength: 50),
                        DeliveryAddress = c.String(maxLength: 50),
                        CompanyShortKey = c.String(maxLength: 50),
                        DeliveryString = c.String(maxLength: 50),
                        DestinationExternalId = c.String(maxLength: 50),
                        DepartmentNumber = c.String(maxLength: 50),
                        DepartmentName = c.String(maxLength: 50),
                        ProdStatus = c.Int(),
                        WaypointMemo = c.String(maxLength: 120),
                        ReceivingMemo = c.String(maxLength: 120),
                        LoadingReference = c.String(maxLength: 120),
                        AttaCode = c.String(maxLength: 120),
                        SwapCenter = c.Boolean(),
                        DeliveryTakebackAllow = c.Boolean(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        SectionLocation_Id = c.Long(),
                        VehicleLocation_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.SectionLocation", t => t.SectionLocation_Id)
                .ForeignKey("dbo.VehicleLocation", t => t.VehicleLocation_Id)
                .Index(t => t.SectionLocation_Id)
                .Index(t => t.VehicleLocation_Id);
            
            CreateTable(
                "dbo.WaypointAdditional",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        GeofenceExternalId = c.String(nullable: false, maxLength: 50),
                        ResourceExternalId = c.String(maxLength: 10),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.SectionLocation",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        GprsTimestamp = c.Long(nullable: false),
                        Latitude = c.Double(nullable: false),
                        Longitude = c.Double(nullable: false),
                        Displacement = c.Double(nullable: false),
                        Speed = c.Double(nullable: false),
                        Heading = c.Double(nullable: false),
                        SampleCount = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Appointment",
                c => new
                    {
                        CompanyAppointmentId = c.Long(nullable: false, identity: true),
                        Code = c.String(maxLength: 32),
                        Description = c.String(maxLength: 64),
                        Date = c.DateTime(nullable: false, precision: 0),
                        Time = c.Int(nullable: false),
                        EndTime = c.Int(nullable: false),
                        CompanyId = c.Long(nullable: false),
                        NextAppointmentId = c.Long(),
                        IsResume = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.CompanyAppointmentId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.VehicleDriver", "VehicleLocationId", "dbo.VehicleLocation");
            DropForeignKey("dbo.VehicleDriver", "VehicleId", "dbo.Vehicle");
            DropForeignKey("dbo.VehicleDriver", "SectionLocationId", "dbo.SectionLocation");
            DropForeignKey("dbo.VehicleDriver", "DriverId", "dbo.Driver");
            DropForeignKey("dbo.Waypoint", "VehicleLocation_Id", "dbo.VehicleLocation");
            DropForeignKey("dbo.Waypoint", "SectionLocation_Id", "dbo.SectionLocation");
            DropForeignKey("dbo.Driver", "LastSectionTargetId", "dbo.SectionLocation");
            DropForeignKey("dbo.Driver", "LastSectionLocationId", "dbo.SectionLocation");
            DropForeignKey("dbo.Driver", "LastVehicleTargetId", "dbo.VehicleLocation");
            DropForeignKey("dbo.Driver", "LastVehicleLocationId", "dbo.VehicleLocation");
            DropForeignKey("dbo.Vehicle", "LastVehicleLocationId", "dbo.VehicleLocation");
            DropForeignKey("dbo.Vehicle", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.ProductMass", "VehicleLocationId", "dbo.VehicleLocation");
            DropForeignKey("dbo.VehicleLocation", "VehicleId", "dbo.Vehicle");
            DropForeignKey("dbo.ProductMass", "ProductTypeMass_Id", "dbo.ProductTypeMass");
            DropForeignKey("dbo.ProductTypeMass", "ProductTypeId", "dbo.ProductType");
            DropForeignKey("dbo.Driver", "LastCompanyWaybillId", "dbo.CompanyWaybill");
            DropForeignKey("dbo.Driver", "CompanyId", "dbo.Company");
            DropIndex("dbo.VehicleDriver", new[] { "SectionLocationId" });
            DropIndex("dbo.VehicleDriver", new[] { "VehicleLocationId" });
            DropIndex("dbo.VehicleDriver", new[] { "DriverId" });
            DropIndex("dbo.VehicleDriver", new[] { "VehicleId" });
            DropIndex("dbo.Waypoint", new[] { "VehicleLocation_Id" });
            DropIndex("dbo.Waypoint", new[] { "SectionLocation_Id" });
            DropIndex("dbo.Vehicle", new[] { "LastVehicleLocationId" });
            DropIndex("dbo.Vehicle", new[] { "CompanyId" });
            DropIndex("dbo.VehicleLocation", new[] { "VehicleId" });
            DropIndex("dbo.ProductMass", new[] { "ProductTypeMass_Id" });
            DropIndex("dbo.ProductMass", new[] { "VehicleLocationId" });
            DropIndex("dbo.ProductTypeMass", new[] { "ProductTypeId" });
            DropIndex("dbo.Driver", new[] { "LastSectionTargetId" });
            DropIndex("dbo.Driver", new[] { "LastVehicleTargetId" });
            DropIndex("dbo.Driver", new[] { "LastSectionLocationId" });
            DropIndex("dbo.Driver", new[] { "LastCompanyWaybillId" });
            DropIndex("dbo.Driver", new[] { "LastVehicleLocationId" });
            DropIndex("dbo.Driver", new[] { "CompanyId" });
            DropTable("dbo.Appointment");
            DropTable("dbo.SectionLocation");
            DropTable("dbo.WaypointAdditional");
            DropTable("dbo.Waypoint");
            DropTable("dbo.VehicleDriver");
            DropTable("dbo.Vehicle");
            DropTable("dbo.VehicleLocation");
            DropTable("dbo.ProductMass");
            DropTable("dbo.ProductTypeMass");
            DropTable("dbo.ProductType");
            DropTable("dbo.Driver");
            DropTable("dbo.Config");
        }
    }
}
