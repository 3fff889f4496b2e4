using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebApi.Controllers.Utils
{
	/// <summary>
	/// Builds the values of the program from the parts a request names in its route or query.
	/// </summary>
	public static class HttpUtils
	{
		/// <summary>
		/// A day that does not exist (e.g. 31 April) is a bad request.
		/// </summary>
		public static Date CreateDate(int year, YearMonth month, int day)
		{
			if (year < 1 || year > 9999 || day < 1 || day > DateTime.DaysInMonth(year, (int)month))
			{
				throw new HttpResponseException(HttpStatusCode.BadRequest);
			}

			return new Date(year, (int)month, day);
		}

		public static CalculationMonthDto CreateCalculationMonthDto(int year, YearMonth month, MonthSelectionTypeWebApi monthType)
		{
			return new CalculationMonthDto(year, month, (MonthType)monthType);
		}

		public static CalculationMonthRangeDto CreateCalculationMonthRangeDto(int fromYear, YearMonth fromMonth, int toYear, YearMonth toMonth, MonthSelectionTypeWebApi monthType)
		{
			return new CalculationMonthRangeDto(fromYear, fromMonth, toYear, toMonth, (MonthType)monthType);
		}

		/// <summary>
		/// An error answer that names the exception type of the program.
		/// </summary>
		internal static HttpResponseMessage CreateErrorResponse(HttpRequestMessage request, HttpStatusCode statusCode, TMWebBaseException exception)
		{
			return request.CreateErrorResponse(statusCode, exception.ExceptionType.ToString());
		}
	}
}
