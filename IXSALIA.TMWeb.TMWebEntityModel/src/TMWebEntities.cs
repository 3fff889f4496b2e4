/*
 * Maps the time-management domain onto a database through an Entity Framework 6 code-first
 * context. When EF first builds the model for this context type, OnModelCreating runs once. It
 * logs the connection string without its password, adjusts the conventions and sets DateTime
 * precision. It then calls four static helpers in a fixed order to set delete behaviour,
 * multi-column unique indices, a shared-table inheritance mapping and one composite key. The rest
 * of the class is DbSet properties plus read-only IQueryable properties. These build Include,
 * Where, Join and Concat queries over those sets, and nothing reaches the database until a caller
 * enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebEntityModel.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.Activation;
using IXSALIA.TMWeb.TMWebEntityModel.BasicCopy;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Booking;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebEntityModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebEntityModel.Conventions;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.CyclicClosingOfTimeAccounts;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.GeneralSync;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Notification;
using IXSALIA.TMWeb.TMWebEntityModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel.Information;
using IXSALIA.TMWeb.TMWebEntityModel.IrregularityReport;
using IXSALIA.TMWeb.TMWebEntityModel.Leave;
using IXSALIA.TMWeb.TMWebEntityModel.License;
using IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lodas;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Overtime;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.WorkingDayTotalTime;
using IXSALIA.TMWeb.TMWebEntityModel.RecoveryManagement;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData;
using IXSALIA.TMWeb.TMWebEntityModel.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebEntityModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebEntityModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebEntityModel.UserDocumentManagement;
using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;
using IXSALIA.TMWeb.TMWebEntityModel.Utils;
using IXSALIA.TMWeb.TMWebEntityModel.WorkingTimeStatus.Board;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// Represents the database context of the time management.
    /// </summary>
    public class TMWebEntities : DbContext
    {
        /// <summary>
        /// A reference to the logger.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TMWebEntities>();

        /// <summary>
        /// Public compile-time constants: callers compiled against them copy the literal into their
        /// own assemblies, so changing a value here only reaches them after they are recompiled
        /// too.
        /// </summary>
        public const string RoleNameAdministrator = "Administrator";
        public const string UserNameAdministrator = "Admin";

        /// <summary>
        /// The "name=" form makes EF look up a connection string called DefaultConnection in the
        /// application configuration. If that entry is missing, the context fails instead of
        /// falling back to a database chosen by convention.
        /// </summary>
        public TMWebEntities()
            : base("name=DefaultConnection")
        {
        }

        /// <summary>
        /// Passing true makes the context own the connection: disposing the context also disposes
        /// the given DbConnection, so the caller must not keep using it afterwards.
        /// </summary>
        public TMWebEntities(DbConnection connection)
            : base(connection, true)
        {
        }

        /// <summary>
        /// EF accepts either a full connection string or a connection-string name here and decides
        /// which by convention, unlike the "name=" form above, which must be a configured name.
        /// </summary>
        public TMWebEntities(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// EF caches the built model per context type, so this normally runs once per process and
        /// not once per instance. The log line and every mapping below therefore apply to all later
        /// contexts, and a change here takes effect only after a restart.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Logged here because this is the one point where the model is built. It reads
            // Database.Connection, which is already set by whichever constructor was used.
            LogUsedConnectionString(Database.Connection.ConnectionString);

            // Without pluralization, each table is named after its entity class: the User entity
            // maps to table User, not Users. Putting the convention back would point every entity
            // at a different table name.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // Conventions added to the list run while the model is built. Explicit fluent calls
            // made further down in this method override what any convention decides for the same
            // property or relationship.
            modelBuilder.Conventions.Add(new NonPublicColumnAttributeConvention());

            // Applies to every DateTime property in the model. On SQL Server this keeps three
            // fractional digits, so 10:15:30.1234567 is stored as 10:15:30.123. A value read back
            // can then differ from the in-memory value it was saved from.
            modelBuilder.Properties<DateTime>()
                        .Configure(c => c.HasPrecision(3));

            // Appended after the conventions above; EF applies model-based conventions to the
            // store model once the conceptual model exists.
            modelBuilder.Conventions.Add<ModelBasedConvention>();

            // The helpers only record configuration on the builder and none reads what another
            // wrote. They are separate steps of the same model definition, all finished before EF
            // validates the model.
            AddCascadeDeleteDefinitionsToModelBuilder(modelBuilder);
            AddMultiColumnIndicesToModelBuilder(modelBuilder);
            AddInheritanceSettingsToModelBuilder(modelBuilder);
            AddCompositeKeysForRemovingDependingChildren(modelBuilder);

        }

        /// <summary>
        /// The parent's id is part of each item's key. In EF6 this makes the relationship
        /// identifying, so removing an item from its definition's collection and saving deletes the
        /// item row instead of leaving an orphan with a null foreign key.
        /// </summary>
        private static void AddCompositeKeysForRemovingDependingChildren(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ShiftSequenceItemEntity>()
                        .HasKey(s => new {s.ShiftSequenceDefinitionId, s.Id})
                        // per defaut HasDatabaseGeneratedOption is set to None (we need to change it since the Id property was NOT recognized as identity in the database but as ordinary member of the composite key)
                        .Property(s => s.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
        }

        /// <summary>
        /// Both daily schedule types share one table and are told apart by the WorkScheduleType
        /// column: rows with 0 load as DailyWorkScheduleOfWeeklyWorkSchedule and rows with 1 as
        /// DailyWorkScheduleOfShiftScheduleEntity. Changing these numbers changes how existing rows
        /// are read.
        /// </summary>
        private static void AddInheritanceSettingsToModelBuilder(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<DailyWorkScheduleBase>()
                .Map<DailyWorkScheduleOfWeeklyWorkSchedule>(m => m.Requires("WorkScheduleType").HasValue(0))
                .Map<DailyWorkScheduleOfShiftScheduleEntity>(m => m.Requires("WorkScheduleType").HasValue(1));
        }

        /// <summary>
        /// Each call fixes what the database does to dependent rows when a principal is deleted.
        /// true (or no argument) removes the dependents along with it. false leaves them, so the
        /// delete succeeds only if EF has already cleared the foreign keys of tracked dependents;
        /// otherwise the database rejects it.
        /// </summary>
        private static void AddCascadeDeleteDefinitionsToModelBuilder(DbModelBuilder modelBuilder)
        {
            //Excessive relation. Db was upgraded in release 2.6.7 to remove unnecessary relations, but this one seems to make trouble.
            modelBuilder.Entity<User>()
             .HasOptional(u => u.Staff)
             .WithOptionalDependent()
             .WillCascadeOnDelete(false);

            // Deleting a Staff row also removes all of that staff member's contract assignments.
            modelBuilder.Entity<ContractAssignment>()
                        .HasRequired(x => x.Staff)
                        .WithMany(x => x.ContractAssignments)
                        .WillCascadeOnDelete();

            // The contract link is optional, yet deleting a Contract still deletes every
            // assignment that points to it rather than clearing the link.
            modelBuilder.Entity<ContractAssignment>()
                        .HasOptional(x => x.Contract)
                        .WithMany(x => x.ContractAssignments)
                        .WillCascadeOnDelete();

            // One-to-one with WeeklyWorkSchedule as principal: the ValidityPeriodPerWeekday row
            // shares the schedule's primary key and is deleted with the schedule.
            modelBuilder.Entity<WeeklyWorkSchedule>()
                        .HasRequired(x => x.ValidityPeriodPerWeekday)
                        .WithRequiredPrincipal()
                        .WillCascadeOnDelete();

            // Same shared-key one-to-one pattern: the WeekdaysWorkSchedule row cannot exist
            // without its weekly schedule and goes away with it.
            modelBuilder.Entity<WeeklyWorkSchedule>()
                        .HasRequired(x => x.WeekdaysWorkSchedule)
                        .WithRequiredPrincipal()
                        .WillCascadeOnDelete();

            // The violation settings are the dependent side and take the daily schedule's key as
            // their own; deleting the daily schedule deletes its settings, while a schedule may
            // exist without any.
            modelBuilder.Entity<WorkingTimePeriodViolationSettingsOfDailyWorkSchedule>()
                        .HasRequired(x => x.DailyWorkSchedule)
                        .WithOptional(x => x.ViolationSettings)
                        .WillCascadeOnDelete();

            // UserSettings share the user's key and have no inverse navigation on User; deleting a
            // user deletes the settings row.
            modelBuilder.Entity<UserSettings>()
                        .HasRequired(x => x.User)
                        .WithOptional()
                        .WillCascadeOnDelete();

            // The access-resource right depends on its role-user assignment and is removed
            // together with it.
            modelBuilder.Entity<RoleUserAssignment>()
                        .HasOptional(roleUserAssignment => roleUserAssignment.AccessResourceRight)
                        .WithRequired(accessResourceRight => accessResourceRight.RoleUserAssignment)
                        .WillCascadeOnDelete();

			// HolidayDefinition is the principal here, so its date definition shares its key and
			// is deleted along with the holiday.
			modelBuilder.Entity<HolidayDefinition>()
						.HasRequired(x => x.DateDefinition)
						.WithRequiredPrincipal(x => x.HolidayDefinition)
						.WillCascadeOnDelete();

			// The region is optional per holiday, but deleting a region deletes all holidays
			// assigned to it rather than detaching them.
			modelBuilder.Entity<HolidayDefinition>()
						.HasOptional(x => x.HolidayRegion)
						.WithMany()
						.WillCascadeOnDelete();

		    // The evaluation-month definition shares the contract's key and is removed with the
		    // contract.
		    modelBuilder.Entity<Contract.Contract>()
		        .HasOptional(x => x.EvaluationMonthTimeRangeDefinition)
		        .WithRequired()
		        .WillCascadeOnDelete();

            // Premium regulation settings follow the same shared-key pattern as the
            // evaluation-month definition: deleted with their contract.
            modelBuilder.Entity<Contract.Contract>()
		        .HasOptional(x => x.PremiumRegulationSettings)
		        .WithRequired()
		        .WillCascadeOnDelete();

			// Deleting a booking type configuration deletes all of its activities.
			modelBuilder.Entity<BookingTypeConfiguration>()
			            .HasMany(x => x.BookingTypeActivities)
			            .WithRequired(x => x.BookingTypeConfiguration)
			            .WillCascadeOnDelete();

			// No navigation back to the error entry exists, so EF adds a nullable foreign-key
			// column for this relationship to the BasicStaff table. Deleting the error entry
			// deletes the BasicStaff rows attached to it.
			modelBuilder.Entity<CannotCloseTimeAccountsErrorEntry>()
						.HasMany<BasicStaff>(errorEntryEntity => errorEntryEntity.Staff)
						.WithOptional()
						.WillCascadeOnDelete(true);

			// Same as the entry above: the BasicStaff rows attached to a failed leave-sync entry
			// are deleted with it, through a separate foreign-key column of their own.
			modelBuilder.Entity<OutgoingLeaveSyncWasNotSuccessfulErrorEntry>()
						.HasMany<BasicStaff>(errorEntryEntity => errorEntryEntity.Staff)
						.WithOptional()
						.WillCascadeOnDelete(true);

			// Same pattern for failed time-account sync entries: their BasicStaff rows go with the
			// entry.
			modelBuilder.Entity<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry>()
						.HasMany<BasicStaff>(errorEntryEntity => errorEntryEntity.Staff)
						.WithOptional()
						.WillCascadeOnDelete(true);

			// Same pattern for failed staff sync entries.
			modelBuilder.Entity<OutgoingStaffSyncWasNotSuccessfulErrorEntry>()
						.HasMany<BasicStaff>(errorEntryEntity => errorEntryEntity.Staff)
						.WithOptional()
						.WillCascadeOnDelete(true);

			// The time-booking variant: BasicTimeBooking rows attached to the error entry are
			// deleted with it (the argumentless call means true).
			modelBuilder.Entity<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry>()
						.HasMany<BasicTimeBooking>(errorEntryEntity => errorEntryEntity.TimeBookings)
						.WithOptional()
						.WillCascadeOnDelete();

		    // With cascade off, deleting a user leaves its documents in place. EF sets Creator to
		    // null only on documents it is tracking; if any other document still references the
		    // user, the database rejects the delete.
		    modelBuilder.Entity<User>()
		                .HasMany(x => x.UserDocuments)
		                .WithOptional(x => x.Creator)
                        //This must be set if creator shoudln't deleted
		                .WillCascadeOnDelete(false);

		    // Keeps the Creator link of UserDocument free of cascade deletes as well, so removing
		    // the creator never removes documents.
		    modelBuilder.Entity<UserDocument>()
		                .HasOptional(x => x.Creator)
		                .WithMany()
                        //This must be set if creator shoudln't deleted
                        .WillCascadeOnDelete(false);

            // History entries must outlive the user who made them: with cascade off, a user
            // referenced by absence-cause change entries not loaded in the context cannot be
            // deleted.
            modelBuilder.Entity<ChangeEntryForAbsenceCause>()
                        .HasOptional(x => x.Who)
                        .WithMany(x => x.ChangeEntriesForAbsenceCause)
						//This must be set if user (who) shoudln't deleted
						.WillCascadeOnDelete(false);

            // Same rule for time-booking change entries and their Who user.
            modelBuilder.Entity<ChangeEntryForTimeBooking>()
                        .HasOptional(x => x.Who)
                        .WithMany(x => x.ChangeEntriesForTimeBooking)
						//This must be set if user (who) shoudln't deleted
						.WillCascadeOnDelete(false);

			// The settings may name a weekday shift schedule (its nullable id). The database does not remove the
			// settings when that schedule is deleted, so the delete is refused while settings
			// still reference it.
			modelBuilder.Entity<ShiftSequenceDefinitionSettingsEntity>()
						.HasOptional(x => x.WeekdayDailyShiftSchedule)
						.WithMany().HasForeignKey(x => x.WeekdayDailyShiftScheduleId)
						//This must very likely be set if shift sequence definition should unreferenced but shift schedule mustn't deleted (delete not allowed)
						.WillCascadeOnDelete(false);

			// Same rule as the weekday schedule above, applied to the holiday shift schedule
			// through its nullable HolidayDailyShiftScheduleId.
			modelBuilder.Entity<ShiftSequenceDefinitionSettingsEntity>()
						.HasOptional(x => x.HolidayDailyShiftSchedule)
						.WithMany().HasForeignKey(x => x.HolidayDailyShiftScheduleId)
						//This must very likely be set if shift sequence definition should unreferenced but shift schedule mustn't deleted (delete not allowed)
						.WillCascadeOnDelete(false);

            // The notification settings take the user's key, so deleting a user deletes that
            // user's settings.
            modelBuilder.Entity<User>()
                        .HasOptional(x => x.ErrorHistoryUserNotificationSettings)
                        .WithRequired()
                        //This must be set if error history user notification settings should deleted therefor
                        .WillCascadeOnDelete();

            // Chained with the rule above: deleting a user deletes the user's notification
            // settings, which in turn delete their email states per error category.
            modelBuilder.Entity<ErrorHistoryUserNotificationSettings>()
		        .HasMany(x => x.EmailStateForErrorCategories)
		        .WithOptional()
                //This must be set if emailstateforerrorcategory should deleted therefor
		        .WillCascadeOnDelete();
        }


		/// <summary>
		/// Going by the calls, properties annotated with the same index name and increasing order
		/// numbers make up one unique index over those columns, in that order. A save that would
		/// duplicate a combination then fails with a DbUpdateException.
		/// </summary>
		private static void AddMultiColumnIndicesToModelBuilder(DbModelBuilder modelBuilder)
		{
			// StaffId (position 0) and Year (position 1) together: each staff member has at most
			// one leave-information row per year.
			modelBuilder.Entity<StaffLeaveInformation>().Property(x => x.StaffId)
						.HasUniqueIndexAnnotation("IX_StaffIdAndYear", 0);
			modelBuilder.Entity<StaffLeaveInformation>().Property(x => x.Year)
						.HasUniqueIndexAnnotation("IX_StaffIdAndYear", 1);

			// StaffId, ShiftScheduleId and StartOfAssignment form one key. For example, two
			// assignments of staff 5 to shift schedule 2 starting on the same day cannot both be
			// saved, while a different start date is allowed.
			modelBuilder.Entity<ShiftGroupAssignmentEntity>()
						.Property(x => x.StaffId)
						.HasUniqueIndexAnnotation("IX_AssignmentOfStaffScheduleDayUnique", 0);
			modelBuilder.Entity<ShiftGroupAssignmentEntity>()
						.Property(x => x.ShiftScheduleId)
						.HasUniqueIndexAnnotation("IX_AssignmentOfStaffScheduleDayUnique", 1);
			modelBuilder.Entity<ShiftGroupAssignmentEntity>()
						.Property(x => x.StartOfAssignment)
						.HasUniqueIndexAnnotation("IX_AssignmentOfStaffScheduleDayUnique", 2);
		}

		/// <summary>
		/// Parses the string with SqlConnectionStringBuilder, drops the password keyword and logs
		/// what remains. A string the builder cannot parse, such as one with keywords of another
		/// provider, makes the constructor throw and is handled by the catch below.
		/// </summary>
		private static void LogUsedConnectionString(string connectionString)
        {
            string connectionStringForLog;
            try
            {
                // The builder maps keyword synonyms to their canonical names, so removing
                // "Password" also removes a password given under a synonym. The rebuilt string may
                // order and spell keywords differently from the configured one.
                var conStr = new System.Data.SqlClient.SqlConnectionStringBuilder(connectionString);
                if (conStr.Password != null)
                {
                    // Remove returns false and changes nothing when the keyword is not present.
                    conStr.Remove("Password");
                }

                connectionStringForLog = conStr.ConnectionString;

            }
            catch (Exception ex)
            {
                // A parsing failure is only logged and the method carries on, so model creation
                // never stops because of this log step.
                logger.Info("could not prepare connection string for logging", ex);
                connectionStringForLog = "(not shown)";
            }

            // Always writes exactly one line, with either the stripped string or the placeholder.
            logger.Info("used connection string: " + connectionStringForLog);
        }

        /// <summary>
        /// Only forwards to DbContext. With the DbConnection constructor, this also disposes that
        /// connection, because the context was made its owner there.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

		/// <summary>
		/// DbContext sets every DbSet property through its setter when the context is constructed,
		/// so these sets are ready to use on any new instance.
		/// </summary>
		public DbSet<Claim> Claim { get; set; }

        public DbSet<Login> Login { get; set; }

        public DbSet<Role> Role { get; set; }

        public DbSet<User> User { get; set; }
		public DbSet<UserConfiguration> UserConfigurations { get; set; }

		public DbSet<UserRight> UserRights { get; set; }

        /// <summary>
        /// Each get returns a new query that eager-loads Staff in the same SQL statement. Filters a
        /// caller adds are applied on the database.
        /// </summary>
        public IQueryable<User> UserWithStaff
        {
            get
            {
                return User.Include(user => user.Staff);
            }
        }

		public DbSet<RecoveryManagement.Recovery> Recovery { get; set; }

		/// <summary>
		/// Loads each user's staff, logins and claims, then every role assignment's role with its
		/// rights and its access-resource right with the staff groups it grants. All of this comes
		/// in one SQL statement, which grows with the number of assignments, rights and groups.
		/// </summary>
		public IQueryable<User> DetailedUsersWithAuthorization 
		{ 
			get 
			{
				return this.User	.Include(u => u.Staff)
									.Include(u => u.Logins)
									.Include(u => u.Claims)
									.Include(u => u.RoleAssignments.Select(ra => ra.Role).Select(r => r.Rights))
									.Include(u => u.RoleAssignments.Select(ra => ra.AccessResourceRight.AccessForStaffOfStaffGroups));
			}
		}

        public DbSet<UserSettings> UserSettings { get; set; }
		
		public DbSet<Staff> Staff { get; set; }

		public IQueryable<Staff> StaffWithUser
		{
			get
			{
				// The reverse of UserWithStaff: staff rows with their linked user loaded.
				return Staff.Include(x => x.User);
			}
		}

		public IQueryable<Staff> ActiveStaff
		{
			get
			{
				// Keeps only staff whose IsActive flag is set.
				// StaffGroupStaffAssignmentOfActiveStaff builds on this query.
				return Staff.Where(x => x.IsActive);
			}
		}   

        public IQueryable<Staff> ExtendedStaff
        {
            get
            {
                // Loads the user and the leave entitlement definition together with each staff
                // member.
                return Staff.Include(x => x.User).Include (x => x.LeaveEntitlementDefinition);
            }
        }

        public DbSet<TimeBooking> TimeBooking { get; set; }

        public IQueryable<TimeBooking> RelevantTimeBookings
        {
            get
            {
                // Time bookings are soft-deleted: flagged rows stay in the table, and only this
                // filter hides them. Reading TimeBooking directly returns both kinds.
                return TimeBooking.Where(x => x.IsDeleted == false);
            }
        }

        public IQueryable<TimeBooking> DeletedTimeBookings
        {
            get
            {
                // The opposite filter, with the owning staff loaded so deleted bookings can be
                // listed per person.
                return TimeBooking.Where(x => x.IsDeleted == true).Include(x => x.Staff);
            }
        }

        public DbSet<TimeBalanceEntry> TimeBalanceEntries { get; set; }

        public DbSet<RememberMe> RememberMe { get; set; }

		/// <summary>
		/// Table names come from the entity type, not the property, so this set reads the table of
		/// the Configuration type.
		/// </summary>
		public DbSet<Configuration> ServerConfiguration { get; set; }

        public DbSet<LdapOrganizationalUnitEntity> LdapOrganizationalUnit { get; set; }

		/// <summary>
		/// Exposes DistributionModuleLicense rows under the shorter name License; MainLicense has
		/// its own set below.
		/// </summary>
		public DbSet<DistributionModuleLicense> License { get; set; }

        public DbSet<MainLicense> MainLicense { get; set; }
        public DbSet<ActivationEntity> Activation { get; set; }

        public DbSet<Dashboard> Dashboard { get; set; }
        public DbSet<DashboardStructure> DashboardStructure { get; set; }
        public DbSet<Widget> Widget { get; set; }
        public DbSet<WidgetConfiguration> WidgetConfiguration { get; set; }

		public DbSet<UserTableViewConfiguration> UserTableViewConfiguration { get; set; }

		public DbSet<DefaultTableViewConfiguration> DefaultTableViewConfiguration { get; set; }

		public DbSet<UserTablePrintConfiguration> UserTablePrintConfiguration { get; set; }

		public DbSet<DefaultTablePrintConfiguration> DefaultTablePrintConfiguration { get; set; }

		public DbSet<TableInformationDescription> TableInformationDescription { get; set; }

		public DbSet<TableInformationConfiguration> TableInformationConfiguration { get; set; }

        public DbSet<BookingTypeConfiguration> BookingTypeConfiguration { get; set; }
       
        public DbSet<BookingTypeActivity> BookingTypeActivity { get; set; }

        public DbSet<StaffGroupType> StaffGroupType { get; set; }

        public DbSet<StaffGroup> StaffGroup { get; set; }

        public DbSet<StaffGroupStaffAssignment> StaffGroupStaffAssignment { get; set; }

        public IQueryable<StaffGroupStaffAssignment> StaffGroupStaffAssignmentOfActiveStaff
        {
            get
            {
                // Inner join on StaffId, keeping only the assignment side. Because Staff.Id is a
                // key, each assignment appears at most once: an assignment with StaffId 7 is
                // dropped when staff 7 is inactive or missing.
                return StaffGroupStaffAssignment.Join(ActiveStaff,
                                                        x => x.StaffId,
                                                        y => y.Id,
                                                        (x, y) => x);
            }
        }

        public IQueryable<StaffGroupStaffAssignment> StaffGroupStaffAssignmentWithStaff
        {
            get
            {
                // Assignments with their staff loaded; unlike the join above, inactive staff are
                // kept.
                return StaffGroupStaffAssignment.Include(assignment => assignment.Staff);
            }
        }


        public DbSet<HigherRankedStaffGroupAssignment> HigherRankedStaffGroupAssignment
        {
            get;
            set;
        }

        public DbSet<StaffGroupTypeHierarchy> StaffGroupTypeHierarchy { get; set; }

        public DbSet<StaffGroupTypeHierarchyItem> StaffGroupTypeHierarchyItem { get; set; }

		public IQueryable<StaffGroupTypeHierarchyItem> ExtendedStaffGroupTypeHierarchyItem
		{
			get
			{
				// Loads each hierarchy item with both its hierarchy and the staff group type it
				// places in it.
				return StaffGroupTypeHierarchyItem.Include(x => x.Hierarchy).Include(x => x.StaffGroupType);
			}
		}

		/// <summary>
		/// Table naming follows the entity type Contract.Contract, so this set reads the Contract
		/// table despite the plural property name.
		/// </summary>
		public DbSet<Contract.Contract> Contracts { get; set; }

	    public DbSet<ContractEvaluationMonthTimeRangeDefinition> ContractEvaluationMonthTimeRangeDefinitions { get; set; }

        public DbSet<ContractAssignment> ContractAssignments { get; set; }
		
		public DbSet<AbsenceCause> AbsenceCause { get; set; }

		public DbSet<StaffAbsenceEntity> StaffAbsences { get; set;  }

        public IQueryable<StaffAbsenceEntity> StaffAbsencesOfActiveStaff
        {
            get
            {
                // The navigation in the filter turns into a join on the database; Staff is used
                // only for the test and is not loaded into the results.
                return StaffAbsences.Where(a => a.Staff.IsActive);
            }
        }

        public DbSet<GroupAbsenceEntity> GroupAbsences { get; set; }
		        
        public IQueryable<ContractAssignment> ExtendedContractAssignments
        {
            get
            {
                // Contract is optional, so EF loads it with an outer join and assignments without
                // a contract are still returned. The next two paths also load the contract's
                // evaluation-month definition and auto booking-correction settings.
                return ContractAssignments.Include(x => x.Contract)
                                            .Include(x => x.Contract.EvaluationMonthTimeRangeDefinition)
                                            .Include(x => x.Contract.AutoBookingCorrectionSettings)
                                            .Include(x => x.Staff);
            }
        }
        
        public DbSet<WeeklyWorkSchedule> WeeklyWorkSchedules { get; set; }

        /// <summary>
        /// A set of the derived type: its queries add WorkScheduleType = 0 to the shared table, as
        /// mapped in AddInheritanceSettingsToModelBuilder.
        /// </summary>
        public DbSet<DailyWorkScheduleOfWeeklyWorkSchedule> DailyWorkSchedulesOfWeeklyWorkSchedules { get; set; }

        public DbSet<DailyWorkScheduleWorkingTimePeriodConfiguration> DailyWorkScheduleWorkingTimePeriodConfigurations { get; set; }

        public DbSet<DailyWorkScheduleTemplate> DailyWorkScheduleTemplates { get; set; }

        public DbSet<DailyWorkScheduleTemplateWorkingTimePeriodConfiguration> DailyWorkScheduleTemplateWorkingTimePeriodConfigurations { get; set; }

        public DbSet<FixedBreakDefinition> FixedBreakDefinition { get; set; }

        public DbSet<FlexibleBreakDefinition> FlexibleBreakDefinition { get; set; }

        public DbSet<WorkingTimeDependingBreakDefinition> WorkingTimeDependingBreakDefinition { get; set; }

        public DbSet<WorkingDayBreakDefinition> WorkingDayBreakDefinition { get; set; }

        public DbSet<WorkingTimePeriodViolationSettingsOfDailyWorkSchedule> WorkingTimePeriodViolationSettingsOfDailyWorkSchedule { get; set; }

        public DbSet<WeekdaysWorkSchedule> WeekdaysWorkSchedules { get; set; }

        public DbSet<ValidityPeriodPerWeekday> ValidityPeriodPerWeekdays { get; set; }

        public DbSet<GlobalEvaluationParametersSettings> GlobalEvaluationParametersSettings { get; set; }

        public DbSet<GlobalEvaluationParameters> GlobalEvaluationParameters { get; set; }

        public DbSet<RoleUserAssignment> RoleUserAssignments { get; set; }

        public DbSet<ChangeEntryForTimeBooking> ChangeEntriesForTimeBooking { get; set; }

        public IQueryable<ChangeEntryForTimeBooking> ExtendedChangeEntriesForTimeBookings
        {
            get
            {
                // Loads the changing user with their staff record plus both booking snapshots. Who
                // is optional, so entries whose user link is empty are still returned.
                return ChangeEntriesForTimeBooking.Include(changeEntry => changeEntry.Who)
                                                  .Include(changeEntry => changeEntry.Who.Staff)
                                                  .Include(changeEntry => changeEntry.OldTimeBooking)
                                                  .Include(changeEntry => changeEntry.NewTimeBooking);
            }
        }

        public DbSet<ChangeEntryForAbsenceCause> ChangeEntriesForAbsenceCause { get; set; }

        public IQueryable<ChangeEntryForAbsenceCause> ExtendedChangeEntriesForAbsenceCause
        {
            get
            {
                // Same shape as the time-booking history: the changing user with their staff, plus
                // the old and new absence-cause snapshots.
                return ChangeEntriesForAbsenceCause.Include(changeEntry => changeEntry.Who)
                                                  .Include(changeEntry => changeEntry.Who.Staff)
                                                  .Include(changeEntry => changeEntry.OldAbsenceCause)
                                                  .Include(changeEntry => changeEntry.NewAbsenceCause);
            }
        }

        public DbSet<ChangeEntryForStaffAbsence> ChangeEntriesForStaffAbsence { get; set; }

        public IQueryable<ChangeEntryForStaffAbsence> ExtendedChangeEntriesForStaffAbsence
        {
            get
            {
                // Loads the changing user with their staff and the staff member the absence
                // belongs to.
                return ChangeEntriesForStaffAbsence.Include(changeEntry => changeEntry.Who)
                                                  .Include(changeEntry => changeEntry.Who.Staff)
                                                  .Include(changeEntry => changeEntry.Staff);
            }
        }

        public DbSet<ChangeEntryForGroupAbsence> ChangeEntriesForGroupAbsence { get; set; }

        public IQueryable<ChangeEntryForGroupAbsence> ExtendedChangeEntriesForGroupAbsence
        {
            get
            {
                // Same pattern for group absences, loading the affected staff group.
                return ChangeEntriesForGroupAbsence.Include(changeEntry => changeEntry.Who)
                                                  .Include(changeEntry => changeEntry.Who.Staff)
                                                  .Include(changeEntry => changeEntry.StaffGroup);
            }
        }


        /// <summary>
        /// Snapshot types kept as separate sets, referenced as old and new values by the change
        /// entries above.
        /// </summary>
        public DbSet<ChangeHistory.Booking.TimeBookingForChangeHistory> TimeBookingsForChangeHistory { get; set; }

        public DbSet<ChangeHistory.Absence.AbsenceCause.AbsenceCauseForChangeHistory> AbsenceCausesForChangeHistory { get; set; }

        public DbSet<ChangeHistory.Absence.StaffAbsenceForChangeHistory> StaffAbsencesForChangeHistory { get; set;  }

        public DbSet<ChangeHistory.Absence.GroupAbsenceForChangeHistory> GroupAbsencesForChangeHistory { get; set; }

		public DbSet<HolidayDefinition> HolidayDefinitions { get; set; }

		public DbSet<HolidayRegionEntity> HolidayRegions { get; set; }

		public DbSet<HolidayRegionAssignmentToStaffEntity> HolidayRegionAssignmentsToStaff { get; set; }

        public DbSet<UserTableConfig> UserTableConfigs { get; set; }

		public IQueryable<HolidayDefinition> HolidayDefinitionsWithDateDefinitions
		{
			get
			{
				// Date definitions share the holiday's key (see
				// AddCascadeDeleteDefinitionsToModelBuilder), so this loads each holiday's single
				// date definition with it.
				return HolidayDefinitions.Include(x => x.DateDefinition);
			}
		}
		
        /// <summary>
        /// this method can be used if all default table entries should be fetched from the database
        /// </summary>
        public IQueryable<DefaultTableViewConfiguration> DefaultFullTableViewConfiguration
        {
            get
            {
                // The Select inside Include loads every information configuration and, for each,
                // its description, together with the sort status.
                return DefaultTableViewConfiguration.Include(ti => ti.SortStatus)
                                                     .Include(ti => ti.InformationConfiguration.Select(ic => ic.InformationDescription));
            }
        }

        /// <summary>
        /// this method can be used if all user table entries should be fetched from the database
        /// </summary>
        public IQueryable<UserTableViewConfiguration> FullUserTableViewConfiguration
        {
            get
            {
                // Same loading pattern as the default view configuration, for the per-user view
                // configurations.
                return UserTableViewConfiguration.Include(ti => ti.SortStatus)
                                                 .Include(ti => ti.InformationConfiguration.Select(ic => ic.InformationDescription));
            }
        }

        /// <summary>
        /// this method can be used if all default table entries should be fetched from the database
        /// </summary>
        public IQueryable<DefaultTablePrintConfiguration> DefaultFullTablePrintConfiguration
        {
            get
            {
                // Same loading pattern for the default print configurations.
                return DefaultTablePrintConfiguration.Include(ti => ti.SortStatus)
                                                     .Include(ti => ti.InformationConfiguration.Select(ic => ic.InformationDescription));
            }
        }

        /// <summary>
        /// this method can be used if all user table entries should be fetched from the database
        /// </summary>
        public IQueryable<UserTablePrintConfiguration> FullUserTablePrintConfiguration
        {
            get
            {
                // Same loading pattern for the per-user print configurations.
                return UserTablePrintConfiguration.Include(ti => ti.SortStatus)
                                                  .Include(ti => ti.InformationConfiguration.Select(ic => ic.InformationDescription));
            }
        }

		/// <summary>
		/// this method can be used if all roles should be fetched from the database
		/// </summary>
		public IQueryable<Role> RolesWithRights
		{
			get 
			{ 
				// Each role with its rights loaded in the same query.
				return Role.Include(r => r.Rights);
			}
		}

        public DbSet<TimeAccountSettings> TimeAccountSettings { get; set; }

        public DbSet<VariableTimeAccountCorrection> VariableTimeAccountCorrections { get; set; }

        public DbSet<AutoVariableTimeAccountCorrectionEntity> AutoVariableTimeAccountCorrections { get; set; }

        public DbSet<FixedTimeAccountCorrection> FixedTimeAccountCorrections { get; set; }

        public DbSet<AutoFixedTimeAccountCorrectionEntity> AutoFixedTimeAccountCorrections { get; set; }

        public DbSet<AutoIncludedOvertimeTimeAccountCorrectionEntity> AutoIncludedOvertimeTimeAccountCorrections { get; set; }

        public DbSet<UserDocument> UserDocuments { get; set; }

        public IQueryable<UserDocument> ExtendedUserDocuments
        {
            get
            {
                return UserDocuments.Include(x => x.Creator);
            }
        }
        public DbSet<LeaveEntitlementDefinition> LeaveEntitlementDefinitions { get; set; }

        public IQueryable<LeaveEntitlementDefinition> LeaveEntitlementDefinitionsWithAssignedStaff
        {
            // Loads each definition's matrix entries and the staff assigned to it.
            get { return LeaveEntitlementDefinitions.Include(x => x.MatrixEntries)
                                                    .Include(x => x.AssignedStaff); }
        }

        public DbSet<LeaveEntitlementDefinitionMatrixEntry> LeaveEntitlementDefinitionMatrixEntries { get; set; }

	    public DbSet<StaffLeaveInformation> StaffLeaveInformation { get; set; }

		public DbSet<ConfigurationAnalysis.HiddenObjectInConfigurationAnalysis> HiddenObjectsInConfigurationAnalysis { get; set; }

		public DbSet<HiddenIrregularitiesForIrregularityReport> HiddenIrregularitiesForIrregularityReport { get; set; }

		public DbSet<WorkingTimeStatusDashboard> WorkingTimeStatusDashboards { get; set; }

		public DbSet<WorkingTimeStatusBoard> WorkingTimeStatusBoards { get; set; }

		public DbSet<StaffEntryOfWorkingTimeStatusBoard> StaffEntriesOfWorkingTimeStatusBoard { get; set; }

	    public DbSet<PremiumRegulation> PremiumRegulations { get; set; }

		public DbSet<OvertimePremium> OvertimePremiums { get; set; }

		public DbSet<OvertimePremiumConfiguration> OvertimePremiumConfigurations { get; set; }

		public DbSet<PeriodDependentPremium> PeriodDependentPremiums { get; set; }

		public DbSet<PeriodDependentPremiumConfiguration> PeriodDependentPremiumsConfigurations { get; set; }

		public DbSet<WorkingDayTotalTimePremium> WorkingDayTotalTimePremiums { get; set; }

		public DbSet<WorkingDayTotalTimePremiumConfiguration> WorkingDayTotalTimePremiumConfigurations { get; set; }

	    public DbSet<HolidayPremium> HolidayPremiums { get; set; }

	    public DbSet<IndividualHolidayPremiumConfiguration> IndividualHolidayPremiumConfigurations { get; set; }

		public DbSet<PremiumDefinition> PremiumDefinitions { get; set; }

		public DbSet<OvertimePremiumDefinition> OvertimePremiumDefinitions { get; set; }

		public DbSet<PeriodDependentPremiumDefinition> PeriodDependentPremiumDefinitions { get; set; }

		public DbSet<WorkingDayTotalTimePremiumDefinition> WorkingDayTotalTimePremiumDefinitions { get; set; }

		public DbSet<HolidayPremiumDefinition> HolidayPremiumDefinitions { get; set; }

		public DbSet<SystemDiagnosisEntity> SystemDiagnoses { get; set; }

		public DbSet<ErrorEntry> ErrorEntries { get; set; }

		public DbSet<CannotCloseTimeAccountsErrorEntry> CannotCloseTimeAccountsErrorEntries { get; set; }

		public DbSet<TimeBookingsCouldNotBeImportedErrorEntry> TimeBookingsCouldNotBeImportedErrorEntries { get; set; }

		public DbSet<FullOutgoingSyncWasNotSuccessfulErrorEntry> FullOutgoingSyncWasNotSuccessfulErrorEntries { get; set; }

		public DbSet<OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry> OutgoingTimeBookingSyncWasNotSuccessfulErrorEntries { get; set; }

		public DbSet<OutgoingLeaveSyncWasNotSuccessfulErrorEntry> OutgoingLeaveSyncWasNotSuccessfulErrorEntries { get; set; }

		public DbSet<OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry> OutgoingTimeAccountSyncWasNotSuccessfulErrorEntries { get; set; }

		public DbSet<OutgoingStaffSyncWasNotSuccessfulErrorEntry> OutgoingStaffSyncWasNotSuccessfulErrorEntries { get; set; }

		public DbSet<SyncServiceWasNotConnectedErrorEntry> SyncServiceWasNotConnectedErrorEntries { get; set; }

		/// <summary>
		/// Target of the error-entry relationships configured above; rows attached to an error
		/// entry are deleted with that entry.
		/// </summary>
		public DbSet<BasicStaff> BasicStaff { get; set; }
		/// <summary>
		/// Target of the time-booking error-entry relationship; attached rows are deleted with
		/// their entry.
		/// </summary>
		public DbSet<BasicTimeBooking> BasicTimeBookings { get; set; }

		public DbSet<CustomStaffMasterDataDefinition> CustomStaffMasterDataDefinitions { get; set; }
		public DbSet<CustomStaffMasterDataValue> CustomStaffMasterDataValues { get; set; }
		public DbSet<StaffMasterData> StaffMasterData { get; set; }

		public DbSet<TroublePlus6Booking> TroublePlus6Bookings { get; set; }
        public DbSet<Plus7TroubleBookingEntity> Plus7TroubleBookings { get; set; }
      
		
		public DbSet<StaffMandatoryOvertimeEntity> StaffMandatoryOvertimes { get; set; }
		public DbSet<GroupMandatoryOvertimeEntity> GroupMandatoryOvertimes { get; set; }

		public DbSet<HiddenStaffInIrregularityReport> HiddenStaffInIrregularityReport { get; set; }

		public DbSet<PayrollSystemConfigurationEntity> PayrollSystemConfigurations { get; set; }

		public DbSet<PayrollSystemTypeEntity> PayrollSystemTypeEntities { get; set; }

		public DbSet<DalugWageTypeEntity> DalugWageTypes { get; set; }

		public DbSet<DalugCalculationComponentEntity> DalugCalculationComponentEntities { get; set; }

		public DbSet<LodasWageTypeEntity> LodasWageTypes { get; set; }

		public DbSet<LodasCalculationComponentEntity> LodasCalculationComponents { get; set; }

		public DbSet<LexwareWageTypeEntity> LexwareWageTypes { get; set; }

		public DbSet<LexwareCalculationComponentEntity> LexwareCalculationComponents { get; set; }

		public IQueryable<CalculationComponentEntity> CalculationComponentEntities
		{
			get
			{
				// OfType casts each provider's set to the common base type, and Concat turns into
				// UNION ALL on the database, so rows from all three sets come back in one query
				// with nothing removed. Adding another payroll provider needs another Concat here.
				return DalugCalculationComponentEntities.OfType<CalculationComponentEntity>()
														.Concat(LodasCalculationComponents.OfType<CalculationComponentEntity>())
														.Concat(LexwareCalculationComponents.OfType<CalculationComponentEntity>());
			}
		}

		public IQueryable<PayrollSystemExport.ExportDefinition.ExportDefinitionEntity> ExportDefinitionEntities { get; set; }

		/// <summary>
		/// Each payroll provider has its own export and monthly capturing definition sets; the
		/// Lodas and Lexware pairs below follow the same pattern.
		/// </summary>
		public DbSet<PayrollSystemExport.ExportDefinition.Dalug.DalugExportDefinitionEntity> DalugExportDefinitionEntities { get; set; }

		public DbSet<PayrollSystemExport.ExportDefinition.Dalug.DalugMonthlyCapturingDefinitionEntity> DalugMonthlyCapturingDefinitionEntities { get; set; }

		public DbSet<PayrollSystemExport.ExportDefinition.Lodas.LodasExportDefinitionEntity> LodasExportDefinitionEntities { get; set; }

		public DbSet<PayrollSystemExport.ExportDefinition.Lodas.LodasMonthlyCapturingDefinitionEntity> LodasMonthlyCapturingDefinitionEntities { get; set; }

		public DbSet<PayrollSystemExport.ExportDefinition.Lexware.LexwareExportDefinitionEntity> LexwareExportDefinitionEntities { get; set; }

		public DbSet<PayrollSystemExport.ExportDefinition.Lexware.LexwareMonthlyCapturingDefinitionEntity> LexwareMonthlyCapturingDefinitionEntities { get; set; }

		public DbSet<PayrollSystemExport.Configuration.DalugConfigurationEntity> DalugConfigurations { get; set; }

		public DbSet<PayrollSystemExport.Configuration.LodasConfigurationEntity> LodasConfigurations { get; set; }

        public DbSet<StaffDataExport.ConfigurationForStaffInfoDocumentEntity> ConfigurationForStaffInfoDocument { get; set; }

		public DbSet<StaffDataExport.WorkingDayEvaluationResultColumnWithIndexEntity> WorkingDayEvaluationResultColumnWithIndexEntites { get; set; }

		/// <summary>
		/// Workflows are stored per kind: each specific workflow type below has its own set, next
		/// to their state-change history and global settings.
		/// </summary>
		public DbSet<WorkflowEntity> Workflows { get; set; }

		public DbSet<WorkflowStateChangeHistoryEntryEntity> WorkflowStateChangeHistoryEntries { get; set; }

		public DbSet<GlobalWorkflowSettingsEntity> GlobalWorkflowSettings { get; set; }

		public DbSet<SupplementTimeBookingsWorkflowEntity> SupplementTimeBookingsWorkflows { get; set; }

		public DbSet<DeleteTimeBookingsWorkflowEntity> DeleteTimeBookingsWorkflows { get; set; }

		public DbSet<LeaveAbsenceWorkflowEntity> LeaveAbsenceWorkflows { get; set; }

		public DbSet<OvertimeCompensationAbsenceWorkflowEntity> OvertimeCompensationAbsenceWorkflows { get; set; }

		public DbSet<CustomWorkflowEntity> CustomWorkflows { get; set; }

		public DbSet<CustomAbsenceWorkflowEntity> CustomAbsenceWorkflows { get; set; }

		public DbSet<CustomWorkflowTypeEntity> CustomWorkflowTypes { get; set; }

		public DbSet<CustomAbsenceWorkflowTypeEntity> CustomAbsenceWorkflowTypes { get; set; }

		public DbSet<CustomWorkflowTypeSettingsEntity> CustomWorkflowTypeSettings { get; set; }

		public DbSet<CustomAbsenceWorkflowTypeSettingsEntity> CustomAbsenceWorkflowTypeSettings { get; set; }

		public DbSet<ShiftScheduleEntity> ShiftSchedules { get; set; }

		/// <summary>
		/// The shift-schedule counterpart of the derived set for weekly schedules: queries here add
		/// WorkScheduleType = 1.
		/// </summary>
		public DbSet<DailyWorkScheduleOfShiftScheduleEntity> DailyWorkSchedulesOfShiftSchedules { get; set; }

		public DbSet<DailyShiftScheduleEntity> DailyShiftSchedules { get; set; }

		public DbSet<Schedules.Shift.SequenceDefinition.ShiftSequenceDefinitionEntity> ShiftSequenceDefinitions { get; set; }

		public DbSet<ShiftSequenceDefinitionSettingsEntity> ShiftSequenceDefinitionSettingsEntities { get; set; }

		/// <summary>
		/// Items are keyed by definition id plus their own id, as set in
		/// AddCompositeKeysForRemovingDependingChildren, so a lookup by key needs both values.
		/// </summary>
		public DbSet<ShiftSequenceItemEntity> ShiftSequenceItems { get; set; }

		public DbSet<ShiftGroupEntity> ShiftGroups { get; set; }

	    /// <summary>
	    /// Rows are unique per staff, shift schedule and start of assignment (see
	    /// AddMultiColumnIndicesToModelBuilder).
	    /// </summary>
	    public DbSet<ShiftGroupAssignmentEntity> ShiftGroupAssignments { get; set; }

        public DbSet<SoftwareUpdateInformation> SoftwareUpdateInformation { get; set; }

	    public DbSet<SoftwareUpdateReleaseInformation> SoftwareUpdateReleaseInformation { get; set; }

	    public DbSet<SoftwareUpdateInformationUserData> SoftwareUpdateInformationUserData { get; set; }
	}
}
