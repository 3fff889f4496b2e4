/*
 * Result of evaluating one break type. It holds a break time correction with its forced breaks and
 * working-time subtractions, plus an informative correction with its informative breaks. The
 * constructor combines forced and informative breaks per break type, while the subtractions are
 * stored as given.
 */
using IXSALIA.Library.Utils.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public class BreakTypeEvaluationDto
    {
        public BreakTypeEvaluationDto()
            : this(TimeSpan.Zero, Enumerable.Empty<ForcedBreakDto>(), Enumerable.Empty<WorkingTimeSubtractionDto>(), TimeSpan.Zero,
                   Enumerable.Empty<InformativeBreakDto>())
        {
        }

        public BreakTypeEvaluationDto(TimeSpan breakTimeCorrection, IEnumerable<ForcedBreakDto> forcedBreaks,
                                      IEnumerable<WorkingTimeSubtractionDto> workingTimeSubtractions, TimeSpan informativeBreakTimeCorrection,
                                      IEnumerable<InformativeBreakDto> informativeBreaks)
        {
            // Only the sequences are checked, because TimeSpan values cannot be null.
            CheckUtils.EnsureNotNull(forcedBreaks, workingTimeSubtractions, informativeBreaks);

            BreakTimeCorrection = breakTimeCorrection;
            ForcedBreaks = EvaluatedBreakDtoUtils.CombineBreaks(forcedBreaks);
            WorkingTimeSubtractions = workingTimeSubtractions;
            InformativeBreakTimeCorrection = informativeBreakTimeCorrection;
            InformativeBreaks = EvaluatedBreakDtoUtils.CombineBreaks(informativeBreaks);
        }

        public TimeSpan BreakTimeCorrection { get; set; }

        /// <summary>
        /// Assigning this after construction bypasses the combining done in the constructor.
        /// </summary>
        public IEnumerable<ForcedBreakDto> ForcedBreaks { get; set; }
        public IEnumerable<WorkingTimeSubtractionDto> WorkingTimeSubtractions { get; set; }

        public IEnumerable<EvaluatedBreakForSubtractionDto> EvaluatedBreaksForSubtraction
        {
            // Lists the forced breaks first and then the subtractions, and builds a new list on
            // each read.
            get { return ForcedBreaks.Concat<EvaluatedBreakForSubtractionDto>(WorkingTimeSubtractions).ToList(); }
        }

        public TimeSpan InformativeBreakTimeCorrection { get; set; }

        public IEnumerable<InformativeBreakDto> InformativeBreaks { get; set; }
    }
}
