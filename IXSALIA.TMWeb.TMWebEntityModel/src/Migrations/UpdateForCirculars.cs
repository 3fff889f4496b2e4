/*
 * Adds the CircularReferenceDefinition table and removes Item.RevisionClassID. Down brings the
 * column back as a non-Unicode string of up to 120 characters and drops the table.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateForCirculars : DbMigration {
        public override void Up() {
            // ParsingScript and ParsingClassName are required, while Description and
            // RevisionClassName may be null. The key is an identity long, so the database numbers
            // the rows.
            CreateTable(
                "dbo.CircularReferenceDefinition",
                c => new {
                    ReferenceDefinitionID = c.Long(nullable: false, identity: true),
                    Description = c.String(unicode: false),
                    RevisionClassName = c.String(unicode: false, maxLength: 120),
                    ParsingScript = c.String(nullable: false, unicode: false),
                    ParsingClassName = c.String(nullable: false, unicode: false, maxLength: 120),
                })
                .PrimaryKey(t => t.ReferenceDefinitionID);
            
            // The dropped values are not kept; Down re-adds the column empty.
            DropColumn("dbo.Item", "RevisionClassID");
        }
        
        public override void Down() {
            AddColumn("dbo.Item", "RevisionClassID", c => c.String(unicode: false, maxLength: 120));
            DropTable("dbo.CircularReferenceDefinition");
        }
    }
}
