/*
 * Decides whether two absence causes count as the same for change history by comparing
 * abbreviation, name, color and the informational, leave-calculation and active flags. GetHashCode
 * hashes exactly those six fields, so causes that Equals accepts also hash alike.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
	internal sealed class AbsenceCauseDtoComparerForChangeHistory : IEqualityComparer<AbsenceCauseDto>
	{
		#region Methods

		public bool Equals(AbsenceCauseDto first,
		                   AbsenceCauseDto second)
		{
			if (first == second)
			{
				return true;
			}

			if (first == null || second == null)
			{
				return false;
			}

			// Strings compare with ==, which is ordinal and so matches the StringComparer.Ordinal
			// hashes below.
			return first.Abbreviation == second.Abbreviation &&
			       first.Name == second.Name &&
			       first.Color == second.Color &&
			       first.IsOnlyInformational == second.IsOnlyInformational &&
			       first.IsRelevantForLeaveCalculation == second.IsRelevantForLeaveCalculation &&
			       first.IsActive == second.IsActive;
		}

		public int GetHashCode(AbsenceCauseDto absenceCause)
		{
			int hashOfAbbreviation = absenceCause.Abbreviation == null ? 0 : StringComparer.Ordinal.GetHashCode(absenceCause.Abbreviation);

			int hashOfName = absenceCause.Name == null ? 0 : StringComparer.Ordinal.GetHashCode(absenceCause.Name);

			int resultingHash = 13;

			// Every field gets the same weight 11, so the sum ignores which field a value came
			// from. With null texts, a color hashing to 0 and two flags true, the result is 13 +
			// 11 * 2 = 35.
			resultingHash = resultingHash + (hashOfAbbreviation * 11);
			resultingHash = resultingHash + (hashOfName * 11);
			resultingHash = resultingHash + (absenceCause.Color.GetHashCode() * 11);
			resultingHash = resultingHash + (absenceCause.IsOnlyInformational.GetHashCode() * 11);
			resultingHash = resultingHash + (absenceCause.IsRelevantForLeaveCalculation.GetHashCode() * 11);
			resultingHash = resultingHash + (absenceCause.IsActive.GetHashCode() * 11);

			return resultingHash;
		}

		#endregion // Methods
	}
}
