using System.Collections.Generic;
using System.Data;
using System.IO;
using System;
using IXSALIA.Library.Utils.Logging;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public class CalveMex5WeeklyWorkSchedule
    {
        /// <summary>
        /// Messages from this class are written under the logger category of CalveMex5Options.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CalveMex5Options>();
        private static List<CalveMex5WeeklyWorkSchedule>? importWeeklyWorkSchedules;

        /// <summary>
        /// The file name of the exported <see cref="CalveMex5WeeklyWorkSchedule"/> file.
        /// </summary>
        public const string XmlFileName = "ZM_WO.xml";

        /// <summary>
        /// The external number.
        /// </summary>
        public long Number { get; private set; }

        /// <summary>
        /// The external name.
        /// </summary>
        public string Name { get; private set; } = default!;

        /// <summary>
        /// The MondayWorkSchedule.
        /// </summary>
        public long MondayWorkSchedule { get; private set; }

        /// <summary>
        /// The TuesdayWorkSchedule.
        /// </summary>
        public long TuesdayWorkSchedule { get; private set; }

        /// <summary>
        /// The WednesdayWorkSchedule.
        /// </summary>
        public long WednesdayWorkSchedule { get; private set; }

        /// <summary>
        /// The ThursdayWorkSchedule.
        /// </summary>
        public long ThursdayWorkSchedule { get; private set; }

        /// <summary>
        /// The FridayWorkSchedule.
        /// </summary>
        public long FridayWorkSchedule { get; private set; }

        /// <summary>
        /// The SaturdayShortWorkSchedule.
        /// </summary>
        public long SaturdayShortWorkSchedule { get; private set; }

        /// <summary>
        /// The SundayWorkSchedule.
        /// </summary>
        public long SundayWorkSchedule { get; private set; }

        /// <summary>
        /// The WithTransitTime.
        /// </summary>
        public bool WithTransitTime { get; private set; }

        /// <summary>
        /// The WithMaximumPositiveBalance.
        /// </summary>
        public bool WithMaximumPositiveBalance { get; private set; }

        /// <summary>
        /// The WithMaximumNegativeBalance.
        /// </summary>
        public bool WithMaximumNegativeBalance { get; private set; }

        /// <summary>
        /// The seven daily schedule ids are returned in weekday order from Monday to Sunday, with
        /// Saturday taken from the short schedule.
        /// </summary>
        public IEnumerable<long> GetAllDailyWorkScheduleIds()
        {
            return new List<long>()
            {
                MondayWorkSchedule,
                TuesdayWorkSchedule,
                WednesdayWorkSchedule,
                ThursdayWorkSchedule,
                FridayWorkSchedule,
                SaturdayShortWorkSchedule,
                SundayWorkSchedule
            };
        }

        /// <summary>
        /// TM5 store the values of the weeklyworkschedules in an xml file.
        /// This method read and parse these xml file.
        /// </summary>
        /// <returns>List of the weeklyworkschedules read so far. If a row has an invalid format, the rows read before are returned.</returns>
        public static IEnumerable<CalveMex5WeeklyWorkSchedule> ReadFromFile()
        {
            // The result is cached statically until DeleteScheduleFile resets it, so the file is
            // read at most once per cycle.
            if (importWeeklyWorkSchedules == null)
            {
                var schedules = new List<CalveMex5WeeklyWorkSchedule>();

                using (var dataSet = new DataSet("weeklyWorkSchedule"))
                {
                    // Opening or parsing the file sits outside the try block, so a missing or
                    // malformed file throws to the caller. The cache is not set in that case, so
                    // a later call reads the file again.
                    using (var reader = System.Xml.XmlReader.Create(Path.GetTempPath() + XmlFileName, new System.Xml.XmlReaderSettings()))
                    {
                        dataSet.ReadXml(reader, XmlReadMode.Auto);
                    }
                    // Any bad row ends the loop. Rows added before it stay in the cached list, and
                    // the rest are dropped.
                    try
                    {
                        foreach (DataRow row in dataSet.Tables["row"].Rows)
                        {
                            // max_ueber and max_fehl hold balance limits. Both 0 and 99900 mean no
                            // limit is set.
                            var positive = Convert.ToInt64(row["max_ueber"]);
                            var negative = Convert.ToInt64(row["max_fehl"]);

                            // Row columns map one per weekday, from mo to so, with sakurz used for
                            // Saturday.
                            var newWSet = new CalveMex5WeeklyWorkSchedule
                            {
                                Number = Convert.ToInt64(row["nr"]),
                                Name = row["name"].ToString(),
                                MondayWorkSchedule = Convert.ToInt64(row["mo"]),
                                TuesdayWorkSchedule = Convert.ToInt64(row["di"]),
                                WednesdayWorkSchedule = Convert.ToInt64(row["mi"]),
                                ThursdayWorkSchedule = Convert.ToInt64(row["do"]),
                                FridayWorkSchedule = Convert.ToInt64(row["fr"]),
                                SaturdayShortWorkSchedule = Convert.ToInt64(row["sakurz"]),
                                SundayWorkSchedule = Convert.ToInt64(row["so"]),
                                WithMaximumPositiveBalance = positive != 0 && positive != 99900,
                                WithMaximumNegativeBalance = negative != 0 && negative != 99900,
                                WithTransitTime = Convert.ToInt64(row["wegezeit"]) != 0
                            };

                            schedules.Add(newWSet);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("xml format error", ex);
                    }
                    importWeeklyWorkSchedules = schedules;
                }
            }
            return importWeeklyWorkSchedules;
        }

        public static void DeleteScheduleFile()
        {
            // The file is deleted before the cache is reset, so if the delete throws, the cached
            // schedules remain.
            File.Delete(Path.GetTempPath() + XmlFileName);
            importWeeklyWorkSchedules = null;
            logger.Info("File ZM_WO.xml delete.");
        }
    }
}
