using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model
{
	/// <summary>
	/// A calendar date as the app receives it.
	/// </summary>
	public class DateAppModel
	{
		public DateAppModel(Date date)
		{
			Year = date.Year;
			Month = date.Month;
			Day = date.Day;
		}

		public int Year { get; }
		public int Month { get; }
		public int Day { get; }
	}
}
