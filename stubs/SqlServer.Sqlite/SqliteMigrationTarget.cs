// Stands in for the "Target" resources of the scaffolded migrations (Migration.resx, not shipped): the compressed EDMX
// of the current model, built for the provider in use. EF reads a migration's Target when it applies the migration or
// compares the model against it; with the schema created from the current model (SqliteDatabase), that is the Target
// of every explicit migration.
using System;
using System.Collections.Concurrent;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SqlServer.Sqlite
{
	public static class SqliteMigrationTarget
	{
		private static readonly ConcurrentDictionary<Type, string> targets = new ConcurrentDictionary<Type, string>();

		/// <summary>The connection SqliteDatabase was given for a context type; otherwise the context's own is used.</summary>
		internal static readonly ConcurrentDictionary<Type, DbConnectionInfo> Connections = new ConcurrentDictionary<Type, DbConnectionInfo>();

		/// <summary>
		/// The compressed EDMX (base64 of the gzipped XML) of the current model of <typeparamref name="TContext"/>.
		/// </summary>
		public static string Of<TContext>() where TContext : DbContext => targets.GetOrAdd(typeof(TContext), Build);

		private static string Build(Type contextType)
		{
			var edmx = new StringBuilder();
			using (var context = ContextInfo(contextType, Connections.TryGetValue(contextType, out var connection) ? connection : null).CreateInstance())
			using (var writer = XmlWriter.Create(edmx))
			{
				EdmxWriter.WriteEdmx(context, writer);
			}

			using (var compressed = new MemoryStream())
			{
				using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
				{
					XDocument.Parse(edmx.ToString()).Save(gzip);
				}

				return Convert.ToBase64String(compressed.ToArray());
			}
		}

		internal static DbContextInfo ContextInfo(Type contextType, DbConnectionInfo connection) =>
			connection == null ? new DbContextInfo(contextType) : new DbContextInfo(contextType, connection);
	}
}
