/*
 * Loads daily work schedules from the ZM_TAG.xml export in the temp folder and turns each row into
 * an object holding times, break settings, rounding values and derived flags. ReadFromFile
 * converts the rows once, fills the raw fields through ConvertStringToTimeSpan, then computes the
 * derived flags from those fields. It keeps the resulting list in a static field shared by all
 * callers. DeleteScheduleFile removes the file and clears that list, so the next ReadFromFile
 * reads from disk again. AreWorkingHoursDependingBreaksValid is worked out on each read from the
 * three break definitions and break starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public class CalveMex5DailyWorkSchedule
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CalveMex5Options>();
        /// <summary>
        /// Cached result of ReadFromFile; null means it has not been read yet or DeleteScheduleFile
        /// has cleared it.
        /// </summary>
        private static List<CalveMex5DailyWorkSchedule> importDailyWorkSchedules;
        public const string XmlFileName = "ZM_TAG.xml";
        /// <summary>
        /// Of these three values, only ThirdBreak is compared in this class: a break whose
        /// definition equals 3 takes part in the ordering check of
        /// AreWorkingHoursDependingBreaksValid.
        /// </summary>
        public const int FirstBreak = 1;
        public const int SecondBreak = 2;
        public const int ThirdBreak = 3;
        /// <summary>
        /// Values of TimePeriodArt that the flag computations in ReadFromFile test; any other value
        /// fails both tests, and HasCoreTimePeriod then falls back to comparing the core time with
        /// AllocatedTime.
        /// </summary>
        public const int FixedTimePeriod = 1;
        public const int FlexiTimePeriod = 2;
        public long Number { get; private set; }
        public string Name { get; private set; }
        public TimeSpan AllocatedTime { get; private set; }
        public int TimePeriodArt { get; private set; }
        /// <summary>
        /// Raw break type codes from p1_typ to p3_typ; AreWorkingHoursDependingBreaksValid first
        /// checks each with Enum.IsDefined against BreakDefinitionType before comparing it.
        /// </summary>
        public int BreakDefinition1 { get; private set; }
        public int BreakDefinition2 { get; private set; }
        public int BreakDefinition3 { get; private set; }
        /// <summary>
        /// Break starts and ends are times of day parsed from hhmm text; the break durations
        /// further down are plain TimeSpans parsed from the same format.
        /// </summary>
        public Time BreakStart1 { get; private set; }
        public Time BreakStart2 { get; private set; }
        public Time BreakStart3 { get; private set; }
        public Time BreakEnd1 { get; private set; }
        public Time BreakEnd2 { get; private set; }
        public Time BreakEnd3 { get; private set; }
        public Time CoreTimePeriodStart { get; private set; }
        public Time CoreTimePeriodEnd { get; private set; }
        public Time FlexitimePeriodStart { get; private set; }
        public Time FlexitimePeriodEnd { get; private set; }
        public Time BookingTimePeriodStart { get; private set; }
        public Time BookingTimePeriodEnd { get; private set; }
        public TimeSpan BreakDuration1 { get; private set; }
        public TimeSpan BreakDuration2 { get; private set; }
        public TimeSpan BreakDuration3 { get; private set; }
        public bool IsWorkingDay { get; private set; }
        /// <summary>
        /// Raw integers of the rndg_* columns; ReadFromFile reads the type codes (Art) to derive
        /// the flexi, violation and round-up-or-down flags.
        /// </summary>
        public int RoundingGoAt { get; private set; }
        public int RoundingGoTo { get; private set; }
        public int RoundingGoArt { get; private set; }
        public int RoundingGoValue { get; private set; }
        public int RoundingComeAt { get; private set; }
        public int RoundingComeTo { get; private set; }
        public int RoundingComeArt { get; private set; }
        public int RoundingComeValue { get; private set; }
        public bool HasBookingTimePeriod { get; private set; }
        public bool HasFlexiTimePeriod { get; private set; }
        public bool HasCoreTimePeriod { get; private set; }
        public bool HasFlexiTimePeriodViolation { get; private set; }
        public bool HasCoreTimePeriodViolation { get; private set; }
        public bool BookOutAutomaticAtTimeIsSet { get; private set; }
        public bool RoundArtRoundUpOrDownIsSet { get; private set; }
        public bool RoundingOvertimeValueIsSet { get; private set; }
        public bool MaxDailyTotalIsSet { get; private set; }
        public bool ModelWithoutAllocatedTime { get; private set; }

        /// <summary>
        /// Checks that the breaks whose definition equals ThirdBreak have strictly increasing start
        /// values in the order 1, 2, 3; breaks with any other definition are skipped and do not
        /// reset the previous value. Example: break 1 of another type, break 2 typed 3 at 04:00 and
        /// break 3 typed 3 at 09:00 give true, while break 3 at 04:00 gives false because equal
        /// starts fail. The previous value starts at zero, so a typed-3 second or third break at
        /// 00:00 fails when no earlier typed-3 break exists.
        /// </summary>
        public bool AreWorkingHoursDependingBreaksValid
        {
            get
            {
                var previousBreakDuration = TimeSpan.Zero;
                if (Enum.IsDefined(typeof(BreakDefinitionType), BreakDefinition1) && BreakDefinition1 == ThirdBreak)
                {
                    previousBreakDuration = BreakStart1.Duration;
                }

                if (Enum.IsDefined(typeof(BreakDefinitionType), BreakDefinition2) && BreakDefinition2 == ThirdBreak)
                {
                    if (BreakStart2.Duration <= previousBreakDuration)
                    {
                        return false;
                    }

                    previousBreakDuration = BreakStart2.Duration;
                }

                if (Enum.IsDefined(typeof(BreakDefinitionType), BreakDefinition3) && BreakDefinition3 == ThirdBreak)
                {
                    if (BreakStart3.Duration <= previousBreakDuration)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Returns the cached list when there is one; otherwise builds one schedule per row of the
        /// 'row' table and caches the list. A row that throws while converting, for example because
        /// a value is shorter than four characters or a column is missing, is logged and left out,
        /// so the result can hold fewer schedules than the file has rows. Changes to the file go
        /// unseen until DeleteScheduleFile clears the cache.
        /// </summary>
        public static IEnumerable<CalveMex5DailyWorkSchedule> ReadFromFile()
        {
            if (importDailyWorkSchedules == null)
            {
                // The cache is assigned only after reading, so if the file or the "row" table is
                // missing the exception escapes and a later call reads the file again.
                var schedules = new List<CalveMex5DailyWorkSchedule>();

                using (var dataSet = new DataSet("dailyWorkSchedule"))
                {
                    // ReadXml with XmlReadMode.Auto infers the schema, so every column arrives as
                    // text and the Convert calls below do the parsing; the reader can be closed
                    // first because the DataSet holds the data.
                    using (var xmlFile = XmlReader.Create(Path.GetTempPath() + XmlFileName, new XmlReaderSettings()))
                    {
                        dataSet.ReadXml(xmlFile, XmlReadMode.Auto);
                    }

                    foreach (DataRow row in dataSet.Tables["row"].Rows)
                    {
                        // Every field is read inside the try. Flags compare raw text: cdata1
                        // counts as set only when it is neither empty nor exactly 0000. ndata1 is
                        // converted to an int, and then any non-zero value becomes true.
                        try
                        {
                            //workTime is hard to read
                            //the format is hhmm for breaks and core time

                            var dailyWorkSchedule = new CalveMex5DailyWorkSchedule
                            {
                                Number = Convert.ToInt64(row["nr"]),
                                Name = row["name"].ToString(),
                                TimePeriodArt = Convert.ToInt32(row["zeitart"]),
                                BreakDefinition1 = Convert.ToInt32(row["p1_typ"]),
                                BreakDefinition2 = Convert.ToInt32(row["p2_typ"]),
                                BreakDefinition3 = Convert.ToInt32(row["p3_typ"]),
                                BreakStart1 = new Time(ConvertStringToTimeSpan(row["p1_von"].ToString())),
                                BreakStart2 = new Time(ConvertStringToTimeSpan(row["p2_von"].ToString())),
                                BreakStart3 = new Time(ConvertStringToTimeSpan(row["p3_von"].ToString())),
                                BreakEnd1 = new Time(ConvertStringToTimeSpan(row["p1_bis"].ToString())),
                                BreakEnd2 = new Time(ConvertStringToTimeSpan(row["p2_bis"].ToString())),
                                BreakEnd3 = new Time(ConvertStringToTimeSpan(row["p3_bis"].ToString())),
                                CoreTimePeriodStart = new Time(ConvertStringToTimeSpan(row["ke_von_1"].ToString())),
                                CoreTimePeriodEnd = new Time(ConvertStringToTimeSpan(row["ke_bis_1"].ToString())),
                                FlexitimePeriodStart = new Time(ConvertStringToTimeSpan(row["gl_von_1"].ToString())),
                                FlexitimePeriodEnd = new Time(ConvertStringToTimeSpan(row["gl_bis_1"].ToString())),
                                BookingTimePeriodStart = new Time(ConvertStringToTimeSpan(row["bu_von_1"].ToString())),
                                BookingTimePeriodEnd = new Time(ConvertStringToTimeSpan(row["bu_bis_1"].ToString())),
                                BreakDuration1 = ConvertStringToTimeSpan(row["p1_len"].ToString()),
                                BreakDuration2 = ConvertStringToTimeSpan(row["p2_len"].ToString()),
                                BreakDuration3 = ConvertStringToTimeSpan(row["p3_len"].ToString()),

                                RoundingGoAt = Convert.ToInt32(row["rndg_g_ab"]),
                                RoundingGoTo = Convert.ToInt32(row["rndg_g_bis"]),
                                RoundingGoArt = Convert.ToInt32(row["rndg_g_typ"]),
                                RoundingGoValue = Convert.ToInt32(row["rndg_g_val"]),
                                RoundingComeAt = Convert.ToInt32(row["rndg_k_ab"]),
                                RoundingComeTo = Convert.ToInt32(row["rndg_k_bis"]),
                                RoundingComeArt = Convert.ToInt32(row["rndg_k_typ"]),
                                RoundingComeValue = Convert.ToInt32(row["rndg_k_val"]),
                                BookOutAutomaticAtTimeIsSet = !row["geht_fehl1"].ToString().Equals("0000"),
                                RoundingOvertimeValueIsSet = !row["rndg_k_val"].ToString().Equals("0000"),
                                MaxDailyTotalIsSet = !row["cdata1"].ToString().Equals("0000") && !string.IsNullOrEmpty(row["cdata1"].ToString()),
                                ModelWithoutAllocatedTime = Convert.ToBoolean(Convert.ToInt32(row["ndata1"]))
                            };

                            // AllocatedTime must be set before the flags below because
                            // HasCoreTimePeriod compares against it. IsWorkingDay checks the raw
                            // text, so only exactly 0000 marks a day off; 0030 gives a working day
                            // with 30 minutes allocated.
                            string workingTime = row["sollzeit"].ToString();
                            dailyWorkSchedule.AllocatedTime = ConvertStringToTimeSpan(workingTime);
                            dailyWorkSchedule.IsWorkingDay = !workingTime.Equals("0000");

                            // Both ends must be set: a start or end for which IsFullDayOrZero
                            // holds, such as 0000, means no booking window, so 0000 to 1800 yields
                            // false.
                            dailyWorkSchedule.HasBookingTimePeriod =
                                !dailyWorkSchedule.BookingTimePeriodStart.IsFullDayOrZero &&
                                !dailyWorkSchedule.BookingTimePeriodEnd.IsFullDayOrZero;

                            // True for a flexi model whose booking window differs at either end
                            // from its flexi window, e.g. booking 06:00-20:00 against flexi
                            // 07:00-19:00; matching windows give false. A fixed model counts only
                            // when RoundingGoArt is 4 or 5.
                            dailyWorkSchedule.HasFlexiTimePeriod =
                                (dailyWorkSchedule.TimePeriodArt == FlexiTimePeriod &&
                                (dailyWorkSchedule.BookingTimePeriodStart != dailyWorkSchedule.FlexitimePeriodStart ||
                                dailyWorkSchedule.BookingTimePeriodEnd != dailyWorkSchedule.FlexitimePeriodEnd))
                                || (dailyWorkSchedule.TimePeriodArt == FixedTimePeriod &&
                                (dailyWorkSchedule.RoundingGoArt == 4 || dailyWorkSchedule.RoundingGoArt == 5));

                            // Equal core start and end means no core time for any model type. For
                            // a type other than 1 or 2, a core time of 09:00-12:00 (3 hours) with
                            // 8 hours allocated counts, while one of 8 hours or more does not.
                            var coreTimePeriodDuration = dailyWorkSchedule.CoreTimePeriodEnd - dailyWorkSchedule.CoreTimePeriodStart;
                            dailyWorkSchedule.HasCoreTimePeriod = coreTimePeriodDuration != TimeSpan.Zero &&
                                (dailyWorkSchedule.TimePeriodArt == FlexiTimePeriod ||
                                 dailyWorkSchedule.TimePeriodArt == FixedTimePeriod ||
                                 coreTimePeriodDuration < dailyWorkSchedule.AllocatedTime);

                            // Each violation flag needs its model type, its rounding type code,
                            // and a positive rounding value and start; a zero in either the value
                            // or the start leaves it false.
                            dailyWorkSchedule.HasFlexiTimePeriodViolation =
                                (dailyWorkSchedule.TimePeriodArt == FixedTimePeriod &&
                                dailyWorkSchedule.RoundingGoArt == 5 &&
                                dailyWorkSchedule.RoundingGoValue > 0 &&
                                dailyWorkSchedule.RoundingGoAt > 0);

                            dailyWorkSchedule.HasCoreTimePeriodViolation =
                                (dailyWorkSchedule.TimePeriodArt == FlexiTimePeriod &&
                                dailyWorkSchedule.RoundingComeArt == 2 &&
                                dailyWorkSchedule.RoundingComeValue > 0 &&
                                dailyWorkSchedule.RoundingComeAt > 0);

                            dailyWorkSchedule.RoundArtRoundUpOrDownIsSet =
                                (dailyWorkSchedule.RoundingComeArt == 2 ||
                                 dailyWorkSchedule.RoundingComeArt == 3 ||
                                 dailyWorkSchedule.RoundingGoArt == 2 ||
                                 dailyWorkSchedule.RoundingGoArt == 3);

                            // A schedule is added only after every field and flag has been
                            // computed, so a failure never leaves a half-built schedule in the
                            // list.
                            schedules.Add(dailyWorkSchedule);
                        }
                        catch (Exception e)
                        {
                            logger.Error("xml format error", e);
                        }
                    }
                    importDailyWorkSchedules = schedules;
                }
            }

            return importDailyWorkSchedules;
        }

        /// <summary>
        /// The file is deleted before the cache is cleared, so if the delete throws, later reads
        /// still return the old list. After a successful call, ReadFromFile throws when no new file
        /// has been written, because it opens the file again.
        /// </summary>
        public static void DeleteScheduleFile()
        {
            File.Delete(Path.GetTempPath() + XmlFileName);
            importDailyWorkSchedules = null;
        }

        /// <summary>
        /// Reads the first two characters as hours and the next two as minutes, e.g. '0745' gives
        /// 7:45; anything after the fourth character is ignored. Fewer than four characters or
        /// non-digits throw, which ReadFromFile turns into a skipped row. TimeSpan normalises large
        /// parts, so '0090' gives 1:30 and '2400' gives one day.
        /// </summary>
        private static TimeSpan ConvertStringToTimeSpan(string timeString)
        {
            int hour = Convert.ToInt32(timeString.Substring(0, 2));
            int minutes = Convert.ToInt32(timeString.Substring(2, 2));
            var timeSpan = new TimeSpan(hour, minutes, 0);
            return timeSpan;
        }
    }
}
