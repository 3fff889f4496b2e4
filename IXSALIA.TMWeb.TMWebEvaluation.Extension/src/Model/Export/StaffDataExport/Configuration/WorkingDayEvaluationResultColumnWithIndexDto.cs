/*
 * Adds a column position to a working day evaluation result column and converts to and from the
 * stored entity. SubKey on the DTO maps to PremiumDefinitionId on the entity. ToEntity checks it
 * against the column type; ImportEntity copies it back without a check.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.StaffDataExport;
using IXSALIA.TMWeb.TMWebException.StaffDataExport;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;
using System;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    public class WorkingDayEvaluationResultColumnWithIndexDto
        : WorkingDayEvaluationResultColumnDto
    {
        public WorkingDayEvaluationResultColumnWithIndexDto()
        {
        }

        public WorkingDayEvaluationResultColumnWithIndexDto(WorkingDayEvaluationResultColumnWithIndexEntity entity)
        {
            this.ImportEntity(entity);
        }

        /// <summary>
        /// Copied unchanged in both directions; nothing here checks range or uniqueness.
        /// </summary>
        public int Index
        {
            get;
            set;
        }

        /// <summary>
        /// SubKey is allowed only on premium definition columns, where it becomes the premium
        /// definition id. A SubKey on any other type throws, so that an invalid column never gets
        /// saved.
        /// </summary>
        public WorkingDayEvaluationResultColumnWithIndexEntity ToEntity(ConfigurationForStaffInfoDocumentEntity configurationEntity)
        {
            // Traced: Type PremiumDefinition with SubKey 7 stores PremiumDefinitionId 7; any type
            // with no SubKey stores null; another type with SubKey 7 throws.
            long? subKey = default(long?);
            if (this.SubKey.HasValue)
            {
                if (this.Type == WorkingDayEvaluationResultColumnType.PremiumDefinition)
                {
                    subKey = this.SubKey;
                }
                else
                {
                    // The message uses the enum name from EnumUtils, not its numeric value.
                    throw new InvalidConfigurationForStaffInfoDocumentException("cannot get sub key from column type " + EnumUtils.GetNameOfValue(this.Type));
                }
            }

            // Configuration links each column to the parent entity being built, so they are saved
            // together.
            return new WorkingDayEvaluationResultColumnWithIndexEntity
            {
                Configuration = configurationEntity,
                Type = this.Type,
                Index = this.Index,
                PremiumDefinitionId = subKey
            };
        }

        /// <summary>
        /// Reverse mapping: PremiumDefinitionId becomes SubKey whatever the Type, so a stored
        /// column is read back as saved.
        /// </summary>
        private void ImportEntity(WorkingDayEvaluationResultColumnWithIndexEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            this.Index = entity.Index;
            this.SubKey = entity.PremiumDefinitionId;
            this.Type = entity.Type;
        }
    }
}
