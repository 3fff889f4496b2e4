// Stands in for SQL Server's MigrationSqlGenerator (SqlServerMigrationSqlGenerator), which System.Data.SQLite.EF6 lacks:
// writes the SQLite SQL of the operations that create a schema from the model (tables with their foreign keys,
// indexes, migration history rows). The explicit migrations' own operations never run on SQLite (SqliteDatabase).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer.Sqlite
{
	public class SqliteMigrationSqlGenerator : MigrationSqlGenerator
	{
		private readonly List<MigrationStatement> statements = new List<MigrationStatement>();

		private DbProviderServices services;

		public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
		{
			statements.Clear();
			services = SqliteProviderServices.Instance;
			ProviderManifest = services.GetProviderManifest(providerManifestToken);
			var operations = migrationOperations.ToList();
			// SQLite adds foreign keys only inside CREATE TABLE
			var foreignKeys = operations.OfType<AddForeignKeyOperation>().ToList();
			foreach (var operation in operations)
			{
				switch (operation)
				{
					case CreateTableOperation createTable:
						CreateTable(createTable, foreignKeys.Where(f => Name(f.DependentTable).Equals(Name(createTable.Name), StringComparison.OrdinalIgnoreCase)));
						break;
					case AddForeignKeyOperation addForeignKey when operations.OfType<CreateTableOperation>().Any(t => Name(t.Name).Equals(Name(addForeignKey.DependentTable), StringComparison.OrdinalIgnoreCase)):
						break;
					case CreateIndexOperation createIndex:
						// SQLite index names are shared by all tables of a database, so the table
						// name goes in front of the index name, and IsClustered is ignored; SQL
						// Server's generator names the index as given, since its index names are
						// per table, and writes CLUSTERED when IsClustered is set.
						Emit($"CREATE {(createIndex.IsUnique ? "UNIQUE " : "")}INDEX {Quote(Name(createIndex.Table) + "_" + createIndex.Name)} ON {Quote(Name(createIndex.Table))} ({string.Join(", ", createIndex.Columns.Select(Quote))})");
						break;
					case HistoryOperation history:
						foreach (var tree in history.CommandTrees)
						{
							Emit(Inline(tree));
						}
						break;
					// Every other operation ends here, among them drops, renames, added or altered
					// columns, raw SQL, and an added foreign key whose dependent table is not
					// created by the same operations; SQL Server's generator writes SQL for each
					// of these.
					default:
						throw new NotSupportedException("SQLite migrations: " + operation.GetType().Name);
				}
			}

			return statements.ToList();
		}

		private void CreateTable(CreateTableOperation operation, IEnumerable<AddForeignKeyOperation> foreignKeys)
		{
			var primaryKey = operation.PrimaryKey?.Columns ?? new List<string>();
			var identity = operation.Columns.FirstOrDefault(c => c.IsIdentity);
			var parts = operation.Columns
				.Select(c => c == identity ? $"{Quote(c.Name)} INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL" : ColumnDefinition(c))
				.ToList();
			if (identity == null && primaryKey.Count > 0)
			{
				parts.Add($"PRIMARY KEY ({string.Join(", ", primaryKey.Select(Quote))})");
			}

			// SQLite allows AUTOINCREMENT only on a single-column key: a composite key with an identity stays unique
			if (identity != null && primaryKey.Count > 1)
			{
				parts.Add($"UNIQUE ({string.Join(", ", primaryKey.Select(Quote))})");
			}

			foreach (var foreignKey in foreignKeys)
			{
				parts.Add($"FOREIGN KEY ({string.Join(", ", foreignKey.DependentColumns.Select(Quote))}) REFERENCES {Quote(Name(foreignKey.PrincipalTable))} ({string.Join(", ", foreignKey.PrincipalColumns.Select(Quote))}){(foreignKey.CascadeDelete ? " ON DELETE CASCADE" : "")}");
			}

			Emit($"CREATE TABLE {Quote(Name(operation.Name))} (\n  {string.Join(",\n  ", parts)}\n)");
		}

		private string ColumnDefinition(ColumnModel column)
		{
			var definition = new StringBuilder(Quote(column.Name)).Append(' ').Append(StoreType(column));
			if (column.IsNullable == false)
			{
				definition.Append(" NOT NULL");
			}

			if (column.Type == PrimitiveTypeKind.DateTimeOffset)
			{
				definition.Append(" COLLATE ").Append(SqliteStoredValues.Collation);
			}

			if (column.DefaultValueSql != null)
			{
				definition.Append(" DEFAULT (").Append(column.DefaultValueSql).Append(')');
			}
			else if (column.DefaultValue != null)
			{
				definition.Append(" DEFAULT ").Append(Literal(column.DefaultValue));
			}

			return definition.ToString();
		}

		private string StoreType(ColumnModel column)
		{
			if (!string.IsNullOrEmpty(column.StoreType))
			{
				return column.StoreType;
			}

			var name = ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name;
			if (column.MaxLength.HasValue)
			{
				return $"{name}({column.MaxLength})";
			}

			return column.Type == PrimitiveTypeKind.Decimal ? $"{name}({column.Precision ?? 18},{column.Scale ?? 2})" : name;
		}

		/// <summary>
		/// The history rows come as command trees: the provider's own DML generator writes them, and the statement
		/// takes the parameter values inline, as SQL Server's generator writes them.
		/// </summary>
		private string Inline(DbModificationCommandTree tree)
		{
			using (var command = services.CreateCommandDefinition(ProviderManifest, tree).CreateCommand())
			{
				var sql = command.CommandText;
				foreach (var parameter in command.Parameters.Cast<DbParameter>().OrderByDescending(p => p.ParameterName.Length))
				{
					var name = parameter.ParameterName.StartsWith("@") ? parameter.ParameterName : "@" + parameter.ParameterName;
					sql = Regex.Replace(sql, Regex.Escape(name) + @"\b", Literal(parameter.Value).Replace("$", "$$"));
				}

				return sql;
			}
		}

		private void Emit(string sql) => statements.Add(new MigrationStatement { Sql = sql, BatchTerminator = ";" });

		/// <summary>"dbo.X" -> "X": SQLite has no schemas.</summary>
		private static string Name(string name) => name.Substring(name.LastIndexOf('.') + 1);

		private static string Quote(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";

		private static string Literal(object value)
		{
			switch (value)
			{
				case null:
				case DBNull _:
					return "NULL";
				case string text:
					return "'" + text.Replace("'", "''") + "'";
				case bool flag:
					return flag ? "1" : "0";
				case byte[] bytes:
					return "X'" + BitConverter.ToString(bytes).Replace("-", "") + "'";
				case DateTime date:
					return "'" + date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";
				case Guid guid:
					return "'" + guid.ToString().ToUpperInvariant() + "'";
				case IFormattable formattable:
					return formattable.ToString(null, CultureInfo.InvariantCulture);
				default:
					return "'" + value.ToString().Replace("'", "''") + "'";
			}
		}
	}
}
