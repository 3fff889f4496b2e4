namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Absence
{
	/// <summary>
	/// How the credited duration of an absence is calculated; the numbers are those of
	/// <see cref="TMWebModel.CalculationForAbsenceDurationType"/>.
	/// </summary>
	public enum CalculationForAbsenceDurationTypeWebApi
	{
		RemainingAllocatedTime = 3,
		CustomValue = 4,
		AutoFullOrHalfAllocatedTime = 5
	}
}
