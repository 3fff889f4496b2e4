namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Absence
{
	/// <summary>
	/// How an absence counts for a day; the numbers are those of <see cref="TMWebModel.Absence.AbsenceDayEvaluationType"/>.
	/// </summary>
	public enum AbsenceDayEvaluationTypeWebApi
	{
		Full = 1,
		Half = 2,
		AutoFullOrHalf = 3,
		AsCredited = 4
	}
}
