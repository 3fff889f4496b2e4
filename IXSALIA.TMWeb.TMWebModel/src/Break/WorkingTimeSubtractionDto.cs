/*
 * Working-time subtraction DTO, a sibling of ForcedBreakDto under EvaluatedBreakForSubtractionDto;
 * its factory maps time frames to subtraction entries, passing one break type for the whole batch.
 */
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public class WorkingTimeSubtractionDto : EvaluatedBreakForSubtractionDto
    {
        #region Public Methods

        public WorkingTimeSubtractionDto()
        {
        }

        public WorkingTimeSubtractionDto(ITimeFrame breakAsTimeFrame, BreakType breakType)
            : base(breakAsTimeFrame, breakType)
        {
        }

        /// <summary>
        /// Takes a single breakType for the whole sequence, so frames that need different types
        /// require separate calls.
        /// </summary>
        public static IEnumerable<WorkingTimeSubtractionDto> GenerateWorkingTimeSubtractionsFromTimeFrames(
            IEnumerable<ITimeFrame> timeFrames, BreakType breakType)
        {
            // Checks the sequence with EnsureNotNull first.
            CheckUtils.EnsureNotNull(timeFrames);

            // Shared base helper, specialized to WorkingTimeSubtractionDto.
            return GenerateEvaluatedBreakDtosFromTimeFrames<WorkingTimeSubtractionDto>(timeFrames, breakType);
        }

        #endregion Public Methods
    }
}
