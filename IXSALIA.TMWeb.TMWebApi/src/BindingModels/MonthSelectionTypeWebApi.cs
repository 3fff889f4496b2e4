namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// The kind of month a request selects; the numbers are those of <see cref="TMWebModel.Calculation.MonthType"/>.
	/// </summary>
	public enum MonthSelectionTypeWebApi
	{
		CalendarMonth = 1,
		EvaluationMonth = 2
	}
}
