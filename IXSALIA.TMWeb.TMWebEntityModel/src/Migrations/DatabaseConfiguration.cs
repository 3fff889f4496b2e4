/*
 * Seeds and repairs the database after Entity Framework migrations run, with automatic migrations
 * switched off. Seed first syncs the user-right and payroll-system-type rows with their enums. It
 * then makes sure an administrator role exists and gives it every stored user right, and adds
 * default dashboard structures and a non-working daily template only when those tables are empty.
 * Last, it runs a fixed series of helpers, each of which checks current data before creating a
 * missing default row or fixing an inconsistency. SeedAgain reruns the same seeding outside the
 * migration pipeline, serialized through one static lock.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Linq;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using IXSALIA.TMWeb.TMWebModel;
    using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
    using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
    using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
    using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
    using IXSALIA.TMWeb.TMWebModel.User.UserRight;
    using IXSALIA.TMWeb.TMWebEntityModel.EvaluationParameter;
    using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
    using IXSALIA.TMWeb.TMWebEntityModel.Leave;
    using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport;
    using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day;
    using IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration;
    using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.Library.Utils.Logging;
    using System.Collections.Generic;

    public class DatabaseConfiguration : DbMigrationsConfiguration<TMWebEntities>
    {
        #region Public Static Properties

        /// <summary>
        /// Seed finds the administrator role by comparing names with this exact value, so if the
        /// constant is renamed, the next Seed creates a new role instead of updating the existing
        /// one.
        /// </summary>
        public const string AdministratorRoleName = "Administrator";

        public const string HolidayAbsenceCauseName = "Feiertag";

        #endregion

        #region Private Static Fields

        /// <summary>
        /// Shared by all instances; used for the role-creation message and the warning about too
        /// many default holiday regions.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<DatabaseConfiguration>();

        /// <summary>
        /// Static, so SeedAgain calls made through different DatabaseConfiguration instances still
        /// run one at a time; a direct call to Seed does not take this lock.
        /// </summary>
        private static readonly object locker = new object();

        #endregion

        #region Ctors

        public DatabaseConfiguration()
        {
            // Schema changes must come from explicit DbMigration classes; Entity Framework will
            // not alter the schema on its own to match the model.
            this.AutomaticMigrationsEnabled = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Seed is protected, so this gives callers holding a context a way to rerun it under the
        /// shared lock.
        /// </summary>
        public void SeedAgain(TMWebEntities context)
        {
            lock (DatabaseConfiguration.locker)
            {
                this.Seed(context);
            }
        }

        #endregion

        #region Overrides

        protected override void Seed(TMWebEntities context)
        {
            // Runs first and saves its changes, so the UserRights set handed to the administrator
            // role below already has a row for every current enum value and none for removed
            // values.
            this.EnsurePersistedEnums(context);

            // Rights are loaded eagerly so that the distinct-add below works against the role's
            // existing rights rather than an unloaded collection.
            var administratorRole = context.Role
                .Include(x => x.Rights)
                .FirstOrDefault(r => DatabaseConfiguration.AdministratorRoleName.Equals(r.Name));

            if (administratorRole == null)
            {
                DatabaseConfiguration.logger.Info("Role 'Administrator' does not exist. Creating Role.");

                // The properties below are set on both a new and a found role, so an existing
                // administrator role gets these flags reset on every run.
                administratorRole = context.Role.Add(new Role());
            }

            administratorRole.Name = DatabaseConfiguration.AdministratorRoleName;
            administratorRole.IsPredefined = true;
            administratorRole.StaffAccessRightType = StaffAccessRightType.AllStaff;
            administratorRole.IsSpecial = true;
            
            // Passing the DbSet runs a query, so the role receives every user right stored in the
            // table at this point.
            administratorRole.Rights.AddDistinctRange(context.UserRights);
            context.SaveChanges();

            // The five structures are added only when the table is completely empty; if even one
            // row exists, none of them is added.
            if (!context.DashboardStructure.Any())
            {
                context.DashboardStructure.Add(new DashboardStructure("4-8"));
                context.DashboardStructure.Add(new DashboardStructure("6-6"));
                context.DashboardStructure.Add(new DashboardStructure("12/4-4-4"));
                context.DashboardStructure.Add(new DashboardStructure("12/6-6"));
                context.DashboardStructure.Add(new DashboardStructure("12/6-6/12"));
            }

            // Same empty-table rule: the template is added only when no daily template exists at
            // all. Zero hours gives an AllocatedTime of 0 ticks.
            if (!context.DailyWorkScheduleTemplates.Any())
            {
                context.DailyWorkScheduleTemplates.Add(
                    new DailyWorkScheduleTemplate
                    {
                        IsWorkingDay = false,
                        AllocatedTime = TimeSpan.FromHours(0).Ticks,
                        Name = "Arbeitsfrei",
                        MaximumCreditedHoursSettings =
                            new MaximumCreditedHoursSettings
                            {
                                IsEnabled = false
                            }
                    });
            }

            context.SaveChanges();

            // The helpers save their own changes where needed, except
            // EnsureValidBookingTypeConfiguration, which relies on the final SaveChanges below.
            EnsureTableInformationDescriptionsExists(context);
            EnsureDefaultLeaveEntitlementDefinitionExist(context);
            EnsureOneGlobalEvaluationParameterSettingExistForEveryTime(context);
            EnsureValidBookingTypeConfiguration(context);
            EnsureExistingPayrollSystemConfigurationEntity(context);
            EnsureExistingDefaultHolidayRegionEntity(context);

            context.SaveChanges();
        }
        #endregion

        #region Private Static Methods

        /// <summary>
        /// Adds a UserRight row for each enum value that has none and deletes rows whose type is no
        /// longer an enum value. PayrollSystemTypeEntity rows are only ever added, never removed.
        /// </summary>
        private void EnsurePersistedEnums(TMWebEntities context)
        {
            // This snapshot is taken before the adds, so rights created in the loop are not tested
            // by the redundancy check below.
            var currentUserRights = context.UserRights.ToList();

            foreach (UserRightType userRightType in EnumUtils.GetValues<UserRightType>())
            {
                if (!currentUserRights.Any(x => x.UserRightType == userRightType))
                {
                    context.UserRights.Add(new UserRight(userRightType));
                }
            }

            // A row counts as redundant only when its type matches no enum value. If two rows
            // share a still-valid type, both are kept.
            var redundantUserRights =
                currentUserRights
                    .Where(userRightEntitiy => EnumUtils.GetValues<UserRightType>().All(x => x != userRightEntitiy.UserRightType))
                    .ToList();

            if (redundantUserRights.Any())
            {
                context.UserRights.RemoveRange(redundantUserRights);
            }

            foreach (PayrollSystemType payrollSystemType in EnumUtils.GetValues<PayrollSystemType>())
            {
                // Unlike the user-right check, this queries the database once for each enum value.
                if (!context.PayrollSystemTypeEntities.Any(x => x.PayrollSystemType == payrollSystemType))
                {
                    context.PayrollSystemTypeEntities.Add(new PayrollSystemTypeEntity { PayrollSystemType = payrollSystemType });
                }
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Does nothing if any definition exists. Otherwise it creates definition 1 and definition
        /// 2. Each definition is saved before its matrix entries are added, and saved again after
        /// them.
        /// </summary>
        private static void EnsureDefaultLeaveEntitlementDefinitionExist(TMWebEntities context)
        {
            if (context.LeaveEntitlementDefinitions.Count() > 0)
            {
                return;
            }

            var leaveEntitlementDefinition =
                context.LeaveEntitlementDefinitions.Add(
                    new LeaveEntitlementDefinition
                    {
                        Number = 1,
                        Name = "Standard",
                        SpecialEntitlementForDisability = 5,
                        AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement = 6
                    });

            context.SaveChanges();

            // All four entries of definition 1 have seniority 0 and differ only by age: age 0
            // gives 24, 26 gives 26, 28 gives 28 and 30 gives 32.
            leaveEntitlementDefinition.MatrixEntries.Add(
                new LeaveEntitlementDefinitionMatrixEntry
                {
                    Definition = leaveEntitlementDefinition,
                    AgeOfStaff = 0,
                    SeniorityOfStaff = 0,
                    Entitlement = 24
                });

            leaveEntitlementDefinition.MatrixEntries.Add(
                new LeaveEntitlementDefinitionMatrixEntry
                {
                    Definition = leaveEntitlementDefinition,
                    AgeOfStaff = 26,
                    SeniorityOfStaff = 0,
                    Entitlement = 26
                });

            leaveEntitlementDefinition.MatrixEntries.Add(
                new LeaveEntitlementDefinitionMatrixEntry
                {
                    Definition = leaveEntitlementDefinition,
                    AgeOfStaff = 28,
                    SeniorityOfStaff = 0,
                    Entitlement = 28
                });

            leaveEntitlementDefinition.MatrixEntries.Add(
                new LeaveEntitlementDefinitionMatrixEntry
                {
                    Definition = leaveEntitlementDefinition,
                    AgeOfStaff = 30,
                    SeniorityOfStaff = 0,
                    Entitlement = 32
                });

            context.SaveChanges();

            var secondLeaveEntitlementDefinition =
                context.LeaveEntitlementDefinitions.Add(
                    new LeaveEntitlementDefinition
                    {
                        Number = 2,
                        Name = "Fest 25 Tage",
                        SpecialEntitlementForDisability = 5,
                        AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement = 6
                    });

            context.SaveChanges();

            // Definition 2 has a single entry at age 0 and seniority 0, with a value of 25.
            secondLeaveEntitlementDefinition.MatrixEntries.Add(
                new LeaveEntitlementDefinitionMatrixEntry
                {
                    Definition = secondLeaveEntitlementDefinition,
                    AgeOfStaff = 0,
                    SeniorityOfStaff = 0,
                    Entitlement = 25
                });

            context.SaveChanges();
        }

        private static void EnsureOneGlobalEvaluationParameterSettingExistForEveryTime(TMWebEntities context)
        {
            // A setting with no FirstDayOfValidityPeriod is the one this method guarantees. If one
            // or more already exist, nothing is added and any duplicates are left as they are.
            if (context.GlobalEvaluationParametersSettings.Any(g => !g.FirstDayOfValidityPeriod.HasValue))
            {
                return;
            }

            // The new setting is built from a default-constructed parameters DTO, so it has a null
            // FirstDayOfValidityPeriod only if that default leaves it unset.
            context.GlobalEvaluationParametersSettings.Add(new GlobalEvaluationParametersSettings(new GlobalEvaluationParametersSettingsDto(new GlobalEvaluationParametersDto())));
            context.SaveChanges();
        }

        private static void EnsureValidBookingTypeConfiguration(TMWebEntities context)
        {
            // Only the first configuration row is examined; if there is none, the method does
            // nothing.
            var bookingTypeConfiguration = context.BookingTypeConfiguration.Include(x => x.BookingTypeActivities).FirstOrDefault();

            if (bookingTypeConfiguration == null)
            {
                return;
            }

            var timeBookingTypeActivity = bookingTypeConfiguration.BookingTypeActivities.FirstOrDefault(x => x.BookingType == BookingType.TimeBooking);
            var staffUsageTypeActivity = bookingTypeConfiguration.BookingTypeActivities.FirstOrDefault(x => x.BookingType == BookingType.StaffUsage);

            // Acts only when both activities exist and their IsActive flags differ. For example,
            // TimeBooking true and StaffUsage false both become true. Equal flags, or a missing
            // activity, are left unchanged. The change is not saved here.
            if (timeBookingTypeActivity != null && staffUsageTypeActivity != null && timeBookingTypeActivity.IsActive != staffUsageTypeActivity.IsActive)
            {
                timeBookingTypeActivity.IsActive = true;
                staffUsageTypeActivity.IsActive = true;
            }
        }

        private static void EnsureExistingPayrollSystemConfigurationEntity(TMWebEntities context)
        {
            // Adds a configuration row with no payroll system selected, and only when the table
            // has no rows at all.
            if (context.PayrollSystemConfigurations.FirstOrDefault() is null)
            {
                context.PayrollSystemConfigurations.Add(new PayrollSystemConfigurationEntity { PayrollSystem = null });
                context.SaveChanges();
            }
        }

        private static void EnsureExistingDefaultHolidayRegionEntity(TMWebEntities context)
        {
            CheckUtils.EnsureNotNull(context);

            // The count decides the outcome: exactly 1 returns at once, 0 creates a default region
            // named from the resource, and 2 or more only logs a warning and changes nothing.
            var holidayRegions = context.HolidayRegions.Where(entity => entity.IsDefault).ToList();

            if (holidayRegions.Count == 1)
            {
                // there is already exactly one default holiday region
                // --> no migration to do!
                return;
            }

            if (holidayRegions.Empty())
            {
                // create default holiday region
                var defaultHolidayRegion =
                    new HolidayRegionEntity
                    {
                        Name = Properties.Resource.DefaultHolidayRegionName,
                        IsDefault = true
                    };

                context.HolidayRegions.Add(defaultHolidayRegion);

                context.SaveChanges();

                return;
            }

            // detected too many default holiday regions
            logger.Warn($"detected {holidayRegions.Count} default holiday regions");
        }

        private static void EnsureTableInformationDescriptionsExists(TMWebEntities context)
        {
            // Materializing the list before the Select reads the keys from loaded rows.
            // AsNoTracking keeps these read-only rows out of the change tracker.
            var existingEntityKeys =
                context.TableInformationDescription
                    .AsNoTracking()
                    .ToList()
                    .Select(entity => entity.Key)
                    .ToList();

            // Except yields each enum key that has no row, with duplicates removed, so one
            // description is created per missing key. Rows whose key is no longer in the enum are
            // not deleted.
            var newKeys =
                EnumUtils.GetValues<TableInformationKey>()
                    .Except(existingEntityKeys)
                    .Select(tableInformationKey => new TableInformationDescription(tableInformationKey))
                    .ToList();

            // SaveChanges is called only when at least one description was added.
            if (newKeys.Any())
            {
                context.TableInformationDescription.AddRange(newKeys);

                context.SaveChanges();
            }
        }
        #endregion
    }
}
