/*
 * Checks the database setup directly through the entity context: the seeded data and migration
 * history, the cascade from staff to contract assignments, and how shift sequence items get ids
 * and leave their definition. Seeded reads the seed into one comma-separated string so it can be
 * compared before and after a second creation attempt.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using SqlServer.Sqlite;
using Xunit;

namespace Database.Tests
{
	[Collection(DatabaseCollection.Name)]
	public class DatabaseTests
	{
		private readonly DatabaseFixture fixture;

		public DatabaseTests(DatabaseFixture fixture) => this.fixture = fixture;

		private static string Seeded()
		{
			using (var context = new TMWebEntities())
			{
				var role = context.Role.Include(r => r.Rights).Single(r => r.Name == DatabaseConfiguration.AdministratorRoleName);
				// Field order: whether the administrator role is predefined, its right count,
				// total rights, dashboard structures, daily schedule templates, leave entitlement
				// definitions, global evaluation parameters, payroll configurations, default
				// holiday regions and table descriptions. The migration ids follow, separated by
				// spaces.
				return string.Join(
					",",
					role.IsPredefined,
					role.Rights.Count,
					context.UserRights.Count(),
					context.DashboardStructure.Count(),
					context.DailyWorkScheduleTemplates.Count(),
					context.LeaveEntitlementDefinitions.Count(),
					context.GlobalEvaluationParametersSettings.Count(),
					context.PayrollSystemConfigurations.Count(),
					context.HolidayRegions.Count(h => h.IsDefault),
					context.TableInformationDescription.Count(),
					string.Join(" ", context.Database.SqlQuery<string>("SELECT MigrationId FROM __MigrationHistory")));
			}
		}

		[Fact]
		public void CreateIfNotExists_CreatesTheSchemaAndTheSeedOnce()
		{
			// One right per UserRightType value, expected both on the administrator role and in
			// the rights table.
			var rights = EnumUtils.GetValues<UserRightType>().Count();
			var seeded = Seeded();

			Assert.True(fixture.Created);
			Assert.StartsWith($"True,{rights},{rights},5,1,2,1,1,1,", seeded);
			Assert.Contains("202204080830476_V1_16", seeded);
			// The second call reports that it created nothing, and the unchanged fingerprint shows
			// the seed was not written again.
			Assert.False(SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration()));
			Assert.Equal(seeded, Seeded());
		}

		[Fact]
		public void DeletingStaff_DeletesItsContractAssignments()
		{
			var staff = new Staff { StaffNumber = 4711, Surname = "Cascade", ContractAssignments = new List<ContractAssignment> { new ContractAssignment { StartOfAssignment = new DateTime(2024, 1, 1) } } };
			using (var context = new TMWebEntities())
			{
				context.Staff.Add(staff);
				context.SaveChanges();
			}

			using (var context = new TMWebEntities())
			{
				// A fresh context loads only the staff row, so the assignments must be removed by
				// the database, not through tracked entities.
				context.Staff.Remove(context.Staff.Find(staff.Id));
				context.SaveChanges();

				Assert.False(context.ContractAssignments.Any(a => a.StaffId == staff.Id));
			}
		}

		[Fact]
		public void ShiftSequenceItems_GetNumberedIdsAndGoWhenRemovedFromTheirDefinition()
		{
			using (var context = new TMWebEntities())
			{
				var definition = new ShiftSequenceDefinitionEntity { Name = "Sequence", ShiftSchedule = new ShiftScheduleEntity { Number = 4711, Name = "Shifts" } };
				definition.ShiftSequence.Add(new ShiftSequenceItemEntity { Position = 0 });
				definition.ShiftSequence.Add(new ShiftSequenceItemEntity { Position = 1 });
				context.ShiftSequenceDefinitions.Add(definition);
				context.SaveChanges();
				var ids = definition.ShiftSequence.Select(i => i.Id).ToList();

				// The first item is removed from the navigation collection and the change saved.
				// Afterwards only the second item's id belongs to the definition, and the ids were
				// assigned in increasing order.
				definition.ShiftSequence.RemoveAt(0);
				context.SaveChanges();

				Assert.True(ids[0] > 0 && ids[1] > ids[0]);
				Assert.Equal(new[] { ids[1] }, context.ShiftSequenceItems.Where(i => i.ShiftSequenceDefinitionId == definition.Id).Select(i => i.Id).ToArray());
			}
		}
	}
}
