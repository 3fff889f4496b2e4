/*
 * Holds the most recently calculated balance and its working day. Here the balance is never null.
 */
using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
	public class LastCalculatedBalanceOfTimeAccountDto
	{
		public LastCalculatedBalanceOfTimeAccountDto()
		{
		}

		public Date WorkingDay { get; set; }
		public TimeSpan Balance { get; set; }
	}
}
