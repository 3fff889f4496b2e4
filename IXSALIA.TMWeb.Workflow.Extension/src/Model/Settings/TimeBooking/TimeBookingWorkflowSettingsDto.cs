/*
 * Maps the eight time-booking flags of GlobalWorkflowSettingsEntity onto two
 * CommonConcreteWorkflowSettingsDto groups and back. One group is for supplementing bookings and
 * the other for deleting them. The entity keeps each flag as its own prefixed property, so
 * ImportEntity and ExportToEntity must name the same eight properties. A flag handled in only one
 * direction would be lost on a round trip.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.TimeBooking
{
    public class TimeBookingWorkflowSettingsDto
    {
        #region properties
        /// <summary>
        /// Leaves Supplement and Delete null. Both must be set before ExportToEntity, which reads
        /// their flags directly.
        /// </summary>
        public TimeBookingWorkflowSettingsDto()
        {

        }
        public CommonConcreteWorkflowSettingsDto Supplement { get; set; }

        public CommonConcreteWorkflowSettingsDto Delete { get; set; }

        #endregion

        #region constructor

        public TimeBookingWorkflowSettingsDto(GlobalWorkflowSettingsEntity entity)
        {
            ImportEntity(entity);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Copies each flag of Supplement into the matching TimeBookingSupplement property and each
        /// flag of Delete into the matching TimeBookingDelete property. No other entity property is
        /// touched, which lets GlobalWorkflowSettingsDto have the absence part write into the same
        /// entity afterwards without overwriting these values.
        /// </summary>
        public void ExportToEntity(GlobalWorkflowSettingsEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            entity.TimeBookingSupplementIsEnabled = Supplement.IsEnabled;
            entity.TimeBookingSupplementIsPreexaminationActivated = Supplement.IsPreexaminationActivated;
            entity.TimeBookingSupplementIsExaminationActivated = Supplement.IsExaminationActivated;
            entity.TimeBookingSupplementIsApprovalActivated = Supplement.IsApprovalActivated;

            entity.TimeBookingDeleteIsEnabled = Delete.IsEnabled;
            entity.TimeBookingDeleteIsPreexaminationActivated = Delete.IsPreexaminationActivated;
            entity.TimeBookingDeleteIsExaminationActivated = Delete.IsExaminationActivated;
            entity.TimeBookingDeleteIsApprovalActivated = Delete.IsApprovalActivated;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Always creates fresh Supplement and Delete objects and replaces any earlier ones, so the
        /// DTO shares no instances with a previous import. Every flag is read from the entity after
        /// the null guard.
        /// </summary>
        private void ImportEntity(GlobalWorkflowSettingsEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Supplement = new CommonConcreteWorkflowSettingsDto
            {
                IsEnabled = entity.TimeBookingSupplementIsEnabled,
                IsApprovalActivated = entity.TimeBookingSupplementIsApprovalActivated,
                IsExaminationActivated = entity.TimeBookingSupplementIsExaminationActivated,
                IsPreexaminationActivated = entity.TimeBookingSupplementIsPreexaminationActivated
            };

            Delete = new CommonConcreteWorkflowSettingsDto
            {
                IsEnabled = entity.TimeBookingDeleteIsEnabled,
                IsApprovalActivated = entity.TimeBookingDeleteIsApprovalActivated,
                IsExaminationActivated = entity.TimeBookingDeleteIsExaminationActivated,
                IsPreexaminationActivated = entity.TimeBookingDeleteIsPreexaminationActivated
            };
        }
        #endregion
    }
}
