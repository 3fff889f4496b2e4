/*
 * Maps the layout settings for the staff info document. These cover font sizes and page
 * orientation for pages with and without the time balance list, display flags, which booked
 * working time figures to show, and an ordered set of evaluation result columns. Several
 * properties map to shorter column names. The booked working time flags form a complex type stored
 * in the configuration's own table. Each result column is a separate row that points back to its
 * configuration.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;

namespace IXSALIA.TMWeb.TMWebEntityModel.StaffDataExport
{
    [System.ComponentModel.DataAnnotations.Schema.Table("StaffInfoConfiguration")]
    public class ConfigurationForStaffInfoDocumentEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public long Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FontSizeTbl")]
        public double FontSizeOfTimeBalanceList { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FontSizeNotTbl")]
        public double FontSizeOutsideOfTimeBalanceList { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("OrientationTbl")]
        public OrientationTypeEntity OrientationOfPagesWithTimeBalanceList { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("OrientationNotTbl")]
        public OrientationTypeEntity OrientationOfPagesWithoutTimeBalanceList { get; set; }
        public bool IsShowingAbbreviationExplanation { get; set; }
        public bool IsShowingDetailedTimeAccountCorrections { get; set; }
        /// <summary>
        /// Set on construction so the complex type is not null on a new configuration, since Entity
        /// Framework needs a complex type instance when saving.
        /// </summary>
        public InformationPerBookedWorkingTimeEntity PerBookedWorkingTime { get; set; } = new InformationPerBookedWorkingTimeEntity();
        public virtual IList<WorkingDayEvaluationResultColumnWithIndexEntity> WorkingDayEvaluationResultColumns { get; set; } =
            new List<WorkingDayEvaluationResultColumnWithIndexEntity>();
    }

    [System.ComponentModel.DataAnnotations.Schema.ComplexType()]
    public class InformationPerBookedWorkingTimeEntity
    {
        public InformationPerBookedWorkingTimeEntity()
        {
        }

        public bool BookedWorkingTime { get; set; }
        public bool AdjustedBookedWorkingTime { get; set; }
        public bool RawDuration { get; set; }
    }

    [System.ComponentModel.DataAnnotations.Schema.Table("WorkingDayEvaluationResultColumnWithIndexEntity")]
    public class WorkingDayEvaluationResultColumnWithIndexEntity
    {
        public WorkingDayEvaluationResultColumnWithIndexEntity()
        {
        }

        [System.ComponentModel.DataAnnotations.Key()]
        public long Id { get; set; }
        public virtual ConfigurationForStaffInfoDocumentEntity Configuration { get; set; }
        public WorkingDayEvaluationResultColumnType Type { get; set; }
        /// <summary>
        /// Gives the column's place in the output order; nothing here keeps it unique within one
        /// configuration.
        /// </summary>
        public int Index { get; set; }
        public virtual PremiumDefinition PremiumDefinition { get; set; }
        /// <summary>
        /// Nullable, so a result column need not reference a premium definition.
        /// </summary>
        public long? PremiumDefinitionId { get; set; }
    }
}
