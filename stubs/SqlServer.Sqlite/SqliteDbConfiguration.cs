// Stands in for SQL Server's EF6 provider configuration (EntityFramework.SqlServer): a code-based DbConfiguration for
// System.Data.SQLite 1.0.115.5 (its netstandard2.0 build) under Mono. Named in the config file by
// <entityFramework codeConfigurationType="SqlServer.Sqlite.SqliteDbConfiguration, SqlServer.Sqlite">.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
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
			SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
			SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
			var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
			SetProviderServices("System.Data.SQLite", services);
			SetProviderServices("System.Data.SQLite.EF6", services);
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
