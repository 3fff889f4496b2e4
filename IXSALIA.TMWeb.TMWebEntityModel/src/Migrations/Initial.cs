/*
 * Defines an Entity Framework 6 migration for SQL Server. Up records CreateTable operations, and
 * Down records DropForeignKey, DropIndex and DropTable operations; EF turns each into SQL when the
 * migration is applied or rolled back. Every CreateTable chain lists its columns in an anonymous
 * type, then sets the primary key, then adds any foreign keys and indexes, so one call yields a
 * table with its constraints. Down finds a constraint or index only if its arguments rebuild the
 * exact name EF gave it in Up, or pass that name directly. The class holds no state, so Up and
 * Down share nothing but the table and column names both spell out.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Up only records operations; nothing reaches the database until EF's migrator executes
        /// the list. The tables fall into six groups with no foreign key crossing between them: the
        /// project and component tables, the vehicle and driver tables, the organization and
        /// location tables, the message and item tables, the school calendar tables, and the TME
        /// and TMFace tables. A table or key added here needs a matching drop in Down, in the block
        /// of its group. Without it, rolling back will not remove the new table or key.
        /// </summary>
        public override void Up()
        {
            // Each component gets an identity key. Strings use maxLength 4000, which EF emits as
            // nvarchar(4000), the largest sized nvarchar SQL Server allows, and a longer value
            // makes the insert fail. Only seven columns are NOT NULL: ComponentID, ComponentType,
            // Name, KnownByDB, CreatorProject, CreationDate and ModificationDate. A row may
            // therefore leave every product, case and PV column empty. CreatorProject is a plain
            // int with no foreign key, so the database accepts any value there.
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
            
            // This table has no identity column. The key is the triple ComponentID,
            // PropertyAndDependencyID and PreviousID, so the same component and property may
            // appear several times as long as PreviousID differs, and inserting an exact duplicate
            // triple fails. No column is tied to another table, so deleting a component leaves its
            // rows here untouched. PostOrder is required but carries no constraint, and the
            // database keeps it neither unique nor in sequence.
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
            
            // A link table with a surrogate identity key. Both foreign keys cascade, so deleting a
            // row in dbo.Components or dbo.Projects removes its link rows here. No unique
            // constraint covers ProjectID and ComponentID together, so the same pair can be stored
            // twice. Each Index call builds a non-unique index named IX_ plus the column, here
            // IX_ProjectID and IX_ComponentID. Down drops them by passing the same column names.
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
            
            // Most project child tables point at ProjectID. Columns without maxLength become
            // nvarchar(max), so these setting strings have no length limit. Only LastModified,
            // Created, ProjectType and ProjectState are NOT NULL. Name and OwnerID may be null,
            // and OwnerID is not tied to any table. Both dates are SQL Server datetime columns,
            // whose range starts in the year 1753. A .NET DateTime left at its default of year 1
            // therefore makes the insert fail.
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
            
            // This table follows the per-project pattern used by most tables below: a required
            // ProjectID with a cascading foreign key and an index named IX_ProjectID. Deleting
            // project 7 therefore also deletes every row here whose ProjectID is 7. Nothing makes
            // ProjectID unique, so a project may own any number of rows. A cascade fails as a
            // whole when it reaches a child row that another table still references without
            // cascade, as ProjectShadingWindows and ProjectDLEAssignments do.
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
            
            // Holds a project's DLA settings, one row per identity ProjectDLAID. Only ProjectID
            // and the two redundancy criteria doubles are NOT NULL. With no default, an insert
            // that omits DLADaylightFactorRedundancyCriteria or DLAIlluminanceRedundancyCriteria
            // fails, while every criterion, ER and GLA column after them may stay null. Nullable
            // ints such as ERClimateZone carry no check constraint, so the database accepts any
            // value. Rows here are the parents of dbo.ProjectDLACategoryAssigments.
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
            
            // The cascading key on ProjectDLAID means deleting a DLA row, or a project that
            // cascades to it, also removes its category assignments. ProjectComponentID and
            // ComponentID are NOT NULL but have no foreign key. The database therefore accepts
            // values that match no row and keeps the assignment when that component goes.
            // DLACategoryID is stored as nvarchar(max) text, not as a key to another table.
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
            
            // Holds a project's window allocation lists as nvarchar(max) text plus one NOT NULL
            // flag. SaveRetrievedWindowGeometryToProject has no default, so every insert must give
            // it a value. Otherwise the table follows the per-project pattern of a cascading
            // ProjectID key and an IX_ProjectID index.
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
            
            // A child of ProjectDLEs through ProjectDLEID, with cascade, so removing a DLE row
            // removes its analysis parameters. BlindOrPV is required, and AssociatedID is a
            // nullable int tied to no table. dbo.ProjectDLEAssignments points here without
            // cascade. A parameter row that still has assignments therefore cannot be deleted, and
            // a cascade from ProjectDLEs or Projects that reaches such a row fails.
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
            
            // Holds a project's DLE settings. DLECalculationMethod is the only NOT NULL column
            // besides the keys, so an insert must supply it.
            // DLEBGZAssignmentLineWindowAreaTolerancePlusMinus is stored as text rather than a
            // number, so the database does no range checking on it. Deleting a row here cascades
            // to dbo.ProjectDLEAnalysisParameters.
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
            
            // Unlike the other project tables, this one has no ProjectID. A row reaches its
            // project only through the nullable ProjectDLEAnalysisParameter_AnalysisParameterID
            // column. That key has no cascade, so deleting a parameter while assignments point at
            // it fails. An assignment whose key is null belongs to no parameter at all. DLEType is
            // the only other NOT NULL column. The index name, IX_ plus that long column name, is
            // rebuilt the same way when Down drops it.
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
            
            // Stores DOC settings per project. Only ProjectID, DOCCalculationsMethod and
            // DOCContributionsToCalculate are NOT NULL, so an insert must set both ints. The month
            // selection and the two table time types are nullable ints. Columns such as
            // DOCZonesKeys and DOCTargetKeys are nvarchar(max) text, so the database does not
            // check them against any table.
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
            
            // Stores EVA settings per project with the usual cascading ProjectID key. LastUpdate
            // is the only NOT NULL column besides the keys; as a datetime without default it must
            // be set on every insert. CreationUser and LastUser are free text tied to no user
            // table. EVLimitValue and EVStatMethodValue are nullable, so null and zero are
            // distinct stored values.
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
            
            // Stores GBF values per project. Paired Display and Model columns exist for each outer
            // wall, roof and roof window R and U value, for the window R and U values and for the
            // window G total, all nullable floats. The ten EUE and EC ints are NOT NULL without
            // defaults, so every insert must give all ten. ProjectPurpose is a nullable bit and
            // can hold true, false or null.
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
            
            // ProjectID is NOT NULL and indexed but has no foreign key, so the database does not
            // check it. Window_StateID and ProjectShading_ProjectShadingID are nullable and
            // non-cascading, so a row may point at neither. While a row points at a state or a
            // shading, that row in dbo.ProjectWindowsStates or dbo.ProjectShadings cannot be
            // deleted. WindowState and ShadingState are separate required ints.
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
            
            // StateID is the key but not an identity column, so each insert chooses its value.
            // Because ProjectID is not part of the key, the value must be unique across all
            // projects, not only within one, and inserting an existing StateID fails.
            // ActiveWindowListIDs and PreferedShadingListIDs are nvarchar(max) text, not foreign
            // keys.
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
            
            // Identity-keyed shading rows per project, each with a required State int and an
            // optional Name. ProjectShadingWindows refers to these rows without cascade. Deleting
            // a shading, directly or through its project, therefore fails while any shading window
            // still points at it.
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
            
            // Every bit column and HeatingSetback are NOT NULL with no default, so an insert must
            // give all ten flags, ActivePropertyID and HeatingSetback. IsDefaultScenario has no
            // unique constraint, so the database allows several default scenarios in one project,
            // or none. ActivePropertyID is tied to no table. ScenarioJobs, ScenarioElements and
            // SimulationModels key their rows partly by ProjectSimulationScenarioID.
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
            
            // The key is ProjectID, ProjectSimulationScenarioID and JobNumber. JobNumber is a
            // uniqueidentifier with no database default, so the inserting code supplies a Guid for
            // each job, and one scenario may hold many jobs. The two foreign keys are checked
            // separately, so nothing forces ProjectID to equal the scenario's own ProjectID.
            // StateCalculation and StateOverall are required ints without constraints.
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
            
            // There is no surrogate key. The four-part key ProjectID, ProjectSimulationScenarioID,
            // Number and WorkflowElementID makes only the full combination unique. For example,
            // rows (1, 2, 1, 5) and (1, 2, 1, 6) can coexist, while a second (1, 2, 1, 5) fails.
            // One Number may list several workflow elements, and one element may appear under
            // several Numbers. WorkflowElementID has no foreign key.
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
            
            // Holds zone geometry as nvarchar(max) text, one row per identity ProjektZoneID, with
            // the cascading ProjectID pattern. A project may have any number of zones, and the
            // database neither parses nor checks the geometry string.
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
            
            // Grid rows per project. The height and the two spacing values are nullable floats
            // without check constraints. A grid can therefore exist with no spacing set, and zero
            // or negative spacings are accepted. ReferenceID is text with no foreign key.
            // dbo.SensorGridPoints refers to SensorGridID.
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
            
            // Each point carries both ProjectID and SensorGridID, each with its own foreign key
            // and index. The database checks each value against its own table, but not that the
            // grid belongs to the same project. The five rotation, orientation and factor doubles
            // are NOT NULL with no default, so an insert must give each. CGSPRotationAxis and
            // SensorPointPositionToContainerCenter are text, so their format is not checked.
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
            
            // The key is ProjectID, ProjectSimulationScenarioID and Index, so a scenario holds at
            // most one model per Index value, and inserting the same Index twice fails. Index is
            // an ordinary int, not an identity, so the caller numbers the models and gaps are
            // allowed. WindowsStateID is required but tied to dbo.ProjectWindowsStates by no
            // foreign key.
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

            // Identity-keyed table holding the NextWaybillId, NextShiftId and NextGrouppingId
            // counters. The database does not limit it to one row and does not advance the
            // counters itself. NextGrouppingId is the only nullable column, so the other three
            // must be given on insert.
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
            
            // Each driver needs a CompanyId and has five nullable pointers to its latest and
            // target locations and its waybill. None of the six foreign keys cascades. A company,
            // waybill, vehicle location or section location that a driver still points at cannot
            // be deleted until that column is changed or cleared. LastVehicleLocationId and
            // LastVehicleTargetId both reference dbo.VehicleLocation through two distinct
            // constraints; the two section columns do the same for dbo.SectionLocation.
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
            
            // Version, here and in the other tables of this group, is a rowversion column. SQL
            // Server writes a new 8-byte value on every insert and update of the row, so callers
            // never set it, and a table can hold only one such column. ExternalId is required and
            // capped at 50 characters but is not unique, so two product types may share one
            // external id.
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
            
            // Ties a measurement point's external id to a product type. ProductTypeId is a
            // required, non-cascading foreign key, so a product type that still has mass rows
            // cannot be deleted. MinimumFlow and NominalFlow are required ints, and the database
            // does not check that one is below the other.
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
            
            // Records a mass and a volume for one vehicle location. VehicleLocationId is required
            // and ProductTypeMass_Id optional, and neither key cascades, so deleting a vehicle
            // location that still has product masses fails. Mass and Volume are required ints, so
            // fractional values cannot be stored.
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
            
            // One row per position report, tied to dbo.Vehicle by a required, non-cascading
            // VehicleId. Most FMS and sensor readings are short text capped at 30 characters, with
            // FmsTotalVehicleWeight capped at 50. SQL Server rejects an insert whose value is
            // longer, so a 31-character FmsFuel string fails rather than being cut. Only OdoMeter
            // and FmsEngineHours are numeric readings, and both are nullable.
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
            
            // Vehicle and VehicleLocation point at each other: a location requires its VehicleId,
            // while a vehicle's LastVehicleLocationId is nullable. A vehicle must therefore be
            // inserted with a null last location before its first location row, and be updated
            // afterwards. No key here cascades. Deleting a vehicle therefore first needs its
            // LastVehicleLocationId cleared and its rows in VehicleLocation and VehicleDriver
            // removed. ExternalId and AlphaCode are required, each capped at 50 characters.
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
            
            // Pairs a vehicle with a driver. Both ids are required, while StartTimestamp and the
            // two location ids are optional. None of the four foreign keys cascades, so referenced
            // vehicles, drivers and locations cannot be deleted while rows here point at them. No
            // unique constraint covers VehicleId and DriverId, so the same pair can be stored more
            // than once.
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
            
            // GeofenceExternalId is the only required text, capped at 60 characters. The other
            // text columns stop at 50 or 120 characters, except Zipcode at 30,
            // AssignedVehicleExternalId at 20, ResourceExternalId at 31 and JobTag at 11, and a
            // longer value makes the insert fail. CompanyWaybillId is a nullable bigint with no
            // foreign key. SectionLocation_Id and VehicleLocation_Id, by contrast, are nullable,
            // non-cascading and indexed keys.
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
            
            // Has no foreign keys, and no table in this migration references it.
            // GeofenceExternalId is required but capped at 50 characters, while dbo.Waypoint
            // allows 60 for its column of the same name. An id of 51 to 60 characters therefore
            // fits there but fails here.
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
            
            // Every column is NOT NULL, and no foreign key leads out of this table, so a row can
            // be inserted on its own. Driver, VehicleDriver and Waypoint point into it without
            // cascade, so a referenced row cannot be deleted. Latitude, Longitude, Speed and
            // Heading are floats without check constraints, so any value is accepted, including
            // out-of-range coordinates.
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
            
            // The identity key is CompanyAppointmentId rather than Id. CompanyId and
            // NextAppointmentId are stored without foreign keys, so the database checks neither,
            // and a NextAppointmentId chain may point at a missing row or loop back. Time and
            // EndTime are required ints, and nothing checks that EndTime is not below Time.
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

            // Each booking joins one row of dbo.Restaurants, through TripEntity_Id, to one row of
            // dbo.Tables. Both keys are required and cascade, so deleting either parent removes
            // its bookings. No unique constraint covers the pair, so the same table can be booked
            // twice for one restaurant row. This group calls this.CreateTable, which is the same
            // method call as CreateTable without the prefix.
            this.CreateTable(
                "dbo.TableBookings",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        TripEntity_Id = c.Long(nullable: false),
                        TableEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Restaurants", t => t.TripEntity_Id, cascadeDelete: true)
                .ForeignKey("dbo.Tables", t => t.TableEntity_Id, cascadeDelete: true)
                .Index(t => t.TripEntity_Id)
                .Index(t => t.TableEntity_Id);
            
            // Belongs to one organization and one location, both required and declared with
            // cascadeDelete: false. An organization or location cannot be deleted while a
            // restaurant still refers to it. Name and Address are optional, capped at 50 and 250
            // characters.
            this.CreateTable(
                "dbo.Restaurants",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        Address = c.String(maxLength: 250),
                        OrganizationEntity_Id = c.Long(nullable: false),
                        LocationEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Locations", t => t.LocationEntity_Id, cascadeDelete: false)
                .ForeignKey("dbo.Organizations", t => t.OrganizationEntity_Id, cascadeDelete: false)
                .Index(t => t.OrganizationEntity_Id)
                .Index(t => t.LocationEntity_Id);
            
            // Every location must name its organization, location type and exposition; the
            // evacuation area is optional. Only the exposition key cascades: deleting an
            // exposition deletes its locations, unless a restaurant, user or floor plan still
            // refers to one of them, in which case the delete fails. PersonsTookPlaceIn_Id is NOT
            // NULL but has no foreign key, so any bigint is accepted, and an insert must supply
            // it.
            this.CreateTable(
                "dbo.Locations",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        Bookable = c.Boolean(nullable: false),
                        EvacuationAreaEntity_Id = c.Long(),
                        OrganizationEntity_Id = c.Long(nullable: false),
                        LocationTypeEntity_Id = c.Long(nullable: false),
                        PersonsTookPlaceIn_Id = c.Long(nullable: false),
                        ExpositionEntity_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.EvacuationAreas", t => t.EvacuationAreaEntity_Id)
                .ForeignKey("dbo.Expositions", t => t.ExpositionEntity_Id, cascadeDelete: true)
                .ForeignKey("dbo.Organizations", t => t.OrganizationEntity_Id, cascadeDelete: false)
                .ForeignKey("dbo.LocationTypes", t => t.LocationTypeEntity_Id, cascadeDelete: false)
                .Index(t => t.EvacuationAreaEntity_Id)
                .Index(t => t.OrganizationEntity_Id)
                .Index(t => t.LocationTypeEntity_Id)
                .Index(t => t.ExpositionEntity_Id);
            
            // Holds three required ids, CreatedByUserId, CreatedByLocationId and ContactedUserId,
            // with no foreign keys at all. The database does not check them against dbo.Users or
            // dbo.Locations, and deleting a user leaves these rows in place. The two Receive flags
            // are NOT NULL without default.
            this.CreateTable(
                "dbo.Contacts",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ReceiveNews = c.Boolean(nullable: false),
                        ReceiveUserMessages = c.Boolean(nullable: false),
                        CreatedByUserId = c.Long(nullable: false),
                        CreatedByLocationId = c.Long(nullable: false),
                        ContactedUserId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each user must name a location through LocationEntity_Id, a required key without
            // cascade, so a location that still has users cannot be deleted. EMailAddress is
            // optional, capped at 100 characters, and has no unique index, so two users may share
            // an address. The phone columns stop at 30 characters.
            this.CreateTable(
                "dbo.Users",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        FirstName = c.String(maxLength: 50),
                        LastName = c.String(maxLength: 100),
                        EMailAddress = c.String(maxLength: 100),
                        PhoneNumber = c.String(maxLength: 30),
                        CellPhoneNumber = c.String(maxLength: 30),
                        ReceiveNews = c.Boolean(nullable: false),
                        ReceiveUserMessages = c.Boolean(nullable: false),
                        LocationEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Locations", t => t.LocationEntity_Id, cascadeDelete: false)
                .Index(t => t.LocationEntity_Id);
            
            // Each area belongs to one organization through a required, non-cascading key.
            // Locations refer back to areas through an optional key, so an area can be removed
            // only after the locations using it are cleared or moved.
            this.CreateTable(
                "dbo.EvacuationAreas",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        OrganizationEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Organizations", t => t.OrganizationEntity_Id, cascadeDelete: false)
                .Index(t => t.OrganizationEntity_Id);
            
            // Restaurants, Locations, EvacuationAreas, LocationTypes, Persons and Tables all
            // require an organization, and none of those six keys cascades. An organization can
            // therefore be deleted only after every such row is gone. Each organization must in
            // turn name a standard language from dbo.Languages, which blocks deleting a language
            // that is still in use.
            this.CreateTable(
                "dbo.Organizations",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        Address = c.String(maxLength: 250),
                        LogoUrl = c.String(maxLength: 250),
                        StandardLanguageEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Languages", t => t.StandardLanguageEntity_Id, cascadeDelete: false)
                .Index(t => t.StandardLanguageEntity_Id);
            
            // Name and FloorPlanUrl are both required, capped at 50 and 250 characters. Each plan
            // belongs to one location through a non-cascading key. Positions refer to plans the
            // same way, and TableLocations refer to positions. Deleting a location with plans
            // therefore goes TableLocations first, then positions, then plans, then the location.
            this.CreateTable(
                "dbo.FloorPlans",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        FloorPlanUrl = c.String(nullable: false, maxLength: 250),
                        LocationEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Locations", t => t.LocationEntity_Id, cascadeDelete: false)
                .Index(t => t.LocationEntity_Id);
            
            // Stores a point on a floor plan as required X and Y bigints. The database sets no
            // range, so negative or very large coordinates are accepted. TableLocations refer to
            // positions without cascade.
            this.CreateTable(
                "dbo.FloorPlanPositions",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        X = c.Long(nullable: false),
                        Y = c.Long(nullable: false),
                        FloorPlanEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.FloorPlans", t => t.FloorPlanEntity_Id, cascadeDelete: false)
                .Index(t => t.FloorPlanEntity_Id);
            
            // Holds only an int identity key and its organization key. Locations refer to types
            // through LocationTypeEntity_Id without cascade, so a type still in use cannot be
            // deleted.
            this.CreateTable(
                "dbo.LocationTypes",
                c => new 
                    {
                        Id = c.Int(nullable: false, identity: true),
                        OrganizationEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Organizations", t => t.OrganizationEntity_Id, cascadeDelete: false)
                .Index(t => t.OrganizationEntity_Id);
            
            // QRCodeData is required text of up to 250 characters with no unique index, so two
            // persons may carry the same data. The organization column is named OrganizationId
            // rather than OrganizationEntity_Id, which gives the index name IX_OrganizationId that
            // Down uses to drop it.
            this.CreateTable(
                "dbo.Persons",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        QRCodeData = c.String(nullable: false, maxLength: 250),
                        OrganizationId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Organizations", t => t.OrganizationId, cascadeDelete: false)
                .Index(t => t.OrganizationId);
            
            // Each table belongs to one organization and needs a Name of at most 50 characters.
            // TableBookings reference these rows with cascade, TableLocations without. Deleting a
            // table would remove its bookings, but the delete fails as a whole while a table
            // location still points at it.
            this.CreateTable(
                "dbo.Tables",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        OrganizationEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Organizations", t => t.OrganizationEntity_Id, cascadeDelete: false)
                .Index(t => t.OrganizationEntity_Id);
            
            // Places a table at a floor-plan position. Both keys are required and non-cascading.
            // No unique constraint covers either column, so one table may sit at several positions
            // and one position may hold several tables.
            this.CreateTable(
                "dbo.TableLocations",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        TableEntity_Id = c.Long(nullable: false),
                        FloorPlanPositionEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Tables", t => t.TableEntity_Id, cascadeDelete: false)
                .ForeignKey("dbo.FloorPlanPositions", t => t.FloorPlanPositionEntity_Id, cascadeDelete: false)
                .Index(t => t.TableEntity_Id)
                .Index(t => t.FloorPlanPositionEntity_Id);
            
            // Has no foreign keys. Every counter and flag is NOT NULL without default, so an
            // insert must give each. The database does not check how the counters relate, for
            // example that CheckOuts plus UnknownCheckOuts stays at or below CheckIns. Hash and
            // HashPar hold at most 128 characters. UpdateTimeStamp may stay null, while
            // CreateTimeStamp must be set.
            this.CreateTable(
                "dbo.CapacityLimits",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        CapaciyLimit = c.Int(nullable: false),
                        BaseLimit = c.Int(nullable: false),
                        PersonCount = c.Int(nullable: false),
                        CurrentUtilization = c.Int(nullable: false),
                        SettingModeAutomatically = c.Boolean(nullable: false),
                        Working = c.Boolean(nullable: false),
                        CapacityLimitBehaviourId = c.Int(nullable: false),
                        CapacityLogThreshold = c.Int(nullable: false),
                        CapacityLogAlwaysCount = c.Int(nullable: false),
                        Logging = c.Boolean(nullable: false),
                        LoggingStart = c.Long(nullable: false),
                        MaxCapacityExceeding = c.Int(nullable: false),
                        CheckIns = c.Int(nullable: false),
                        CheckOuts = c.Int(nullable: false),
                        UnknownCheckOuts = c.Int(nullable: false),
                        Hash = c.String(maxLength: 128),
                        HashPar = c.String(maxLength: 128),
                        CreateTimeStamp = c.DateTime(nullable: false),
                        UpdateTimeStamp = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Pairs a ParentTemplateId with a ChildLocationId. Both are required bigints without
            // foreign keys, so the database checks neither against dbo.Locations, and no unique
            // constraint stops the same pair from being stored twice.
            this.CreateTable(
                "dbo.ComboLocations",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ParentTemplateId = c.Long(nullable: false),
                        ChildLocationId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Contains only its int identity key, so an insert supplies no column values at all.
            // dbo.Locations refers to it through the only cascading key that Locations has.
            this.CreateTable(
                "dbo.Expositions",
                c => new 
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);
            
            // Has no foreign keys, so DeviceId and PosiitonsListId are plain numbers not checked
            // against any table. TimePeriodStart and TimePeriodEnd are required bigints, and
            // nothing checks that the end is not before the start.
            this.CreateTable(
                "dbo.TracingPositions",
                c => new 
                    {
                        Id = c.Int(nullable: false, identity: true),
                        PositionOrdinal = c.Int(nullable: false),
                        DeviceId = c.Long(nullable: false),
                        TimePeriodStart = c.Long(nullable: false),
                        TimePeriodEnd = c.Long(nullable: false),
                        PosiitonsListId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // LanguageCode is required and limited to two characters, so a five-character value
            // such as en-US fails. It has no unique index, so two rows may share a code. Because
            // StandardLanguageEntity_Id on dbo.Organizations is required, a language row must
            // exist before any organization can be inserted.
            this.CreateTable(
                "dbo.Languages",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        LanguageCode = c.String(nullable: false, maxLength: 2),
                        LanguageName = c.String(nullable: false, maxLength: 100),
                    })
                .PrimaryKey(t => t.Id);

            // Creates the base tables. Foreign keys name tables this step never creates, so those
            // tables must already exist in the database before it runs.
            // ScheduledTaskStatus and ApplyAsyncronously are nullable longs, so a message may have
            // neither link; each gets an index to back its foreign key.
            CreateTable(
                "dbo.Message",
                t => new
                    {
                        MessageID = t.Long(nullable: false, identity: true),
                        MessageType = t.Long(nullable: false),
                        RevisionClass = t.String(maxLength: 50),
                        ScheduledTaskStatus = t.Long(),
                        ApplyAsyncronously = t.Long(),
                        BodyDocument = t.String(maxLength: 120),
                        Comments = t.String(maxLength: 250),
                        RequestReExecution = t.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.MessageID)
                .ForeignKey("dbo.ScheduledTask", t => t.ScheduledTaskStatus)
                .ForeignKey("dbo.RuleStatus", t => t.ApplyAsyncronously)
                .Index(t => t.ScheduledTaskStatus)
                .Index(t => t.ApplyAsyncronously);
            
            // Three foreign keys point at dbo.TypReviewableObject, dbo.EquipmentClass and
            // dbo.ListStatus, tables this migration never creates. ItemType and Site are optional,
            // but Status is required, so every item needs an existing status row. Columns declared
            // with unicode: false become varchar rather than nvarchar. Comments, having no
            // maxLength, becomes varchar(max).
            CreateTable(
                "dbo.Item",
                t => new
                    {
                        ItemId = t.Long(nullable: false, identity: true),
                        ItemType = t.Long(),
                        Site = t.Long(),
                        ItemName = t.String(unicode: false, maxLength: 50),
                        Status = t.Long(nullable: false),
                        RevisionClass = t.String(unicode: false, maxLength: 120),
                        Comments = t.String(unicode: false),
                        LockList = t.Boolean(nullable: false),
                        recipeReconcileFlag = t.Boolean(nullable: false),
                        changeEntity = t.Int(nullable: false),
                        PriorityForRAC = t.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ItemId)
                .ForeignKey("dbo.TypReviewableObject", t => t.ItemType)
                .ForeignKey("dbo.EquipmentClass", t => t.Site)
                .ForeignKey("dbo.ListStatus", t => t.Status)
                .Index(t => t.ItemType)
                .Index(t => t.Site)
                .Index(t => t.Status);
            
            // A standalone table with no foreign keys. DateRevised is required and has no default,
            // so every insert must supply it. Name and Comment are varchar, capped at 50 and 250
            // characters.
            CreateTable(
                "dbo.ItemList",
                t => new
                    {
                        ItemListId = t.Long(nullable: false, identity: true),
                        DateRevised = t.DateTime(nullable: false, precision: 0),
                        Name = t.String(unicode: false, maxLength: 50),
                        Comment = t.String(unicode: false, maxLength: 250),
                    })
                .PrimaryKey(t => t.ItemListId);
            
            // Holds only an identity key and an optional RuleClass of up to 240 non-Unicode
            // characters. No other table in this migration references it.
            CreateTable(
                "dbo.Rule",
                t => new
                    {
                        RuleID = t.Long(nullable: false, identity: true),
                        RuleClass = t.String(unicode: false, maxLength: 240),
                    })
                .PrimaryKey(t => t.RuleID);
            
            // SignedBy is an optional key to dbo.Approvers, a table this migration does not
            // create, so scripts with a null SignedBy can be stored even when no approver row
            // exists. The four flags and TriggerEventType are NOT NULL without default.
            // ApplyAsyncronously is a bit here, while dbo.Message has a bigint key column of the
            // same name, and the schema does not relate the two.
            CreateTable(
                "dbo.Script",
                t => new
                    {
                        ScriptId = t.Long(nullable: false, identity: true),
                        Buildscript = t.String(unicode: false, maxLength: 120),
                        Rundescription = t.String(unicode: false, maxLength: 250),
                        SignedBy = t.Long(),
                        ApplyAsyncronously = t.Boolean(nullable: false),
                        IsCallable = t.Boolean(nullable: false),
                        IsTrigger = t.Boolean(nullable: false),
                        TriggerEventType = t.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ScriptId)
                .ForeignKey("dbo.Approvers", t => t.SignedBy)
                .Index(t => t.SignedBy);
            
            // Has no foreign keys; no column ties an entry to dbo.Script. script_text is capped at
            // 250 non-Unicode characters, so longer text fails on insert, and entity_type is a
            // required int.
            CreateTable(
                "dbo.ScriptEntry",
                t => new
                    {
                        ScriptEntryID = t.Long(nullable: false, identity: true),
                        script_text = t.String(unicode: false, maxLength: 250),
                        entity_type = t.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ScriptEntryID);

            // Up creates fourteen independent tables. No foreign keys or indexes besides the primary
            // keys are declared, so the order of the CreateTable calls has no effect on whether the
            // migration succeeds.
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
            
            // BusinessLineID is required but has no foreign key, so the database does not check it
            // against dbo.BusinessLine, whose own key column is ID. CourseCategoryID and
            // CreatedByID are optional bigints, also unchecked. All seven bit columns and
            // MQAPercentimeter are NOT NULL without default, so an insert must supply each.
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
            
            // ClassAdvisorGroupID is required but tied to no table, so deleting a row in
            // dbo.ClassAdvisorGroup leaves rows here pointing at nothing. BlockOrder is nullable.
            CreateTable(
                "dbo.BlockPeriodTimeFrame",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        BlockOrder = c.DateTime(),
                        ClassAdvisorGroupID = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // CreationDate and ConfirmationDate are required datetime columns without defaults, so
            // every insert must set both. SchoolYearID and the template id are required bigints
            // with no foreign key, and MAEndTypeID is optional. FlexScale and LockingScope are
            // required ints without check constraints.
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
            
            // ID is the key but not an identity column, so the caller chooses each value, and a
            // duplicate ID fails. None of the id columns has a foreign key. CalendarYear holds at
            // most two characters, and Version at most 50.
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
            
            // Identity-keyed rows with a required start and end date and an optional Name of up to
            // 250 characters. Nothing checks that EndCalendarDate is not before StartCalendarDate.
            // SchoolCalendarID and the template id are stored without foreign keys.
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
            
            // Holds one nullable nvarchar(max) TimeframeGroupver value per identity row. No index
            // besides the primary key is declared, and no other table points here.
            CreateTable(
                "dbo.Timeframe",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        TimeframeGroupver = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            // Same shape as dbo.Timeframe: an identity ID plus one unlimited text column,
            // TimeframeVersionData, which may be null.
            CreateTable(
                "dbo.TimeframeVersion",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        TimeframeVersionData = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            // The key is a string of up to 128 characters that the caller supplies, because a
            // string column cannot be an identity; a duplicate Id fails. Name is optional, capped
            // at 256 characters, and has no unique index, so two roles may share a name.
            CreateTable(
                "dbo.Roles",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        Name = c.String(maxLength: 256),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each row holds a start and an end date, and also CalendarDateDay and
            // CalendarDateMonth as separate ints. The database neither checks that these agree
            // with the dates nor limits their values. MarkingPeriodID is optional and has no
            // foreign key to dbo.MarkingPeriod.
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
            
            // As in dbo.MarkingPeriod, ID is not an identity, so each insert chooses it.
            // HolidayCode is capped at two characters and Holiday at 50. CalendarID is optional
            // and has no foreign key. IsSchoolCalendarDate and IsActive are ints, not bits, so
            // they can hold any number, not only 0 or 1.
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
            
            // Identity rows with required SchoolCalendarID and SchoolYearID bigints, neither
            // checked against another table. No unique constraint stops two rows with the same
            // calendar, year and StartCalendarDate value.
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
            
            // TimeFrameName is required and capped at 50 characters, and TimeFrameNumber is a
            // required int. No unique constraint covers SchoolCalendarDetailID with
            // TimeFrameNumber, so one calendar detail may hold two frames with the same number.
            CreateTable(
                "dbo.SchoolCalendarTimeFrame",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        SchoolCalendarDetailID = c.Long(nullable: false),
                        TimeFrameName = c.String(nullable: false, maxLength: 50),
                        TimeFrameNumber = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Holds one required bigint, TimeframeGroupimpl, per identity row, with no foreign
            // key.
            CreateTable(
                "dbo.Timeframegroup",
                c => new
                    {
                        ID = c.Long(nullable: false, identity: true),
                        TimeframeGroupimpl = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ID);

            // Every job needs a JobCategoryIdFk. The key cascades, so deleting a row in
            // dbo.TMEJobCategory deletes all its jobs. Side is a required int, and ReceivedFrom is
            // optional text of up to 250 characters.
            CreateTable(
                "dbo.TMEJob",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        JobCategoryIdFk = c.Long(nullable: false),
                        Timestamp = c.DateTime(nullable: false),
                        Side = c.Int(nullable: false),
                        ReceivedFrom = c.String(maxLength: 250),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEJobCategory", t => t.JobCategoryIdFk, cascadeDelete: true)
                .Index(t => t.JobCategoryIdFk);
            
            // TelegramUniqueId is required but has no unique index, so two categories may carry
            // the same value; only Id is unique.
            CreateTable(
                "dbo.TMEJobCategory",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        TelegramUniqueId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Ties a ReturnCode to a required account and a required user, with one index per key
            // column. Each key is validated against its own table only, so nothing checks that the
            // user belongs to the same account.
            CreateTable(
                "dbo.TMEReturn",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AccountIdFk = c.Long(nullable: false),
                        UserIdFk = c.Long(nullable: false),
                        ReturnCode = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEAccount", t => t.AccountIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMEUser", t => t.UserIdFk, cascadeDelete: true)
                .Index(t => t.AccountIdFk)
                .Index(t => t.UserIdFk);
            
            // TMEUser, TMEAddAccount, TMEReturn, TMEConfigPayoutUpload, TMETransactionSession,
            // TMEPictures and TMEPicturesTransaction each require an AccountIdFk pointing here,
            // declared with cascadeDelete. AccountNo and BankNo are required ints. IBAN is
            // optional varchar(max) with no length or format check.
            CreateTable(
                "dbo.TMEAccount",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AccountNo = c.Int(nullable: false),
                        BankNo = c.Int(nullable: false),
                        IBAN = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The key column is BankNo, a bigint identity, so TMEConfigPayoutUpload.IBANIdFk holds
            // a BankNo value, not an IBAN string. BankId and AccountProviderIdFk are required
            // ints. The provider key cascades, so deleting a row in dbo.TMEAccountProvider deletes
            // its rows here.
            CreateTable(
                "dbo.TMEIban",
                c => new
                    {
                        BankNo = c.Long(nullable: false, identity: true),
                        BankId = c.Int(nullable: false),
                        AccountProviderIdFk = c.Int(nullable: false),
                        BankName = c.String(unicode: false),
                        BIC = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.BankNo)
                .ForeignKey("dbo.TMEAccountProvider", t => t.AccountProviderIdFk, cascadeDelete: true)
                .Index(t => t.AccountProviderIdFk);
            
            // Holds a provider Name as optional varchar(max) under an int identity key. TMEIban
            // refers to it through AccountProviderIdFk, which is also an int, so the two key types
            // match.
            CreateTable(
                "dbo.TMEAccountProvider",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each user belongs to one account through a required, cascading AccountIdFk. Token is
            // a required uniqueidentifier with no default and no unique index. The inserting code
            // must supply it, and the database does not stop two users from sharing one. Age and
            // Rank are required ints without range checks, and IsActive and IsAdmin must be given
            // on insert.
            CreateTable(
                "dbo.TMEUser",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AccountIdFk = c.Long(nullable: false),
                        Name = c.String(unicode: false),
                        Age = c.Int(nullable: false),
                        Rank = c.Int(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        IsAdmin = c.Boolean(nullable: false),
                        Token = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEAccount", t => t.AccountIdFk, cascadeDelete: true)
                .Index(t => t.AccountIdFk);
            
            // Adds a required IdentityNo to an account. The cascading AccountIdFk and its index
            // IX_AccountIdFk follow the pattern used across this group. No unique constraint
            // limits an account to one row here.
            CreateTable(
                "dbo.TMEAddAccount",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AccountIdFk = c.Long(nullable: false),
                        IdentityNo = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEAccount", t => t.AccountIdFk, cascadeDelete: true)
                .Index(t => t.AccountIdFk);
            
            // Has three required flags and no foreign keys, so nothing ties a row to an account or
            // user, and the database allows any number of rows.
            CreateTable(
                "dbo.TMEConfigAddAccountUpload",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AllowAccountData = c.Boolean(nullable: false),
                        UploadPictures = c.Boolean(nullable: false),
                        UploadFaceSearchLicense = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each row names a user, an account and a TMEIban row, all three required, declared
            // with cascadeDelete and indexed. The row also has its own IBAN text column, which the
            // database does not compare with the referenced row. The limit columns are required
            // ints without check constraints. MinAge above MaxAge, or any FaceMatchProbability
            // value, is therefore accepted.
            CreateTable(
                "dbo.TMEConfigPayoutUpload",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        UserIdFk = c.Long(nullable: false),
                        AccountIdFk = c.Long(nullable: false),
                        IBANIdFk = c.Long(nullable: false),
                        IBAN = c.String(unicode: false),
                        MaxNumberPayouts = c.Int(nullable: false),
                        MaxUploadCounter = c.Int(nullable: false),
                        UploadAmount = c.Int(nullable: false),
                        MinAge = c.Int(nullable: false),
                        MaxAge = c.Int(nullable: false),
                        FaceMatchProbability = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEUser", t => t.UserIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMEAccount", t => t.AccountIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMEIban", t => t.IBANIdFk, cascadeDelete: true)
                .Index(t => t.UserIdFk)
                .Index(t => t.AccountIdFk)
                .Index(t => t.IBANIdFk);
            
            // A payout needs both a transaction session and a payout configuration, each through a
            // required key declared with cascadeDelete. Iban is free varchar(max) text,
            // independent of dbo.TMEIban. Amount, Status and MaxUploadCounter are required ints,
            // so Amount cannot hold fractional values.
            CreateTable(
                "dbo.TMEPayout",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        TxSessionIdFk = c.Long(nullable: false),
                        ConfigIdFk = c.Long(nullable: false),
                        Iban = c.String(unicode: false),
                        Amount = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        MaxUploadCounter = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEConfigPayoutUpload", t => t.ConfigIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMETransactionSession", t => t.TxSessionIdFk, cascadeDelete: true)
                .Index(t => t.TxSessionIdFk)
                .Index(t => t.ConfigIdFk);
            
            // Holds five required counters for one account and one user. None has a default, so
            // every insert sets all five, and no constraint keeps them non-negative. IsConfirmed
            // is nullable, so a session may be true, false or null. TMEPayout rows point here
            // through TxSessionIdFk.
            CreateTable(
                "dbo.TMETransactionSession",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AccountIdFk = c.Long(nullable: false),
                        UserIdFk = c.Long(nullable: false),
                        UploadCounter = c.Int(nullable: false),
                        TransferCounter = c.Int(nullable: false),
                        PayoutCounter = c.Int(nullable: false),
                        IdentityCounter = c.Int(nullable: false),
                        FailedCounter = c.Int(nullable: false),
                        IsConfirmed = c.Boolean(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEUser", t => t.UserIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMEAccount", t => t.AccountIdFk, cascadeDelete: true)
                .Index(t => t.UserIdFk)
                .Index(t => t.AccountIdFk);
            
            // Holds results for one payout through the cascading PayoutIdFk. Nothing makes
            // PayoutIdFk unique, so a payout may have several detail rows. ReferenceNo,
            // ExternalReferenceNo and the four result ints are required without defaults, and the
            // IdThief flag must be set on insert.
            CreateTable(
                "dbo.TMEPayoutDetails",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        PayoutIdFk = c.Long(nullable: false),
                        ReferenceNo = c.Int(nullable: false),
                        PayResult = c.Int(nullable: false),
                        ExecuteResult = c.Int(nullable: false),
                        ConfirmResult = c.Int(nullable: false),
                        StatusResult = c.Int(nullable: false),
                        IdThief = c.Boolean(nullable: false),
                        ExternalReferenceNo = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEPayout", t => t.PayoutIdFk, cascadeDelete: true)
                .Index(t => t.PayoutIdFk);
            
            // Holds a MaxUploadCounter per payout. TMEPayout has its own MaxUploadCounter column,
            // and the database does not keep the two in step. PayoutIdFk is not unique, so a
            // payout may have several rows here.
            CreateTable(
                "dbo.TMEPayoutMaxUploadCounter",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        PayoutIdFk = c.Long(nullable: false),
                        MaxUploadCounter = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEPayout", t => t.PayoutIdFk, cascadeDelete: true)
                .Index(t => t.PayoutIdFk);
            
            // Each picture names an account, a user and a pictures transaction, all three
            // required, declared with cascadeDelete and indexed. No and ExamUserId are required
            // ints; ExamUserId has no foreign key. TimestampDelivery, ImageDecline and
            // ImageDeclineFeedback are nullable, so a picture can be inserted without them. TMFace
            // and the three face result tables all point here.
            CreateTable(
                "dbo.TMEPictures",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AccountIdFk = c.Long(nullable: false),
                        UserIdFk = c.Long(nullable: false),
                        TransactionIdFk = c.Long(nullable: false),
                        Timestamp = c.DateTime(nullable: false),
                        No = c.Int(nullable: false),
                        ExamUserId = c.Int(nullable: false),
                        TimestampDelivery = c.DateTime(),
                        ImageDecline = c.Int(),
                        ImageDeclineFeedback = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEAccount", t => t.AccountIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMEUser", t => t.UserIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMEPicturesTransaction", t => t.TransactionIdFk, cascadeDelete: true)
                .Index(t => t.AccountIdFk)
                .Index(t => t.UserIdFk)
                .Index(t => t.TransactionIdFk);
            
            // TMEPictures rows point here through TransactionIdFk, so one transaction row can own
            // many pictures. TimestampUpload is required and TimestampDelivery optional, both
            // datetime. UserInterface and DeliveryStatus are required ints. Its account and user
            // keys are checked separately from those on the pictures, so the database does not
            // require them to match.
            CreateTable(
                "dbo.TMEPicturesTransaction",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AccountIdFk = c.Long(nullable: false),
                        UserIdFk = c.Long(nullable: false),
                        TimestampUpload = c.DateTime(nullable: false),
                        TimestampDelivery = c.DateTime(),
                        UserInterface = c.Int(nullable: false),
                        DeliveryStatus = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEAccount", t => t.AccountIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMEUser", t => t.UserIdFk, cascadeDelete: true)
                .Index(t => t.AccountIdFk)
                .Index(t => t.UserIdFk);
            
            // Each face row belongs to one picture through the cascading PictureIdFk. The key is
            // not unique, so a picture may have several faces. IdentificationId is optional text
            // of up to 250 characters, and TimestampFaceExtraction may stay null.
            CreateTable(
                "dbo.TMFace",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        PictureIdFk = c.Long(nullable: false),
                        IdentificationId = c.String(maxLength: 250),
                        TimestampFaceExtraction = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEPictures", t => t.PictureIdFk, cascadeDelete: true)
                .Index(t => t.PictureIdFk);
            
            // Holds only a picture key, so a row records nothing beyond the picture it belongs to.
            // Nothing stops the same picture from appearing many times, or from also having faces
            // and extraction results.
            CreateTable(
                "dbo.TMFacePictureExtractionFailures",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        PictureIdFk = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEPictures", t => t.PictureIdFk, cascadeDelete: true)
                .Index(t => t.PictureIdFk);
            
            // Ties a result both to a picture and to a face. Each key is checked against its own
            // table, so the database does not require the face to belong to the same picture. The
            // nine int measurements and the two flags are required with no defaults or range
            // checks. No unique constraint stops one picture from having several results flagged
            // as reference.
            CreateTable(
                "dbo.TMFacePictureExtractionResults",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        PictureIdFk = c.Long(nullable: false),
                        FaceIdFk = c.Long(nullable: false),
                        QualityLevel = c.Int(nullable: false),
                        ColorChannel = c.Int(nullable: false),
                        RotationYaw = c.Int(nullable: false),
                        RotationRoll = c.Int(nullable: false),
                        RotationPitch = c.Int(nullable: false),
                        LandmarkLeftEye = c.Int(nullable: false),
                        LandmarkRightEye = c.Int(nullable: false),
                        InterEyeDistance = c.Int(nullable: false),
                        AreaMouthEyesFace = c.Int(nullable: false),
                        IsReferenceFacePicture = c.Boolean(nullable: false),
                        IsNormalized = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEPictures", t => t.PictureIdFk, cascadeDelete: true)
                .ForeignKey("dbo.TMFace", t => t.FaceIdFk, cascadeDelete: true)
                .Index(t => t.PictureIdFk)
                .Index(t => t.FaceIdFk);
            
            // Holds a Score and a ResultCode per picture. Both are required ints without range
            // checks, and a picture may have any number of identification results. This is the
            // last table Up creates; Down drops it first within its group.
            CreateTable(
                "dbo.TMFaceIdentificationResult",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        PictureIdFk = c.Long(nullable: false),
                        Score = c.Int(nullable: false),
                        ResultCode = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.TMEPictures", t => t.PictureIdFk, cascadeDelete: true)
                .Index(t => t.PictureIdFk);
        }

        /// <summary>
        /// Down records drop operations only, which EF runs when rolling back past this migration.
        /// The first block removes a set of tables that includes dbo.Staff, dbo.User, the premium
        /// tables, the work-schedule tables and the dashboard and table-configuration tables. The
        /// later blocks follow Up's table groups in turn. Each drop call must name its target with
        /// the same arguments used to build it, because EF derives constraint and index names from
        /// them.
        /// </summary>
        public override void Down()
        {
            // DropForeignKey takes the dependent table, its column and the principal table, and EF
            // rebuilds the constraint name from them by its default pattern: here
            // FK_dbo.WorkingDayTotalTimePremiumDefinition_dbo.PremiumDefinition_Id. A constraint
            // that was created under any other name is not matched by this call.
            DropForeignKey("dbo.WorkingDayTotalTimePremiumDefinition", "Id", "dbo.PremiumDefinition");
            // Seven error-entry tables, this one included, point their Id column at
            // dbo.ErrorEntry. Four premium-definition tables point Id at dbo.PremiumDefinition.
            // Removing these eleven constraints is part of what frees those two principal tables
            // for the table pass.
            DropForeignKey("dbo.TimeBookingsCouldNotBeImportedErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.PeriodDependentPremiumDefinition", "Id", "dbo.PremiumDefinition");
            DropForeignKey("dbo.OvertimePremiumDefinition", "Id", "dbo.PremiumDefinition");
            DropForeignKey("dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.HolidayPremiumDefinition", "Id", "dbo.PremiumDefinition");
            DropForeignKey("dbo.FullOutgoingSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            // dbo.CreateTimeBalanceListWorkerTask has two constraints: Target_Id to
            // dbo.WorkerTaskTarget and Id to dbo.WorkerTask. Each call removes exactly one named
            // constraint, so both appear, and each must go before its principal table can be
            // dropped.
            DropForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Target_Id", "dbo.WorkerTaskTarget");
            DropForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Id", "dbo.WorkerTask");
            DropForeignKey("dbo.CannotCloseTimeAccountsErrorEntry", "Id", "dbo.ErrorEntry");
            // dbo.Staff and dbo.User are the principals of many constraints in this block,
            // starting here. Every one of those constraints must be dropped before either table
            // can be.
            DropForeignKey("dbo.VariableTimeAccountCorrection", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.UserTableViewConfig", "User_Id", "dbo.User");
            DropForeignKey("dbo.UserTableViewConfig", "SortStatus_Id", "dbo.TableSortStatus");
            // dbo.TableInformationConfiguration has five outgoing constraints: to the user view
            // and user print configs, to the default view and default print configs, and a
            // two-column key to dbo.TableInfoDesc. All five are removed in this pass.
            DropForeignKey("dbo.TableInformationConfiguration", "UserTableViewConfiguration_Id", "dbo.UserTableViewConfig");
            DropForeignKey("dbo.UserTablePrintConfig", "User_Id", "dbo.User");
            DropForeignKey("dbo.UserTablePrintConfig", "SortStatus_Id", "dbo.TableSortStatus");
            DropForeignKey("dbo.TableInformationConfiguration", "UserTablePrintConfiguration_Id", "dbo.UserTablePrintConfig");
            DropForeignKey("dbo.UserTableConfig", "UserId", "dbo.User");
            DropForeignKey("dbo.UserSettings", "UserId", "dbo.User");
            DropForeignKey("dbo.UserSetting", "UserSettingsId", "dbo.UserSettings");
            DropForeignKey("dbo.TimeBooking", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.TimeBalance", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.TimeAccountSettings", "StaffId", "dbo.Staff");
            // Three levels chain here: dbo.TestCase depends on dbo.Category, dbo.Category on
            // dbo.SystemDiagnosis, and dbo.SystemDiagnosis on dbo.User. All three constraints are
            // dropped in this stretch.
            DropForeignKey("dbo.SystemDiagnosis", "UserId", "dbo.User");
            DropForeignKey("dbo.TestCase", "CategoryId", "dbo.Category");
            DropForeignKey("dbo.Category", "SystemDiagnosisId", "dbo.SystemDiagnosis");
            DropForeignKey("dbo.StaffLeaveInformation", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffGroupTypeHierarchyItem", "StaffGroupTypeId", "dbo.StaffGroupType");
            DropForeignKey("dbo.StaffGroupTypeHierarchyItem", "HierarchyId", "dbo.StaffGroupTypeHierarchy");
            DropForeignKey("dbo.StaffGroupStaffAssignment", "StaffGroupTypeId", "dbo.StaffGroupType");
            DropForeignKey("dbo.StaffGroupStaffAssignment", "StaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.StaffGroupStaffAssignment", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffEntryOfWorkingTimeStatusBoard", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffEntryOfWorkingTimeStatusBoard", "BoardId", "dbo.WorkingTimeStatusBoard");
            DropForeignKey("dbo.WorkingTimeStatusDashboard", "UserId", "dbo.User");
            DropForeignKey("dbo.WorkingTimeStatusBoard", "DashboardId", "dbo.WorkingTimeStatusDashboard");
            // Change-history tables tie their Id column to a change entry:
            // dbo.StaffAbsenceForChangeHistory to dbo.ChangeEntryForStaffAbsence, and
            // dbo.GroupAbsenceForChangeHistory to dbo.ChangeEntryForGroupAbsence a few calls
            // later.
            DropForeignKey("dbo.StaffAbsenceForChangeHistory", "Id", "dbo.ChangeEntryForStaffAbsence");
            DropForeignKey("dbo.StaffAbsence", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffAbsence", "CauseId", "dbo.AbsenceCause");
            DropForeignKey("dbo.HiddenIrregularitiesForIrregularityReport", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.GroupAbsenceForChangeHistory", "Id", "dbo.ChangeEntryForGroupAbsence");
            DropForeignKey("dbo.GroupAbsence", "StaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.GroupAbsence", "CauseId", "dbo.AbsenceCause");
            DropForeignKey("dbo.EvaluationParametersSettings", "GlobalEvaluationParametersId", "dbo.EvaluationParameters");
            // The premium tables hang under dbo.PremiumRegulation. Evaluation parameters and each
            // of the four premium kinds point at the regulation. Each premium kind also points at
            // dbo.PremiumDefinition, and each premium's configuration table points at its premium.
            DropForeignKey("dbo.EvaluationParameters", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.WorkingDayTotalTimePremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.WorkingDayTotalTimePremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.WorkingDayTotalTimePremiumConfiguration", "WorkingDayTotalTimePremiumId", "dbo.WorkingDayTotalTimePremium");
            DropForeignKey("dbo.PeriodDependentPremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.PeriodDependentPremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.PeriodDependentPremiumConfiguration", "PeriodDependentPremiumId", "dbo.PeriodDependentPremium");
            DropForeignKey("dbo.OvertimePremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.OvertimePremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.OvertimePremiumConfiguration", "OvertimePremiumId", "dbo.OvertimePremium");
            DropForeignKey("dbo.HolidayPremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.IndividualHolidayPremiumConfiguration", "HolidayPremiumId", "dbo.HolidayPremium");
            // dbo.HolidayDefinition is the principal of two constraints here, one from
            // dbo.IndividualHolidayPremiumConfiguration and one from dbo.HolidayDateDefinition
            // through its Id column. Both go before the table pass.
            DropForeignKey("dbo.IndividualHolidayPremiumConfiguration", "HolidayDefinitionId", "dbo.HolidayDefinition");
            DropForeignKey("dbo.HolidayDateDefinition", "Id", "dbo.HolidayDefinition");
            DropForeignKey("dbo.HolidayPremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.FixedTimeAccountCorrection", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.BasicTimeBooking", "OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.BasicStaff", "OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.BasicStaff", "OutgoingStaffSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.BasicStaff", "OutgoingLeaveSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.DefaultTableViewConfig", "SortStatus_Id", "dbo.TableSortStatus");
            DropForeignKey("dbo.TableInformationConfiguration", "DefaultTableViewConfiguration_Id", "dbo.DefaultTableViewConfig");
            DropForeignKey("dbo.DefaultTablePrintConfig", "SortStatus_Id", "dbo.TableSortStatus");
            // A two-column foreign key. Passing the columns as an array makes EF join them into
            // one name:
            // FK_dbo.TableSortStatus_dbo.TableInfoDesc_SortedInfoDescription_Key_SortedInfoDescription_SubKey.
            // The columns must be listed in the same order as when the key was created.
            DropForeignKey("dbo.TableSortStatus", new[] { "SortedInfoDescription_Key", "SortedInfoDescription_SubKey" }, "dbo.TableInfoDesc");
            DropForeignKey("dbo.TableInformationConfiguration", "DefaultTablePrintConfiguration_Id", "dbo.DefaultTablePrintConfig");
            DropForeignKey("dbo.TableInformationConfiguration", new[] { "InformationDescription_Key", "InformationDescription_SubKey" }, "dbo.TableInfoDesc");
            // dbo.Widget depends on dbo.Dashboard and dbo.WidgetConfig on dbo.Widget, while
            // dbo.Dashboard depends on dbo.DashboardStructure and, through Owner_Id_Fk, on
            // dbo.User. This stretch clears the whole dashboard chain.
            DropForeignKey("dbo.Widget", "Dashboard_Id", "dbo.Dashboard");
            DropForeignKey("dbo.WidgetConfig", "Widget_Id", "dbo.Widget");
            // dbo.WidgetConfig refers to itself through WidgetConfiguration_Id, so one config row
            // can point at another. The same table is named as both dependent and principal.
            DropForeignKey("dbo.WidgetConfig", "WidgetConfiguration_Id", "dbo.WidgetConfig");
            DropForeignKey("dbo.Dashboard", "Structure_Id", "dbo.DashboardStructure");
            DropForeignKey("dbo.Dashboard", "Owner_Id_Fk", "dbo.User");
            // The working-time-period configuration, the violation settings and the four break
            // tables each reference dbo.DailyWorkScheduleTemplate here. Further down, the break
            // tables also reference dbo.DailyWorkSchedule through a second column, and both sets
            // are dropped.
            DropForeignKey("dbo.DailyWorkScheduleTemplateWorkingTimePeriodConfiguration", "DailyWorkScheduleId", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "DailyWorkScheduleTemplateId", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.TimeDependentBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.WorkingDayBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.FlexibleBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.FixedBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            // dbo.UserDocument depends on both dbo.WorkerTask and dbo.User, and dbo.WorkerTask
            // depends on dbo.User through OwnerId. All three constraints are dropped together.
            DropForeignKey("dbo.UserDocument", "WorkerTaskId", "dbo.WorkerTask");
            DropForeignKey("dbo.WorkerTask", "OwnerId", "dbo.User");
            DropForeignKey("dbo.UserDocument", "CreatorId", "dbo.User");
            // Each change-entry table references dbo.User through a WhoId column.
            // dbo.ChangeEntryForTimeBooking also has OldTimeBookingId and NewTimeBookingId, both
            // pointing at dbo.TimeBookingForChangeHistory. The differing column names give the two
            // constraints distinct names.
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "OldTimeBookingId", "dbo.TimeBookingForChangeHistory");
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "NewTimeBookingId", "dbo.TimeBookingForChangeHistory");
            DropForeignKey("dbo.ChangeEntryForStaffAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForStaffAbsence", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.ChangeEntryForGroupAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForGroupAbsence", "StaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "WhoId", "dbo.User");
            DropForeignKey("dbo.UserConfiguration", "UserId", "dbo.User");
            // dbo.User points at dbo.Staff through Staff_Id, and dbo.Staff points back at dbo.User
            // through User_Id further down. While both constraints exist, each table is referenced
            // by the other, so neither could be dropped first; this pass removes both.
            DropForeignKey("dbo.User", "Staff_Id", "dbo.Staff");
            // dbo.RoleUserAssignment sits between users and roles, and dbo.UserRightRole between
            // user rights and roles. dbo.AccessResourceRight points its Id column at
            // dbo.RoleUserAssignment, so that constraint must go before the assignment table can
            // be dropped.
            DropForeignKey("dbo.RoleUserAssignment", "UserId", "dbo.User");
            DropForeignKey("dbo.RoleUserAssignment", "RoleId", "dbo.Role");
            DropForeignKey("dbo.UserRightRole", "Role_Id", "dbo.Role");
            DropForeignKey("dbo.UserRightRole", "UserRight_Id", "dbo.UserRight");
            DropForeignKey("dbo.AccessResourceRight", "Id", "dbo.RoleUserAssignment");
            // dbo.StaffGroup points at dbo.Staff twice, through SubstituteId and LeadershipId,
            // which gives two constraints with different names. It also points once at
            // dbo.StaffGroupType.
            DropForeignKey("dbo.StaffGroup", "SubstituteId", "dbo.Staff");
            DropForeignKey("dbo.StaffGroup", "StaffGroupTypeId", "dbo.StaffGroupType");
            DropForeignKey("dbo.StaffGroup", "LeadershipId", "dbo.Staff");
            // dbo.StaffGroupHigherRanked joins dbo.StaffGroup to itself in two roles, StaffGroupId
            // and LowerRankedStaffGroupId, each with its own constraint and index.
            DropForeignKey("dbo.StaffGroupHigherRanked", "StaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.StaffGroupHigherRanked", "LowerRankedStaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.StaffGroupAccessResourceRight", "AccessResourceRight_Id", "dbo.AccessResourceRight");
            DropForeignKey("dbo.StaffGroupAccessResourceRight", "StaffGroup_Id", "dbo.StaffGroup");
            DropForeignKey("dbo.RememberMe", "User_Id", "dbo.User");
            DropForeignKey("dbo.Login", "User_Id", "dbo.User");
            DropForeignKey("dbo.HiddenObjectInConfigurationAnalysis", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.HiddenObjectInConfigurationAnalysis", "ContractId", "dbo.Contract");
            // dbo.WeekdaysWorkSchedule has eight outgoing keys: Id to dbo.WeeklyWorkSchedule, and
            // one column for each weekday to dbo.DailyWorkSchedule. The seven weekday constraints
            // differ only in the column part of their names, for example
            // FK_dbo.WeekdaysWorkSchedule_dbo.DailyWorkSchedule_MondayWorkScheduleId.
            DropForeignKey("dbo.WeekdaysWorkSchedule", "Id", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "WednesdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "TuesdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "ThursdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "SundayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "SaturdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "MondayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "FridayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.ValidityPeriodPerWeekday", "Id", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.DailyWorkScheduleWorkingTimePeriodConfiguration", "DailyWorkScheduleId", "dbo.DailyWorkSchedule");
            // dbo.DailyWorkSchedule points at dbo.WeeklyWorkSchedule, and so do dbo.Contract and
            // the Id keys of dbo.WeekdaysWorkSchedule and dbo.ValidityPeriodPerWeekday. The weekly
            // schedule table can be dropped only after all four of these constraints are gone.
            DropForeignKey("dbo.DailyWorkSchedule", "WeeklyWorkScheduleId", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "DailyWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.TimeDependentBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WorkingDayBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.FlexibleBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.FixedBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.Contract", "WeeklyWorkScheduleId", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.ContractEvaluationMonthTimeRangeDefinition", "ContractId", "dbo.Contract");
            DropForeignKey("dbo.ContractAssignment", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.Staff", "User_Id", "dbo.User");
            DropForeignKey("dbo.StaffMasterData", "StaffId", "dbo.Staff");
            // dbo.CustomStaffMasterDataValue uses its StaffId column for two constraints, one to
            // dbo.StaffMasterData and one to dbo.Staff. The principal table in each name keeps
            // them apart, so each call removes exactly one.
            DropForeignKey("dbo.CustomStaffMasterDataValue", "StaffId", "dbo.StaffMasterData");
            DropForeignKey("dbo.CustomStaffMasterDataValue", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.CustomStaffMasterDataValue", "CustomStaffMasterDataDefinitionId", "dbo.CustomStaffMasterDataDefinition");
            // dbo.LeaveEntitlementDefinition is the principal for both
            // dbo.LeaveEntitlementDefinitionMatrixEntry and dbo.Staff, so both constraints must go
            // before that table is dropped.
            DropForeignKey("dbo.LeaveEntitlementDefinitionMatrixEntry", "DefinitionId", "dbo.LeaveEntitlementDefinition");
            DropForeignKey("dbo.Staff", "LeaveEntitlementDefinitionId", "dbo.LeaveEntitlementDefinition");
            DropForeignKey("dbo.ContractAssignment", "ContractId", "dbo.Contract");
            // dbo.HiddenObjectInConfigurationAnalysis points at dbo.Staff, dbo.Contract and
            // dbo.User. The first two keys were dropped earlier in this pass, and the user key
            // here clears the last of them.
            DropForeignKey("dbo.HiddenObjectInConfigurationAnalysis", "UserId", "dbo.User");
            DropForeignKey("dbo.ErrorHistoryUserNotificationSettings", "UserId", "dbo.User");
            DropForeignKey("dbo.EmailStateForErrorCategory", "ErrorHistoryUserNotificationSettings_UserId", "dbo.ErrorHistoryUserNotificationSettings");
            DropForeignKey("dbo.Claim", "User_Id", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "OldAbsenceCauseId", "dbo.AbsenceCauseForChangeHistory");
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "NewAbsenceCauseId", "dbo.AbsenceCauseForChangeHistory");
            // dbo.BasicStaff has four keys to error-entry tables, this one and three earlier, and
            // dbo.BasicTimeBooking has one. Those error-entry tables can be dropped only after
            // these constraints go.
            DropForeignKey("dbo.BasicStaff", "CannotCloseTimeAccountsErrorEntry_Id", "dbo.CannotCloseTimeAccountsErrorEntry");
            // dbo.BookingTypeActivity is the dependent side here. Dropping this constraint frees
            // dbo.BookingTypeConfiguration, which the table pass removes just before
            // dbo.BookingTypeActivity.
            DropForeignKey("dbo.BookingTypeActivity", "BookingTypeConfiguration_Id", "dbo.BookingTypeConfiguration");
            // The index pass starts here. DropIndex with a column array rebuilds EF's default name
            // from the columns, so this call drops IX_Id on
            // dbo.WorkingDayTotalTimePremiumDefinition. A two-column array yields a name that
            // joins both columns with an underscore.
            DropIndex("dbo.WorkingDayTotalTimePremiumDefinition", new[] { "Id" });
            DropIndex("dbo.TimeBookingsCouldNotBeImportedErrorEntry", new[] { "Id" });
            DropIndex("dbo.PeriodDependentPremiumDefinition", new[] { "Id" });
            DropIndex("dbo.OvertimePremiumDefinition", new[] { "Id" });
            DropIndex("dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.HolidayPremiumDefinition", new[] { "Id" });
            DropIndex("dbo.FullOutgoingSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.CreateTimeBalanceListWorkerTask", new[] { "Target_Id" });
            DropIndex("dbo.CreateTimeBalanceListWorkerTask", new[] { "Id" });
            DropIndex("dbo.CannotCloseTimeAccountsErrorEntry", new[] { "Id" });
            DropIndex("dbo.UserRightRole", new[] { "Role_Id" });
            DropIndex("dbo.UserRightRole", new[] { "UserRight_Id" });
            DropIndex("dbo.StaffGroupAccessResourceRight", new[] { "AccessResourceRight_Id" });
            DropIndex("dbo.StaffGroupAccessResourceRight", new[] { "StaffGroup_Id" });
            DropIndex("dbo.VariableTimeAccountCorrection", new[] { "StaffId" });
            DropIndex("dbo.UserTableViewConfig", new[] { "SortStatus_Id" });
            // Passing a string instead of an array drops the index by that exact name.
            // IX_UserTable exists on four tables: the user view and print configs and the default
            // view and print configs. SQL Server requires index names to be unique only within a
            // table, so each call names its table.
            DropIndex("dbo.UserTableViewConfig", "IX_UserTable");
            DropIndex("dbo.UserTablePrintConfig", new[] { "SortStatus_Id" });
            DropIndex("dbo.UserTablePrintConfig", "IX_UserTable");
            DropIndex("dbo.UserTableConfig", new[] { "UserId" });
            DropIndex("dbo.UserSetting", new[] { "UserSettingsId" });
            DropIndex("dbo.UserSettings", new[] { "UserId" });
            // No constraint in the foreign-key pass uses RelevantTimestamp, so this index stands
            // on its own. Other such indexes in this pass include IX_ShortName, IX_Number,
            // IX_UserName, IX_StaffNumber and IX_FirstDayOfValidityPeriod.
            DropIndex("dbo.TimeBooking", new[] { "RelevantTimestamp" });
            DropIndex("dbo.TimeBooking", new[] { "StaffId" });
            DropIndex("dbo.TimeBalance", new[] { "StaffId" });
            DropIndex("dbo.TimeAccountSettings", new[] { "StaffId" });
            DropIndex("dbo.TestCase", new[] { "CategoryId" });
            DropIndex("dbo.Category", new[] { "SystemDiagnosisId" });
            DropIndex("dbo.SystemDiagnosis", new[] { "UserId" });
            // IX_StaffIdAndYear is a custom name, so it is dropped by name. A column array would
            // build a name from the column names instead and would not match it.
            DropIndex("dbo.StaffLeaveInformation", "IX_StaffIdAndYear");
            DropIndex("dbo.StaffGroupTypeHierarchyItem", "IX_HierarchyPosition");
            DropIndex("dbo.StaffGroupTypeHierarchyItem", new[] { "StaffGroupTypeId" });
            DropIndex("dbo.StaffGroupStaffAssignment", new[] { "StaffGroupTypeId" });
            DropIndex("dbo.StaffGroupStaffAssignment", new[] { "StaffGroupId" });
            DropIndex("dbo.StaffGroupStaffAssignment", new[] { "StaffId" });
            DropIndex("dbo.WorkingTimeStatusDashboard", new[] { "UserId" });
            DropIndex("dbo.WorkingTimeStatusBoard", new[] { "DashboardId" });
            DropIndex("dbo.StaffEntryOfWorkingTimeStatusBoard", new[] { "StaffId" });
            DropIndex("dbo.StaffEntryOfWorkingTimeStatusBoard", new[] { "BoardId" });
            DropIndex("dbo.StaffAbsenceForChangeHistory", new[] { "Id" });
            DropIndex("dbo.StaffAbsence", new[] { "CauseId" });
            DropIndex("dbo.StaffAbsence", new[] { "StaffId" });
            DropIndex("dbo.HiddenIrregularitiesForIrregularityReport", new[] { "StaffId" });
            DropIndex("dbo.GroupAbsenceForChangeHistory", new[] { "Id" });
            DropIndex("dbo.GroupAbsence", new[] { "CauseId" });
            DropIndex("dbo.GroupAbsence", new[] { "StaffGroupId" });
            DropIndex("dbo.EvaluationParametersSettings", new[] { "GlobalEvaluationParametersId" });
            DropIndex("dbo.EvaluationParametersSettings", new[] { "FirstDayOfValidityPeriod" });
            DropIndex("dbo.WorkingDayTotalTimePremiumConfiguration", new[] { "WorkingDayTotalTimePremiumId" });
            DropIndex("dbo.WorkingDayTotalTimePremium", new[] { "DefinitionId" });
            DropIndex("dbo.WorkingDayTotalTimePremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.PeriodDependentPremiumConfiguration", new[] { "PeriodDependentPremiumId" });
            DropIndex("dbo.PeriodDependentPremium", new[] { "DefinitionId" });
            DropIndex("dbo.PeriodDependentPremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.OvertimePremiumConfiguration", new[] { "OvertimePremiumId" });
            DropIndex("dbo.OvertimePremium", new[] { "DefinitionId" });
            DropIndex("dbo.OvertimePremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.HolidayDateDefinition", new[] { "Id" });
            DropIndex("dbo.IndividualHolidayPremiumConfiguration", new[] { "HolidayDefinitionId" });
            DropIndex("dbo.IndividualHolidayPremiumConfiguration", new[] { "HolidayPremiumId" });
            DropIndex("dbo.PremiumDefinition", new[] { "ShortName" });
            DropIndex("dbo.HolidayPremium", new[] { "DefinitionId" });
            DropIndex("dbo.HolidayPremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.PremiumRegulation", new[] { "Number" });
            DropIndex("dbo.EvaluationParameters", new[] { "PremiumRegulationId" });
            DropIndex("dbo.FixedTimeAccountCorrection", new[] { "StaffId" });
            DropIndex("dbo.DefaultTableViewConfig", new[] { "SortStatus_Id" });
            DropIndex("dbo.DefaultTableViewConfig", "IX_UserTable");
            // A composite index dropped through a two-column array, giving the name
            // IX_SortedInfoDescription_Key_SortedInfoDescription_SubKey. It covers the same
            // columns as the two-column foreign key dropped earlier.
            DropIndex("dbo.TableSortStatus", new[] { "SortedInfoDescription_Key", "SortedInfoDescription_SubKey" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "UserTableViewConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "UserTablePrintConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "DefaultTableViewConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "DefaultTablePrintConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "InformationDescription_Key", "InformationDescription_SubKey" });
            DropIndex("dbo.DefaultTablePrintConfig", new[] { "SortStatus_Id" });
            DropIndex("dbo.DefaultTablePrintConfig", "IX_UserTable");
            DropIndex("dbo.WidgetConfig", new[] { "Widget_Id" });
            DropIndex("dbo.WidgetConfig", new[] { "WidgetConfiguration_Id" });
            DropIndex("dbo.Widget", new[] { "Dashboard_Id" });
            DropIndex("dbo.Dashboard", new[] { "Structure_Id" });
            DropIndex("dbo.Dashboard", new[] { "Owner_Id_Fk" });
            DropIndex("dbo.DailyWorkScheduleTemplateWorkingTimePeriodConfiguration", new[] { "DailyWorkScheduleId" });
            DropIndex("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", new[] { "DailyWorkScheduleTemplateId" });
            DropIndex("dbo.UserDocument", new[] { "CreatorId" });
            DropIndex("dbo.UserDocument", new[] { "WorkerTaskId" });
            DropIndex("dbo.WorkerTask", new[] { "OwnerId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "NewTimeBookingId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "OldTimeBookingId" });
            DropIndex("dbo.ChangeEntryForStaffAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForStaffAbsence", new[] { "StaffId" });
            DropIndex("dbo.ChangeEntryForGroupAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForGroupAbsence", new[] { "StaffGroupId" });
            DropIndex("dbo.UserConfiguration", new[] { "UserId" });
            DropIndex("dbo.UserRight", new[] { "UserRightType" });
            DropIndex("dbo.StaffGroupHigherRanked", new[] { "LowerRankedStaffGroupId" });
            DropIndex("dbo.StaffGroupHigherRanked", new[] { "StaffGroupId" });
            DropIndex("dbo.StaffGroup", new[] { "SubstituteId" });
            DropIndex("dbo.StaffGroup", new[] { "LeadershipId" });
            DropIndex("dbo.StaffGroup", new[] { "StaffGroupTypeId" });
            DropIndex("dbo.AccessResourceRight", new[] { "Id" });
            DropIndex("dbo.RoleUserAssignment", new[] { "RoleId" });
            DropIndex("dbo.RoleUserAssignment", new[] { "UserId" });
            DropIndex("dbo.RememberMe", new[] { "User_Id" });
            DropIndex("dbo.Login", new[] { "User_Id" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "SundayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "SaturdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "FridayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "ThursdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "WednesdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "TuesdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "MondayWorkScheduleId" });
            // Each key column of dbo.WeekdaysWorkSchedule had its own index. The seven weekday
            // indexes and IX_Id make eight DropIndex calls, one for each of the eight constraints
            // dropped earlier.
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "Id" });
            DropIndex("dbo.ValidityPeriodPerWeekday", new[] { "Id" });
            DropIndex("dbo.DailyWorkScheduleWorkingTimePeriodConfiguration", new[] { "DailyWorkScheduleId" });
            DropIndex("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", new[] { "DailyWorkScheduleId" });
            DropIndex("dbo.TimeDependentBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.TimeDependentBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.WorkingDayBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.WorkingDayBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.FlexibleBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.FlexibleBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.FixedBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.FixedBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.DailyWorkSchedule", new[] { "WeeklyWorkScheduleId" });
            DropIndex("dbo.WeeklyWorkSchedule", new[] { "Number" });
            DropIndex("dbo.ContractEvaluationMonthTimeRangeDefinition", new[] { "ContractId" });
            DropIndex("dbo.CustomStaffMasterDataDefinition", new[] { "Name" });
            DropIndex("dbo.CustomStaffMasterDataValue", new[] { "CustomStaffMasterDataDefinitionId" });
            DropIndex("dbo.CustomStaffMasterDataValue", new[] { "StaffId" });
            DropIndex("dbo.StaffMasterData", new[] { "StaffId" });
            DropIndex("dbo.LeaveEntitlementDefinitionMatrixEntry", new[] { "DefinitionId" });
            DropIndex("dbo.Staff", new[] { "LeaveEntitlementDefinitionId" });
            DropIndex("dbo.Staff", new[] { "User_Id" });
            DropIndex("dbo.Staff", new[] { "StaffNumber" });
            DropIndex("dbo.ContractAssignment", new[] { "ContractId" });
            DropIndex("dbo.ContractAssignment", new[] { "StaffId" });
            DropIndex("dbo.Contract", new[] { "WeeklyWorkScheduleId" });
            DropIndex("dbo.Contract", new[] { "Number" });
            DropIndex("dbo.HiddenObjectInConfigurationAnalysis", new[] { "StaffId" });
            DropIndex("dbo.HiddenObjectInConfigurationAnalysis", new[] { "ContractId" });
            DropIndex("dbo.HiddenObjectInConfigurationAnalysis", new[] { "UserId" });
            DropIndex("dbo.EmailStateForErrorCategory", new[] { "ErrorHistoryUserNotificationSettings_UserId" });
            DropIndex("dbo.ErrorHistoryUserNotificationSettings", new[] { "UserId" });
            DropIndex("dbo.Claim", new[] { "User_Id" });
            // dbo.User and dbo.Staff each lose the index on the column pointing at the other:
            // IX_Staff_Id here, and IX_User_Id on dbo.Staff a few calls earlier.
            DropIndex("dbo.User", new[] { "Staff_Id" });
            DropIndex("dbo.User", new[] { "UserName" });
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "NewAbsenceCauseId" });
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "OldAbsenceCauseId" });
            DropIndex("dbo.BookingTypeActivity", new[] { "BookingTypeConfiguration_Id" });
            DropIndex("dbo.BasicTimeBooking", new[] { "OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "OutgoingStaffSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "OutgoingLeaveSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "CannotCloseTimeAccountsErrorEntry_Id" });
            DropTable("dbo.WorkingDayTotalTimePremiumDefinition");
            DropTable("dbo.TimeBookingsCouldNotBeImportedErrorEntry");
            DropTable("dbo.PeriodDependentPremiumDefinition");
            DropTable("dbo.OvertimePremiumDefinition");
            DropTable("dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.HolidayPremiumDefinition");
            DropTable("dbo.FullOutgoingSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.CreateTimeBalanceListWorkerTask");
            DropTable("dbo.CannotCloseTimeAccountsErrorEntry");
            DropTable("dbo.UserRightRole");
            DropTable("dbo.StaffGroupAccessResourceRight");
            DropTable("dbo.VariableTimeAccountCorrection");
            DropTable("dbo.UserTableViewConfig");
            DropTable("dbo.UserTablePrintConfig");
            DropTable("dbo.UserTableConfig");
            DropTable("dbo.UserSetting");
            DropTable("dbo.UserSettings");
            // No constraint or index of dbo.TroublePlus6Booking is dropped in the earlier passes,
            // so this single call removes it.
            DropTable("dbo.TroublePlus6Booking");
            DropTable("dbo.TimeBooking");
            DropTable("dbo.TimeBalance");
            DropTable("dbo.TimeAccountSettings");
            DropTable("dbo.TestCase");
            DropTable("dbo.Category");
            DropTable("dbo.SystemDiagnosis");
            DropTable("dbo.StaffLeaveInformation");
            DropTable("dbo.StaffGroupTypeHierarchyItem");
            DropTable("dbo.StaffGroupTypeHierarchy");
            DropTable("dbo.StaffGroupStaffAssignment");
            DropTable("dbo.WorkingTimeStatusDashboard");
            DropTable("dbo.WorkingTimeStatusBoard");
            DropTable("dbo.StaffEntryOfWorkingTimeStatusBoard");
            DropTable("dbo.StaffAbsenceForChangeHistory");
            DropTable("dbo.StaffAbsence");
            // dbo.Configuration, dbo.MainLicense and dbo.DistributionModuleLicense likewise appear
            // in no earlier pass, so each is removed by its DropTable call alone.
            DropTable("dbo.Configuration");
            DropTable("dbo.MainLicense");
            DropTable("dbo.DistributionModuleLicense");
            DropTable("dbo.HiddenIrregularitiesForIrregularityReport");
            DropTable("dbo.GroupAbsenceForChangeHistory");
            DropTable("dbo.GroupAbsence");
            DropTable("dbo.EvaluationParametersSettings");
            DropTable("dbo.WorkingDayTotalTimePremiumConfiguration");
            DropTable("dbo.WorkingDayTotalTimePremium");
            DropTable("dbo.PeriodDependentPremiumConfiguration");
            DropTable("dbo.PeriodDependentPremium");
            DropTable("dbo.OvertimePremiumConfiguration");
            DropTable("dbo.OvertimePremium");
            DropTable("dbo.HolidayDateDefinition");
            DropTable("dbo.HolidayDefinition");
            DropTable("dbo.IndividualHolidayPremiumConfiguration");
            DropTable("dbo.PremiumDefinition");
            DropTable("dbo.HolidayPremium");
            DropTable("dbo.PremiumRegulation");
            DropTable("dbo.EvaluationParameters");
            DropTable("dbo.FixedTimeAccountCorrection");
            DropTable("dbo.DefaultTableViewConfig");
            DropTable("dbo.TableSortStatus");
            DropTable("dbo.TableInfoDesc");
            DropTable("dbo.TableInformationConfiguration");
            DropTable("dbo.DefaultTablePrintConfig");
            DropTable("dbo.WidgetConfig");
            DropTable("dbo.Widget");
            DropTable("dbo.DashboardStructure");
            DropTable("dbo.Dashboard");
            DropTable("dbo.DailyWorkScheduleTemplateWorkingTimePeriodConfiguration");
            DropTable("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate");
            DropTable("dbo.DailyWorkScheduleTemplate");
            DropTable("dbo.UserDocument");
            DropTable("dbo.WorkerTaskTarget");
            DropTable("dbo.WorkerTask");
            DropTable("dbo.TimeBookingForChangeHistory");
            DropTable("dbo.ChangeEntryForTimeBooking");
            DropTable("dbo.ChangeEntryForStaffAbsence");
            DropTable("dbo.ChangeEntryForGroupAbsence");
            DropTable("dbo.UserConfiguration");
            DropTable("dbo.UserRight");
            DropTable("dbo.Role");
            DropTable("dbo.StaffGroupType");
            DropTable("dbo.StaffGroupHigherRanked");
            DropTable("dbo.StaffGroup");
            DropTable("dbo.AccessResourceRight");
            DropTable("dbo.RoleUserAssignment");
            DropTable("dbo.RememberMe");
            DropTable("dbo.Login");
            DropTable("dbo.WeekdaysWorkSchedule");
            DropTable("dbo.ValidityPeriodPerWeekday");
            DropTable("dbo.DailyWorkScheduleWorkingTimePeriodConfiguration");
            DropTable("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule");
            DropTable("dbo.TimeDependentBreak");
            DropTable("dbo.WorkingDayBreak");
            DropTable("dbo.FlexibleBreak");
            DropTable("dbo.FixedBreak");
            DropTable("dbo.DailyWorkSchedule");
            DropTable("dbo.WeeklyWorkSchedule");
            DropTable("dbo.ContractEvaluationMonthTimeRangeDefinition");
            DropTable("dbo.CustomStaffMasterDataDefinition");
            DropTable("dbo.CustomStaffMasterDataValue");
            DropTable("dbo.StaffMasterData");
            DropTable("dbo.LeaveEntitlementDefinitionMatrixEntry");
            DropTable("dbo.LeaveEntitlementDefinition");
            DropTable("dbo.Staff");
            DropTable("dbo.ContractAssignment");
            DropTable("dbo.Contract");
            DropTable("dbo.HiddenObjectInConfigurationAnalysis");
            DropTable("dbo.EmailStateForErrorCategory");
            DropTable("dbo.ErrorHistoryUserNotificationSettings");
            DropTable("dbo.Claim");
            DropTable("dbo.User");
            DropTable("dbo.ChangeEntryForAbsenceCause");
            DropTable("dbo.ErrorEntry");
            DropTable("dbo.BookingTypeConfiguration");
            DropTable("dbo.BookingTypeActivity");
            DropTable("dbo.BasicTimeBooking");
            DropTable("dbo.BasicStaff");
            // dbo.Activation is another table with no earlier constraint or index drop.
            DropTable("dbo.Activation");
            DropTable("dbo.AbsenceCauseForChangeHistory");
            // The last table of the first block. Each remaining block removes one of Up's table
            // groups.
            DropTable("dbo.AbsenceCause");

            // Down undoes Up completely and leaves no tables from this migration.
            // Down works in three passes: all foreign keys first, then all indexes, then all
            // tables. SQL Server will not drop a table while a constraint from another table still
            // references it. Once every constraint is gone, the DropTable calls below can run in
            // any order. If a table is added to Up, its keys belong in this first block.
            DropForeignKey("dbo.ProjectDLACategoryAssigments", "ProjectDLAID", "dbo.ProjectDLAs");
            // SimulationModels, ScenarioElements and ScenarioJobs each had two keys, to
            // dbo.Projects and to dbo.ProjectSimulationScenarios. Both keys of each table are
            // dropped, so neither principal stays referenced.
            DropForeignKey("dbo.SimulationModels", "ProjectSimulationScenarioID", "dbo.ProjectSimulationScenarios");
            DropForeignKey("dbo.SimulationModels", "ProjectID", "dbo.Projects");
            // SensorGridPoints loses its key to dbo.SensorGrids before dbo.SensorGrids loses its
            // key to dbo.Projects. Within a foreign-key pass this order is free, since dropping
            // one constraint never depends on another.
            DropForeignKey("dbo.SensorGridPoints", "SensorGridID", "dbo.SensorGrids");
            DropForeignKey("dbo.SensorGridPoints", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.SensorGrids", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectZones", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ScenarioElements", "ProjectSimulationScenarioID", "dbo.ProjectSimulationScenarios");
            DropForeignKey("dbo.ScenarioElements", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ScenarioJobs", "ProjectSimulationScenarioID", "dbo.ProjectSimulationScenarios");
            DropForeignKey("dbo.ScenarioJobs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectSimulationScenarios", "ProjectID", "dbo.Projects");
            // The shading-window keys go here: to dbo.ProjectShadings and to
            // dbo.ProjectWindowsStates, the two non-cascading keys Up declared for this table.
            DropForeignKey("dbo.ProjectShadingWindows", "ProjectShading_ProjectShadingID", "dbo.ProjectShadings");
            DropForeignKey("dbo.ProjectShadings", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectShadingWindows", "Window_StateID", "dbo.ProjectWindowsStates");
            DropForeignKey("dbo.ProjectWindowsStates", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectShadingWindows", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectGBFs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectEVAs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectDOCs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectDLEs", "ProjectID", "dbo.Projects");
            // The DLE chain comes apart link by link: ProjectDLEs from Projects, analysis
            // parameters from ProjectDLEs, and assignments from the analysis parameters. The last
            // constraint's name ends in the long column
            // ProjectDLEAnalysisParameter_AnalysisParameterID.
            DropForeignKey("dbo.ProjectDLEAnalysisParameters", "ProjectDLEID", "dbo.ProjectDLEs");
            DropForeignKey("dbo.ProjectDLEAssignments", "ProjectDLEAnalysisParameter_AnalysisParameterID", "dbo.ProjectDLEAnalysisParameters");
            DropForeignKey("dbo.ProjectDLDs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectDLAs", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectADs", "ProjectID", "dbo.Projects");
            // The two keys of the ProjectComponents link table, to dbo.Projects and to
            // dbo.Components, are the last constraints of this block.
            DropForeignKey("dbo.ProjectComponents", "ProjectID", "dbo.Projects");
            DropForeignKey("dbo.ProjectComponents", "ComponentID", "dbo.Components");
            // The index pass mirrors Up's Index calls: each column array yields IX_ plus the
            // column name, here IX_ProjectSimulationScenarioID and IX_ProjectID. IX_ProjectID
            // exists on many of these tables, which SQL Server allows because index names need
            // only be unique per table.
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
            // Table pass for the project group. With every constraint among these tables gone,
            // dbo.Projects can even be dropped before dbo.ProjectComponents, the link table that
            // referenced it.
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
            // dbo.ComponentPropertyAndDependency had no constraints and no extra indexes, so only
            // this call removes it.
            DropTable("dbo.ComponentPropertyAndDependency");
            // dbo.Components, the principal of the ProjectComponents ComponentID key, goes last.
            DropTable("dbo.Components");

            // In the vehicle group, VehicleDriver's four keys are dropped first, then Waypoint's
            // two, then Driver's six. Together these release dbo.VehicleLocation and
            // dbo.SectionLocation.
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
            // Vehicle and VehicleLocation point at each other through LastVehicleLocationId and
            // VehicleId. While both constraints exist, each table is referenced by the other, so
            // neither could be dropped; this pass removes both.
            DropForeignKey("dbo.Vehicle", "LastVehicleLocationId", "dbo.VehicleLocation");
            // dbo.Company, and dbo.CompanyWaybill further down, appear only as principals. Down
            // drops the keys into them but never the tables themselves, so both remain after
            // rollback.
            DropForeignKey("dbo.Vehicle", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.ProductMass", "VehicleLocationId", "dbo.VehicleLocation");
            DropForeignKey("dbo.VehicleLocation", "VehicleId", "dbo.Vehicle");
            // ProductMass points at ProductTypeMass, and ProductTypeMass at ProductType. Both
            // links of this short chain are dropped here.
            DropForeignKey("dbo.ProductMass", "ProductTypeMass_Id", "dbo.ProductTypeMass");
            DropForeignKey("dbo.ProductTypeMass", "ProductTypeId", "dbo.ProductType");
            DropForeignKey("dbo.Driver", "LastCompanyWaybillId", "dbo.CompanyWaybill");
            DropForeignKey("dbo.Driver", "CompanyId", "dbo.Company");
            // Indexes named after the key columns, such as IX_SectionLocationId on VehicleDriver,
            // are dropped one per call; a single-element array removes exactly one index.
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
            // Driver loses six indexes, one for each key column that Up indexed.
            DropIndex("dbo.Driver", new[] { "LastSectionTargetId" });
            DropIndex("dbo.Driver", new[] { "LastVehicleTargetId" });
            DropIndex("dbo.Driver", new[] { "LastSectionLocationId" });
            DropIndex("dbo.Driver", new[] { "LastCompanyWaybillId" });
            DropIndex("dbo.Driver", new[] { "LastVehicleLocationId" });
            DropIndex("dbo.Driver", new[] { "CompanyId" });
            // dbo.Appointment, dbo.WaypointAdditional, dbo.SectionLocation, dbo.ProductType and
            // dbo.Config had no outgoing keys, so only DropTable calls appear for them.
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
            // dbo.Config, the first table of this group in Up, is dropped last.
            DropTable("dbo.Config");

            // This block uses this.DropForeignKey, matching the this.CreateTable calls in Up; the
            // prefix calls the same method. TableBookings' key to dbo.Tables and TableLocations'
            // two keys go first, freeing dbo.Tables and dbo.FloorPlanPositions.
            this.DropForeignKey("dbo.TableBookings", "TableEntity_Id", "dbo.Tables");
            this.DropForeignKey("dbo.TableLocations", "FloorPlanPositionEntity_Id", "dbo.FloorPlanPositions");
            this.DropForeignKey("dbo.TableLocations", "TableEntity_Id", "dbo.Tables");
            this.DropForeignKey("dbo.Tables", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.TableBookings", "TripEntity_Id", "dbo.Restaurants");
            // Six constraints name dbo.Organizations as principal. All of them are dropped in this
            // pass, interleaved with others, and only then can dbo.Organizations be dropped.
            this.DropForeignKey("dbo.Restaurants", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.Persons", "OrganizationId", "dbo.Organizations");
            this.DropForeignKey("dbo.LocationTypes", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.Locations", "LocationTypeEntity_Id", "dbo.LocationTypes");
            this.DropForeignKey("dbo.FloorPlans", "LocationEntity_Id", "dbo.Locations");
            this.DropForeignKey("dbo.FloorPlanPositions", "FloorPlanEntity_Id", "dbo.FloorPlans");
            this.DropForeignKey("dbo.Users", "LocationEntity_Id", "dbo.Locations");
            // dbo.Organizations itself points at dbo.Languages. Dropping this key frees
            // dbo.Languages, the first table of the pass that follows.
            this.DropForeignKey("dbo.Organizations", "StandardLanguageEntity_Id", "dbo.Languages");
            this.DropForeignKey("dbo.EvacuationAreas", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.Locations", "OrganizationEntity_Id", "dbo.Organizations");
            // The cascading key from dbo.Locations to dbo.Expositions is dropped like the others,
            // and its cascade rule goes with it.
            this.DropForeignKey("dbo.Locations", "ExpositionEntity_Id", "dbo.Expositions");
            this.DropForeignKey("dbo.Locations", "EvacuationAreaEntity_Id", "dbo.EvacuationAreas");
            // Restaurants' key to Locations closes this pass. dbo.Locations was the principal of
            // FloorPlans, Users and Restaurants, and the dependent of four other tables.
            this.DropForeignKey("dbo.Restaurants", "LocationEntity_Id", "dbo.Locations");
            // Each index name follows EF's default pattern, IX_ plus the column, so
            // IX_FloorPlanPositionEntity_Id here. The index on Persons is IX_OrganizationId
            // because that column has no Entity_ part.
            this.DropIndex("dbo.TableLocations", new[] { "FloorPlanPositionEntity_Id" });
            this.DropIndex("dbo.TableLocations", new[] { "TableEntity_Id" });
            this.DropIndex("dbo.Tables", new[] { "OrganizationEntity_Id" });
            this.DropIndex("dbo.Persons", new[] { "OrganizationId" });
            this.DropIndex("dbo.LocationTypes", new[] { "OrganizationEntity_Id" });
            this.DropIndex("dbo.FloorPlanPositions", new[] { "FloorPlanEntity_Id" });
            this.DropIndex("dbo.FloorPlans", new[] { "LocationEntity_Id" });
            this.DropIndex("dbo.Organizations", new[] { "StandardLanguageEntity_Id" });
            this.DropIndex("dbo.EvacuationAreas", new[] { "OrganizationEntity_Id" });
            this.DropIndex("dbo.Users", new[] { "LocationEntity_Id" });
            this.DropIndex("dbo.Locations", new[] { "ExpositionEntity_Id" });
            this.DropIndex("dbo.Locations", new[] { "LocationTypeEntity_Id" });
            this.DropIndex("dbo.Locations", new[] { "OrganizationEntity_Id" });
            this.DropIndex("dbo.Locations", new[] { "EvacuationAreaEntity_Id" });
            this.DropIndex("dbo.Restaurants", new[] { "LocationEntity_Id" });
            this.DropIndex("dbo.Restaurants", new[] { "OrganizationEntity_Id" });
            this.DropIndex("dbo.TableBookings", new[] { "TableEntity_Id" });
            this.DropIndex("dbo.TableBookings", new[] { "TripEntity_Id" });
            // dbo.Contacts, dbo.ComboLocations, dbo.CapacityLimits, dbo.TracingPositions and
            // dbo.Expositions had no outgoing keys or extra indexes, so they appear only in this
            // table pass.
            this.DropTable("dbo.Languages");
            this.DropTable("dbo.TracingPositions");
            this.DropTable("dbo.Expositions");
            this.DropTable("dbo.ComboLocations");
            this.DropTable("dbo.CapacityLimits");
            this.DropTable("dbo.TableLocations");
            this.DropTable("dbo.Tables");
            this.DropTable("dbo.Persons");
            this.DropTable("dbo.LocationTypes");
            this.DropTable("dbo.FloorPlanPositions");
            this.DropTable("dbo.FloorPlans");
            this.DropTable("dbo.Organizations");
            this.DropTable("dbo.EvacuationAreas");
            this.DropTable("dbo.Users");
            this.DropTable("dbo.Contacts");
            this.DropTable("dbo.Locations");
            this.DropTable("dbo.Restaurants");
            // dbo.TableBookings, created first in Up, is dropped last.
            this.DropTable("dbo.TableBookings");

            // Each of these six constraints points at a table Up never creates: dbo.Approvers,
            // dbo.ListStatus, dbo.EquipmentClass, dbo.TypReviewableObject, dbo.RuleStatus and
            // dbo.ScheduledTask. Down removes only the constraints, so those tables remain after
            // rollback.
            DropForeignKey("dbo.Script", "SignedBy", "dbo.Approvers");
            DropForeignKey("dbo.Item", "Status", "dbo.ListStatus");
            DropForeignKey("dbo.Item", "Site", "dbo.EquipmentClass");
            DropForeignKey("dbo.Item", "ItemType", "dbo.TypReviewableObject");
            DropForeignKey("dbo.Message", "ApplyAsyncronously", "dbo.RuleStatus");
            DropForeignKey("dbo.Message", "ScheduledTaskStatus", "dbo.ScheduledTask");
            // Next the six indexes backing those keys are dropped: IX_SignedBy, IX_Status,
            // IX_Site, IX_ItemType, IX_ApplyAsyncronously and IX_ScheduledTaskStatus.
            DropIndex("dbo.Script", new[] { "SignedBy" });
            DropIndex("dbo.Item", new[] { "Status" });
            DropIndex("dbo.Item", new[] { "Site" });
            DropIndex("dbo.Item", new[] { "ItemType" });
            DropIndex("dbo.Message", new[] { "ApplyAsyncronously" });
            DropIndex("dbo.Message", new[] { "ScheduledTaskStatus" });
            // dbo.ScriptEntry, dbo.Rule and dbo.ItemList had no constraints at all, so only their
            // DropTable calls appear.
            DropTable("dbo.ScriptEntry");
            DropTable("dbo.Script");
            DropTable("dbo.Rule");
            DropTable("dbo.ItemList");
            DropTable("dbo.Item");
            DropTable("dbo.Message");

            // Down drops the tables in the reverse order of Up. All rows are lost, so rolling back
            // cannot be undone by running Up again.
            // Because there are no foreign keys between these tables, each drop succeeds on its
            // own. If keys are added later, the order matters.
            DropTable("dbo.Timeframegroup");
            // These calendar tables were created with nothing but their primary keys, which DROP
            // TABLE removes along with the table, so no DropIndex calls come before them.
            DropTable("dbo.SchoolCalendarTimeFrame");
            DropTable("dbo.SchoolCalendarWeek");
            DropTable("dbo.SchoolCalendarHoliday");
            DropTable("dbo.SchoolCalendarDate");
            // dbo.Roles is a different table from dbo.Role, which the first block drops; SQL
            // Server treats the two names as separate objects.
            DropTable("dbo.Roles");
            DropTable("dbo.TimeframeVersion");
            DropTable("dbo.Timeframe");
            DropTable("dbo.MarkingPeriodSchoolWeekDaysXref");
            DropTable("dbo.MarkingPeriod");
            DropTable("dbo.ClassAdvisorGroup");
            DropTable("dbo.BlockPeriodTimeFrame");
            DropTable("dbo.Course");
            // dbo.BusinessLine, created first in its group, is dropped last.
            DropTable("dbo.BusinessLine");

            // The face-table constraints go first: identification results, extraction results with
            // their keys to pictures and faces, extraction failures, and faces. Dropping them
            // releases dbo.TMEPictures and dbo.TMFace.
            DropForeignKey("dbo.TMFaceIdentificationResult", "PictureIdFk", "dbo.TMEPictures");
            DropForeignKey("dbo.TMFacePictureExtractionResults", "FaceIdFk", "dbo.TMFace");
            DropForeignKey("dbo.TMFacePictureExtractionResults", "PictureIdFk", "dbo.TMEPictures");
            DropForeignKey("dbo.TMFacePictureExtractionFailures", "PictureIdFk", "dbo.TMEPictures");
            DropForeignKey("dbo.TMFace", "PictureIdFk", "dbo.TMEPictures");
            // TMEPictures then loses its keys to the pictures transaction, the user and the
            // account, and TMEPicturesTransaction loses its keys to the user and the account.
            DropForeignKey("dbo.TMEPictures", "TransactionIdFk", "dbo.TMEPicturesTransaction");
            DropForeignKey("dbo.TMEPicturesTransaction", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEPicturesTransaction", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEPictures", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEPictures", "AccountIdFk", "dbo.TMEAccount");
            // The payout details and max-upload counter keys release dbo.TMEPayout. TMEPayout's
            // own keys, to the transaction session and to the configuration, follow a few calls
            // later.
            DropForeignKey("dbo.TMEPayoutMaxUploadCounter", "PayoutIdFk", "dbo.TMEPayout");
            DropForeignKey("dbo.TMEPayoutDetails", "PayoutIdFk", "dbo.TMEPayout");
            DropForeignKey("dbo.TMEPayout", "TxSessionIdFk", "dbo.TMETransactionSession");
            DropForeignKey("dbo.TMETransactionSession", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMETransactionSession", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEPayout", "ConfigIdFk", "dbo.TMEConfigPayoutUpload");
            // TMEConfigPayoutUpload's three keys are dropped here. Its IBANIdFk constraint was the
            // only reference to dbo.TMEIban, which itself points at dbo.TMEAccountProvider.
            DropForeignKey("dbo.TMEConfigPayoutUpload", "IBANIdFk", "dbo.TMEIban");
            DropForeignKey("dbo.TMEConfigPayoutUpload", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEConfigPayoutUpload", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEAddAccount", "AccountIdFk", "dbo.TMEAccount");
            // dbo.TMEAccount was the principal of seven tables' AccountIdFk keys, and each of
            // those constraints is dropped somewhere in this pass.
            DropForeignKey("dbo.TMEUser", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEIban", "AccountProviderIdFk", "dbo.TMEAccountProvider");
            DropForeignKey("dbo.TMEReturn", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEReturn", "AccountIdFk", "dbo.TMEAccount");
            // TMEJob's key to TMEJobCategory is unrelated to the account tables and is the last
            // constraint dropped.
            DropForeignKey("dbo.TMEJob", "JobCategoryIdFk", "dbo.TMEJobCategory");
            // Index names follow IX_ plus the column. Several tables each have an IX_AccountIdFk
            // or IX_UserIdFk, told apart by the table argument.
            DropIndex("dbo.TMFaceIdentificationResult", new[] { "PictureIdFk" });
            DropIndex("dbo.TMFacePictureExtractionResults", new[] { "FaceIdFk" });
            DropIndex("dbo.TMFacePictureExtractionResults", new[] { "PictureIdFk" });
            DropIndex("dbo.TMFacePictureExtractionFailures", new[] { "PictureIdFk" });
            DropIndex("dbo.TMFace", new[] { "PictureIdFk" });
            DropIndex("dbo.TMEPicturesTransaction", new[] { "UserIdFk" });
            DropIndex("dbo.TMEPicturesTransaction", new[] { "AccountIdFk" });
            DropIndex("dbo.TMEPictures", new[] { "TransactionIdFk" });
            DropIndex("dbo.TMEPictures", new[] { "UserIdFk" });
            DropIndex("dbo.TMEPictures", new[] { "AccountIdFk" });
            DropIndex("dbo.TMEPayoutMaxUploadCounter", new[] { "PayoutIdFk" });
            DropIndex("dbo.TMEPayoutDetails", new[] { "PayoutIdFk" });
            DropIndex("dbo.TMETransactionSession", new[] { "AccountIdFk" });
            DropIndex("dbo.TMETransactionSession", new[] { "UserIdFk" });
            DropIndex("dbo.TMEPayout", new[] { "ConfigIdFk" });
            DropIndex("dbo.TMEPayout", new[] { "TxSessionIdFk" });
            DropIndex("dbo.TMEConfigPayoutUpload", new[] { "IBANIdFk" });
            DropIndex("dbo.TMEConfigPayoutUpload", new[] { "AccountIdFk" });
            DropIndex("dbo.TMEConfigPayoutUpload", new[] { "UserIdFk" });
            DropIndex("dbo.TMEAddAccount", new[] { "AccountIdFk" });
            DropIndex("dbo.TMEUser", new[] { "AccountIdFk" });
            DropIndex("dbo.TMEIban", new[] { "AccountProviderIdFk" });
            DropIndex("dbo.TMEReturn", new[] { "UserIdFk" });
            DropIndex("dbo.TMEReturn", new[] { "AccountIdFk" });
            DropIndex("dbo.TMEJob", new[] { "JobCategoryIdFk" });
            // Table pass for the TME group. dbo.TMEAccount, referenced by most of these tables,
            // comes near the end.
            DropTable("dbo.TMFaceIdentificationResult");
            DropTable("dbo.TMFacePictureExtractionResults");
            DropTable("dbo.TMFacePictureExtractionFailures");
            DropTable("dbo.TMFace");
            DropTable("dbo.TMEPicturesTransaction");
            DropTable("dbo.TMEPictures");
            DropTable("dbo.TMEPayoutMaxUploadCounter");
            DropTable("dbo.TMEPayoutDetails");
            DropTable("dbo.TMETransactionSession");
            DropTable("dbo.TMEPayout");
            DropTable("dbo.TMEConfigPayoutUpload");
            DropTable("dbo.TMEConfigAddAccountUpload");
            DropTable("dbo.TMEAddAccount");
            DropTable("dbo.TMEUser");
            DropTable("dbo.TMEAccountProvider");
            DropTable("dbo.TMEIban");
            DropTable("dbo.TMEAccount");
            DropTable("dbo.TMEReturn");
            DropTable("dbo.TMEJobCategory");
            // dbo.TMEJob, created first in this group in Up, is the final table Down drops.
            DropTable("dbo.TMEJob");
        }
    }
}
