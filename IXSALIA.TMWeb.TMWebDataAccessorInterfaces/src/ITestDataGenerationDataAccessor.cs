
namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   /// <summary>
   /// Data accessor supporting the <see cref="ITestDataGenerator"/>
   /// </summary>
   public interface ITestDataGenerationDataAccessor
   {
      /// <summary>
      /// Gives test data generation direct SQL access to the backend database.
      /// </summary>
      string GetSqlConnectionStringForBackendDatabase();
   }
}
