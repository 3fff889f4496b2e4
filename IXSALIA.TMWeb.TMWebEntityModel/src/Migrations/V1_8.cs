/*
 * Adds the schema for three parallel payroll export groups (Dalug, Lexware and Lodas) and undoes
 * it again. Each group gets an export definition, a monthly capturing definition that shares its
 * key, wage types that point to a calculation, calculation components that reference absence
 * causes and premium definitions, and a link table joining wage types to monthly capturing
 * definitions. Up also adds per-contract export settings, deviant staff numbers, configuration
 * tables, payroll system tables and two columns on Contract. Down removes everything in dependency
 * order: foreign keys first, then indexes, then the Contract columns, then the tables. The other
 * part of this partial class supplies the migration Id that orders it among the other migrations.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class V1_8 : DbMigration
    {
        /// <summary>
        /// Each CreateTable chain declares the columns, then the primary key, then foreign keys,
        /// then one index per foreign key column, so every relationship added here has a matching
        /// index that Down later drops by column name. Any table, key or index added here must get
        /// a matching drop in Down, or a rollback leaves it behind.
        /// </summary>
        public override void Up()
        {
            // Dalug calculation component. Value, AbsenceCauseId, PremiumDefinitionId and the
            // parent calculation id are all nullable, so a row can exist without a cause, a
            // premium definition or an owning DalugCalculationEntity. AbsenceCauseId and
            // PremiumDefinitionId are int while the parent id is long; each foreign key column's
            // type must match the key type of the table it references. No cascadeDelete is given
            // here, unlike the link tables further down.
            CreateTable(
                "dbo.DalugCalculationComponentEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Value = c.Int(),
                        AbsenceCauseId = c.Int(),
                        PremiumDefinitionId = c.Int(),
                        DalugCalculationEntity_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.AbsenceCause", t => t.AbsenceCauseId)
                .ForeignKey("dbo.PremiumDefinition", t => t.PremiumDefinitionId)
                .ForeignKey("dbo.DalugCalculationEntity", t => t.DalugCalculationEntity_Id)
                .Index(t => t.AbsenceCauseId)
                .Index(t => t.PremiumDefinitionId)
                .Index(t => t.DalugCalculationEntity_Id);
            
            // Same shape as the Dalug component table. Only the parent foreign key differs: it
            // points to LexwareCalculationEntity through LexwareCalculationEntity_Id. If one of
            // these three component tables changes, the other two and their drops in Down usually
            // need the same change.
            CreateTable(
                "dbo.LexwareCalculationComponentEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Value = c.Int(),
                        AbsenceCauseId = c.Int(),
                        PremiumDefinitionId = c.Int(),
                        LexwareCalculationEntity_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.AbsenceCause", t => t.AbsenceCauseId)
                .ForeignKey("dbo.PremiumDefinition", t => t.PremiumDefinitionId)
                .ForeignKey("dbo.LexwareCalculationEntity", t => t.LexwareCalculationEntity_Id)
                .Index(t => t.AbsenceCauseId)
                .Index(t => t.PremiumDefinitionId)
                .Index(t => t.LexwareCalculationEntity_Id);
            
            // Lodas counterpart of the two component tables above. The nullable
            // LodasCalculationEntity_Id ties a component to its owning Lodas calculation.
            // AbsenceCause and PremiumDefinition are shared by all three groups.
            CreateTable(
                "dbo.LodasCalculationComponentEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Value = c.Int(),
                        AbsenceCauseId = c.Int(),
                        PremiumDefinitionId = c.Int(),
                        LodasCalculationEntity_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.AbsenceCause", t => t.AbsenceCauseId)
                .ForeignKey("dbo.PremiumDefinition", t => t.PremiumDefinitionId)
                .ForeignKey("dbo.LodasCalculationEntity", t => t.LodasCalculationEntity_Id)
                .Index(t => t.AbsenceCauseId)
                .Index(t => t.PremiumDefinitionId)
                .Index(t => t.LodasCalculationEntity_Id);
            
            // Per-contract export settings. Id is not an identity column. It is both the primary
            // key and a foreign key to Contract, so each contract has at most one row here and the
            // row reuses the contract's key. A row can only be inserted for a contract id that
            // already exists. Each of the three export definition references is optional, so a
            // contract may be linked to any subset of the three groups.
            CreateTable(
                "dbo.ContractExportDefinitionsEntity",
                c => new
                    {
                        Id = c.Long(nullable: false),
                        DalugExportDefinitionId = c.Long(),
                        LexwareExportDefinitionId = c.Long(),
                        LodasExportDefinitionId = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Contract", t => t.Id)
                .ForeignKey("dbo.DalugExportDefinitionEntity", t => t.DalugExportDefinitionId)
                .ForeignKey("dbo.LexwareExportDefinitionEntity", t => t.LexwareExportDefinitionId)
                .ForeignKey("dbo.LodasExportDefinitionEntity", t => t.LodasExportDefinitionId)
                .Index(t => t.Id)
                .Index(t => t.DalugExportDefinitionId)
                .Index(t => t.LodasExportDefinitionId)
                .Index(t => t.LexwareExportDefinitionId);
            
            // Dalug export definition. Year is required. Description is optional and limited to
            // 250 characters. Other tables reference this key from ContractExportDefinitionsEntity
            // and from DalugMonthlyCapturingDefinitionEntity.
            CreateTable(
                "dbo.DalugExportDefinitionEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Year = c.Int(nullable: false),
                        Description = c.String(maxLength: 250),
                    })
                .PrimaryKey(t => t.Id);
            
            // Shares its primary key with DalugExportDefinitionEntity: Id is not an identity
            // column and is also the foreign key. Each export definition therefore has at most one
            // monthly capturing definition, and the export definition row must exist first.
            // Example: export definition 4 can only have a capturing definition with Id 4.
            CreateTable(
                "dbo.DalugMonthlyCapturingDefinitionEntity",
                c => new
                    {
                        Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.DalugExportDefinitionEntity", t => t.Id)
                .Index(t => t.Id);
            
            // Dalug wage type. WageTypeNumber and ExportOrderNumber are required ints. ExportName
            // is optional and limited to 250 characters. The optional CalculationTemplate_Id
            // points to a DalugCalculationEntity, so many wage types can share one calculation.
            // Wage types are linked to monthly capturing definitions only through the link table
            // created further down.
            CreateTable(
                "dbo.DalugWageTypeEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        WageTypeNumber = c.Int(nullable: false),
                        ExportOrderNumber = c.Int(nullable: false),
                        ExportName = c.String(maxLength: 250),
                        CalculationTemplate_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.DalugCalculationEntity", t => t.CalculationTemplate_Id)
                .Index(t => t.CalculationTemplate_Id);
            
            // Holds only an identity key. Its content lives in the component rows that point to
            // it, and wage types point to it as their calculation template.
            CreateTable(
                "dbo.DalugCalculationEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);
            
            // Lexware export definition, with the same columns and limits as the Dalug one: a
            // required Year and an optional Description of at most 250 characters.
            CreateTable(
                "dbo.LexwareExportDefinitionEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Year = c.Int(nullable: false),
                        Description = c.String(maxLength: 250),
                    })
                .PrimaryKey(t => t.Id);
            
            // One-to-zero-or-one extension of LexwareExportDefinitionEntity that reuses that
            // table's key as its own primary key.
            CreateTable(
                "dbo.LexwareMonthlyCapturingDefinitionEntity",
                c => new
                    {
                        Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LexwareExportDefinitionEntity", t => t.Id)
                .Index(t => t.Id);
            
            // Lexware wage type. Its optional CalculationTemplate_Id references
            // LexwareCalculationEntity, never a calculation of another group.
            CreateTable(
                "dbo.LexwareWageTypeEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        WageTypeNumber = c.Int(nullable: false),
                        ExportOrderNumber = c.Int(nullable: false),
                        ExportName = c.String(maxLength: 250),
                        CalculationTemplate_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LexwareCalculationEntity", t => t.CalculationTemplate_Id)
                .Index(t => t.CalculationTemplate_Id);
            
            // Key-only Lexware calculation, referenced by Lexware components and by Lexware wage
            // types.
            CreateTable(
                "dbo.LexwareCalculationEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);
            
            // Lodas export definition, with the same shape as the Dalug and Lexware definitions.
            CreateTable(
                "dbo.LodasExportDefinitionEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Year = c.Int(nullable: false),
                        Description = c.String(maxLength: 250),
                    })
                .PrimaryKey(t => t.Id);
            
            // Key-sharing extension of LodasExportDefinitionEntity. It allows at most one row per
            // export definition.
            CreateTable(
                "dbo.LodasMonthlyCapturingDefinitionEntity",
                c => new
                    {
                        Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LodasExportDefinitionEntity", t => t.Id)
                .Index(t => t.Id);
            
            // Lodas wage type. Its optional calculation template points to LodasCalculationEntity.
            CreateTable(
                "dbo.LodasWageTypeEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        WageTypeNumber = c.Int(nullable: false),
                        ExportOrderNumber = c.Int(nullable: false),
                        ExportName = c.String(maxLength: 250),
                        CalculationTemplate_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LodasCalculationEntity", t => t.CalculationTemplate_Id)
                .Index(t => t.CalculationTemplate_Id);
            
            // Key-only Lodas calculation, referenced by Lodas components and Lodas wage types.
            CreateTable(
                "dbo.LodasCalculationEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);
            
            // Keyed by the staff member's own Id, which is also the foreign key to Staff, so each
            // staff row has at most one entry. DeviantStaffNumber is a string of at most 19
            // characters. TMWStaffNumber and ImportOrderNumber are optional ints.
            CreateTable(
                "dbo.DeviantStaffNumberEntity",
                c => new
                    {
                        Id = c.Long(nullable: false),
                        DeviantStaffNumber = c.String(maxLength: 19),
                        TMWStaffNumber = c.Int(),
                        ImportOrderNumber = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.Id)
                .Index(t => t.Id);
            
            // Standalone settings table with no foreign keys. Both int columns are required, so
            // every insert must supply AbsenceDaysPerMonth and HoursPerWorkdayDecimalPlaces.
            CreateTable(
                "dbo.DalugConfigurationEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AbsenceDaysPerMonth = c.Int(nullable: false),
                        HoursPerWorkdayDecimalPlaces = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Same columns and rules as DalugConfigurationEntity. It is also unlinked to any other
            // table.
            CreateTable(
                "dbo.LodasConfigurationEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        AbsenceDaysPerMonth = c.Int(nullable: false),
                        HoursPerWorkdayDecimalPlaces = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Has two nullable long columns, PayrollSystemId and PayrollSystem_Id. Only
            // PayrollSystem_Id carries the foreign key to PayrollSystemType and the index.
            // PayrollSystemId is a plain column with no constraint, so the database does not check
            // its value.
            CreateTable(
                "dbo.PayrollSystemConfiguration",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        PayrollSystemId = c.Long(),
                        PayrollSystem_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.PayrollSystemType", t => t.PayrollSystem_Id)
                .Index(t => t.PayrollSystem_Id);
            
            // Identity key plus a required int Type. It is referenced from
            // PayrollSystemConfiguration.PayrollSystem_Id.
            CreateTable(
                "dbo.PayrollSystemType",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Type = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Many-to-many link between Dalug wage types and monthly capturing definitions. The
            // composite primary key allows each pair only once; inserting the pair (5, 7) a second
            // time violates the key. Both foreign keys use cascadeDelete, so deleting either a
            // wage type or a capturing definition also removes its link rows. Each column also
            // gets its own index.
            CreateTable(
                "dbo.DalugWageTypeEntityDalugMonthlyCapturingDefinitionEntity",
                c => new
                    {
                        DalugWageTypeEntity_Id = c.Long(nullable: false),
                        DalugMonthlyCapturingDefinitionEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => new { t.DalugWageTypeEntity_Id, t.DalugMonthlyCapturingDefinitionEntity_Id })
                .ForeignKey("dbo.DalugWageTypeEntity", t => t.DalugWageTypeEntity_Id, cascadeDelete: true)
                .ForeignKey("dbo.DalugMonthlyCapturingDefinitionEntity", t => t.DalugMonthlyCapturingDefinitionEntity_Id, cascadeDelete: true)
                .Index(t => t.DalugWageTypeEntity_Id)
                .Index(t => t.DalugMonthlyCapturingDefinitionEntity_Id);
            
            // Lexware link table with the same rules: a composite key against duplicate pairs and
            // cascade deletes from both sides.
            CreateTable(
                "dbo.LexwareWageTypeEntityLexwareMonthlyCapturingDefinitionEntity",
                c => new
                    {
                        LexwareWageTypeEntity_Id = c.Long(nullable: false),
                        LexwareMonthlyCapturingDefinitionEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => new { t.LexwareWageTypeEntity_Id, t.LexwareMonthlyCapturingDefinitionEntity_Id })
                .ForeignKey("dbo.LexwareWageTypeEntity", t => t.LexwareWageTypeEntity_Id, cascadeDelete: true)
                .ForeignKey("dbo.LexwareMonthlyCapturingDefinitionEntity", t => t.LexwareMonthlyCapturingDefinitionEntity_Id, cascadeDelete: true)
                .Index(t => t.LexwareWageTypeEntity_Id)
                .Index(t => t.LexwareMonthlyCapturingDefinitionEntity_Id);
            
            // Lodas link table, built the same way as the Dalug and Lexware link tables above.
            CreateTable(
                "dbo.LodasWageTypeEntityLodasMonthlyCapturingDefinitionEntity",
                c => new
                    {
                        LodasWageTypeEntity_Id = c.Long(nullable: false),
                        LodasMonthlyCapturingDefinitionEntity_Id = c.Long(nullable: false),
                    })
                .PrimaryKey(t => new { t.LodasWageTypeEntity_Id, t.LodasMonthlyCapturingDefinitionEntity_Id })
                .ForeignKey("dbo.LodasWageTypeEntity", t => t.LodasWageTypeEntity_Id, cascadeDelete: true)
                .ForeignKey("dbo.LodasMonthlyCapturingDefinitionEntity", t => t.LodasMonthlyCapturingDefinitionEntity_Id, cascadeDelete: true)
                .Index(t => t.LodasWageTypeEntity_Id)
                .Index(t => t.LodasMonthlyCapturingDefinitionEntity_Id);
            
            // Nullable, so existing Contract rows simply get null. No foreign key or index is
            // declared for this column here.
            AddColumn("dbo.Contract", "ContractExportDefinitionsId", c => c.Long());
            // Because the column is non-nullable, existing Contract rows need a value when it is
            // added. The default of true fills them, so every contract that existed before this
            // migration counts as relevant for export.
            AddColumn("dbo.Contract", "IsRelevantForExport", c => c.Boolean(nullable: false, defaultValue: true));
        }
        
        /// <summary>
        /// Reverses Up in a fixed order: foreign keys first, then indexes, then the new Contract
        /// columns, then the tables. Once all constraints are gone, no remaining reference blocks a
        /// table drop, so the DropTable order only has to cover tables created here. All data in
        /// these tables and columns is lost on rollback.
        /// </summary>
        public override void Down()
        {
            // Every foreign key created in Up is dropped here by table, column and principal
            // table. Each call must name exactly the column and principal table used in Up.
            DropForeignKey("dbo.PayrollSystemConfiguration", "PayrollSystem_Id", "dbo.PayrollSystemType");
            DropForeignKey("dbo.DeviantStaffNumberEntity", "Id", "dbo.Staff");
            DropForeignKey("dbo.LodasMonthlyCapturingDefinitionEntity", "Id", "dbo.LodasExportDefinitionEntity");
            DropForeignKey("dbo.LodasWageTypeEntityLodasMonthlyCapturingDefinitionEntity", "LodasMonthlyCapturingDefinitionEntity_Id", "dbo.LodasMonthlyCapturingDefinitionEntity");
            DropForeignKey("dbo.LodasWageTypeEntityLodasMonthlyCapturingDefinitionEntity", "LodasWageTypeEntity_Id", "dbo.LodasWageTypeEntity");
            DropForeignKey("dbo.LodasWageTypeEntity", "CalculationTemplate_Id", "dbo.LodasCalculationEntity");
            DropForeignKey("dbo.LodasCalculationComponentEntity", "LodasCalculationEntity_Id", "dbo.LodasCalculationEntity");
            DropForeignKey("dbo.ContractExportDefinitionsEntity", "LodasExportDefinitionId", "dbo.LodasExportDefinitionEntity");
            DropForeignKey("dbo.LexwareMonthlyCapturingDefinitionEntity", "Id", "dbo.LexwareExportDefinitionEntity");
            DropForeignKey("dbo.LexwareWageTypeEntityLexwareMonthlyCapturingDefinitionEntity", "LexwareMonthlyCapturingDefinitionEntity_Id", "dbo.LexwareMonthlyCapturingDefinitionEntity");
            DropForeignKey("dbo.LexwareWageTypeEntityLexwareMonthlyCapturingDefinitionEntity", "LexwareWageTypeEntity_Id", "dbo.LexwareWageTypeEntity");
            DropForeignKey("dbo.LexwareWageTypeEntity", "CalculationTemplate_Id", "dbo.LexwareCalculationEntity");
            DropForeignKey("dbo.LexwareCalculationComponentEntity", "LexwareCalculationEntity_Id", "dbo.LexwareCalculationEntity");
            DropForeignKey("dbo.ContractExportDefinitionsEntity", "LexwareExportDefinitionId", "dbo.LexwareExportDefinitionEntity");
            DropForeignKey("dbo.DalugMonthlyCapturingDefinitionEntity", "Id", "dbo.DalugExportDefinitionEntity");
            DropForeignKey("dbo.DalugWageTypeEntityDalugMonthlyCapturingDefinitionEntity", "DalugMonthlyCapturingDefinitionEntity_Id", "dbo.DalugMonthlyCapturingDefinitionEntity");
            DropForeignKey("dbo.DalugWageTypeEntityDalugMonthlyCapturingDefinitionEntity", "DalugWageTypeEntity_Id", "dbo.DalugWageTypeEntity");
            DropForeignKey("dbo.DalugWageTypeEntity", "CalculationTemplate_Id", "dbo.DalugCalculationEntity");
            DropForeignKey("dbo.DalugCalculationComponentEntity", "DalugCalculationEntity_Id", "dbo.DalugCalculationEntity");
            DropForeignKey("dbo.ContractExportDefinitionsEntity", "DalugExportDefinitionId", "dbo.DalugExportDefinitionEntity");
            // This removes the key-sharing link between ContractExportDefinitionsEntity and
            // Contract. Contract itself existed before Up and is not dropped.
            DropForeignKey("dbo.ContractExportDefinitionsEntity", "Id", "dbo.Contract");
            // These constraints point to AbsenceCause and PremiumDefinition, which existed before
            // Up. Only the constraints are removed; the referenced tables remain.
            DropForeignKey("dbo.LodasCalculationComponentEntity", "PremiumDefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.LodasCalculationComponentEntity", "AbsenceCauseId", "dbo.AbsenceCause");
            DropForeignKey("dbo.LexwareCalculationComponentEntity", "PremiumDefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.LexwareCalculationComponentEntity", "AbsenceCauseId", "dbo.AbsenceCause");
            DropForeignKey("dbo.DalugCalculationComponentEntity", "PremiumDefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.DalugCalculationComponentEntity", "AbsenceCauseId", "dbo.AbsenceCause");
            // Drops the indexes that the Index calls in Up created next to each foreign key. The
            // column arrays must match the indexed columns exactly, because the index is found
            // from them.
            DropIndex("dbo.LodasWageTypeEntityLodasMonthlyCapturingDefinitionEntity", new[] { "LodasMonthlyCapturingDefinitionEntity_Id" });
            DropIndex("dbo.LodasWageTypeEntityLodasMonthlyCapturingDefinitionEntity", new[] { "LodasWageTypeEntity_Id" });
            DropIndex("dbo.LexwareWageTypeEntityLexwareMonthlyCapturingDefinitionEntity", new[] { "LexwareMonthlyCapturingDefinitionEntity_Id" });
            DropIndex("dbo.LexwareWageTypeEntityLexwareMonthlyCapturingDefinitionEntity", new[] { "LexwareWageTypeEntity_Id" });
            DropIndex("dbo.DalugWageTypeEntityDalugMonthlyCapturingDefinitionEntity", new[] { "DalugMonthlyCapturingDefinitionEntity_Id" });
            DropIndex("dbo.DalugWageTypeEntityDalugMonthlyCapturingDefinitionEntity", new[] { "DalugWageTypeEntity_Id" });
            DropIndex("dbo.PayrollSystemConfiguration", new[] { "PayrollSystem_Id" });
            // Index on the key-sharing Id column of DeviantStaffNumberEntity. Its table is dropped
            // further down.
            DropIndex("dbo.DeviantStaffNumberEntity", new[] { "Id" });
            DropIndex("dbo.LodasWageTypeEntity", new[] { "CalculationTemplate_Id" });
            DropIndex("dbo.LodasMonthlyCapturingDefinitionEntity", new[] { "Id" });
            DropIndex("dbo.LexwareWageTypeEntity", new[] { "CalculationTemplate_Id" });
            DropIndex("dbo.LexwareMonthlyCapturingDefinitionEntity", new[] { "Id" });
            DropIndex("dbo.DalugWageTypeEntity", new[] { "CalculationTemplate_Id" });
            DropIndex("dbo.DalugMonthlyCapturingDefinitionEntity", new[] { "Id" });
            DropIndex("dbo.ContractExportDefinitionsEntity", new[] { "LexwareExportDefinitionId" });
            DropIndex("dbo.ContractExportDefinitionsEntity", new[] { "LodasExportDefinitionId" });
            DropIndex("dbo.ContractExportDefinitionsEntity", new[] { "DalugExportDefinitionId" });
            // ContractExportDefinitionsEntity had four indexes in Up: its key-sharing Id and the
            // three optional export definition references. All four are dropped here.
            DropIndex("dbo.ContractExportDefinitionsEntity", new[] { "Id" });
            DropIndex("dbo.LodasCalculationComponentEntity", new[] { "LodasCalculationEntity_Id" });
            DropIndex("dbo.LodasCalculationComponentEntity", new[] { "PremiumDefinitionId" });
            DropIndex("dbo.LodasCalculationComponentEntity", new[] { "AbsenceCauseId" });
            DropIndex("dbo.LexwareCalculationComponentEntity", new[] { "LexwareCalculationEntity_Id" });
            DropIndex("dbo.LexwareCalculationComponentEntity", new[] { "PremiumDefinitionId" });
            DropIndex("dbo.LexwareCalculationComponentEntity", new[] { "AbsenceCauseId" });
            DropIndex("dbo.DalugCalculationComponentEntity", new[] { "DalugCalculationEntity_Id" });
            DropIndex("dbo.DalugCalculationComponentEntity", new[] { "PremiumDefinitionId" });
            DropIndex("dbo.DalugCalculationComponentEntity", new[] { "AbsenceCauseId" });
            // The two columns added to the existing Contract table are removed, together with
            // their values. The table itself stays.
            DropColumn("dbo.Contract", "IsRelevantForExport");
            DropColumn("dbo.Contract", "ContractExportDefinitionsId");
            // The link tables go first. With the foreign keys already dropped, the order of the
            // remaining drops is not forced by constraints.
            DropTable("dbo.LodasWageTypeEntityLodasMonthlyCapturingDefinitionEntity");
            DropTable("dbo.LexwareWageTypeEntityLexwareMonthlyCapturingDefinitionEntity");
            DropTable("dbo.DalugWageTypeEntityDalugMonthlyCapturingDefinitionEntity");
            DropTable("dbo.PayrollSystemType");
            DropTable("dbo.PayrollSystemConfiguration");
            DropTable("dbo.LodasConfigurationEntity");
            DropTable("dbo.DalugConfigurationEntity");
            // Removes the deviant staff numbers. The Staff table they pointed to is untouched.
            DropTable("dbo.DeviantStaffNumberEntity");
            DropTable("dbo.LodasCalculationEntity");
            DropTable("dbo.LodasWageTypeEntity");
            DropTable("dbo.LodasMonthlyCapturingDefinitionEntity");
            DropTable("dbo.LodasExportDefinitionEntity");
            DropTable("dbo.LexwareCalculationEntity");
            DropTable("dbo.LexwareWageTypeEntity");
            DropTable("dbo.LexwareMonthlyCapturingDefinitionEntity");
            DropTable("dbo.LexwareExportDefinitionEntity");
            DropTable("dbo.DalugCalculationEntity");
            DropTable("dbo.DalugWageTypeEntity");
            DropTable("dbo.DalugMonthlyCapturingDefinitionEntity");
            DropTable("dbo.DalugExportDefinitionEntity");
            // Dropped after the export definition tables. This works because the constraints to
            // those tables were already removed above.
            DropTable("dbo.ContractExportDefinitionsEntity");
            DropTable("dbo.LodasCalculationComponentEntity");
            DropTable("dbo.LexwareCalculationComponentEntity");
            // The last table created by Up is the first one Up created. After this call, only the
            // pre-existing tables remain.
            DropTable("dbo.DalugCalculationComponentEntity");
        }
    }
}
