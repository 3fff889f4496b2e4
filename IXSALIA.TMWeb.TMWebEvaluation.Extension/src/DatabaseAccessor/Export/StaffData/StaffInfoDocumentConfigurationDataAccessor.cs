/*
 * Loads and replaces the single stored configuration of the staff info document. Get reads the
 * first row untracked and wraps it in a DTO, or returns null. Set builds a complete entity graph
 * from the DTO, then under a process-wide lock deletes all column and configuration rows, adds the
 * new one and saves once; a null DTO only deletes the configuration rows.
 */
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.DatabaseAccessor.Export.StaffData
{
    public class StaffInfoDocumentConfigurationDataAccessor
        : BaseDataAccessor, IStaffInfoDocumentConfigurationDataAccessor
    {
        public StaffInfoDocumentConfigurationDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        public ConfigurationForStaffInfoDocumentDto GetConfigurationForStaffInfoDocument()
        {
            // AsNoTracking gives an entity the context does not track, so the DTO is a detached
            // snapshot. No ordering is needed because Set leaves one row; an empty table yields
            // null.
            var result = this.Entities.ConfigurationForStaffInfoDocument.AsNoTracking().FirstOrDefault();
            if (result != null)
            {
                return new ConfigurationForStaffInfoDocumentDto(result);
            }
            return null;
        }

        /// <summary>
        /// Static, so every accessor instance in the process shares one lock and two Set calls
        /// cannot interleave their delete, add and save steps.
        /// </summary>
        private static readonly object setConfigurationLocker = new object();

        public ConfigurationForStaffInfoDocumentDto SetConfigurationForStaffInfoDocument(
            ConfigurationForStaffInfoDocumentDto configurationToSet)
        {
            if (configurationToSet != null)
            {
                // The whole entity is built before anything is deleted. A null
                // PerBookedWorkingTime becomes a new entity rather than null, because the DTO
                // constructor used to read it back passes it to
                // InformationPerBookedWorkingTimeDto.FromEntity, which checks it is not null.
                var configurationEntity = new TMWebEntityModel.StaffDataExport.ConfigurationForStaffInfoDocumentEntity
                {
                    FontSizeOfTimeBalanceList = configurationToSet.FontSizeOfTimeBalanceList,
                    FontSizeOutsideOfTimeBalanceList = configurationToSet.FontSizeOutsideOfTimeBalanceList,
                    OrientationOfPagesWithoutTimeBalanceList = (TMWebEntityModel.StaffDataExport.OrientationTypeEntity)configurationToSet.OrientationOfPagesWithoutTimeBalanceList,
                    OrientationOfPagesWithTimeBalanceList = (TMWebEntityModel.StaffDataExport.OrientationTypeEntity)configurationToSet.OrientationOfPagesWithTimeBalanceList,
                    IsShowingAbbreviationExplanation = configurationToSet.IsShowingAbbreviationExplanation,
                    IsShowingDetailedTimeAccountCorrections = configurationToSet.IsShowingDetailedTimeAccountCorrections,
                    PerBookedWorkingTime = configurationToSet.PerBookedWorkingTime?.ToEntity() ?? new TMWebEntityModel.StaffDataExport.InformationPerBookedWorkingTimeEntity()
                };

                // ToList runs every column's ToEntity now, so a disallowed SubKey throws here,
                // before the lock, and the stored configuration stays as it was.
                var workingDayEvaluationResultColumns = configurationToSet.WorkingDayEvaluationResultColumns
                    .Select(column => column.ToEntity(configurationEntity))
                    .ToList();

                configurationEntity.WorkingDayEvaluationResultColumns.AddRange(workingDayEvaluationResultColumns);

                lock (setConfigurationLocker)
                {
                    this.Entities.WorkingDayEvaluationResultColumnWithIndexEntites.RemoveRange(this.Entities.WorkingDayEvaluationResultColumnWithIndexEntites);
                    this.Entities.ConfigurationForStaffInfoDocument.RemoveRange(this.Entities.ConfigurationForStaffInfoDocument);
                    this.Entities.ConfigurationForStaffInfoDocument.Add(configurationEntity);
                    this.Entities.SaveChanges();
                }

                // Built from the saved entity, not the input, so the caller sees stored values;
                // for example, three false per-booked flags come back as a null
                // PerBookedWorkingTime.
                return new ConfigurationForStaffInfoDocumentDto(configurationEntity);
            }

            // Null input removes all configuration rows, so a later Get returns null.
            lock (setConfigurationLocker)
            {
                this.Entities.ConfigurationForStaffInfoDocument.RemoveRange(this.Entities.ConfigurationForStaffInfoDocument);
                this.Entities.SaveChanges();
            }

            return null;
        }
    }
}
