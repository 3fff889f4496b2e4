/*
 * Exposes the connection string of the entity context's database connection so that test data
 * generation can reach the backend database directly.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class TestDataGenerationDataAccessor : BaseDataAccessor, ITestDataGenerationDataAccessor
    {
        public TestDataGenerationDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        public string GetSqlConnectionStringForBackendDatabase()
        {
            return Entities.Database.Connection.ConnectionString;
        }
    }
}
