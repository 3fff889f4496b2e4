namespace IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys
{
    /// <summary>
    /// Defines what type of absence evaluation view a user configured.
    /// </summary>
    public enum AbsenceEvaluationViewTypeType
    {
        /// <summary>
        /// Stored as the value for key AbsenceEvaluationViewType.
        /// </summary>
        PerAbsenceEntry = 1,
        PerStaff = 2
    }
}
