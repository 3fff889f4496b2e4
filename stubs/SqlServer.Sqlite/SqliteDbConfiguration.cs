// Stands in for SQL Server's EF6 provider configuration (EntityFramework.SqlServer): a code-based DbConfiguration for
// System.Data.SQLite 1.0.115.5 (its netstandard2.0 build) under Mono. Named in the config file by
// <entityFramework codeConfigurationType="SqlServer.Sqlite.SqliteDbConfiguration, SqlServer.Sqlite">.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace SqlServer.Sqlite
{
	public class SqliteDbConfiguration : DbConfiguration
	{
		public SqliteDbConfiguration()
		{
			SqliteCanonicalFunctions.Register();
			SQLiteFunction.RegisterFunction(typeof(SqliteStoredValues.DateTimeOffsetCollation));
			SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
			SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
			SetProviderServices("System.Data.SQLite", SqliteProviderServices.Instance);
			SetProviderServices("System.Data.SQLite.EF6", SqliteProviderServices.Instance);
			AddInterceptor(new SqliteStoredValues.Interceptor());
			// The netstandard2.0 SQLiteConnection returns null from DbConnection.DbProviderFactory, which EF6 uses to
			// find the provider of a connection.
			SetProviderFactoryResolver(new FactoryResolver());
			SetMigrationSqlGenerator("System.Data.SQLite", () => new SqliteMigrationSqlGenerator());
		}

		private sealed class FactoryResolver : IDbProviderFactoryResolver
		{
			public DbProviderFactory ResolveProviderFactory(DbConnection connection)
			{
				return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
			}
		}
	}
}
