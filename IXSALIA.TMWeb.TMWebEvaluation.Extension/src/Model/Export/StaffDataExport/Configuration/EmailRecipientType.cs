namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    /// <summary>
    /// Definition for email recipient which refers to staff with an existing email address.
    /// </summary>
    public enum EmailRecipientType
    {
        /// <summary>
        /// Values mirror EmailRecipientTypeWebApi, and mapping between them depends on this.
        /// </summary>
        EverySingleStaff = 1,
        ExecutingUser = 2,
        IndividualStaff = 3,
        IndividualEmail = 4
    }
}
