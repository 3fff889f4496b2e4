namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration
{
    /// <summary>
    /// Definition for email recipient which refers to staff with an existing email address.
    /// </summary>
    public enum EmailRecipientTypeWebApi
    {
        /// <summary>
        /// Values mirror EmailRecipientType, so a new member has to be added to both enums.
        /// </summary>
        EverySingleStaff = 1,
        ExecutingUser = 2,
        IndividualStaff = 3,
        IndividualEmail = 4
    }
}
