namespace IXSALIA.TMWeb.TMWebApi.Authorization
{
	/// <summary>
	/// What the id marked with <see cref="AccessResourceAttribute"/> names; the access to it is checked through the staff it
	/// concerns (<see cref="Features.FeatureHandler"/>).
	/// </summary>
	public enum ResourceType
	{
		Staff = 1,
		StaffGroup = 2,
		StaffGroupAbsence = 3,
		STAFF_GROUP_MANDATORY_OVERTIME = 4,

		/// <summary>
		/// A staff group assignment; it is accessable when its staff is.
		/// </summary>
		STAFF_GROUP_ASSIGNMENT_AND_STAFF_GROUPS_FROM_STAFF_DELETABLE_FOR_CURRENT_STAFF = 5,
		Workflow = 6,
		SupplementTimeBookingsWorkflow = 7
	}
}
