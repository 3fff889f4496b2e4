/*
 * Request payload for creating an overtime compensation workflow; it carries only the date frame.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Absence
{
    public class CreateOvertimeCompensationWorkflowDto : CreateWorkflowBaseDto
    {
        public IDateFrame Dates { get; set; }
    }
}
