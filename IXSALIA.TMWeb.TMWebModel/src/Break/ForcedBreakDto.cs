/*
 * Forced break DTO, one subtraction kind of break; besides constructors that forward to the base,
 * it offers a factory turning a sequence of time frames into forced breaks of one break type.
 */
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public class ForcedBreakDto : EvaluatedBreakForSubtractionDto
    {
        #region Public Methods

        public ForcedBreakDto()
        {
        }

        public ForcedBreakDto(ITimeFrame breakAsTimeFrame, BreakType breakType)
            : base(breakAsTimeFrame, breakType)
        {
        }

        public static IEnumerable<ForcedBreakDto> GenerateForcedBreaksFromTimeFrames(IEnumerable<ITimeFrame> timeFrames,
            BreakType breakType)
        {
            // The sequence goes through EnsureNotNull before the shared helper sees it.
            CheckUtils.EnsureNotNull(timeFrames);

            // The type argument makes the base helper yield ForcedBreakDto items, matching this
            // method's return type.
            return GenerateEvaluatedBreakDtosFromTimeFrames<ForcedBreakDto>(timeFrames, breakType);
        }

        #endregion Public Methods
    }
}
