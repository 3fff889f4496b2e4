/*
 * Answer model of an evaluation month copied from a MonthDefinitionDto. Its first and last days
 * are wrapped as GetDateBindingModel so they serialize as year, month and day, while Year, Month
 * and State are passed through unchanged.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// An evaluation month of a staff: its first and last day and whether it is past, current or to come.
	/// </summary>
	[DataContract]
	public class MonthDefinitionBindingModel
	{
		public MonthDefinitionBindingModel()
		{
		}

		/// <summary>
		/// Every value comes straight from the dto; nothing is computed here, and a null dto is not
		/// allowed since its members are read directly.
		/// </summary>
		public MonthDefinitionBindingModel(MonthDefinitionDto monthDefinition)
		{
			Year = monthDefinition.Year;
			Month = monthDefinition.Month;
			FirstDayOfMonth = new GetDateBindingModel(monthDefinition.FirstDayOfMonth);
			LastDayOfMonth = new GetDateBindingModel(monthDefinition.LastDayOfMonth);
			State = monthDefinition.State;
		}

		[DataMember(Name = nameof(Year))]
		public int Year { get; set; }

		[DataMember(Name = nameof(Month))]
		public YearMonth Month { get; set; }

		[DataMember(Name = nameof(FirstDayOfMonth))]
		public GetDateBindingModel FirstDayOfMonth { get; set; }

		[DataMember(Name = nameof(LastDayOfMonth))]
		public GetDateBindingModel LastDayOfMonth { get; set; }

		[DataMember(Name = nameof(State))]
		public MonthChronologicalStateType State { get; set; }
	}
}
