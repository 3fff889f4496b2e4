/*
 * Fixed pair of a date frame and a filter date type for workflow queries. The constructor runs
 * CheckUtils.EnsureNotNull on the frame, and the private setters keep both values unchanged after
 * construction.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    public class WorkflowDateFilterSettings
    {
        #region properties

        public IDateFrame Dates { get; private set; }

        public FilterWorkflowDateType Type { get; private set; }

        #endregion

        #region constructor

        public WorkflowDateFilterSettings(IDateFrame dates, FilterWorkflowDateType type)
        {
            CheckUtils.EnsureNotNull(dates);

            Dates = dates;
            Type = type;
        }

        #endregion
    }
}
