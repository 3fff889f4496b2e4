namespace IXSALIA.TMWeb.TMWebModel.License
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.vendor.example/Chronos/LicenseDescriptionFile.xsd")]
    public enum DistributionModuleLicenseType
    {
        TMWebStaffGrouping = 0,
        TMWebStaffRestriction = 1,
        TMWebEvaluation = 2,
        TMWebBoss = 3,
        TMWebUserRole = 4,
        TMWebStaffRole = 5,
        TMWebPremium = 6,
        TMWebSoftwareUpdate = 7,
        TMWebAppRestriction = 8,
        TMWebPayrollSystemExport = 9,
        TMWebPlus7Premium = 10,
        TMWebWorkflow = 11,
        TMWebShift = 12,
    }
}
