/*
 * Request model for a calendar month; unlike CalculationMonthBindingModel it carries no month
 * kind.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// A calendar month of a year.
	/// </summary>
	[DataContract]
	public class CalendarMonthBindingModel
	{
		[Required]
		[DataMember(Name = nameof(Year))]
		public int Year { get; set; }

		[Required]
		[DataMember(Name = nameof(Month))]
		public YearMonth Month { get; set; }

		public CalculationMonthDto ToCalculationMonthDto()
		{
			// The kind is fixed to CalendarMonth, so this model can never select an evaluation
			// month.
			return new CalculationMonthDto(Year, Month, MonthType.CalendarMonth);
		}
	}
}
