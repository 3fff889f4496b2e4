/*
 * Creates the program's database once, in a temporary folder, for the whole Database collection.
 * It keeps whether that call actually created the database, which DatabaseTests compares with a
 * second call that must not. Dispose deletes the folder.
 */
using System;
using System.IO;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using SqlServer.Sqlite;
using Xunit;

namespace Database.Tests
{
	/// <summary>The database the program creates at its start, in a temporary folder.</summary>
	public sealed class DatabaseFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Database.Tests." + Guid.NewGuid().ToString("N"));

		public DatabaseFixture()
		{
			Directory.CreateDirectory(folder);
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			Created = SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
		}

		public bool Created { get; }

		public void Dispose() => Directory.Delete(folder, true);
	}

	[CollectionDefinition(Name)]
	public sealed class DatabaseCollection : ICollectionFixture<DatabaseFixture>
	{
		public const string Name = "Database";
	}
}
