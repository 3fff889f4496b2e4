namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public sealed partial class Initial : DbMigration
    {
        /// <summary>
        /// Up creates every table with its keys. EF applies the foreign keys as separate steps
        /// after the CreateTable calls.
        /// </summary>
        public override void Up()
        {
            // Components is not tied to a project by a foreign key here. CreatorProject is a plain
            // required integer, and membership lives only in ProjectComponents. The text columns
            // are capped at 4000 characters, unlike the unbounded text columns elsewhere, so
            // longer values are rejected on insert. Name is the only required string.
            CreateTable(
                "dbo.Components",
                c => new
                    {
                        ComponentID = c.Int(nullable: false, identity: true),
                        ComponentType = c.Int(nullable: false),
                        ExternalID = c.String(maxLength: 4000),
                        ExternalLibrary = c.String(maxLength: 4000),
                        Name = c.String(nullable: false, maxLength: 4000),
                        CostName = c.String(maxLength: 4000),
                        ProductComponent_Description = c.String(maxLength: 4000),
                        ProductComponent_ProductID = c.String(maxLength: 4000),
                        ProductComponent_Type = c.String(maxLength: 4000),
                        ProductComponent_Configuration = c.String(maxLength: 4000),
                        ProductFunction = c.Int(),
                        CaseID = c.String(maxLength: 4000),
                        CaseThickness = c.Double(),
                        Generation = c.String(maxLength: 4000),
                        IsPV = c.Boolean(),
                        SpacerID = c.String(maxLength: 4000),
                        MaximumPower = c.Double(),
                        Technology = c.String(maxLength: 4000),
                        Area = c.Double(),
                        EPVTName = c.String(maxLength: 4000),
                        KnownByDB = c.Boolean(nullable: false),
                        CreatorProject = c.Int(nullable: false),
                        Creator = c.String(maxLength: 4000),
                        CreationDate = c.DateTime(nullable: false),
                        ModificationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ComponentID);
            
            // This table has no foreign keys, so ComponentID and the other IDs are not checked
            // against any table. Rows are not removed when a component is deleted. The
            // three-column key allows the same component and property pair once for each
            // PreviousID. PostOrder is not part of the key, so duplicate orders are allowed.
            CreateTable(
                "dbo.ComponentPropertyAndDependency",
                c => new
                    {
                        ComponentID = c.Int(nullable: false),
                        PropertyAndDependencyID = c.Int(nullable: false),
                        PreviousID = c.Int(nullable: false),
                        PostOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ComponentID, t.PropertyAndDependencyID, t.PreviousID });
            
            // This table references dbo.Projects, which is created further down. EF adds each
            // foreign key as its own operation, so the constraint does not depend on the order of
            // the CreateTable calls. Deleting either the project or the component removes the link
            // row.
            CreateTable(
                "dbo.ProjectComponents",
                c => new
                    {
                        ProjectComponentID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        ComponentID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectComponentID)
                .ForeignKey("dbo.Components", t => t.ComponentID, cascadeDelete: true)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID)
                .Index(t => t.ComponentID);
            
            // Every table that cascades from a project is cleared when its Projects row is
            // deleted. Here only the state and type integers and the two dates are required. All
            // text columns are unbounded and may be null.
            CreateTable(
                "dbo.Projects",
                c => new
                    {
                        ProjectID = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                        LastModified = c.DateTime(nullable: false),
                        Created = c.DateTime(nullable: false),
                        GlazingProperties = c.String(),
                        ShadingMaterialProperties = c.String(),
                        CartesianGridValues = c.String(),
                        MaterialDefinitionSystem = c.String(),
                        GridPointAssignment = c.String(),
                        ConversionFactors = c.String(),
                        WBBSource = c.String(),
                        WMBSource = c.String(),
                        MHTSource = c.String(),
                        KNXSource = c.String(),
                        TMSSource = c.String(),
                        ScheduleEditorResults = c.String(),
                        ProjectType = c.Int(nullable: false),
                        ProjectState = c.Int(nullable: false),
                        OwnerID = c.String(),
                    })
                .PrimaryKey(t => t.ProjectID);
            
            // The key column keeps its spelling, ProjektADID, and mappings must match it.
            CreateTable(
                "dbo.ProjectADs",
                c => new
                    {
                        ProjektADID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        ADGeometry = c.String(),
                    })
                .PrimaryKey(t => t.ProjektADID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // ProjectID is indexed but not unique, so a project may hold several DLA rows. Only
            // the two redundancy criteria among the numeric settings are required. Every other
            // value may be null.
            CreateTable(
                "dbo.ProjectDLAs",
                c => new
                    {
                        ProjectDLAID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        DLAAnalysisPeriod = c.String(),
                        DLACalculationParameterForSensorWorkPlane = c.String(),
                        DLADaylightFactorRedundancyCriteria = c.Double(nullable: false),
                        DLAIlluminanceRedundancyCriteria = c.Double(nullable: false),
                        DLALocation = c.String(),
                        DLALocationName = c.String(),
                        DLAReferencePointForDLFOfSensorWorkPlane = c.String(),
                        BlindProductAssignment = c.String(),
                        WindowCategoryAssignment = c.String(),
                        DaylightFactorCriterion = c.Double(),
                        IlluminanceCriterion = c.Double(),
                        DLAHDMIPeriod = c.String(),
                        DLABlindFunctionalArea = c.String(),
                        DLABlindShadowPeriodsFactor = c.Double(),
                        DLABlindCalculationType = c.Int(),
                        DLAGLACalculationParameterAnalysisGrid = c.String(),
                        DLAGLACalculationParameterWorkingPlane = c.String(),
                        DLAGLAWorkingPlaneHeight = c.Double(),
                        DLAGLAMapGridSize = c.Double(),
                        DLAGLAEnableShadowCalculations = c.Boolean(),
                        DLAGLAReferencePointDefinition = c.String(),
                        DLAGLATimeRelatedProperties = c.String(),
                        ERBasisWindowStateOccupancy = c.Int(),
                        ERBasisWindowStateSystemCalculationBy = c.Int(),
                        ERBasisWindowStateSystem = c.Int(),
                        ERBasisShadingStateVisibility = c.Int(),
                        ERBasisShadingStateSystem = c.Int(),
                        ERClimateZone = c.Int(),
                        ERLimit = c.Int(),
                        ERLimitPercentage = c.Double(),
                        ERReference = c.Int(),
                        ERDll = c.String(),
                        ERUseReference = c.Boolean(),
                        ERUseRule = c.Boolean(),
                    })
                .PrimaryKey(t => t.ProjectDLAID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // Only ProjectDLAID is enforced here. ProjectComponentID and ComponentID are plain
            // integers, so deleting a component or project component leaves these rows behind with
            // stale values. The table name is spelled as it stands, and code that maps to it must
            // use the same spelling.
            CreateTable(
                "dbo.ProjectDLACategoryAssigments",
                c => new
                    {
                        ProjectDLACategoryAssignmentID = c.Int(nullable: false, identity: true),
                        ProjectDLAID = c.Int(nullable: false),
                        DLACategoryName = c.String(),
                        DLACategoryID = c.String(),
                        ProjectComponentID = c.Int(nullable: false),
                        ComponentID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectDLACategoryAssignmentID)
                .ForeignKey("dbo.ProjectDLAs", t => t.ProjectDLAID, cascadeDelete: true)
                .Index(t => t.ProjectDLAID);
            
            // SaveRetrievedWindowGeometryToProject is the only required value after ProjectID.
            CreateTable(
                "dbo.ProjectDLDs",
                c => new
                    {
                        ProjectDLDID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        WindowHeightAllocationList = c.String(),
                        WindowWidthAllocationList = c.String(),
                        AssignedOperableAreasList = c.String(),
                        RegularWindowOperation = c.String(),
                        SaveRetrievedWindowGeometryToProject = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectDLDID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // Each project's DLE settings can have many analysis parameters, and deleting the DLE
            // row removes them. BlindOrPV must always be set. AssociatedID is an unenforced
            // integer.
            CreateTable(
                "dbo.ProjectDLEAnalysisParameters",
                c => new
                    {
                        AnalysisParameterID = c.Int(nullable: false, identity: true),
                        ProjectDLEID = c.Int(nullable: false),
                        BlindOrPV = c.Int(nullable: false),
                        HeightElevationAngle = c.String(),
                        OrientationAzimuthAngle = c.String(),
                        AssociatedID = c.Int(),
                    })
                .PrimaryKey(t => t.AnalysisParameterID)
                .ForeignKey("dbo.ProjectDLEs", t => t.ProjectDLEID, cascadeDelete: true)
                .Index(t => t.ProjectDLEID);
            
            // This is one of several settings tables that hang off Projects with a cascading key.
            // The table does not stop a project from having more than one row, because ProjectID
            // is indexed but not unique.
            CreateTable(
                "dbo.ProjectDLEs",
                c => new
                    {
                        ProjectDLEID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        DLEProperties = c.String(),
                        DLECalculationMethod = c.Int(nullable: false),
                        DLELucifConfigAutomatedSettings = c.String(),
                        Evaluation = c.String(),
                        FileName = c.String(),
                        DLSFName = c.String(),
                        LimitValuInformation = c.String(),
                        DLEBGZAssignmentLineWindowAreaCondition = c.String(),
                        DLEBGZAssignmentLineWindowAreaTolerancePlusMinus = c.String(),
                        DLEBGZAssignmentLineSourceManufacturer = c.String(),
                        DLEBGZAssignmentLineECO = c.Int(),
                        DLESunPositionNorthernHemisphere = c.Int(),
                        DLEShadowingEffects = c.String(),
                        DLERefreshAutomatically = c.Boolean(),
                    })
                .PrimaryKey(t => t.ProjectDLEID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // ProjectDLEAssignments links to its analysis parameter only through a nullable column
            // with no cascade. An assignment can exist with no parameter at all. Its parent must
            // be unlinked or cleared by hand before that parent can be deleted.
            CreateTable(
                "dbo.ProjectDLEAssignments",
                c => new
                    {
                        AssignmentID = c.Int(nullable: false, identity: true),
                        DLEType = c.Int(nullable: false),
                        Generation = c.String(),
                        MaterialID = c.String(),
                        GlazingFactor = c.Double(),
                        BlindSource = c.Int(),
                        BlindMaterial = c.Int(),
                        AssociatedID = c.Int(),
                        ProjectDLEAnalysisParameter_AnalysisParameterID = c.Int(),
                    })
                .PrimaryKey(t => t.AssignmentID)
                .ForeignKey("dbo.ProjectDLEAnalysisParameters", t => t.ProjectDLEAnalysisParameter_AnalysisParameterID)
                .Index(t => t.ProjectDLEAnalysisParameter_AnalysisParameterID);
            
            // The last two method integers are required. The table and month settings may be null.
            CreateTable(
                "dbo.ProjectDOCs",
                c => new
                    {
                        ProjectDOCID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        DOCClimateZones = c.String(),
                        DOCLocations = c.String(),
                        DOCPeriods = c.String(),
                        DOCResultsPerLocationAndTimePeriodColumnsEnum = c.String(),
                        DOCResultsPerTimeColumnsEnum = c.String(),
                        DOCTable1 = c.String(),
                        DOCTable2 = c.String(),
                        DOCZonesNames = c.String(),
                        DOCMonthsSelection = c.Int(),
                        DOCTable1TimeType = c.Int(),
                        DOCTable2TimeType = c.Int(),
                        DOCTargetKeys = c.String(),
                        DOCWeatherFileKeys = c.String(),
                        DOCZonesKeys = c.String(),
                        DOCCalculationsMethod = c.Int(nullable: false),
                        DOCContributionsToCalculate = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectDOCID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // LastUpdate is required, while the user name columns may be null.
            CreateTable(
                "dbo.ProjectEVAs",
                c => new
                    {
                        ProjectEVAID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        EVLimitValue = c.Double(),
                        EVMinMaxLimitValue = c.String(),
                        EVStatMethodValue = c.Int(),
                        EVThermalClimateLimit = c.String(),
                        EVClimateZoneDLL = c.String(),
                        EVClimateZoneDLLFileNameList = c.String(),
                        EVClimateZoneList = c.String(),
                        EVLocationFilter = c.String(),
                        EVVisualClimateLimit = c.String(),
                        CreationUser = c.String(),
                        LastUser = c.String(),
                        LastUpdate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectEVAID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // The ten EUE and EC integers are required, so inserts must set them even when unused.
            // All the U, R and g values are optional.
            CreateTable(
                "dbo.ProjectGBFs",
                c => new
                    {
                        ProjectGBFID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        GBFClimateZone = c.String(),
                        GBFSpaceType = c.String(),
                        HasCoolingAppliance = c.Boolean(),
                        HasHeatingAppliance = c.Boolean(),
                        PerimeterOffset = c.Double(),
                        ProjectPurpose = c.Boolean(),
                        OuterWallRValueDisplay = c.Double(),
                        OuterWallRValueModel = c.Double(),
                        OuterWallUValueDisplay = c.Double(),
                        OuterWallUValueModel = c.Double(),
                        RoofOuterRValueDisplay = c.Double(),
                        RoofOuterRValueModel = c.Double(),
                        RoofOuterUValueDisplay = c.Double(),
                        RoofOuterUValueModel = c.Double(),
                        RoofWindowRValueDisplay = c.Double(),
                        RoofWindowRValueModel = c.Double(),
                        RoofWindowUValueDisplay = c.Double(),
                        RoofWindowUValueModel = c.Double(),
                        WindowGTotalDisplay = c.Double(),
                        WindowGTotalModel = c.Double(),
                        WindowRValueDisplay = c.Double(),
                        WindowRValueModel = c.Double(),
                        WindowUValueDisplay = c.Double(),
                        WindowUValueModel = c.Double(),
                        CalculatedCooling = c.Double(),
                        CalculatedCoverageScenariosCoolingApplied = c.String(),
                        CalculatedEnergyEfficiencyClass = c.String(),
                        CalculatedHeating = c.Double(),
                        CalculatedTotalEnergy = c.Double(),
                        SelectedCoolingAppliance = c.String(),
                        SelectedCoverageScenariosCoolingApplied = c.String(),
                        SelectedHeatingAppliance = c.String(),
                        EUEBase = c.Int(nullable: false),
                        EUEConfig = c.Int(nullable: false),
                        EUECooling = c.Int(nullable: false),
                        EUEDHW = c.Int(nullable: false),
                        EUEDevice = c.Int(nullable: false),
                        ECBase = c.Int(nullable: false),
                        ECConfig = c.Int(nullable: false),
                        ECCooling = c.Int(nullable: false),
                        ECDHW = c.Int(nullable: false),
                        ECDevice = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectGBFID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // Both links here, to a window state and to a shading, are nullable and have no
            // cascade. Deleting a ProjectWindowsStates or ProjectShadings row fails while any
            // window row still points to it, even when the delete comes from a project cascade.
            // ProjectID is indexed but has no foreign key in this table, so nothing checks that
            // the project exists.
            CreateTable(
                "dbo.ProjectShadingWindows",
                c => new
                    {
                        ProjectShadingWindowID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        WindowState = c.Int(nullable: false),
                        ShadingState = c.Int(nullable: false),
                        Window_StateID = c.Int(),
                        ProjectShading_ProjectShadingID = c.Int(),
                    })
                .PrimaryKey(t => t.ProjectShadingWindowID)
                .ForeignKey("dbo.ProjectWindowsStates", t => t.Window_StateID)
                .ForeignKey("dbo.ProjectShadings", t => t.ProjectShading_ProjectShadingID)
                .Index(t => t.ProjectID)
                .Index(t => t.Window_StateID)
                .Index(t => t.ProjectShading_ProjectShadingID);
            
            // StateID is the primary key but has no identity, so every insert must supply it. A
            // duplicate StateID is rejected across all projects, not just within one project,
            // because ProjectID is not part of the key.
            CreateTable(
                "dbo.ProjectWindowsStates",
                c => new
                    {
                        StateID = c.Int(nullable: false),
                        ProjectID = c.Int(nullable: false),
                        StateName = c.String(),
                        ActiveWindowListIDs = c.String(),
                        PreferedShadingListIDs = c.String(),
                    })
                .PrimaryKey(t => t.StateID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // Deleting a shading fails while ProjectShadingWindows rows still point to it, because
            // that link has no cascade.
            CreateTable(
                "dbo.ProjectShadings",
                c => new
                    {
                        ProjectShadingID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        Name = c.String(),
                        State = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectShadingID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // Every flag and HeatingSetback are required, so a new scenario row must carry
            // explicit values. ActivePropertyID is not linked to any table.
            CreateTable(
                "dbo.ProjectSimulationScenarios",
                c => new
                    {
                        ProjectSimulationScenarioID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        Name = c.String(),
                        ActivePropertyID = c.Int(nullable: false),
                        IsDefaultScenario = c.Boolean(nullable: false),
                        IsKeepCalculationHistory = c.Boolean(nullable: false),
                        IsUseHDR = c.Boolean(nullable: false),
                        IsMeasurementsMode = c.Boolean(nullable: false),
                        IsSaveAllHourlyValues = c.Boolean(nullable: false),
                        IsSimulateShadingVariation = c.Boolean(nullable: false),
                        HeatingSetback = c.Double(nullable: false),
                        StopOnError = c.Boolean(nullable: false),
                        IsExportIDFGeometry = c.Boolean(nullable: false),
                        IsAutoConnectInterZoneSurfaces = c.Boolean(nullable: false),
                        IsExportEnergyPlusModelAsFullModel = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectSimulationScenarioID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // The key is project, scenario and job GUID together, so the same JobNumber may appear
            // under different scenarios. Both parent links cascade, so removing either the project
            // or the scenario deletes the job rows.
            CreateTable(
                "dbo.ScenarioJobs",
                c => new
                    {
                        ProjectID = c.Int(nullable: false),
                        ProjectSimulationScenarioID = c.Int(nullable: false),
                        JobNumber = c.Guid(nullable: false),
                        Name = c.String(),
                        StateCalculation = c.Int(nullable: false),
                        StateOverall = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ProjectID, t.ProjectSimulationScenarioID, t.JobNumber })
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .ForeignKey("dbo.ProjectSimulationScenarios", t => t.ProjectSimulationScenarioID, cascadeDelete: true)
                .Index(t => t.ProjectID)
                .Index(t => t.ProjectSimulationScenarioID);
            
            // The four-column key allows a workflow element to appear at several Numbers in one
            // scenario. It also allows several elements to share one Number, but the exact same
            // pair cannot appear twice.
            CreateTable(
                "dbo.ScenarioElements",
                c => new
                    {
                        ProjectID = c.Int(nullable: false),
                        ProjectSimulationScenarioID = c.Int(nullable: false),
                        Number = c.Int(nullable: false),
                        WorkflowElementID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ProjectID, t.ProjectSimulationScenarioID, t.Number, t.WorkflowElementID })
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .ForeignKey("dbo.ProjectSimulationScenarios", t => t.ProjectSimulationScenarioID, cascadeDelete: true)
                .Index(t => t.ProjectID)
                .Index(t => t.ProjectSimulationScenarioID);
            
            // The key column keeps its spelling, ProjektZoneID, and mappings must match it.
            CreateTable(
                "dbo.ProjectZones",
                c => new
                    {
                        ProjektZoneID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        ZoneGeometry = c.String(),
                    })
                .PrimaryKey(t => t.ProjektZoneID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // ReferenceID is free text and is not checked against anything. The spacing and height
            // values may be null.
            CreateTable(
                "dbo.SensorGrids",
                c => new
                    {
                        SensorGridID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        ReferenceID = c.String(),
                        HeightToWorkingPlane = c.Double(),
                        HorizontalGridPointSpacing = c.Double(),
                        VerticalGridPointSpacing = c.Double(),
                    })
                .PrimaryKey(t => t.SensorGridID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .Index(t => t.ProjectID);
            
            // Grid points cascade from both their grid and their project. ProjectID is stored
            // separately from the grid's own ProjectID, and nothing here forces the two to match.
            CreateTable(
                "dbo.SensorGridPoints",
                c => new
                    {
                        SensorGridPointID = c.Int(nullable: false, identity: true),
                        ProjectID = c.Int(nullable: false),
                        SensorGridID = c.Int(nullable: false),
                        CGSPRotationAxis = c.String(),
                        CGSPRotationAxisInvert = c.String(),
                        SensorGridPointOrientationFactor = c.Double(nullable: false),
                        SensorGridPointRotationAngle = c.Double(nullable: false),
                        SensorGridPointRotationFactor = c.Double(nullable: false),
                        SensorPointName = c.String(),
                        SensorPointPositionToContainerCenter = c.String(),
                        SensorPointRotationAngle = c.Double(nullable: false),
                        SensorPointRotationFactor = c.Double(nullable: false),
                    })
                .PrimaryKey(t => t.SensorGridPointID)
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .ForeignKey("dbo.SensorGrids", t => t.SensorGridID, cascadeDelete: true)
                .Index(t => t.ProjectID)
                .Index(t => t.SensorGridID);
            
            // Index is part of the key, so each scenario holds at most one model per index value.
            // WindowsStateID is a plain integer with no link to ProjectWindowsStates, so deleting
            // a state leaves its models behind.
            CreateTable(
                "dbo.SimulationModels",
                c => new
                    {
                        ProjectID = c.Int(nullable: false),
                        ProjectSimulationScenarioID = c.Int(nullable: false),
                        Index = c.Int(nullable: false),
                        WindowsStateID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ProjectID, t.ProjectSimulationScenarioID, t.Index })
                .ForeignKey("dbo.Projects", t => t.ProjectID, cascadeDelete: true)
                .ForeignKey("dbo.ProjectSimulationScenarios", t => t.ProjectSimulationScenarioID, cascadeDelete: true)
                .Index(t => t.ProjectID)
                .Index(t => t.ProjectSimulationScenarioID);
            
        }
        
        /// <summary>
        /// Down undoes Up completely and leaves no tables from this migration.
        /// </summary>
        public override void Down()
        {
            // Down works in three passes: all foreign keys first, then all indexes, then all
            // tables. SQL Server will not drop a table while a constraint from another table still
            // references it. Once every constraint is gone, the DropTable calls below can run in
            // any order. If a table is added to Up, its keys belong in this first block.
            DropForeignKey("dbo.ProjectDLACategoryAssigments", "ProjectDLAID", "dbo.ProjectDLAs");
            DropForeignKey("dbo.SimulationModels", "ProjectSimulationScenarioID", "dbo.ProjectSimulationScenarios");
            DropForeignKey("dbo.SimulationModels", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.SensorGridPoints", "SensorGridID", "dbo.SensorGrids");
            DropForeignKey("dbo.SensorGridPoints", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.SensorGrids", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectZones", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ScenarioElements", "ProjectSimulationScenarioID", "dbo.ProjectSimulationScenarios");
            DropForeignKey("dbo.ScenarioElements", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ScenarioJobs", "ProjectSimulationScenarioID", "dbo.ProjectSimulationScenarios");
            DropForeignKey("dbo.ScenarioJobs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectSimulationScenarios", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectShadingWindows", "ProjectShading_ProjectShadingID", "dbo.ProjectShadings");
            DropForeignKey("dbo.ProjectShadings", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectShadingWindows", "Window_StateID", "dbo.ProjectWindowsStates");
            DropForeignKey("dbo.ProjectWindowsStates", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectShadingWindows", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectGBFs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectEVAs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectDOCs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectDLEs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectDLEAnalysisParameters", "ProjectDLEID", "dbo.ProjectDLEs");
            // The only foreign key from ProjectDLEAssignments has no cascade, so SQL Server blocks
            // deleting an analysis parameter that assignments still point to. A cascade that
            // starts at a project and runs through ProjectDLEs and ProjectDLEAnalysisParameters
            // stops at these rows, so deleting such a project fails until its assignments are
            // removed or unlinked. This key must be dropped before ProjectDLEAnalysisParameters
            // itself is dropped.
            DropForeignKey("dbo.ProjectDLEAssignments", "ProjectDLEAnalysisParameter_AnalysisParameterID", "dbo.ProjectDLEAnalysisParameters");
            DropForeignKey("dbo.ProjectDLDs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectDLAs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectADs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectComponents", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectComponents", "ComponentID", "dbo.Components");
            // Indexes on foreign-key columns are dropped only after the constraints that use them
            // are gone.
            DropIndex("dbo.SimulationModels", new[] { "ProjectSimulationScenarioID" });
            DropIndex("dbo.SimulationModels", new[] { "ProjectID" });
            DropIndex("dbo.SensorGridPoints", new[] { "SensorGridID" });
            DropIndex("dbo.SensorGridPoints", new[] { "ProjectID" });
            DropIndex("dbo.SensorGrids", new[] { "ProjectID" });
            DropIndex("dbo.ProjectZones", new[] { "ProjectID" });
            DropIndex("dbo.ScenarioElements", new[] { "ProjectSimulationScenarioID" });
            DropIndex("dbo.ScenarioElements", new[] { "ProjectID" });
            DropIndex("dbo.ScenarioJobs", new[] { "ProjectSimulationScenarioID" });
            DropIndex("dbo.ScenarioJobs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectSimulationScenarios", new[] { "ProjectID" });
            DropIndex("dbo.ProjectShadings", new[] { "ProjectID" });
            DropIndex("dbo.ProjectWindowsStates", new[] { "ProjectID" });
            DropIndex("dbo.ProjectShadingWindows", new[] { "ProjectShading_ProjectShadingID" });
            DropIndex("dbo.ProjectShadingWindows", new[] { "Window_StateID" });
            DropIndex("dbo.ProjectShadingWindows", new[] { "ProjectID" });
            DropIndex("dbo.ProjectGBFs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectEVAs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectDOCs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectDLEs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectDLEAssignments", new[] { "ProjectDLEAnalysisParameter_AnalysisParameterID" });
            DropIndex("dbo.ProjectDLEAnalysisParameters", new[] { "ProjectDLEID" });
            DropIndex("dbo.ProjectDLDs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectDLACategoryAssigments", new[] { "ProjectDLAID" });
            DropIndex("dbo.ProjectDLAs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectADs", new[] { "ProjectID" });
            DropIndex("dbo.ProjectComponents", new[] { "ComponentID" });
            DropIndex("dbo.ProjectComponents", new[] { "ProjectID" });
            // By this point no foreign keys remain, so dependent tables and their parents can be
            // dropped in this order.
            DropTable("dbo.SimulationModels");
            DropTable("dbo.SensorGridPoints");
            DropTable("dbo.SensorGrids");
            DropTable("dbo.ProjectZones");
            DropTable("dbo.ScenarioElements");
            DropTable("dbo.ScenarioJobs");
            DropTable("dbo.ProjectSimulationScenarios");
            DropTable("dbo.ProjectShadings");
            DropTable("dbo.ProjectWindowsStates");
            DropTable("dbo.ProjectShadingWindows");
            DropTable("dbo.ProjectGBFs");
            DropTable("dbo.ProjectEVAs");
            DropTable("dbo.ProjectDOCs");
            DropTable("dbo.ProjectDLEAssignments");
            DropTable("dbo.ProjectDLEAnalysisParameters");
            DropTable("dbo.ProjectDLEs");
            DropTable("dbo.ProjectDLDs");
            DropTable("dbo.ProjectDLACategoryAssigments");
            DropTable("dbo.ProjectDLAs");
            DropTable("dbo.ProjectADs");
            DropTable("dbo.Projects");
            DropTable("dbo.ProjectComponents");
            DropTable("dbo.ComponentPropertyAndDependency");
            DropTable("dbo.Components");
        }
    }
}
