/*
 * Holds the Lodas configuration, a client number and a tax consultant number, as at most one table
 * row. GetConfiguration reads the first row untracked. SetConfiguration deletes all rows and
 * inserts the new one, or only deletes them when given null. Both delete-and-save sequences run
 * under a static lock shared by all instances in the process, so two concurrent calls cannot both
 * add a row.
 */
using System.Data.Entity;
using System.Linq;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Configuration
{
    public class LodasConfigurationDataAccessor : BaseDataAccessor, ILodasConfigurationDataAccessor
    {
        /// <summary>
        /// Static rather than per instance, because each accessor may be created with its own
        /// context while the table is shared.
        /// </summary>
        private static readonly object setConfigurationLocker = new object();

        public LodasConfigurationDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        public GetLodasConfigurationDto? GetConfiguration()
        {
            // Untracked read: the returned DTO is detached from the context, and changes to the
            // entity would not be saved.
            var lodasConfigurationEntity = this.Entities.LodasConfigurations
                                               .AsNoTracking()
                                               .FirstOrDefault();

            // No row means no configuration, reported as null.
            if (lodasConfigurationEntity != null)
            {
                return new GetLodasConfigurationDto(lodasConfigurationEntity);
            }

            return null;
        }

        public GetLodasConfigurationDto? SetConfiguration(SetLodasConfigurationDto? configurationToSet)
        {
            if (configurationToSet != null)
            {
                // Only ClientNumber and TaxConsultantNumber are taken from the input DTO.
                var lodasConfigurationEntityToSet = new LodasConfigurationEntity()
                {
                    ClientNumber = configurationToSet.ClientNumber,
                    TaxConsultantNumber = configurationToSet.TaxConsultantNumber
                };

                lock (setConfigurationLocker)
                {
                    // All existing rows go first, so after SaveChanges exactly the new row
                    // remains. Deletion and insertion are written by a single SaveChanges.
                    Entities.LodasConfigurations
                            .RemoveRange(Entities.LodasConfigurations);

                    Entities.LodasConfigurations.Add(lodasConfigurationEntityToSet);

                    Entities.SaveChanges();
                }

                // The result is a Get DTO built from the saved entity rather than the Set DTO that
                // was passed in.
                return new GetLodasConfigurationDto(lodasConfigurationEntityToSet);
            }
            else
            {
                // A null input means "no configuration": every row is deleted and null is
                // returned.
                lock (setConfigurationLocker)
                {
                    Entities.LodasConfigurations
                            .RemoveRange(Entities.LodasConfigurations);

                    Entities.SaveChanges();
                }
            }

            return null;
        }
    }
}
