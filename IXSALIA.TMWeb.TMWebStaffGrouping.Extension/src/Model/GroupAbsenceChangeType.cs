namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies the change type of the history for group absences.
    /// </summary>
    public enum GroupAbsenceChangeType
    {
        /// <summary>
        /// Group absence was created.
        /// </summary>
        [EnumMember(Value = nameof(Create))]
        Create = 1,

        /// <summary>
        /// Group absence was edited.
        /// </summary>
        [EnumMember(Value = nameof(Edit))]
        Edit = 2,

        /// <summary>
        /// Group absence was deleted.
        /// </summary>
        [EnumMember(Value = nameof(Delete))]
        Delete = 3,
    }
}
