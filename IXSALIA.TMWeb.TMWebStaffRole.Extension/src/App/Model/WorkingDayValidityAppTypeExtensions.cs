/*
 * Maps each working-day validity of the calculation to the app enum value of the same name, one
 * case each, so the app never receives a value it does not define.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model
{
	public static class WorkingDayValidityAppTypeExtensions
	{
		/// <summary>
		/// Validities the app does not know throw NotSupportedException.
		/// </summary>
		public static WorkingDayValidityAppType ConvertWorkingDayValidity(this WorkingDayValidityType validity)
		{
			switch (validity)
			{
				case WorkingDayValidityType.Valid:
					return WorkingDayValidityAppType.Valid;

				case WorkingDayValidityType.ContractIsNotAvailable:
					return WorkingDayValidityAppType.ContractIsNotAvailable;

				case WorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
					return WorkingDayValidityAppType.WorkScheduleForContractIsNotAvailable;

				// A new calculation validity needs its own case here, or converting it throws.
				default:
					throw new NotSupportedException();
			}
		}
	}
}
