/*
 * Compares two absences for change history by their cause's name and abbreviation plus the first
 * and last day, duration calculation type, fixed duration, working-day flag and day evaluation.
 * GetHashCode folds the same eight values into one sum, so absences that Equals accepts also hash
 * alike.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
    public class AbsenceDtoComparerForChangeHistory : IEqualityComparer<AbsenceDto>
    {
        #region Methods

        public bool Equals(AbsenceDto first,
                           AbsenceDto second)
        {
            // Covers two nulls; past this check a single null means the two differ.
            if (first == second)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            // Two distinct absences with a missing cause never match, even when both lack one,
            // because the cause's name and abbreviation are part of the comparison.
            if (first.AbsenceCause == null ||
                second.AbsenceCause == null)
            {
                return false;
            }

            return (first.AbsenceCause.Name == second.AbsenceCause.Name &&
                    first.AbsenceCause.Abbreviation == second.AbsenceCause.Abbreviation &&
                    first.FirstDayOfAbsence == second.FirstDayOfAbsence &&
                    first.LastDayOfAbsence == second.LastDayOfAbsence &&
                    first.CalculationTypeForAbsenceDuration == second.CalculationTypeForAbsenceDuration &&
                    first.FixedDurationValue == second.FixedDurationValue &&
                    first.IsOnlyValidAtWorkingDays == second.IsOnlyValidAtWorkingDays &&
                    first.DayEvaluation == second.DayEvaluation);
        }

        public int GetHashCode(AbsenceDto absence)
        {
            if (absence == null)
            {
                return 0;
            }

            // A missing cause is replaced by a fresh MinimumAbsenceCauseDto and a missing text by
            // an empty string, so hashing dereferences no null here. The ordinal hash matches the
            // == comparison in Equals.
            int hashOfAbsenceCauseName = StringComparer.Ordinal.GetHashCode((absence.AbsenceCause ?? new MinimumAbsenceCauseDto()).Name ?? string.Empty);
            int hashOfAbsenceCauseAbbreviation = StringComparer.Ordinal.GetHashCode((absence.AbsenceCause ?? new MinimumAbsenceCauseDto()).Abbreviation ?? string.Empty);

            int resultingHash = 13;

            // All eight terms carry weight 11 on top of the seed 13, so swapping values between
            // fields leaves the sum unchanged. That only narrows the spread of hashes; equal
            // absences still hash alike.
            resultingHash = resultingHash + (hashOfAbsenceCauseName * 11);
            resultingHash = resultingHash + (hashOfAbsenceCauseAbbreviation * 11);
            resultingHash = resultingHash + (absence.FirstDayOfAbsence.GetHashCode() * 11);
            resultingHash = resultingHash + (absence.LastDayOfAbsence.GetHashCode() * 11);
            resultingHash = resultingHash + (absence.CalculationTypeForAbsenceDuration.GetHashCode() * 11);
            resultingHash = resultingHash + (absence.FixedDurationValue.GetHashCode() * 11);
            resultingHash = resultingHash + (absence.IsOnlyValidAtWorkingDays.GetHashCode() * 11);
            resultingHash = resultingHash + (absence.DayEvaluation.GetHashCode() * 11);

            return resultingHash;
        }

        #endregion // Methods
    }
}
