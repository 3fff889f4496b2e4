namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Initial :
        DbMigration,
        System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata {
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id {
            get { return "202306101028481_Initial"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target {
            get { return "H4sIAAAAAAAEAO1dW2/cuBV+L9D/MPBTsYBtbHsX2yLOwstL4DRxjdhJnzha2SGsy6CkjP3zeyhK4rlIpyRFSgKoBh3xculNOvx4xe//+su/W5+m7Lea4axI4xw0xrm9gWGWwRTjJMfIDBgcXrHbHtACPk8k8vJgCPdoTi/4I7/JetuBrVR3/EA4QD6JgVjq4CMPGYcpGiKScYYbDKwSeBM5VY8KxXxnlF7zNR+YN25KdQvg9X7fwB4muWxy5xGmeasmIHAHKMrUjuAVDSAHH4p6VDQWB04pe4UmNBVHniqGuCYMBWpHAHAH6GKUY/igAWTxQ1ZPiqfqaKIOJ6ZwzpbCzlP6QHoO6TmU51CeQ3kO5TmU51CeQ3kO5TmU51CeQ3kO5TmU51CeQ3kO5TmU51CeQ3kO5TmU51CeQ3kO/X84FDXDCC+AJ3+I+knxVB1N1OHEFM7ZUtl5Sh9IzyE9h/IcynMoz6E8h/IcynMoz6E8h/Icynsob+IXAuwnUv6DfEzKa1a+F6L3HbzOcKtud/9xvdW+oGJBT9WTQhEXb+sPtoVAMe2JUT/fJCAmBKBxWMNVHrTWbl7vXdJoKo48VQxxTRwK1I4A4A7QxSjH8EEDyPxoVkeKp+pook4nptBIKOU8pQ+k55CeQ3kO5TmU51CeQ3kO5TmU51CeQ3kO5T2UN/ELAfYTKf9BPiblNSvfC9H7Dl5ntFW3u/+43mpfULGgp+pJoYiLt/UH20KgmPbEqJ9vEhATAtA4rOEqD1prN6/3Lmk0FUeeKoa4Jg4FakcAcAfoYpRj+KABZH40qyPFU3U0UacTU2gklHKe0gfSc0jPoTyH8hzKcyjPoTyH8hzKcyjPoTyH8h7Km/iFAPuJlP8gH5PympXvhei940Q5ue8QHAIcsaIWFiiiLTTqt3MFxDznRb18k4CYEIDGYQ1XedBau3m9d0mjqTjyVDHENXEoUDsCgDtAF6Mcwwepjn59QBuMV/nwYYrd22RVQYGnJuO3xLdQ9DB5XzaPSz4raM+hPIfyHMpzKM+hPIfyHMpzKM+hPIfyHspvmU8OtDH3KwH2Eyn/QT4m5TUr3wvR+46R5dZd4/Bt841WOqIKZ2WomvUXNNsUYcHvJz9brJD6xKiffxIQEwLQOKzhKg9aazev9y5pNBVHniqGuCYOBWpHAHAH6GKUY/ggAWR+sGLj4am6mqirqSk0EU45T+kD6Tmk51CeQ3kO5TmU51CeQ3kO5TmU51CeQ3kP5U38QoD9RMp/kI9Jec3K90L0vrOFcnKfETgEOKJFLSxQRFto1C/nCoh5zot6+SYBMSEAjcMarvKgtXbzeu+SRlNx5KliiGviUKB2BAB3gC5GOYYPEkDmB6s2Vjy1uRFP7TWFJsIp5yl9ID2H9BzKcyjPoTyH8hzKcyjPoTyH8hzKcyjvobyJXwiwn0j5D/IxKa9Z+V6I3nd2sJr8ZywOAY5oUQsLFNEWGvXLuQJinvOiXr5JQEwIQOOwhqs8aK3dvN67pNFUHHmqGOKaOBSoHQHAHaCLUY7hgwSQ+cGKjQJPbW7EU3tNoYlwynpKH0jPIT2H8hzKcyjPoTyH8hzKcyjPoTyH8h7Km/iFAPuJlP8gH5PyppXvheh95wBrys9jOARINCgLCxTRFhr1y7kCYp7zol6+SUBMCEDjsIarPGit3bzeu6TRVBx5qhjimjgUqB0BwB2gi1GO4YMEkPnBio1gT21uxFN7TaGJcMp6Sh9Iz/rSk7hkQ6+eitHWN7wPJ9ZN+X3062ptqyu2KC1Y5qm+hSK7CfBqGLwXjZ1GwbsKX95oGQo/9gld7YJ3pb68XDMUpgY+9RFc7YJ3qb68XDMUWwC+ZO1M7YJ3qb68XDMUawC+fO1M7YJ3qb68XDMUbgC+zO1M7YJ3qb68XDMU8QC+7O1M7YJ3qb68XDMUgwC+jO5M7YJ3qb68XDMUhQC+rO5M7YJ3qb68XDMUiQC+zO5M7YJ3qb68XDMUhwC+7O5M7YJ3qb68XDMUiwC+7O5M7YJ3qb68XDMUjwC+7O5MLVtfX18f3v/+xx8v3j7Z99LW06/R375Y85lP4D2DHT1XTwplXbyrP3wVBopRT3T72SYBMSEAjMMWrvIwEE3kvqyGSm1u1FN7TaGZcMp6Sh9Iz8CHAcZAeg7pOZTnUJ5DeQ7lOZTnUJ5DeQ7lOZT3UN7ELwTYT6T8B/mYlDetfC9E7ztHV1N+CG8N0OnEFhoJrZyn9IH0HNJzKM+hPIfyHMpzKM+hPIfyHMpzKM+hvIfyJn4hwH4i5T/Ix6S8aeV7IXrfOayoKK/+AcARrWphgSLaQqN+O1dAzHNe1Ms3CYgJAWgc1nCVB621m9d7lzSaiiNPFUNcE4cCtSMAuAN0Mcoxuqet++sDYFqdfyguXtisLihw1OT8lvgWih4n78vacclnBe05lOdQnkN5DuU5lOdQnkN5DuU5lOdQ3kP5LfMpgDbmfiXAfiLlP8jHpLxm5Xshet85wpryH/U7BDiiRS0sUERbaNQv5wqIec6Levkmsty6axy+bb7R9oVUYa0MVbP+wmabIiz4/eRnixVSnxj1808CYkIAGoc1XOVBa+3m9d4ljabiyFPFENfEoUDtCADuAF2McgwfJIDMD1ZtFHhqcyOe2msKTYRT1lP6QHoO6TmU51CeQ3kO5TmU51CeQ3kO5TmU91DexC8E2E+k/Af5mJTXrHwvRO87B1hTHoK3Bug8Y3t7MIQ7NKcX/JHfZL3twFaqO34gHCCfxEAsVfBmpKHHqCcO8Oy3C4F2n9dQAOBOR/5eIW8O7+CBVY230svy40pCv7l5v2uBXZ0X5VM9LFSyiiBP+VLCIqUTCYuUXiQsUj6RsEgZRcIiZRYJixRdJCxSgJGwSCFGwiLlGAmLlGUkLFKekbBIuUbCIuUbCYuUcSQsUs6RsEhZR8Ii5R0JixR0JCxS4JGwSAFJwiIlJAmLFJEkLFJIkrBIQUnCIsUlCYsUmSQsUmaSsEi5SVanT/YvVn9+tfnT7y7xMV+vFzkycUX7NH4GgLLngMsrgo01czSQpkUkV95JSFFiUJEsXcvXD+sZfEThFO6ARUknE6IgPYn0JMqTKE+iPInyJMqTKE+iPInyJMqTKE+ivIfyJn4hwH4i5T/Ix6S8aeV7IXrfOcKa8gt4a4BOJ7bQSGjlPKUPpOeQnkN5DuU5lOdQnkN5DuU5lOdQnkN5D+VN/EKA/UTKf5CPSXnTyvdC9L5zhDXlF/DWAJ1ObKGR0Mp5Sh9IzyE9h/Icync/l4AwEYpes/6mvbcBEMYJPcBtsKNw9vRHQEZE+h5SI5rV8yd724IE2bRLfX+ZA4CpCDKdJRBjmvFBApBEFRK0Bpb3KztTRpHADR6wLEhIqmwQBemvpL+y/mT9kfVX1p+sP7L+yPqb9UfWH1l/s/7I+iPr77/+f0LwDoBLAQA=";
        }
        
        }
        public override void Up(){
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
            
            this.CreateTable(
                "dbo.Locations",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        Bookable = c.Boolean(nullable: false),
                        EvacuationAreaEntity_Id = c.Long(),
                        OrganizationEntity_Id = c.Long(nullable: false),
                        LocationTypeEntity_Id = c.Int(nullable: false),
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
            
            this.CreateTable(
                "dbo.ComboLocations",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ParentTemplateId = c.Long(nullable: false),
                        ChildLocationId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            this.CreateTable(
                "dbo.Expositions",
                c => new 
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);
            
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
            
            this.CreateTable(
                "dbo.Languages",
                c => new 
                    {
                        Id = c.Long(nullable: false, identity: true),
                        LanguageCode = c.String(nullable: false, maxLength: 2),
                        LanguageName = c.String(nullable: false, maxLength: 100),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down() {
            this.DropForeignKey("dbo.TableBookings", "TableEntity_Id", "dbo.Tables");
            this.DropForeignKey("dbo.TableLocations", "FloorPlanPositionEntity_Id", "dbo.FloorPlanPositions");
            this.DropForeignKey("dbo.TableLocations", "TableEntity_Id", "dbo.Tables");
            this.DropForeignKey("dbo.Tables", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.TableBookings", "TripEntity_Id", "dbo.Restaurants");
            this.DropForeignKey("dbo.Restaurants", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.Persons", "OrganizationId", "dbo.Organizations");
            this.DropForeignKey("dbo.LocationTypes", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.Locations", "LocationTypeEntity_Id", "dbo.LocationTypes");
            this.DropForeignKey("dbo.FloorPlans", "LocationEntity_Id", "dbo.Locations");
            this.DropForeignKey("dbo.FloorPlanPositions", "FloorPlanEntity_Id", "dbo.FloorPlans");
            this.DropForeignKey("dbo.Users", "LocationEntity_Id", "dbo.Locations");
            this.DropForeignKey("dbo.Organizations", "StandardLanguageEntity_Id", "dbo.Languages");
            this.DropForeignKey("dbo.EvacuationAreas", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.Locations", "OrganizationEntity_Id", "dbo.Organizations");
            this.DropForeignKey("dbo.Locations", "ExpositionEntity_Id", "dbo.Expositions");
            this.DropForeignKey("dbo.Locations", "EvacuationAreaEntity_Id", "dbo.EvacuationAreas");
            this.DropForeignKey("dbo.Restaurants", "LocationEntity_Id", "dbo.Locations");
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
            this.DropTable("dbo.TableBookings");
        }
    }
}
