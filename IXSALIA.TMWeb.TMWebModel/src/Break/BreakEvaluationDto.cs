/*
 * Aggregates the evaluations of the four break types: fixed, flexible, working-time-dependent and
 * working-day. The constructor requires all four. It then merges their forced breaks into one
 * list, combining frames per break type through EvaluatedBreakDtoUtils, and sums their break time
 * corrections. Both totals are computed once at construction, so later changes to a type
 * evaluation's properties are not reflected in them.
 */
using IXSALIA.Library.Utils.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public class BreakEvaluationDto
    {
        public BreakTypeEvaluationDto FixedBreakEvaluation { get; }
        public BreakTypeEvaluationDto FlexibleBreakEvaluation { get; }
        public BreakTypeEvaluationDto WorkingTimeDependentBreakEvaluation { get; }
        public BreakTypeEvaluationDto WorkingDayBreakEvaluation { get; }

        public IEnumerable<ForcedBreakDto> ForcedBreaks { get; }

        public TimeSpan BreaksTimeCorrection { get; }

        /// <summary>
        /// Supplies four empty evaluations, which yields no forced breaks and a zero correction.
        /// </summary>
        public BreakEvaluationDto()
            : this(new BreakTypeEvaluationDto(),
                   new BreakTypeEvaluationDto(),
                   new BreakTypeEvaluationDto(),
                   new BreakTypeEvaluationDto())
        {
        }

        public BreakEvaluationDto(BreakTypeEvaluationDto fixedBreakEvaluation,
                                  BreakTypeEvaluationDto flexibleBreakEvaluation,
                                  BreakTypeEvaluationDto workingTimeDependentBreakEvaluation,
                                  BreakTypeEvaluationDto workingDayBreakEvaluation)
        {
            CheckUtils.EnsureNotNull(fixedBreakEvaluation,
                                     flexibleBreakEvaluation,
                                     workingTimeDependentBreakEvaluation,
                                     workingDayBreakEvaluation);

            FixedBreakEvaluation = fixedBreakEvaluation;
            FlexibleBreakEvaluation = flexibleBreakEvaluation;
            WorkingTimeDependentBreakEvaluation = workingTimeDependentBreakEvaluation;
            WorkingDayBreakEvaluation = workingDayBreakEvaluation;

            var breakTypeEvaluations = GetBreakEvaluations();

            ForcedBreaks = breakTypeEvaluations.SelectMany(
                breakTypeEvaluation => breakTypeEvaluation.ForcedBreaks)
                                               .ToList();
            // Each type evaluation has already combined its own breaks; this second pass groups by
            // break type across all four lists together.
            ForcedBreaks = EvaluatedBreakDtoUtils.CombineBreaks(ForcedBreaks);

            // Only BreakTimeCorrection is summed and the informative corrections are excluded; for
            // example, 15, 0, 30 and 0 minutes total 45 minutes.
            BreaksTimeCorrection = breakTypeEvaluations.Sum(breakTypeEvaluation => breakTypeEvaluation.BreakTimeCorrection);
        }

        public BreakTypeEvaluationDto GetEvaluationOfBreakType(BreakType breakType)
        {
            switch (breakType)
            {
                case BreakType.FixedBreak:
                    return FixedBreakEvaluation;
                case BreakType.FlexibleBreak:
                    return FlexibleBreakEvaluation;
                case BreakType.WorkingTimeDependentBreak:
                    return WorkingTimeDependentBreakEvaluation;
                case BreakType.WorkingDayBreak:
                    return WorkingDayBreakEvaluation;
                default:
                    // Thrown for any BreakType value other than the four handled above.
                    throw new NotSupportedException();
            }
        }

        private IEnumerable<BreakTypeEvaluationDto> GetBreakEvaluations()
        {
            return new[]
                   {
                       FixedBreakEvaluation, FlexibleBreakEvaluation, WorkingTimeDependentBreakEvaluation, WorkingDayBreakEvaluation
                   };
        }
    }
}
