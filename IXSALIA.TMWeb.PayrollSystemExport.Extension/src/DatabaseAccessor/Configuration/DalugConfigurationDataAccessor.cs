/*
 * Keeps the Dalug configuration, a client number and a tax consultant number, as a single table
 * row. Reads take the first row without change tracking. Writes replace every existing row with
 * the new one, or with none when null is passed. Both write paths remove and save inside one
 * static lock, so calls within the same process cannot interleave their remove, add and save
 * steps.
 */
using System.Data.Entity;
using System.Linq;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Configuration
{
    public class DalugConfigurationDataAccessor : BaseDataAccessor, IDalugConfigurationDataAccessor
    {
        /// <summary>
        /// Static, so every instance shares this lock even though each may hold its own
        /// TMWebEntities context.
        /// </summary>
        private static readonly object lockObject = new object();

        public DalugConfigurationDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        public DalugConfigurationDto GetConfiguration()
        {
            // AsNoTracking keeps the loaded entity out of the context, so a later SaveChanges on
            // the same context does not persist edits made to it.
            var dalugConfigurationEntity = this.Entities.DalugConfigurations
                                                   .AsNoTracking()
                                                   .FirstOrDefault();

            // An empty table gives null, not a DTO with empty values.
            if (dalugConfigurationEntity != null)
            {
                return new DalugConfigurationDto(dalugConfigurationEntity);
            }

            return null;
        }

        public DalugConfigurationDto SetConfiguration(DalugConfigurationDto dalugConfiguration)
        {
            if (dalugConfiguration != null)
            {
                // The stored entity is built from ClientNumber and TaxConsultantNumber only.
                DalugConfigurationEntity configEntity = new DalugConfigurationEntity()
                {
                    ClientNumber = dalugConfiguration.ClientNumber,
                    TaxConsultantNumber = dalugConfiguration.TaxConsultantNumber
                };

                lock (lockObject)
                {
                    // Removing all rows before adding keeps the table at one row. The removal and
                    // the insert are written by the same SaveChanges.
                    Entities.DalugConfigurations
                        .RemoveRange(Entities.DalugConfigurations);

                    Entities.DalugConfigurations.Add(configEntity);

                    Entities.SaveChanges();
                }

                // Built from the entity that was just saved, so the caller gets the stored state
                // back.
                return new DalugConfigurationDto(configEntity);
            }
            else
            {
                // Passing null clears the configuration; afterwards the method returns null, as
                // GetConfiguration does for an empty table.
                lock (lockObject)
                {
                    Entities.DalugConfigurations
                        .RemoveRange(Entities.DalugConfigurations);

                    Entities.SaveChanges();
                }
            }

            return null;
        }
    }
}
