using System;
using IXSALIA.TMWeb.TMWebException.Leave;
namespace IXSALIA.TMWeb.TMWebUtils {
	public static class LeaveUtils {
		/// <summary>
		/// Leave is declared in whole or half days and is never negative, e.g. 0, 2.5 and 30 are valid,
		/// -1 and 2.3 are not.
		/// </summary>
		public static bool AreLeaveDaysDeclarationValid(double leaveDays) {
			if (double.IsNaN(leaveDays) || double.IsInfinity(leaveDays) || leaveDays < 0) {
				return false;
			}
			double halfDays = leaveDays * 2;
			return halfDays == Math.Floor(halfDays);
		}

		public static void CheckAreLeaveDaysDeclarationValid(double leaveDays) {
			if (!AreLeaveDaysDeclarationValid(leaveDays)) {
				throw new LeaveDaysDeclarationIsInvalidException(leaveDays);
			}
		}
	}
}
