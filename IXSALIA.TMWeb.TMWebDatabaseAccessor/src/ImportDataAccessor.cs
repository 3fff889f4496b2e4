/*
 * Loads exported data back into the database through one Entity Framework context: staff, time
 * bookings, work schedules, contracts, contract assignments, fixed time account corrections and
 * staff leave, and clears the affected tables beforehand. Each public import runs inside a
 * ReadCommitted transaction wrapper and most save item by item; a failed save removes the added
 * entity from the context and records the input in an error DTO, so later items still go in.
 * Bookings, assignments, corrections and leave resolve staff by staff number, contracts resolve
 * weekly work schedules by number, and assignments resolve contracts, so those targets must be
 * imported first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebEntityModel.Leave;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Staff;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData;
using IXSALIA.TMWeb.TMWebEntityModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebEntityModel.Util;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.Import.Error;
using IXSALIA.TMWeb.TMWebModel.Import.PartialImport;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Every method works on the TMWebEntities context handed to the constructor and passed to the
    /// base class, reached here as Entities. Entities added, changed or removed but not yet saved
    /// by one call stay tracked in that context for the next call on the same instance. Each public
    /// method asks the base class for its own transaction wrapper.
    /// </summary>
    public class ImportDataAccessor : BaseDataAccessor, IImportDataAccessor
    {
        /// <summary>
        /// Shared by all instances. Most failure paths log through it at error level before
        /// recording the item in an error DTO.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ImportDataAccessor>();

        public ImportDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Checks six tables for any row to tell the caller whether an import would replace data.
        /// The || chain short-circuits, so the queries run one after another and stop at the first
        /// table that has a row; with staff present only the staff query runs. The result is false
        /// only when all six tables are empty.
        /// </summary>
        public async Task<bool> WillExistingDataBeOverwrittenByImportAsync(CancellationToken cancellationToken = default)
        {
            bool existingDataWillBeOverwrittenByImport =
                await Entities.Staff.AnyAsync(cancellationToken) ||
                await Entities.TimeBooking.AnyAsync(cancellationToken) ||
                await Entities.Contracts.AnyAsync(cancellationToken) ||
                await Entities.WeeklyWorkSchedules.AnyAsync(cancellationToken) ||
                await Entities.FixedTimeAccountCorrections.AnyAsync(cancellationToken) ||
                await Entities.VariableTimeAccountCorrections.AnyAsync(cancellationToken);

            return existingDataWillBeOverwrittenByImport;
        }

        /// <summary>
        /// Adds each staff entry with its own SaveChangesAsync, so one staff that cannot be built
        /// or saved does not block the others. Failed entries are collected as
        /// NonImportableStaffDto with ErrorType Unknown whatever the cause was. An empty input
        /// yields no errors, and the result flag then reflects only staff already in the table.
        /// </summary>
        public async Task<ImportResultDto> ImportStaffAsync(IEnumerable<ImportStaffDto> staffToImport, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffToImport);

            // The method returns what ExecuteWithTransactionAsync returns for the lambda below,
            // which runs at ReadCommitted.
            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                IList<NonImportableStaffDto> nonImportableStaff = new List<NonImportableStaffDto>();

                using (PerformanceContext performanceContext = new PerformanceContext(Entities))
                {
                    foreach (ImportStaffDto singleStaffToImport in staffToImport)
                    {
                        // Declared outside the try so the catch can tell whether Add had already
                        // run: it stays null when the Staff constructor or Add throws, and then
                        // there is nothing to take out of the context.
                        Staff createdStaffAsEntity = null;

                        try
                        {
                            Staff staffAsEntity = new Staff(singleStaffToImport);

                            createdStaffAsEntity = Entities.Staff.Add(staffAsEntity);

                            // Saving per staff gives each row its own write; if it throws, only
                            // this staff's Added entity has to be undone before the loop
                            // continues.
                            await Entities.SaveChangesAsync(cancellationToken);
                        }
                        catch (Exception e)
                        {
                            logger.Error("cannot import staff", e);

                            if (createdStaffAsEntity != null)
                            {
                                try
                                {
                                    // Removing an entity in the Added state detaches it in Entity
                                    // Framework, so the next SaveChangesAsync in the loop does not
                                    // try to insert the same staff again and fail for the same
                                    // reason. A failure here is only logged.
                                    Entities.Staff.Remove(createdStaffAsEntity);
                                }
                                catch (Exception ex)
                                {
                                    logger.Error("cannot delete non importable staff from db context", ex);
                                }
                            }

                            NonImportableStaffDto nonImportableStaffObject = new NonImportableStaffDto
                            {
                                ErrorType = NonImportableStaffErrorType.Unknown,
                                Staff = singleStaffToImport
                            };
                            nonImportableStaff.Add(nonImportableStaffObject);
                        }
                    }
                }

                // IsAnyStaffImported comes from a synchronous Any over the whole Staff table, so
                // it is true whenever the table holds at least one row after the loop, including
                // rows that were there before this call.
                return new ImportResultDto
                {
                    Errors = new ImportErrorsDto
                    {
                        NonImportableStaff = nonImportableStaff
                    },
                    ImportedData = new ImportedDataDto
                    {
                        IsAnyStaffImported = Entities.Staff.Any()
                    }
                };
            });
        }

        /// <summary>
        /// Maps staff numbers to staff ids and inserts all time bookings in one bulk operation.
        /// Bookings whose staff number has no staff row are not created and only counted. If the
        /// bulk insert throws, the batch is treated as failed and every staff-number group of the
        /// input is reported with its bookings; staffToImport is used only there, to attach the
        /// matching staff DTO to each report.
        /// </summary>
        public async Task<ImportResultDto> ImportTimeBookingsAsync(IEnumerable<ImportTimeBookingDto> timeBookingsToImport, IEnumerable<ImportStaffDto> staffToImport, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookingsToImport, staffToImport);

            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                IList<StaffWithNonImportableTimeBookingsDto> staffWithNonImportableTimeBookings = new List<StaffWithNonImportableTimeBookingsDto>();
                // Counts bookings dropped because their staff number has no staff row; the result
                // reports this as a number only, without the bookings themselves.
                int amountOfNonImportableTimeBookingsOfUnknownStaff = 0;

                // Loads every staff row once and keys it by StaffNumber, so each booking resolves
                // its staff in memory rather than by query. ToDictionary throws if two staff rows
                // share a staff number, which ends the import before any booking is handled.
                IDictionary<long, long> staffIdsOfStaffNumbersOfExistingStaff = Entities.Staff.ToDictionary(staff => staff.StaffNumber, staff => staff.Id);
                // Collects the entities of all known staff so they can be written in one call
                // after the loop.
                IList<TimeBooking> timeBookingsToCreate = new List<TimeBooking>();

                // Groups the input by staff number so the staff lookup runs once per staff.
                // Example: bookings for staff numbers 100, 100, 100 and 300, with only 100 in the
                // dictionary, give three TimeBooking entities for 100 and raise the unknown-staff
                // count by one.
                foreach (IGrouping<long, ImportTimeBookingDto> singleGroupByStaffNumber in timeBookingsToImport.ToLookup(timeBooking => timeBooking.StaffNumber))
                {
                    long staffNumber = singleGroupByStaffNumber.Key;

                    // Unknown staff number: the size of the group is added to the counter and none
                    // of its bookings are created.
                    if (!staffIdsOfStaffNumbersOfExistingStaff.TryGetValue(staffNumber, out long staffIdOfCurrentStaff))
                    {
                        int numberOfImportableTimeBookings = singleGroupByStaffNumber.Count();
                        amountOfNonImportableTimeBookingsOfUnknownStaff += numberOfImportableTimeBookings;
                    }
                    else
                    {
                        // Select is lazy, so each TimeBooking is built when the projection is
                        // enumerated on adding, and ServerTimestamp is the time of mapping, not of
                        // the insert. The imported Timestamp fills both RelevantTimestamp and
                        // ClientTimestamp, and Origin marks the row as imported.
                        IEnumerable<TimeBooking> timeBookingsOfSingleImportedStaff = singleGroupByStaffNumber.Select(timeBookingToImport => new TimeBooking
                        {
                            StaffId = staffIdOfCurrentStaff,

                            BookingType = timeBookingToImport.BookingType,

                            RelevantTimestamp = timeBookingToImport.Timestamp,
                            ClientTimestamp = timeBookingToImport.Timestamp,
                            ServerTimestamp = DateTimeOffset.Now,

                            Origin = TMWebModel.BookingOriginType.Import,

                            IsEdited = timeBookingToImport.IsEdited,
                            IsStaffCreatorOfBooking = timeBookingToImport.IsStaffCreatorOfBooking,
                            IsDeleted = false, // timeBookings to import can ONLY be NOT deleted, because in the export, there are only not deleted time bookings exported
                            IsSupplemented = false
                        });
                        // Only collects the projected bookings; nothing is written to the database
                        // until the bulk insert after the loop.
                        timeBookingsToCreate.AddRange(timeBookingsOfSingleImportedStaff);
                    }
                }

                try
                {
                    // One bulk call for the whole list rather than one save per booking. It sits
                    // in a single try, so any exception marks the complete batch as failed; there
                    // is no per-booking error report.
                    await Entities.BulkInsertAsync(timeBookingsToCreate, cancellationToken: cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error("cannot import time bookings", e);

                    try
                    {
                        // Has its own try so that a failure while taking the bookings out of the
                        // context is only logged and the error report below is still built.
                        Entities.TimeBooking.RemoveRange(timeBookingsToCreate);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("cannot delete non importable time bookings from db context", ex);
                    }

                    // Regroups the input; every staff-number group is reported, including groups
                    // whose staff is unknown, which were also counted in the unknown-staff total
                    // above.
                    foreach (IGrouping<long, ImportTimeBookingDto> singleGroupByStaffNumber in timeBookingsToImport.GroupBy(timeBooking => timeBooking.StaffNumber))
                    {
                        long staffNumber = singleGroupByStaffNumber.Key;
                        int amountOfImportableTimeBookings = singleGroupByStaffNumber.Count();
                        // Matches on MasterData.Common.StaffNumber; Staff in the report is null
                        // when staffToImport holds no entry for that number.
                        ImportStaffDto staff = staffToImport.FirstOrDefault(singleStaffToImport => singleStaffToImport.MasterData.Common.StaffNumber == staffNumber);

                        // Both counts are the group size because the whole batch is treated as
                        // failed: a group of 4 bookings is reported as 4 of 4 non importable.
                        StaffWithNonImportableTimeBookingsDto nonImportableTimeBooking = new StaffWithNonImportableTimeBookingsDto
                        {
                            Staff = staff,
                            TimeBookings = timeBookingsToImport
                                .Where(timeBookingToImport => timeBookingToImport.StaffNumber == staffNumber)
                                .ToList(),
                            AmountOfAllTimeBookings = amountOfImportableTimeBookings,
                            AmountOfNonImportableTimeBookings = amountOfImportableTimeBookings
                        };

                        staffWithNonImportableTimeBookings.Add(nonImportableTimeBooking);
                    }
                }

                // IsAnyTimeBookingImported is read after the insert from the whole TimeBooking
                // table, so it is also true when bookings existed before the call.
                return new ImportResultDto
                {
                    Errors = new ImportErrorsDto
                    {
                        StaffWithNonImportableTimeBookings = staffWithNonImportableTimeBookings,
                        AmountOfNonImportableTimeBookingsOfUnknownStaff = amountOfNonImportableTimeBookingsOfUnknownStaff
                    },
                    ImportedData = new ImportedDataDto
                    {
                        IsAnyTimeBookingImported = await Entities.TimeBooking.AnyAsync(cancellationToken)
                    }
                };
            });
        }

        /// <summary>
        /// Imports each weekly work schedule in three saved steps: the weekly schedule itself, then
        /// its daily schedules one by one, then the assignment of daily schedules to weekdays. A
        /// failure in the first step skips the item and reports it as non importable. Failures in
        /// the later steps keep the weekly schedule and report it as partially imported with the
        /// collected reasons, and each failed daily schedule is also listed in
        /// NonImportableDailyWorkSchedules.
        /// </summary>
        public async Task<ImportResultDto> ImportWeeklyWorkSchedulesAsync(IEnumerable<ImportWeeklyWorkScheduleDto> weeklyWorkSchedulesToImport, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(weeklyWorkSchedulesToImport);

            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                IList<WeeklyWorkScheduleDto> importedWeeklyWorkSchedules = new List<WeeklyWorkScheduleDto>();

                // DTOs for frontend
                List<NonImportableWeeklyWorkScheduleDto> nonImportableWeeklyWorkSchedules = new List<NonImportableWeeklyWorkScheduleDto>();
                // One entry per weekly schedule that was saved but lost some daily schedules or
                // their weekday assignment.
                List<PartiallyImportedWeeklyWorkScheduleDto> partiallyImportedWeeklyWorkSchedules = new List<PartiallyImportedWeeklyWorkScheduleDto>();
                // One entry per daily schedule whose build or save failed, carrying the name and
                // number of its weekly schedule.
                List<NonImportableDailyWorkScheduleDto> nonImportableDailyWorkSchedules = new List<NonImportableDailyWorkScheduleDto>();

                using (PerformanceContext performanceContext = new PerformanceContext(Entities))
                {
                    foreach (ImportWeeklyWorkScheduleDto weeklyWorkScheduleToImport in weeklyWorkSchedulesToImport)
                    {
                        WeeklyWorkSchedule weeklyWorkSchedule = null;

                        try
                        {
                            // Created first with an empty WeekdaysWorkSchedule, because the daily
                            // schedules reference the weekly schedule's Id and the weekday slots
                            // reference daily schedule Ids that do not exist yet.
                            weeklyWorkSchedule = Entities.WeeklyWorkSchedules.Add(new TMWebEntityModel.Schedules.Week.WeeklyWorkSchedule
                            {
                                Number = weeklyWorkScheduleToImport.Number,
                                Name = weeklyWorkScheduleToImport.Name,
                                Description = weeklyWorkScheduleToImport.Description,
                                ValidityPeriodPerWeekday = new TMWebEntityModel.Schedules.Week.ValidityPeriodPerWeekday(weeklyWorkScheduleToImport.ValidityPeriodPerWeekday),
                                WeekdaysWorkSchedule = new WeekdaysWorkSchedule()
                            });
                            // This save gives weeklyWorkSchedule its database Id, used below as
                            // WeeklyWorkScheduleId by each daily schedule.
                            await Entities.SaveChangesAsync(cancellationToken);
                        }
                        catch (Exception e)
                        {
                            logger.Error("cannot import weekly work schedule", e);
                            // Null when Add itself threw; then the context holds nothing to undo.
                            // Otherwise removing the Added entity detaches it so later saves skip
                            // it.
                            if (weeklyWorkSchedule != null)
                            {
                                try
                                {
                                    Entities.WeeklyWorkSchedules.Remove(weeklyWorkSchedule);
                                }
                                catch (Exception ex)
                                {
                                    logger.Error("cannot delete non importable time bookings from db context", ex);
                                }
                            }

                            nonImportableWeeklyWorkSchedules.Add(
                                new NonImportableWeeklyWorkScheduleDto(weeklyWorkScheduleToImport)
                                {
                                    ErrorType = WeeklyWorkScheduleImportErrorType.Unknown
                                });
                            // Skipping here means no daily schedules are created for a weekly
                            // schedule that was never saved.
                            continue; // Go to next weekly work schedule
                        }

                        // create daily work schedules
                        List<PartialImportOfWeeklyWorkScheduleReasonType> partialImportReasons = new List<PartialImportOfWeeklyWorkScheduleReasonType>();
                        // When AnyDuplicate finds duplicates among the daily schedules, none of
                        // them is created and the weekdays stay empty; the weekly schedule is
                        // still kept and listed as partially imported with
                        // DailyWorkSchedulesAreInvalid.
                        if (weeklyWorkScheduleToImport.DailyWorkSchedules.AnyDuplicate())
                        {
                            logger.Error("daily work schedules of weekly work schedule cannot be created because the numbers of the work schedules contains duplicates during import");
                            partialImportReasons.Add(PartialImportOfWeeklyWorkScheduleReasonType.DailyWorkSchedulesAreInvalid);
                        }
                        else
                        {
                            // Dictionary for replacement of numbers of daily work schedules
                            Dictionary<long, long> idsOfDailyWorkScheduleNumbers = new Dictionary<long, long>();
                            // Each daily schedule is added and saved on its own, so one that fails
                            // to build or save leaves the others and the number-to-id map usable.
                            foreach (ImportDailyWorkScheduleDto dailyWorkScheduleToImport in weeklyWorkScheduleToImport.DailyWorkSchedules)
                            {
                                DailyWorkScheduleOfWeeklyWorkSchedule dailyWorkSchedule = null;
                                try
                                {
                                    DbSet<DailyWorkScheduleOfWeeklyWorkSchedule> dailyWorkScheduleDbSet = Entities.DailyWorkSchedulesOfWeeklyWorkSchedules;
                                    // Null collections in the DTO become empty lists. The Parse
                                    // calls and constructors run while this object is built,
                                    // inside the try, so if one of them throws the daily schedule
                                    // is reported as not importable. AllocatedTime is stored as
                                    // TimeSpan ticks: 8 hours become 288,000,000,000.
                                    DailyWorkScheduleOfWeeklyWorkSchedule dailyWorkScheduleOfWeeklyWorkSchedule = new DailyWorkScheduleOfWeeklyWorkSchedule
                                    {
                                        WeeklyWorkScheduleId = weeklyWorkSchedule.Id,

                                        Name = dailyWorkScheduleToImport.Name,
                                        IsWorkingDay = dailyWorkScheduleToImport.IsWorkingDay,
                                        IsEvaluatingOnNonWorkingDay = dailyWorkScheduleToImport.IsEvaluatingOnNonWorkingDay,
                                        AllocatedTime = dailyWorkScheduleToImport.AllocatedTime.Ticks,
                                        WorkingTimePeriodConfigurations = dailyWorkScheduleToImport.WorkingTimePeriods?
                                                                           .Select(x => new DailyWorkScheduleWorkingTimePeriodConfiguration(x))
                                                                           .ToList() ?? new List<DailyWorkScheduleWorkingTimePeriodConfiguration>(),
                                        ViolationSettings = new WorkingTimePeriodViolationSettingsOfDailyWorkSchedule(dailyWorkScheduleToImport.ViolationSettings),
                                        OverallBreakSettings = new OverallBreakSettings(dailyWorkScheduleToImport.OverallBreakSettings),
                                        DefinedFixedBreaks = dailyWorkScheduleToImport.DefinedFixedBreaks?
                                                              .Select(FixedBreakDefinition.Parse)
                                                              .ToList() ?? new List<FixedBreakDefinition>(),
                                        DefinedFlexibleBreaks = dailyWorkScheduleToImport.DefinedFlexibleBreaks?
                                                                 .Select(FlexibleBreakDefinition.Parse)
                                                                 .ToList() ?? new List<FlexibleBreakDefinition>(),
                                        DefinedWorkingHoursDependingBreaks = dailyWorkScheduleToImport.DefinedWorkingHoursDependingBreaks?
                                                                              .Select(WorkingTimeDependingBreakDefinition.Parse)
                                                                              .ToList() ?? new List<WorkingTimeDependingBreakDefinition>(),
                                        DefinedWorkingDayBreaks = dailyWorkScheduleToImport.DefinedWorkingDayBreaks?
                                                                   .Select(x => new WorkingDayBreakDefinition(x))
                                                                   .ToList() ?? new List<WorkingDayBreakDefinition>()
                                    };


                                    dailyWorkSchedule = dailyWorkScheduleDbSet.Add(dailyWorkScheduleOfWeeklyWorkSchedule);
                                    await Entities.SaveChangesAsync(cancellationToken);
                                    // The map from imported number to database Id is filled only
                                    // after a successful save, so a failed daily schedule has no
                                    // entry and its weekday is later left unassigned. Example:
                                    // numbers 1 and 2 saved as Ids 41 and 42 give {1→41, 2→42}.
                                    idsOfDailyWorkScheduleNumbers.Add(dailyWorkScheduleToImport.Number, dailyWorkSchedule.Id);
                                }
                                catch (Exception e)
                                {
                                    // On failure the Added entity is removed from the context, so
                                    // later saves in this transaction do not try to write it again.
                                    logger.Error("could not create daily work schedule during import", e);

                                    // Null when building the entity threw before it was added, for
                                    // example in one of the Parse calls; then the context holds
                                    // nothing to remove.
                                    if (dailyWorkSchedule != null)
                                    {
                                        try
                                        {
                                            Entities.DailyWorkSchedulesOfWeeklyWorkSchedules.Remove(dailyWorkSchedule);
                                        }
                                        catch (Exception ex)
                                        {
                                            logger.Error("cannot delete non importable daily work schedule from db context", ex);
                                        }
                                    }

                                    nonImportableDailyWorkSchedules.Add(
                                        new NonImportableDailyWorkScheduleDto
                                        {
                                            Name = dailyWorkScheduleToImport.Name,
                                            WeeklyWorkScheduleNumber = weeklyWorkScheduleToImport.Number,
                                            WeeklyWorkScheduleName = weeklyWorkScheduleToImport.Name
                                        });
                                    // Added once per failed daily schedule, so two failures put
                                    // this reason into the list twice.
                                    partialImportReasons.Add(PartialImportOfWeeklyWorkScheduleReasonType.DailyWorkScheduleOfWeeklyWorkScheduleCouldNotBeCreated);
                                }
                            }

                            // The assignment runs even when some daily schedules failed; weekdays
                            // pointing at those schedules stay empty. If assigning or saving
                            // throws, the weekly schedule and the saved daily schedules are kept
                            // and only a reason is recorded.
                            try
                            {
                                // assign daily work schedules to weekly work schedule
                                AssignDailyWorkSchedulesToWeeklyWorkSchedule(weeklyWorkSchedule, weeklyWorkScheduleToImport, idsOfDailyWorkScheduleNumbers);

                                await Entities.SaveChangesAsync(cancellationToken);
                            }
                            catch (Exception e)
                            {
                                logger.Error("could not assign daily work schedules to weekly work schedule during import", e);
                                partialImportReasons.Add(PartialImportOfWeeklyWorkScheduleReasonType.DailyWorkScheduleOfWeeklyWorkScheduleCouldNotBeAssigned);
                            }
                        }

                        // A weekly schedule with any reason is listed as partially imported; it
                        // was still saved, so it also counts toward
                        // IsAnyWeeklyWorkScheduleImported.
                        if (partialImportReasons.Any())
                        {
                            // partial import (one or more daily work schedules cannot be assigned
                            partiallyImportedWeeklyWorkSchedules.Add(new PartiallyImportedWeeklyWorkScheduleDto
                            {
                                Name = weeklyWorkScheduleToImport.Name,
                                Reasons = partialImportReasons
                            });
                        }

                        // add weekly work schedule to return
                        importedWeeklyWorkSchedules.Add(weeklyWorkSchedule.ToDto());
                    }
                }

                return new ImportResultDto
                {
                    Errors = new ImportErrorsDto
                    {
                        NonImportableWeeklyWorkSchedules = nonImportableWeeklyWorkSchedules,
                        NonImportableDailyWorkSchedules = nonImportableDailyWorkSchedules
                    },
                    ImportedData = new ImportedDataDto
                    {
                        IsAnyWeeklyWorkScheduleImported = await Entities.WeeklyWorkSchedules.AnyAsync(cancellationToken)
                    },
                    PartialImportable = new PartialImportDto
                    {
                        PartiallyImportedWeeklyWorkSchedules = partiallyImportedWeeklyWorkSchedules
                    }
                };
            });
        }

        /// <summary>
        /// Replaces the weekly schedule's weekday slots with a new WeekdaysWorkSchedule and fills
        /// each slot by translating that day's imported daily schedule number through the
        /// number-to-id map. Example: MondayWorkSchedule 1 with map {1→41} sets
        /// MondayWorkScheduleId to 41; a day without a number, or with a number whose daily
        /// schedule failed, keeps the new object's default.
        /// </summary>
        private static void AssignDailyWorkSchedulesToWeeklyWorkSchedule(WeeklyWorkSchedule weeklyWorkSchedule, ImportWeeklyWorkScheduleDto weeklyWorkScheduleToImport,
            IDictionary<long, long> idsOfDailyWorkScheduleNumbers)
        {
            weeklyWorkSchedule.WeekdaysWorkSchedule = new WeekdaysWorkSchedule();
            // Walks the DayOfWeek values; the first switch reads the imported number for the day,
            // the second writes the resolved Id into the matching slot. Both default branches
            // throw NotSupportedException for a value outside the seven named days.
            foreach (DayOfWeek singleDayOfWeek in EnumUtils.GetValues<DayOfWeek>())
            {
                long? dayOfWeekWorkScheduleNumber;
                switch (singleDayOfWeek)
                {
                    case DayOfWeek.Monday:
                        dayOfWeekWorkScheduleNumber = weeklyWorkScheduleToImport.MondayWorkSchedule;
                        break;
                    case DayOfWeek.Tuesday:
                        dayOfWeekWorkScheduleNumber = weeklyWorkScheduleToImport.TuesdayWorkSchedule;
                        break;
                    case DayOfWeek.Wednesday:
                        dayOfWeekWorkScheduleNumber = weeklyWorkScheduleToImport.WednesdayWorkSchedule;
                        break;
                    case DayOfWeek.Thursday:
                        dayOfWeekWorkScheduleNumber = weeklyWorkScheduleToImport.ThursdayWorkSchedule;
                        break;
                    case DayOfWeek.Friday:
                        dayOfWeekWorkScheduleNumber = weeklyWorkScheduleToImport.FridayWorkSchedule;
                        break;
                    case DayOfWeek.Saturday:
                        dayOfWeekWorkScheduleNumber = weeklyWorkScheduleToImport.SaturdayWorkSchedule;
                        break;
                    case DayOfWeek.Sunday:
                        dayOfWeekWorkScheduleNumber = weeklyWorkScheduleToImport.SundayWorkSchedule;
                        break;
                    default:
                        throw new NotSupportedException();
                }

                // Both checks must pass before a slot is set, so a day without a number and a
                // number absent from the map are treated alike and neither throws.
                if (dayOfWeekWorkScheduleNumber.HasValue && idsOfDailyWorkScheduleNumbers.TryGetValue(dayOfWeekWorkScheduleNumber.Value, out long dayOfWeekNumberId))
                {
                    switch (singleDayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            weeklyWorkSchedule.WeekdaysWorkSchedule.MondayWorkScheduleId = dayOfWeekNumberId;
                            break;
                        case DayOfWeek.Tuesday:
                            weeklyWorkSchedule.WeekdaysWorkSchedule.TuesdayWorkScheduleId = dayOfWeekNumberId;
                            break;
                        case DayOfWeek.Wednesday:
                            weeklyWorkSchedule.WeekdaysWorkSchedule.WednesdayWorkScheduleId = dayOfWeekNumberId;
                            break;
                        case DayOfWeek.Thursday:
                            weeklyWorkSchedule.WeekdaysWorkSchedule.ThursdayWorkScheduleId = dayOfWeekNumberId;
                            break;
                        case DayOfWeek.Friday:
                            weeklyWorkSchedule.WeekdaysWorkSchedule.FridayWorkScheduleId = dayOfWeekNumberId;
                            break;
                        case DayOfWeek.Saturday:
                            weeklyWorkSchedule.WeekdaysWorkSchedule.SaturdayWorkScheduleId = dayOfWeekNumberId;
                            break;
                        case DayOfWeek.Sunday:
                            weeklyWorkSchedule.WeekdaysWorkSchedule.SundayWorkScheduleId = dayOfWeekNumberId;
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }
        }

        /// <summary>
        /// Creates each contract with fixed defaults and saves it, then, if the import names a
        /// weekly work schedule by number, links it in a second save. A failure in the first save
        /// reports the contract as non importable and skips it; an unknown or unassignable weekly
        /// schedule keeps the contract and reports it as partially imported. Weekly work schedules
        /// have to be imported before contracts for the link to resolve.
        /// </summary>
        public async Task<ImportResultDto> ImportContractsAsync(IEnumerable<ImportContractDto> contractsToImport, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(contractsToImport);

            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                List<NonImportableContractDto> nonImportableContracts = new List<NonImportableContractDto>();
                List<PartiallyImportedContractDto> partiallyImportedContracts = new List<PartiallyImportedContractDto>();

                using (PerformanceContext performanceContext = new PerformanceContext(Entities))
                {
                    foreach (ImportContractDto contractToImport in contractsToImport)
                    {
                        Contract contract = null;

                        try
                        {
                            // Only Number, Name and Description come from the import; holiday
                            // handling and the premium regulation source are set to their default
                            // values for each imported contract.
                            contract = Entities.Contracts.Add(new Contract
                            {
                                Number = contractToImport.Number,
                                Name = contractToImport.Name,
                                Description = contractToImport.Description,
                                IsHolidaySeenAsWorkingDay = false /*default value is false*/,
                                CalculationBehaviourOnHolidayAsNonWorkingDay = CalculationBehaviourOnHolidayAsNonWorkingDayType.ReduceAllocatedTime /*default value is ReduceAllocatedTime*/,
                                PremiumRegulationSettings = new PremiumRegulationSettingsOfContractEntity
                                {
                                    SourceType = PremiumRegulationSourceType.None /*default value is None of the premium regulation settings*/
                                }
                            });

                            // Saved before the weekly schedule link, so a contract whose link
                            // cannot be resolved is still stored.
                            await Entities.SaveChangesAsync(cancellationToken);
                        }
                        catch (Exception e)
                        {
                            logger.Error("cannot import contract", e);

                            if (contract != null)
                            {
                                try
                                {
                                    Entities.Contracts.Remove(contract);
                                }
                                catch (Exception ex)
                                {
                                    logger.Error("cannot delete non importable contract from db context", ex);
                                }
                            }

                            nonImportableContracts.Add(new NonImportableContractDto(contractToImport)
                            {
                                ErrorType = ContractImportErrorType.Unknown
                            });
                            continue; // Go to next contract
                        }

                        // set weekly work schedule of contract
                        List<PartialImportOfContractReasonType> partialImportReasons = new List<PartialImportOfContractReasonType>();
                        if (contractToImport.WeeklyWorkSchedule.HasValue)
                        {
                            // get weekly work schedule id of weekly work schedule number
                            WeeklyWorkSchedule weeklyWorkScheduleOfContract = Entities.WeeklyWorkSchedules.SingleOrDefault(x => x.Number == contractToImport.WeeklyWorkSchedule.Value);
                            if (weeklyWorkScheduleOfContract == null)
                            {
                                logger.Error($"could not get weekly work schedule of contract with number {contractToImport.WeeklyWorkSchedule} during import");
                                partialImportReasons.Add(PartialImportOfContractReasonType.AssignedWeeklyWorkScheduleIsNotExisting);
                            }
                            else
                            {
                                // set weekly work schedule of contract
                                contract.WeeklyWorkScheduleId = weeklyWorkScheduleOfContract.Id;

                                // The contract is already tracked from Add, so setting its
                                // WeeklyWorkScheduleId and saving updates the stored row.
                                try
                                {
                                    await Entities.SaveChangesAsync(cancellationToken);
                                }
                                catch (Exception e)
                                {
                                    logger.Error("could not assign weekly work schedule to contract during import", e);
                                    partialImportReasons.Add(PartialImportOfContractReasonType.WeeklyWorkScheduleCannotBeAssigned);
                                }
                            }
                        }

                        // Contracts without a weekly schedule number, or whose link was saved,
                        // produce no entry.
                        if (partialImportReasons.Any())
                        {
                            partiallyImportedContracts.Add(new PartiallyImportedContractDto(contractToImport)
                            {
                                Reasons = partialImportReasons
                            });
                        } // else: do nothing, because contract import was successful
                    }

                    // Here the result is built inside the using block; IsAnyContractImported
                    // checks the whole Contracts table, rows from before the call included.
                    return new ImportResultDto
                    {
                        ImportedData = new ImportedDataDto
                        {
                            IsAnyContractImported = await Entities.Contracts.AnyAsync(cancellationToken)
                        },
                        PartialImportable = new PartialImportDto
                        {
                            PartiallyImportedContracts = partiallyImportedContracts
                        },
                        Errors = new ImportErrorsDto
                        {
                            NonImportableContracts = nonImportableContracts
                        }
                    };
                }
            });
        }

        /// <summary>
        /// Creates one contract assignment per input after resolving its contract and staff by
        /// number. A contract number that is given but not found, or a staff number that is not
        /// found, reports the assignment with its own error type and creates nothing; a failed save
        /// reports Unknown. Contracts and staff must already be in the database.
        /// </summary>
        public async Task<ImportResultDto> ImportContractAssignmentsAsync(IEnumerable<ImportContractAssignmentDto> contractAssignmentsToImport, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(contractAssignmentsToImport);

            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                List<NonImportableContractAssignmentDto> nonImportableContractAssignments = new List<NonImportableContractAssignmentDto>();

                using (PerformanceContext performanceContext = new PerformanceContext(Entities))
                {
                    foreach (ImportContractAssignmentDto contractAssignmentToImport in contractAssignmentsToImport)
                    {
                        Contract contract = null;

                        // A null contract number is allowed and yields an assignment with no
                        // contract; only a given number that matches no contract rejects the
                        // entry.
                        if (contractAssignmentToImport.Contract != null)
                        {
                            // FirstOrDefaultAsync takes one row if several contracts share the
                            // number, unlike the SingleOrDefault lookup used for weekly schedules
                            // in the contract import.
                            contract = await Entities.Contracts.FirstOrDefaultAsync(x => x.Number == contractAssignmentToImport.Contract, cancellationToken);
                            if (contract == null)
                            {
                                logger.Error($"contract assignment cannot be created during import because contract with number {contractAssignmentToImport.Contract} is not existing");
                                nonImportableContractAssignments.Add(new NonImportableContractAssignmentDto(contractAssignmentToImport)
                                {
                                    ErrorType = ContractAssignmentImportErrorType.ContractIsNotExisting
                                });

                                continue; // go to next contract assignment
                            }
                        }

                        // One database query per assignment for the staff, in contrast to the
                        // dictionary loaded once by the booking, correction and leave imports.
                        Staff staffOfAssignment = await Entities.Staff.FirstOrDefaultAsync(x => x.StaffNumber == contractAssignmentToImport.Staff, cancellationToken);

                        if (staffOfAssignment == null)
                        {
                            logger.Error($"contract assignment cannot be created during import because staff with number {contractAssignmentToImport.Staff} is not existing");
                            nonImportableContractAssignments.Add(new NonImportableContractAssignmentDto(contractAssignmentToImport)
                            {
                                ErrorType = ContractAssignmentImportErrorType.StaffIsNotExisting
                            });
                        }
                        else
                        {
                            ContractAssignment addedContractAssignment = null;
                            try
                            {
                                // ContractId stays null when no contract number was given.
                                // StartOfAssignment takes the clock time of the imported
                                // DateTimeOffset through .DateTime and drops its offset: a start
                                // of 00:00 at +02:00 is stored as 00:00.
                                addedContractAssignment = Entities.ContractAssignments.Add(new ContractAssignment
                                {
                                    ContractId = contract?.Id,
                                    StaffId = staffOfAssignment.Id,
                                    StartOfAssignment = contractAssignmentToImport.StartOfAssignment.DateTime
                                });

                                await Entities.SaveChangesAsync(cancellationToken);
                            }
                            catch (Exception e)
                            {
                                logger.Error("cannot import contract assignment", e);

                                if (addedContractAssignment != null)
                                {
                                    try
                                    {
                                        Entities.ContractAssignments.Remove(addedContractAssignment);
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Error("cannot delete non importable contract assignment from db context", ex);
                                    }
                                }

                                nonImportableContractAssignments.Add(new NonImportableContractAssignmentDto(contractAssignmentToImport)
                                {
                                    ErrorType = ContractAssignmentImportErrorType.Unknown
                                });
                            }
                        }
                    }
                }

                // IsAnyContractAssignmentImported reads the whole ContractAssignments table after
                // the loop.
                return new ImportResultDto
                {
                    ImportedData = new ImportedDataDto
                    {
                        IsAnyContractAssignmentImported = await Entities.ContractAssignments.AnyAsync(cancellationToken)
                    },

                    Errors = new ImportErrorsDto
                    {
                        NonImportableContractAssignments = nonImportableContractAssignments
                    }
                };
            });
        }

        /// <summary>
        /// Adds one fixed time account correction per input whose staff number exists and whose
        /// working day SupportedLimits accepts, each with its own save. Other inputs are reported
        /// with StaffIsNotExisting or WorkingDayInvalid, and a failed save with Unknown.
        /// </summary>
        public async Task<ImportResultDto> ImportFixedTimeAccountCorrectionsAsync(IEnumerable<ImportFixedTimeAccountCorrectionDto> fixedTimeAccountCorrection,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(fixedTimeAccountCorrection);

            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                IList<NonImportableFixedTimeAccountCorrectionDto> nonImportableVariableTimeAccountCorrections = new List<NonImportableFixedTimeAccountCorrectionDto>();
                // Set to true as soon as one input's staff exists, before the date check and the
                // save, so it is also true when every such correction is later rejected; it stays
                // false only if no input names an existing staff.
                bool isAnyDataImported = false;

                using (PerformanceContext performanceContext = new PerformanceContext(Entities))
                {
                    // Staff numbers are resolved against one in-memory dictionary loaded before
                    // the loop; ToDictionaryAsync throws if two staff rows share a staff number.
                    IDictionary<long, long> staffIdsOfStaffNumbersOfExistingStaff = await Entities.Staff.ToDictionaryAsync(staff => staff.StaffNumber, staff => staff.Id, cancellationToken);

                    foreach (ImportFixedTimeAccountCorrectionDto currentCorrection in fixedTimeAccountCorrection)
                    {
                        if (staffIdsOfStaffNumbersOfExistingStaff.ContainsKey(currentCorrection.StaffNumber))
                        {
                            isAnyDataImported = true;

                            // A working day outside what SupportedLimits accepts is reported as
                            // WorkingDayInvalid without touching the database.
                            if(SupportedLimits.IsEvaluationDateSupported(currentCorrection.WorkingDay))
                            {
                                // Stays null if building or adding the entity throws, and then
                                // there is nothing to remove. CreditedHours is stored as TimeSpan
                                // ticks and WorkingDay as the clock time of the DateTimeOffset:
                                // 7.5 credited hours become 270,000,000,000 ticks.
                                FixedTimeAccountCorrection addedCorrection = null;
                                try
                                {
                                    // If the save fails, the Added entity is removed from the
                                    // context, so the following saves are not affected.
                                    addedCorrection = Entities.FixedTimeAccountCorrections.Add(new FixedTimeAccountCorrection
                                    {
                                        Comment = currentCorrection.Comment,
                                        WorkingDay = currentCorrection.WorkingDay.DateTime,
                                        FixedBalanceAsTicks = currentCorrection.CreditedHours.Ticks,
                                        StaffId = staffIdsOfStaffNumbersOfExistingStaff[currentCorrection.StaffNumber],
                                    });
                                    await Entities.SaveChangesAsync(cancellationToken);
                                }
                                catch (Exception e)
                                {
                                    logger.Error($"Could not import variable time account correction for staff number {currentCorrection.StaffNumber}", e);
                                    if (addedCorrection != null)
                                    {
                                        try
                                        {
                                            Entities.FixedTimeAccountCorrections.Remove(addedCorrection);
                                        }
                                        catch (Exception ex)
                                        {
                                            logger.Error("cannot delete non importable fixed time account correction from db context", ex);
                                        }
                                    }
                                    nonImportableVariableTimeAccountCorrections.Add(
                                        new NonImportableFixedTimeAccountCorrectionDto(currentCorrection)
                                        {
                                            ErrorType = FixedTimeAccountCorrectionErrorType.Unknown
                                        });
                                }
                            }
                            else
                            {
                                nonImportableVariableTimeAccountCorrections.Add(
                                    new NonImportableFixedTimeAccountCorrectionDto(currentCorrection)
                                    {
                                        ErrorType = FixedTimeAccountCorrectionErrorType.WorkingDayInvalid
                                    });
                            }
                        }
                        else
                        {
                            nonImportableVariableTimeAccountCorrections.Add(
                                new NonImportableFixedTimeAccountCorrectionDto(currentCorrection)
                                {
                                    ErrorType = FixedTimeAccountCorrectionErrorType.StaffIsNotExisting
                                });
                        }
                    }
                }

                return new ImportResultDto
                {
                    Errors = new ImportErrorsDto
                    {
                        NonImportableFixedTimeAccountCorrections = nonImportableVariableTimeAccountCorrections
                    },
                    ImportedData = new ImportedDataDto
                    {
                        IsAnyTimeAccountCorrectionImported = isAnyDataImported
                    }
                };
            });
        }

        /// <summary>
        /// Imports leave information per staff and year. Entries are grouped by staff number, and a
        /// staff number without a staff row rejects every entry of its group. For known staff the
        /// years are handled newest first and saved one by one, because a year's TakenOverLeave is
        /// written as the InheritedLeaveEntitlement of the following year's row, which must already
        /// be stored or is created as a placeholder. The result lists the rows added and saved,
        /// placeholders included.
        /// </summary>
        public async Task<ImportResultDto> ImportStaffLeaveAsync(IEnumerable<ImportStaffLeaveDto> staffLeaveToImport, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffLeaveToImport);

            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                IList<NonImportableStaffLeaveInformationDto> nonImportableStaffLeaveInformation = new List<NonImportableStaffLeaveInformationDto>();
                IList<StaffLeaveInformation> importedStaffLeaveInformationEntites = new List<StaffLeaveInformation>();

                // Loaded once for the whole import, before the using block; ToDictionaryAsync
                // throws if two staff rows share a staff number.
                IDictionary<long, long> staffIdsOfStaffNumbersOfExistingStaff = await Entities.Staff.ToDictionaryAsync(staff => staff.StaffNumber, staff => staff.Id, cancellationToken);

                using (PerformanceContext performanceContext = new PerformanceContext(Entities))
                {
                    IEnumerable<IGrouping<long, ImportStaffLeaveDto>> staffLeaveToImportGroupedByStaffNumber = staffLeaveToImport.GroupBy(staffLeaveOfYear => staffLeaveOfYear.StaffNumber);

                    foreach (IGrouping<long, ImportStaffLeaveDto> staffLeaveToImportWithSameStaffNumber in staffLeaveToImportGroupedByStaffNumber)
                    {
                        long staffNumber = staffLeaveToImportWithSameStaffNumber.Key;

                        bool staffOfCurrentStaffNumberIsExisting = staffIdsOfStaffNumbersOfExistingStaff.TryGetValue(staffNumber, out long staffIdOfCurrentStaff);
                        if (!staffOfCurrentStaffNumberIsExisting)
                        {
                            // One error per leave entry of the unknown staff, each logged: a staff
                            // with three years in the file produces three errors.
                            foreach (ImportStaffLeaveDto leaveOfYearToImport in staffLeaveToImportWithSameStaffNumber)
                            {
                                logger.Error($"staff leave information cannot be created during import because staff with number {staffNumber} is not existing");

                                nonImportableStaffLeaveInformation.Add(new NonImportableStaffLeaveInformationDto(leaveOfYearToImport)
                                {
                                    ErrorType = StaffLeaveInformationImportErrorType.StaffIsNotExisting
                                });
                            }

                            continue; // Go to next staff leave information
                        }

                        // NOTE: we have to import staff leave information in descending order according to year, so that taken over information (TakenOverLeave) can be preserved/inherited to the year before.

                        // Because we import leave information in descending order according to year, we have to check the existence of leave information to save taken over hours.
                        // If not, ALL previous import leave information would be deleted and all taken over leave hours would be set to zero. This is definitely not intended.
                        foreach (ImportStaffLeaveDto leaveOfYearToImportOfCurrentStaff in staffLeaveToImportWithSameStaffNumber.OrderByDescending(x => x.Year))
                        {
                            // The first variable holds the row of the following year, found or
                            // newly created; the second is set only when that row was created
                            // here, so the catch knows which placeholder to undo. Example with
                            // years N and N+1 carrying TakenOverLeave 5 and 3: N+1 runs first,
                            // creates a placeholder for N+2 with inherited 3 and stores N+1 with
                            // inherited 0; N then finds the saved N+1 row and sets its inherited
                            // leave to 5.
                            StaffLeaveInformation leaveOfLastYearThatCanBeUpdated = null;
                            StaffLeaveInformation createdLeaveOfNextYear = null;
                            // save inherited leave hours (i.e. taken over leave hours) from another leave information object to current leave information object
                            // and save inherited leave hours (i.e. taken over leave hours) to last leave information
                            if (leaveOfYearToImportOfCurrentStaff.TakenOverLeave > 0)
                            {
                                // take over leave hours to next year

                                // NOTE: use .SingleOrDefault instead of .Find, because sometimes there are still unsaved data that are not in the database.
                                // In this cases .Find method raises a null exception error!
                                int nextYear = leaveOfYearToImportOfCurrentStaff.Year.GetNextYear().Value;
                                // A query against the database, so only rows already saved are
                                // found; that is why each year is saved before the next older one
                                // runs. SingleOrDefault throws if more than one row exists for
                                // this staff and year, and the call sits outside the try.
                                leaveOfLastYearThatCanBeUpdated = Entities.StaffLeaveInformation.SingleOrDefault(x => x.StaffId == staffIdOfCurrentStaff && x.Year == nextYear);
                                if (leaveOfLastYearThatCanBeUpdated == null)
                                {
                                    // No row for the following year exists yet, so an empty
                                    // placeholder is added and listed as imported; its StaffId and
                                    // Year are set below, where its entitlement and usage objects
                                    // are created as well.
                                    leaveOfLastYearThatCanBeUpdated = new StaffLeaveInformation();
                                    Entities.StaffLeaveInformation.Add(leaveOfLastYearThatCanBeUpdated);
                                    importedStaffLeaveInformationEntites.Add(leaveOfLastYearThatCanBeUpdated);
                                    createdLeaveOfNextYear = leaveOfLastYearThatCanBeUpdated;
                                }

                                // save leave hours that will be taken over to next year
                                // NOTE: Information must be created in this order, so that taken over leave hours (TakenOverLeave) of the next year are not reset to 0.
                                leaveOfLastYearThatCanBeUpdated.StaffId = staffIdOfCurrentStaff;
                                // Same value as nextYear above, written again because a new
                                // placeholder starts with default values.
                                leaveOfLastYearThatCanBeUpdated.Year = leaveOfYearToImportOfCurrentStaff.Year.GetNextYear().Value;

                                if (leaveOfLastYearThatCanBeUpdated.StaffLeaveEntitlement == null)
                                {
                                    leaveOfLastYearThatCanBeUpdated.StaffLeaveEntitlement = new StaffLeaveEntitlement();
                                }

                                if (leaveOfLastYearThatCanBeUpdated.StaffLeaveUsage == null)
                                {
                                    leaveOfLastYearThatCanBeUpdated.StaffLeaveUsage = new StaffLeaveUsage();
                                }

                                // Overwrites the following year's inherited entitlement with this
                                // year's TakenOverLeave; the other fields of an existing row keep
                                // their values.
                                leaveOfLastYearThatCanBeUpdated.StaffLeaveEntitlement.InheritedLeaveEntitlement = leaveOfYearToImportOfCurrentStaff.TakenOverLeave;
                            }

                            // create leave information for leave year
                            StaffLeaveInformation leaveInformationOfYearEntity = new StaffLeaveInformation
                            {
                                StaffId = staffIdOfCurrentStaff,
                                Year = leaveOfYearToImportOfCurrentStaff.Year.Value,
                                StaffLeaveEntitlement = new StaffLeaveEntitlement
                                {
                                    BasicLeaveEntitlement = leaveOfYearToImportOfCurrentStaff.BasicLeaveEntitlement,
                                    AdditionalLeaveEntitlement = leaveOfYearToImportOfCurrentStaff.AdditionalLeaveEntitlement,
                                    IsBasicLeaveEntitlementSetByUser = leaveOfYearToImportOfCurrentStaff.IsBasicLeaveEntitlementSetByUser,
                                    InheritedLeaveEntitlement = 0,
                                    TotalLeaveEntitlement = null
                                },
                                StaffLeaveUsage = new StaffLeaveUsage
                                {
                                    ExpiredLeave = leaveOfYearToImportOfCurrentStaff.ExpiredLeave,
                                    PaidOffLeave = leaveOfYearToImportOfCurrentStaff.PaidOffLeave,
                                    TakenOverLeave = leaveOfYearToImportOfCurrentStaff.TakenOverLeave,
                                    TakenLeave = null,
                                    PlannedLeave = null,
                                    ResidualLeave = null
                                }
                            };
                            // The row of the current year starts with InheritedLeaveEntitlement 0,
                            // which an older year handled later may set. TotalLeaveEntitlement,
                            // TakenLeave, PlannedLeave and ResidualLeave are left null.
                            Entities.StaffLeaveInformation.Add(leaveInformationOfYearEntity);
                            importedStaffLeaveInformationEntites.Add(leaveInformationOfYearEntity);

                            try
                            {
                                // Each year is saved on its own, so the next (older) year can find
                                // this row by query. On failure the rows added for this year are
                                // removed from the context and from the imported list, so later
                                // saves in the transaction do not try to save them again.
                                await Entities.SaveChangesAsync(cancellationToken);
                            }
                            catch (Exception e)
                            {
                                logger.Error("cannot import staff leave information", e);

                                // Removing from the list keeps failed rows out of
                                // ImportedStaffLeaveInformation in the result; the removal from
                                // the context below is a separate step with its own try.
                                importedStaffLeaveInformationEntites.Remove(leaveInformationOfYearEntity);
                                if (createdLeaveOfNextYear != null)
                                {
                                    importedStaffLeaveInformationEntites.Remove(createdLeaveOfNextYear);
                                }

                                try
                                {
                                    Entities.StaffLeaveInformation.Remove(leaveInformationOfYearEntity);
                                    if (createdLeaveOfNextYear != null)
                                    {
                                        Entities.StaffLeaveInformation.Remove(createdLeaveOfNextYear);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    logger.Error("cannot delete non importable staff leave information from db context", ex);
                                }

                                nonImportableStaffLeaveInformation.Add(new NonImportableStaffLeaveInformationDto(leaveOfYearToImportOfCurrentStaff)
                                {
                                    ErrorType = StaffLeaveInformationImportErrorType.Unknown
                                });
                            }
                        }
                    }
                }

                // ToDto runs after all saves on the same tracked objects, so each listed row shows
                // its final values, including an inherited entitlement set later by an older year.
                ImportedDataDto importedDataDto = new ImportedDataDto
                {
                    ImportedStaffLeaveInformation = importedStaffLeaveInformationEntites.Select(staffLeaveInformationEntity => staffLeaveInformationEntity.ToDto()).ToList()
                };

                return new ImportResultDto
                {
                    ImportedData = importedDataDto,
                    Errors = new ImportErrorsDto
                    {
                        NonImportableStaffLeaveInformation = nonImportableStaffLeaveInformation
                    }
                };
            });
        }

        /// <summary>
        /// Clears tables ahead of an import according to the settings. Importing staff master data
        /// or contract data wipes everything this class imports, because staff and contracts are
        /// referenced by the other data; otherwise only the tables of the selected data kinds are
        /// cleared.
        /// </summary>
        public async Task DeleteDataBeforeImportAsync(ImportSettingsDto importSettings, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(importSettings);

            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted);

            await transactionHandlerWrapper.ExecuteWithTransactionAsync(async () =>
            {
                using (PerformanceContext performanceContext = new PerformanceContext(Entities))
                {
                    if (importSettings.IsImportingStaffMasterData || importSettings.IsImportingContractData)
                    {
                        /* delete all data, because staff needs to be deleted before another staff can be imported, and because contract depend on staff
                         * NOTE: Staff is the root object of each other object.
                         */
                        await DeleteAllDataAsync(cancellationToken);
                    }
                    else
                    {
                        // Without a staff or contract import, staff, contracts and work schedules
                        // stay in place and the imported leave, time account data and bookings
                        // attach to them; each selected kind is deleted by a helper that saves on
                        // its own.
                        if (importSettings.IsImportingLeaveData)
                        {
                            await DeleteStaffLeaveInformationAsync(cancellationToken);
                        }

                        if (importSettings.IsImportingTimeAccountData)
                        {
                            await DeleteTimeBalancesAndTimeAccountCorrectionsAsync(cancellationToken);
                        }

                        if (importSettings.IsImportingTimeBookingData)
                        {
                            await DeleteTimeBookingsAsync(cancellationToken);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Deletes the dependencies of staff first, then marks staff, contract assignments,
        /// contracts and all work schedule tables as deleted and writes them in one final save.
        /// RemoveRange over a DbSet loads every row of that table into the context before marking
        /// it, so memory use and the number of delete statements grow with the table size.
        /// </summary>
        private async Task DeleteAllDataAsync(CancellationToken cancellationToken = default)
        {
            // Runs first because it saves the removal of leave, time account data, bookings and
            // workflows, and clears staff group references, before the staff rows they point at
            // are removed. The staff query after it includes DeviantStaffNumber so those related
            // rows are loaded with the staff.
            await DeleteStaffDependenciesAsync(cancellationToken);

            // delete related database entities
            Entities.Staff.RemoveRange(Entities.Staff.Include(x => x.DeviantStaffNumber));

            // Removed in the same final save as the staff and contracts they refer to.
            Entities.ContractAssignments.RemoveRange(Entities.ContractAssignments);

            // The three Includes load each contract's export definitions, auto booking correction
            // settings and evaluation month range into the context along with the contract being
            // removed.
            Entities.Contracts.RemoveRange(Entities.Contracts
                .Include(contract => contract.ContractExportDefinitions)
                .Include(contract => contract.AutoBookingCorrectionSettings)
                .Include(contract => contract.EvaluationMonthTimeRangeDefinition));

            // Weekday slot rows are marked before the daily and weekly schedules they point at;
            // break definitions, violation settings and period configurations follow, then daily
            // schedules and finally weekly schedules, all written by the single save at the end.
            Entities.WeekdaysWorkSchedules.RemoveRange(Entities.WeekdaysWorkSchedules);

            Entities.FixedBreakDefinition.RemoveRange(Entities.FixedBreakDefinition);
            Entities.FlexibleBreakDefinition.RemoveRange(Entities.FlexibleBreakDefinition);

            Entities.WorkingTimeDependingBreakDefinition.RemoveRange(Entities.WorkingTimeDependingBreakDefinition);

            Entities.WorkingDayBreakDefinition.RemoveRange(Entities.WorkingDayBreakDefinition);

            Entities.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule.RemoveRange(Entities.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule);

            Entities.DailyWorkScheduleWorkingTimePeriodConfigurations.RemoveRange(Entities.DailyWorkScheduleWorkingTimePeriodConfigurations);

            Entities.DailyWorkSchedulesOfWeeklyWorkSchedules.RemoveRange(Entities.DailyWorkSchedulesOfWeeklyWorkSchedules);

            Entities.WeeklyWorkSchedules.RemoveRange(Entities.WeeklyWorkSchedules);

            // The only save for everything marked since DeleteStaffDependenciesAsync returned,
            // including the staff group references it cleared and the staff master data it marked.
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Leave, time balances and corrections, bookings and workflows are deleted and saved by
        /// their helpers in this order; then staff groups drop their Leadership and Substitute and
        /// staff master data is marked for deletion, both left for the caller's save.
        /// </summary>
        private async Task DeleteStaffDependenciesAsync(CancellationToken cancellationToken = default)
        {
            await DeleteStaffLeaveInformationAsync(cancellationToken);
            await DeleteTimeBalancesAndTimeAccountCorrectionsAsync(cancellationToken);
            await DeleteTimeBookingsAsync(cancellationToken);
            await DeleteWorkflowsAsync(cancellationToken);

            // Iterating the DbSet loads every staff group; setting both references to null unlinks
            // the groups from the staff about to be deleted while keeping the groups themselves.
            foreach (StaffGroup staffGroup in Entities.StaffGroup)
            {
                staffGroup.Leadership = null;
                staffGroup.Substitute = null;
            }

            Entities.StaffMasterData.RemoveRange(Entities.StaffMasterData);
        }

        /// <summary>
        /// Supplement time booking workflows are loaded with their TimeBookings before removal so
        /// those related bookings are tracked when the workflows are marked; then all rows of
        /// Workflows are marked, and both are written by one save.
        /// </summary>
        private async Task DeleteWorkflowsAsync(CancellationToken cancellationToken)
        {
            var supplementTimeBookingsWorkflows = await Entities.SupplementTimeBookingsWorkflows.Include(x => x.TimeBookings).ToListAsync(cancellationToken);
            Entities.SupplementTimeBookingsWorkflows.RemoveRange(supplementTimeBookingsWorkflows);

            Entities.Workflows.RemoveRange(Entities.Workflows);

            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Used on its own for a leave import and as the first step of deleting everything; it
        /// saves at once.
        /// </summary>
        private async Task DeleteStaffLeaveInformationAsync(CancellationToken cancellationToken = default)
        {
            Entities.StaffLeaveInformation.RemoveRange(Entities.StaffLeaveInformation);

            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Time balance entries are cleared together with the corrections, so importing time
        /// account data starts from empty balances as well as empty fixed and variable corrections.
        /// </summary>
        private async Task DeleteTimeBalancesAndTimeAccountCorrectionsAsync(CancellationToken cancellationToken = default)
        {
            Entities.TimeBalanceEntries.RemoveRange(Entities.TimeBalanceEntries);

            Entities.VariableTimeAccountCorrections.RemoveRange(Entities.VariableTimeAccountCorrections);

            Entities.FixedTimeAccountCorrections.RemoveRange(Entities.FixedTimeAccountCorrections);

            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Removes every time booking; called for a booking import and during full deletion, where
        /// it runs before the workflows are deleted.
        /// </summary>
        private async Task DeleteTimeBookingsAsync(CancellationToken cancellationToken = default)
        {
            Entities.TimeBooking.RemoveRange(Entities.TimeBooking);

            await Entities.SaveChangesAsync(cancellationToken);
        }
    }
}
