namespace IXSALIA.TMWeb.TMWebModel.UserDocument
{
    /// <summary>
    /// Defines the type of a user document.
    /// </summary>
    public enum UserDocumentType
    {
        TimeBalanceList = 1,
        ZipFileOfTestData = 2,
        ImportLog = 3,
        /// <summary>
        /// Payroll export files take 1000 and up, in the same order as the deviant staff number
        /// tables.
        /// </summary>
        DalugExportFile = 1000,
        LodasExportFile = 1001,
        LexwareExportFile = 1002,
        StaffDataExportZipFile = 2000,
        EvaluationExportFile = 3000
}
}
