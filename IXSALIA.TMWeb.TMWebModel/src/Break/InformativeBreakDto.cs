/*
 * Informative break DTO, derived directly from EvaluatedBreakDto rather than from the subtraction
 * base that forced breaks use; its factory converts time frames into informative breaks of a
 * single break type.
 */
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public class InformativeBreakDto : EvaluatedBreakDto
    {
        #region Public Methods

        public InformativeBreakDto()
        {
        }

        public InformativeBreakDto(ITimeFrame breakAsTimeFrame, BreakType breakType)
            : base(breakAsTimeFrame, breakType)
        {
        }

        public static IEnumerable<InformativeBreakDto> GenerateInformativeBreaksFromTimeFrames(
            IEnumerable<ITimeFrame> timeFrames,
            BreakType breakType)
        {
            // Checks the input with EnsureNotNull before delegating.
            CheckUtils.EnsureNotNull(timeFrames);

            // Same shared helper as the other break factories, specialized to InformativeBreakDto.
            return GenerateEvaluatedBreakDtosFromTimeFrames<InformativeBreakDto>(timeFrames, breakType);
        }

        #endregion Public Methods
    }
}
