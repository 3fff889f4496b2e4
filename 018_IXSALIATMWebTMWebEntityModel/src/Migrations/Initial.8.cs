namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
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
            
            CreateTable(
                "dbo.TMEJobCategory",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        TelegramUniqueId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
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
            
            CreateTable(
                "dbo.TMEAccountProvider",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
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
        
        public override void Down()
        {
            DropForeignKey("dbo.TMFaceIdentificationResult", "PictureIdFk", "dbo.TMEPictures");
            DropForeignKey("dbo.TMFacePictureExtractionResults", "FaceIdFk", "dbo.TMFace");
            DropForeignKey("dbo.TMFacePictureExtractionResults", "PictureIdFk", "dbo.TMEPictures");
            DropForeignKey("dbo.TMFacePictureExtractionFailures", "PictureIdFk", "dbo.TMEPictures");
            DropForeignKey("dbo.TMFace", "PictureIdFk", "dbo.TMEPictures");
            DropForeignKey("dbo.TMEPictures", "TransactionIdFk", "dbo.TMEPicturesTransaction");
            DropForeignKey("dbo.TMEPicturesTransaction", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEPicturesTransaction", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEPictures", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEPictures", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEPayoutMaxUploadCounter", "PayoutIdFk", "dbo.TMEPayout");
            DropForeignKey("dbo.TMEPayoutDetails", "PayoutIdFk", "dbo.TMEPayout");
            DropForeignKey("dbo.TMEPayout", "TxSessionIdFk", "dbo.TMETransactionSession");
            DropForeignKey("dbo.TMETransactionSession", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMETransactionSession", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEPayout", "ConfigIdFk", "dbo.TMEConfigPayoutUpload");
            DropForeignKey("dbo.TMEConfigPayoutUpload", "IBANIdFk", "dbo.TMEIban");
            DropForeignKey("dbo.TMEConfigPayoutUpload", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEConfigPayoutUpload", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEAddAccount", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEUser", "AccountIdFk", "dbo.TMEAccount");
            DropForeignKey("dbo.TMEIban", "AccountProviderIdFk", "dbo.TMEAccountProvider");
            DropForeignKey("dbo.TMEReturn", "UserIdFk", "dbo.TMEUser");
            DropForeignKey("dbo.TMEReturn", "AccountIdFk", "dbo.TMEAccount");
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
            DropTable("dbo.TMEJob");
        }
    }
}
