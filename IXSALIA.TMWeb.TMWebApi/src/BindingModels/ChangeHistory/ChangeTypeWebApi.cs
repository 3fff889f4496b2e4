namespace IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory
{
	/// <summary>
	/// What a change history entry records.
	/// </summary>
	public enum ChangeTypeWebApi
	{
		CreateGroupAbsence = 1,
		EditGroupAbsence = 2,
		DeleteGroupAbsence = 3
	}
}
