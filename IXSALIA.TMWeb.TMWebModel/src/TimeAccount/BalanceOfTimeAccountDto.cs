/*
 * Pairs a working day with a time account balance that may be null. The two-argument constructor
 * sets both.
 */
using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
	public class BalanceOfTimeAccountDto
	{
		public BalanceOfTimeAccountDto()
		{
		}

		public BalanceOfTimeAccountDto(Date workingDay, TimeSpan? balance)
		{
			WorkingDay = workingDay;
			Balance = balance;
		}

		public Date WorkingDay { get; set; }

		public TimeSpan? Balance { get; set; }
	}
}
