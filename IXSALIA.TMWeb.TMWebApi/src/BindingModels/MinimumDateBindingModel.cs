/*
 * Date model that holds year, month and day as separate numbers. It is built from an Itenso Date
 * for answers and turned back into one by ToItensoDate for requests.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebException.General;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// A calendar day without a time of day.
	/// </summary>
	[DataContract]
	public class MinimumDateBindingModel
	{
		public MinimumDateBindingModel()
		{
		}

		public MinimumDateBindingModel(Date date)
		{
			Year = date.Year;
			Month = date.Month;
			Day = date.Day;
		}

		[Required]
		[DataMember(Name = nameof(Year))]
		public int Year { get; set; }

		[Required]
		[Range(1, 12)]
		[DataMember(Name = nameof(Month))]
		public int Month { get; set; }

		/// <summary>
		/// Range allows 31 in every month, so a day such as 31 in a 30-day month passes validation
		/// and is caught only in ToItensoDate.
		/// </summary>
		[Required]
		[Range(1, 31)]
		[DataMember(Name = nameof(Day))]
		public int Day { get; set; }

		/// <summary>
		/// A day that does not exist gives <see cref="ParametersAreInvalidException"/>.
		/// </summary>
		public Date ToItensoDate()
		{
			// Year and Month are checked before DaysInMonth is called, because DaysInMonth throws
			// outside years 1 to 9999 and months 1 to 12. For example, 2023-2-29 fails here since
			// February 2023 has 28 days.
			if (Year < 1 || Year > 9999 || Month < 1 || Month > 12 || Day < 1 || Day > DateTime.DaysInMonth(Year, Month))
			{
				throw new ParametersAreInvalidException($"{Year}-{Month}-{Day} is no date");
			}

			return new Date(Year, Month, Day);
		}
	}
}
