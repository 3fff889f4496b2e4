// Stands in for SQL Server's database creation by the migrations (DbMigrator.Update on a new database, which runs
// every explicit migration): SQLite can't run their T-SQL, so a new database gets its schema from the current model
// through the migrations pipeline, the explicit migrations are recorded as applied, and the seed runs as the migrator
// runs it (on an existing database too).
using System.Data.Common;
using System.Data.Entity.Migrations;
using System.Linq;

namespace SqlServer.Sqlite
{
	public static class SqliteDatabase
	{
		/// <summary>
		/// Creates the database of <paramref name="configuration"/>'s context when it has no tables yet: the schema of the
		/// current model, the explicit migrations of <paramref name="configuration"/> recorded as applied, then its Seed
		/// (DbMigrator.Update with nothing pending). An existing database only gets the Seed again, as DbMigrator.Update
		/// gives it at every start.
		/// </summary>
		/// <param name="configuration">The migrations configuration; its TargetDatabase, when set, names the database,
		/// else the context's own connection does.</param>
		/// <returns>Whether the database was created.</returns>
		public static bool CreateIfNotExists(DbMigrationsConfiguration configuration)
		{
			var contextType = configuration.ContextType;
			var target = configuration.TargetDatabase;
			if (target != null)
			{
				SqliteMigrationTarget.Connections[contextType] = target;
			}

			bool exists;
			using (var context = SqliteMigrationTarget.ContextInfo(contextType, target).CreateInstance())
			{
				var connection = context.Database.Connection;
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'";
					exists = (long)command.ExecuteScalar() > 0;
				}
			}

			if (exists)
			{
				// Nothing is pending: the migrator only runs the seed, as it does at every start.
				new DbMigrator(configuration).Update();
				return false;
			}

			// The schema straight from the model: an automatic migration that sees no explicit migrations.
			var modelOnly = new DbMigrationsConfiguration
			{
				ContextType = contextType,
				ContextKey = configuration.ContextKey,
				AutomaticMigrationsEnabled = true,
				MigrationsAssembly = typeof(SqliteDatabase).Assembly,
				MigrationsNamespace = typeof(SqliteDatabase).Namespace + ".ModelOnly"
			};
			if (target != null)
			{
				modelOnly.TargetDatabase = target;
			}

			var modelOnlyMigrator = new DbMigrator(modelOnly);
			modelOnlyMigrator.Update();
			var automaticMigrationId = modelOnlyMigrator.GetDatabaseMigrations().Single();

			var migrator = new DbMigrator(configuration);
			using (var context = SqliteMigrationTarget.ContextInfo(contextType, target).CreateInstance())
			{
				var connection = context.Database.Connection;
				connection.Open();
				// Each explicit migration gets the history row of the automatic one (same model), which then goes.
				foreach (var migrationId in migrator.GetLocalMigrations())
				{
					Execute(
						connection,
						"INSERT INTO \"__MigrationHistory\" (\"MigrationId\", \"ContextKey\", \"Model\", \"ProductVersion\") " +
						"SELECT @p0, \"ContextKey\", \"Model\", \"ProductVersion\" FROM \"__MigrationHistory\" WHERE \"MigrationId\" = @p1",
						migrationId,
						automaticMigrationId);
				}

				Execute(connection, "DELETE FROM \"__MigrationHistory\" WHERE \"MigrationId\" = @p0", automaticMigrationId);
			}

			migrator.Update();
			return true;
		}

		private static void Execute(DbConnection connection, string sql, params string[] values)
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = sql;
				for (var i = 0; i < values.Length; i++)
				{
					var parameter = command.CreateParameter();
					parameter.ParameterName = "@p" + i;
					parameter.Value = values[i];
					command.Parameters.Add(parameter);
				}

				command.ExecuteNonQuery();
			}
		}
	}
}
