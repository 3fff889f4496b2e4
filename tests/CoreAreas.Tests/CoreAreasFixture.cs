/*
 * Builds the shared database for the CoreAreas collection. It points DataDirectory at a fresh
 * temporary folder and creates the database there. It then adds one staff member through the
 * resolved IStaffCore and one user directly through the entity context, and keeps both ids for the
 * tests. Dispose removes the folder and everything in it.
 */
using System;
using System.IO;
using System.Linq;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel.Staff;
using SqlServer.Sqlite;
using Xunit;

namespace CoreAreas.Tests
{
	/// <summary>The database the program creates at its start, in a temporary folder, with one user and one staff member without a contract.</summary>
	public sealed class CoreAreasFixture : IDisposable
	{
		public string Folder { get; } = Path.Combine(Path.GetTempPath(), "CoreAreas.Tests." + Guid.NewGuid().ToString("N"));

		public CoreAreasFixture()
		{
			Directory.CreateDirectory(Folder);
			// Set before the database is created so that the |DataDirectory| placeholder in
			// connection strings resolves to this folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			using (var resolver = DependencyResolving.GetResolver())
			{
				StaffId = resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster" }).Result.Id;
			}

			using (var entities = new TMWebEntities())
			{
				var user = entities.User.Add(new User { UserName = "erika", SecurityStamp = "stamp" });
				entities.SaveChanges();
				// The Id is filled in by SaveChanges, so it is read only after that call.
				UserId = user.Id;
			}
		}

		public long StaffId { get; }

		public long UserId { get; }

		public void Dispose() => Directory.Delete(Folder, true);
	}

	[CollectionDefinition(Name)]
	public sealed class CoreAreasCollection : ICollectionFixture<CoreAreasFixture>
	{
		public const string Name = "CoreAreas";
	}
}
