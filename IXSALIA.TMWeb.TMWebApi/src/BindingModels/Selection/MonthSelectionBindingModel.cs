using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Selection
{
	/// <summary>
	/// Selects a calendar or evaluation month.
	/// </summary>
	[DataContract]
	public class MonthSelectionBindingModel : CalculationMonthBindingModel
	{
	}
}
