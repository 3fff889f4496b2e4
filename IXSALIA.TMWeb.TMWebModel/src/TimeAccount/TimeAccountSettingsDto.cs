/*
 * Holds a staff's time account closing date and answers whether a given date lies in the closed or
 * the open part.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
	public class TimeAccountSettingsDto
	{
		public TimeAccountSettingsDto(long staffId)
		{
			StaffId = staffId;
		}

		/// <summary>
		/// Set only by the constructor, so the staff binding cannot change afterwards.
		/// </summary>
		public long StaffId { get; private set; }

		/// <summary>
		/// Closed effective until
		/// </summary>
		public Date? ClosingDate { get; set; }

		/// <summary>
		/// The check is inclusive: a date equal to ClosingDate is closed, the next day is open, and
		/// no closing date means nothing is closed.
		/// </summary>
		public bool IsTimeAccountAtDateClosed(Date calendarDate)
		{
			if (!ClosingDate.HasValue)
			{
				return false;
			}

			return ClosingDate.Value >= calendarDate;
		}

		/// <summary>
		/// Defined as the exact negation of the closed check, so each date is either open or
		/// closed.
		/// </summary>
		public bool IsTimeAccountAtDateOpened(Date calendarDate)
		{
			if (!ClosingDate.HasValue)
			{
				return true;
			}

			return !IsTimeAccountAtDateClosed(calendarDate);
		}
	}
}
