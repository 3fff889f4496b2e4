/*
 * Staff info document settings as a DTO: font sizes, page orientations, display flags,
 * per-booked-working-time options and indexed result columns. The entity constructor fills it
 * through ImportConfigurationEntity; the parameterless one leaves PerBookedWorkingTime and
 * WorkingDayEvaluationResultColumns null.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.StaffDataExport;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    public class ConfigurationForStaffInfoDocumentDto
    {
        public ConfigurationForStaffInfoDocumentDto()
        {

        }

        public ConfigurationForStaffInfoDocumentDto(ConfigurationForStaffInfoDocumentEntity configurationEntity)
        {
            this.ImportConfigurationEntity(configurationEntity);
        }

        public double FontSizeOfTimeBalanceList
        {
            get;
            set;
        }

        public double FontSizeOutsideOfTimeBalanceList
        {
            get;
            set;
        }

        public OrientationType OrientationOfPagesWithTimeBalanceList
        {
            get;
            set;
        }

        public OrientationType OrientationOfPagesWithoutTimeBalanceList
        {
            get;
            set;
        }

        public bool IsShowingAbbreviationExplanation
        {
            get;
            set;
        }

        public bool IsShowingDetailedTimeAccountCorrections
        {
            get;
            set;
        }

        /// <summary>
        /// Null after import when the entity has all three flags false, because FromEntity returns
        /// null in that case.
        /// </summary>
        public InformationPerBookedWorkingTimeDto PerBookedWorkingTime
        {
            get;
            set;
        }

        /// <summary>
        /// Never null after import from an entity; an entity without a column list yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<WorkingDayEvaluationResultColumnWithIndexDto> WorkingDayEvaluationResultColumns
        {
            get;
            set;
        }

        private void ImportConfigurationEntity(ConfigurationForStaffInfoDocumentEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            this.FontSizeOfTimeBalanceList = entity.FontSizeOfTimeBalanceList;
            this.FontSizeOutsideOfTimeBalanceList = entity.FontSizeOutsideOfTimeBalanceList;
            // The enum casts convert by underlying numeric value, so OrientationType and the
            // entity orientation enum must keep matching values.
            this.OrientationOfPagesWithoutTimeBalanceList = (OrientationType)entity.OrientationOfPagesWithoutTimeBalanceList;
            this.OrientationOfPagesWithTimeBalanceList = (OrientationType)entity.OrientationOfPagesWithTimeBalanceList;
            this.IsShowingAbbreviationExplanation = entity.IsShowingAbbreviationExplanation;
            this.IsShowingDetailedTimeAccountCorrections = entity.IsShowingDetailedTimeAccountCorrections;
            // entity.PerBookedWorkingTime must be non-null, since FromEntity checks it; the data
            // accessor always stores one for that reason.
            this.PerBookedWorkingTime = InformationPerBookedWorkingTimeDto.FromEntity(entity.PerBookedWorkingTime);

            IList<WorkingDayEvaluationResultColumnWithIndexEntity> workingDayEvaluationResultColumnsAsEntities = entity.WorkingDayEvaluationResultColumns;
            // ToList copies the columns into a fixed list so the DTO does not keep a deferred
            // query over the entity's collection.
            IEnumerable<WorkingDayEvaluationResultColumnWithIndexDto> workingDayEvaluationResultColumnsAsDtos =
                workingDayEvaluationResultColumnsAsEntities?.Select(columnAsEntity => new WorkingDayEvaluationResultColumnWithIndexDto(columnAsEntity))
                .ToList();
            // Replaces a missing entity list with an empty sequence, so readers can enumerate
            // without a null check.
            this.WorkingDayEvaluationResultColumns = workingDayEvaluationResultColumnsAsDtos ?? Enumerable.Empty<WorkingDayEvaluationResultColumnWithIndexDto>();
        }
    }
}
