// Stands in for SQL Server's datetimeoffset columns, which System.Data.SQLite.EF6 has no store type for: its provider
// services and manifest, handed on to, with the store type "datetimeoffset" added (SqliteStoredValues stores the values).
// (The model maps no Edm.Time: its TimeSpan values are stored as ticks by the entities themselves.)
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite.EF6;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SqlServer.Sqlite
{
	public sealed class SqliteProviderServices : DbProviderServices
	{
		public const string DateTimeOffsetType = "datetimeoffset";

		public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

		private readonly DbProviderServices inner = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

		private SqliteProviderServices()
		{
		}

		protected override string GetDbProviderManifestToken(DbConnection connection) => inner.GetProviderManifestToken(connection);

		protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new Manifest(inner.GetProviderManifest(manifestToken));

		protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
		{
			// The columns of a query's rows, or of the rows an insert or update returns, in the order the reader gives them.
			var result = (commandTree as DbQueryCommandTree)?.Query ?? (commandTree as DbInsertCommandTree)?.Returning ?? (commandTree as DbUpdateCommandTree)?.Returning;
			var row = result == null ? null : (((result.ResultType.EdmType as CollectionType)?.TypeUsage ?? result.ResultType).EdmType as RowType);
			var columns = row?.Properties.Select(p => (p.TypeUsage.EdmType as PrimitiveType)?.PrimitiveTypeKind == PrimitiveTypeKind.DateTimeOffset).ToArray();
			if (commandTree is DbQueryCommandTree query)
			{
				commandTree = SqliteApplyRewriter.Rewrite(query);
			}

			return new CommandDefinition(inner.CreateCommandDefinition(((Manifest)providerManifest).Inner, StoredValues(commandTree)), columns);
		}

		/// <summary>An insert or update with its DateTimeOffset values as their stored text: System.Data.SQLite's SQL
		/// generation takes no DateTimeOffset constant.</summary>
		private static DbCommandTree StoredValues(DbCommandTree commandTree)
		{
			ReadOnlyCollection<DbModificationClause> Stored(IEnumerable<DbModificationClause> setClauses) =>
				setClauses.Cast<DbSetClause>()
					.Select(c => c.Value is DbConstantExpression constant && constant.Value is DateTimeOffset value ? DbExpressionBuilder.SetClause(c.Property, SqliteStoredValues.ToStore(value)) : c)
					.Cast<DbModificationClause>()
					.ToList()
					.AsReadOnly();

			switch (commandTree)
			{
				case DbInsertCommandTree insert:
					return new DbInsertCommandTree(insert.MetadataWorkspace, insert.DataSpace, insert.Target, Stored(insert.SetClauses), insert.Returning);
				case DbUpdateCommandTree update:
					return new DbUpdateCommandTree(update.MetadataWorkspace, update.DataSpace, update.Target, update.Predicate, Stored(update.SetClauses), update.Returning);
				default:
					return commandTree;
			}
		}

		protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value) => SqliteStoredValues.SetParameter(parameter, value);

		private sealed class CommandDefinition : DbCommandDefinition
		{
			private readonly DbCommandDefinition inner;

			/// <summary>Which result columns hold DateTimeOffset values.</summary>
			private readonly bool[] columns;

			public CommandDefinition(DbCommandDefinition inner, bool[] columns)
			{
				this.inner = inner;
				this.columns = columns;
			}

			public override DbCommand CreateCommand()
			{
				var command = inner.CreateCommand();
				if (columns != null && columns.Contains(true))
				{
					SqliteStoredValues.Columns.Add(command, columns);
				}

				return command;
			}
		}

		/// <summary>System.Data.SQLite's manifest with the store type added.</summary>
		private sealed class Manifest : DbXmlEnabledProviderManifest
		{
			public Manifest(DbProviderManifest inner)
				: base(Xml())
			{
				Inner = inner;
			}

			public DbProviderManifest Inner { get; }

			private static XmlReader Xml()
			{
				using (var stream = typeof(SQLiteProviderFactory).Assembly.GetManifestResourceStream("System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml"))
				{
					var document = XDocument.Load(stream);
					var ns = document.Root.Name.Namespace;
					document.Root.Element(ns + "Types").Add(new XElement(
						ns + "Type",
						new XAttribute("Name", DateTimeOffsetType),
						new XAttribute("PrimitiveTypeKind", PrimitiveTypeKind.DateTimeOffset),
						new XElement(ns + "FacetDescriptions", new XElement(ns + "Precision", new XAttribute("DefaultValue", 7), new XAttribute("Constant", true)))));
					return document.CreateReader();
				}
			}

			protected override XmlReader GetDbInformation(string informationType) => Inner.GetInformation(informationType);

			public override TypeUsage GetEdmType(TypeUsage storeType) =>
				storeType.EdmType.Name == DateTimeOffsetType ? TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToEdmPrimitiveType[DateTimeOffsetType]) : Inner.GetEdmType(storeType);

			public override TypeUsage GetStoreType(TypeUsage edmType)
			{
				if ((edmType.EdmType as PrimitiveType)?.PrimitiveTypeKind == PrimitiveTypeKind.DateTimeOffset)
				{
					return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[DateTimeOffsetType]);
				}

				// The inner manifest's store types are its own objects: the same ones of this manifest take their place.
				var storeType = Inner.GetStoreType(edmType);
				return TypeUsage.Create(StoreTypeNameToStorePrimitiveType[storeType.EdmType.Name], storeType.Facets);
			}

			public override bool SupportsEscapingLikeArgument(out char escapeCharacter) => Inner.SupportsEscapingLikeArgument(out escapeCharacter);

			public override string EscapeLikeArgument(string argument) => Inner.EscapeLikeArgument(argument);
		}
	}
}
