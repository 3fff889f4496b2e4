/*
 * Splits one flat GlobalWorkflowSettingsEntity into a time-booking part and an absence part, and
 * writes both parts back into an entity. Importing builds each part from the same entity.
 * Exporting delegates to each part in turn, so both write into one shared entity instance.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.TimeBooking;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings
{
    public class GlobalWorkflowSettingsDto
    {
        #region properties

        /// <summary>
        /// The parameterless constructor leaves TimeBooking and Absence null. Both must be assigned
        /// before ExportToEntity, which dereferences each of them without a check.
        /// </summary>
        public GlobalWorkflowSettingsDto()
        {

        }
        public TimeBookingWorkflowSettingsDto TimeBooking { get; set; }

        public AbsenceWorkflowSettingsDto Absence { get; set; }

        #endregion

        #region constructor

        public GlobalWorkflowSettingsDto(GlobalWorkflowSettingsEntity entity)
        {
            ImportEntity(entity);
        }

        #endregion

        #region public methods

        public void ExportToEntity(GlobalWorkflowSettingsEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            TimeBooking.ExportToEntity(entity);

            Absence.ExportToEntity(entity);
        }
        #endregion

        #region private methods

        private void ImportEntity(GlobalWorkflowSettingsEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            TimeBooking = new TimeBookingWorkflowSettingsDto(entity);
            Absence = new AbsenceWorkflowSettingsDto(entity);
        }
        #endregion
    }
}
