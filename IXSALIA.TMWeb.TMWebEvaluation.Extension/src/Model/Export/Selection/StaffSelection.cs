/*
 * Selects staff through a StaffSelectionType and a nullable Id.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection
{
    public class StaffSelection
    {
        public StaffSelectionType SelectionType
        {
            get;
            set;
        }

        public long? Id
        {
            get;
            set;
        }
    }
}
