// Stands in for SQL Server's EF6 provider configuration (EntityFramework.SqlServer): a code-based DbConfiguration for
// System.Data.SQLite 1.0.115.5 (its netstandard2.0 build) under Mono. Named in the config file by
// <entityFramework codeConfigurationType="SqlServer.Sqlite.SqliteDbConfiguration, SqlServer.Sqlite">.
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Interception;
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
			// SQL Server makes a writer wait for another. A deferred SQLite transaction (BEGIN, which System.Data.SQLite
			// gives to the program's ReadCommitted) that read and then writes after another writer committed fails with
			// "database is locked", however long it waits.
			AddInterceptor(new ImmediateTransactions());
		}

		/// <summary>Begins the transactions on SQLite connections as IMMEDIATE ones (System.Data.SQLite's Serializable): they
		/// take the write lock at their start, waiting for another writer within the command timeout, so writers run one
		/// after another.</summary>
		private sealed class ImmediateTransactions : IDbConnectionInterceptor
		{
			public void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext)
			{
				if (connection is SQLiteConnection)
				{
					interceptionContext.Result = connection.BeginTransaction(IsolationLevel.Serializable);
				}
			}

			public void BeganTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
			public void Closing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
			public void Closed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
			public void ConnectionStringGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void ConnectionStringGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void ConnectionStringSetting(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
			public void ConnectionStringSet(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
			public void ConnectionTimeoutGetting(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
			public void ConnectionTimeoutGot(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
			public void DatabaseGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void DatabaseGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void DataSourceGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void DataSourceGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void Disposing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
			public void Disposed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
			public void EnlistingTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
			public void EnlistedTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
			public void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
			public void Opened(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
			public void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void ServerVersionGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
			public void StateGetting(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext) { }
			public void StateGot(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext) { }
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
