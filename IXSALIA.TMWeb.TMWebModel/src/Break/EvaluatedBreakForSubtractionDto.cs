/*
 * Shared base for the subtraction kind of evaluated break; ForcedBreakDto and
 * WorkingTimeSubtractionDto derive from it, and it adds nothing beyond EvaluatedBreakDto.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public class EvaluatedBreakForSubtractionDto : EvaluatedBreakDto
    {
        #region Public Methods

        /// <summary>
        /// Leaves all initialization to the base default constructor.
        /// </summary>
        public EvaluatedBreakForSubtractionDto()
        {
        }

        public EvaluatedBreakForSubtractionDto(ITimeFrame breakAsTimeFrame, BreakType breakType)
            : base(breakAsTimeFrame, breakType)
        {
        }

        #endregion Public Methods
    }
}
