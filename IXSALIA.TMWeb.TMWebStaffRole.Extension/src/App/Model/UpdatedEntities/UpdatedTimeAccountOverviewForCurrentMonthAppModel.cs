/*
 * Copies the month bounds of a month definition and the summed figures of a balance over a range
 * of days into one read-only object. The constructor is the only place values are set, and both
 * arguments must be non-null because each is dereferenced there.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities
{
	/// <summary>
	/// Time account of the current month: balance before and after, worked and allocated hours.
	/// </summary>
	public class UpdatedTimeAccountOverviewForCurrentMonthAppModel
	{
		public UpdatedTimeAccountOverviewForCurrentMonthAppModel(MonthDefinitionDto currentMonthDefinition, TimeBalanceForRangeOfDaysDto timeAccountInformation)
		{
			FirstDayOfMonth = new DateAppModel(currentMonthDefinition.FirstDayOfMonth);
			LastDayOfMonth = new DateAppModel(currentMonthDefinition.LastDayOfMonth);
			AreAnyTimeBalancesAvailable = timeAccountInformation.AreAnyTimeBalancesAvailable;
			PreBalance = timeAccountInformation.PreBalance;
			Balance = timeAccountInformation.Balance;
			CreditedWorkedHours = timeAccountInformation.SummedCreditedWorkedHours;
			AllocatedHours = timeAccountInformation.SummedAllocatedHours;
		}

		public DateAppModel FirstDayOfMonth { get; }
		public DateAppModel LastDayOfMonth { get; }
		public bool AreAnyTimeBalancesAvailable { get; }
		/// <summary>
		/// PreBalance and Balance stay nullable as in the source, so a missing balance reaches the
		/// app as null, while both hour sums always carry a value.
		/// </summary>
		public TimeSpan? PreBalance { get; }
		public TimeSpan? Balance { get; }
		public TimeSpan CreditedWorkedHours { get; }
		public TimeSpan AllocatedHours { get; }
	}
}
