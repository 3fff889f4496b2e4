using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// The evaluation months from one month to another (both included).
	/// </summary>
	[DataContract]
	public class EvaluationMonthRangeBindingModel
	{
		[Required]
		[DataMember(Name = nameof(From))]
		public CalendarMonthBindingModel From { get; set; }

		[Required]
		[DataMember(Name = nameof(To))]
		public CalendarMonthBindingModel To { get; set; }

		/// <summary>
		/// Null while a month of the range is missing.
		/// </summary>
		public CalculationMonthRangeDto ToCalculationMonthRangeDto()
		{
			if (From == null || To == null)
			{
				return null;
			}

			return new CalculationMonthRangeDto(From.Year, From.Month, To.Year, To.Month, MonthType.EvaluationMonth);
		}
	}
}
