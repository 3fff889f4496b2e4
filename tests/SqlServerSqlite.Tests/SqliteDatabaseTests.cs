using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.Linq;
using SqlServer.Sqlite;
using Xunit;

namespace SqlServerSqlite.Tests
{
	public class SqliteDatabaseTests
	{
		[Fact]
		public void CreateIfNotExists_CreatesTheSeededDatabaseOnce()
		{
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServerSqlite.Tests.sqlite"));

			Assert.True(SqliteDatabase.CreateIfNotExists(new NoteConfiguration()));
			Assert.False(SqliteDatabase.CreateIfNotExists(new NoteConfiguration()));

			Assert.Equal(new[] { "201801010000000_Initial" }, new DbMigrator(new NoteConfiguration()).GetDatabaseMigrations());
			using (var context = new NoteContext())
			{
				Assert.Equal(new[] { "seeded" }, context.Notes.Select(n => n.Text).ToArray());
			}
		}

		public class Note
		{
			public long Id { get; set; }

			public string Text { get; set; }
		}

		public class NoteContext : DbContext
		{
			public NoteContext()
				: base("name=DefaultConnection")
			{
			}

			public DbSet<Note> Notes { get; set; }
		}

		public sealed class NoteConfiguration : DbMigrationsConfiguration<NoteContext>
		{
			protected override void Seed(NoteContext context) => context.Notes.Add(new Note { Text = "seeded" });
		}

		public class Initial : DbMigration, IMigrationMetadata
		{
			string IMigrationMetadata.Id => "201801010000000_Initial";

			string IMigrationMetadata.Source => null;

			string IMigrationMetadata.Target => SqliteMigrationTarget.Of<NoteContext>();

			public override void Up() => Sql("SET IDENTITY_INSERT [dbo].[Notes] ON");
		}
	}
}
