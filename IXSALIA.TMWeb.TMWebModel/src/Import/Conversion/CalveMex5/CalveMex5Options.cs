/*
 * Reads the conversion options from TM_Data.xml in the temp folder when an instance is built, and
 * exposes them as read-only flags and dates. The constructor first parses the attributes of the
 * WeeklyWorkSchedule Options elements. It then overwrites the selected import date with the start
 * of the settings' start month. Parse errors are logged rather than thrown, so a missing or
 * malformed file leaves the flags false and the dates at their property defaults. DeleteImportFile
 * removes the file; instances already built keep their values.
 */
using System;
using System.IO;
using IXSALIA.Library.Utils.Logging;
using Itenso.TimePeriod;
using System.Xml;
using System.Xml.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public class CalveMex5Options
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CalveMex5Options>();
        public const string ExportDataXmlFileName = "TM_Data.xml";

        /// <summary>
        /// Used only to decide the count flag after parsing; its default of 00:00 means no value
        /// was given.
        /// </summary>
        private string SpecificBookedBreaksForBreaksRequiredAfterWorkFrom { get; set; } = "00:00";

        public CalveMex5Options(ExportFileConversionSettingsDto conversionSettings)
        {
            // The file is read first, so the line below always replaces any importSelectDate from
            // the file with the start of conversionSettings.StartMonth.
            ReadImportOptionFile();
            WeeklyWorkScheduleImportSelectedDate = new Date(conversionSettings.StartMonth.Start);
        }

        public bool IsRoundFirstClockInLastClockOutIfFlexiTime { get; private set; }
        public bool IsRoundClockInClockOutAlwaysIfFlexiTime { get; private set; }
        public bool IsRoundEveryBookingWithoutBreaksFlexibleTime { get; private set; }
        public bool IsTreatHolidayAsPaidLeave { get; private set; }
        public bool IsCountSpecificBookedBreaksForBreaksRequiredAfterWork { get; private set; }
        public bool IsSubtractBreaksRequiredAfterWorkAtLastPairOfDay { get; private set; }
        public bool IsSubtractFullIntervalForTimeDependentBreak { get; private set; }
        public bool IsSubtractBreaksAutomatically { get; private set; }
        public bool IsSubtractAtLeastMinimumBreaks { get; private set; }
        /// <summary>
        /// Set only from the file's importDate attribute, whereas the selected date below is
        /// overwritten in the constructor.
        /// </summary>
        public Date WeeklyWorkScheduleImportDate { get; private set; }
        public Date WeeklyWorkScheduleImportSelectedDate { get; private set; }
        public bool IsRoundInwardsToFlexiTime { get; private set; }
        public bool IsRoundLastClockOutAfterEndOfFlexiTime { get; private set; }
        public bool IsRoundBetweenFlexiTimeAndCoreTime { get; private set; }
        public bool IsRoundBetweenCoreTimeAndFlexiTime { get; private set; }
        public bool IsRoundFirstClockInLastClockOutIfFixedTime { get; private set; }
        public bool IsRoundClockInClockOutAlwaysWithoutSmallBreaksIfFlexiTime { get; private set; }
        public bool IsRoundClockInClockOutAlwaysWithoutSmallBreaksIfFixedTime { get; private set; }
        public bool IsRoundClockInClockOutAlwaysIfFixedTime { get; private set; }

        public Date MinValueDate
        {
            get { return new Date(1899, 12, 30); }
        }

        /// <summary>
        /// The outer catch covers a missing or malformed file. The inner catch covers a missing
        /// WeeklyWorkSchedule element, whose lookup returns null, and any bad attribute value. An
        /// error there stops at that attribute, keeps the options set so far and skips the
        /// adjustment after the loop.
        /// </summary>
        private void ReadImportOptionFile()
        {
            try
            {
                var root = XElement.Load(Path.GetTempPath() + ExportDataXmlFileName);
                try
                {
                    // Walks the attributes of every Options child in document order, so an
                    // attribute repeated on several Options elements ends with its last value;
                    // names are matched case-sensitively.
                    foreach (var optionElement in root.Element("WeeklyWorkSchedule").Elements("Options").Attributes())
                    {
                        switch (optionElement.Name.ToString())
                        {
                            case "importDate":
                                // XmlConvert reads XML Schema date text; Unspecified keeps the
                                // date as written, with no time-zone conversion.
                                WeeklyWorkScheduleImportDate = new Date(XmlConvert.ToDateTime(optionElement.Value,
                                    XmlDateTimeSerializationMode.Unspecified));
                                break;
                            case "importSelectDate":
                                WeeklyWorkScheduleImportSelectedDate = new Date(XmlConvert.ToDateTime(optionElement.Value,
                                    XmlDateTimeSerializationMode.Unspecified));
                                break;
                            case "roundEveryBookingWithoutBreaksFlexibleTime":
                                // XmlConvert.ToBoolean accepts true, false, 1 and 0; any other
                                // text throws and ends parsing through the inner catch.
                                IsRoundEveryBookingWithoutBreaksFlexibleTime = XmlConvert.ToBoolean(optionElement.Value);
                                break;

                            case "treatHolidayAsPaidLeave":
                                IsTreatHolidayAsPaidLeave = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "countSpecificBookedBreaksForBreaksRequiredAfterWork":
                                IsCountSpecificBookedBreaksForBreaksRequiredAfterWork = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "specificBookedBreaksForBreaksRequiredAfterWorkFrom":
                                // Kept as raw text and compared only with '00:00' below, so '0:00'
                                // or '00:00:00' count as a given value.
                                SpecificBookedBreaksForBreaksRequiredAfterWorkFrom =optionElement.Value;
                                break;
                            case "subtractBreaksRequiredAfterWorkAtLastPairOfDay":
                                IsSubtractBreaksRequiredAfterWorkAtLastPairOfDay =
                                    XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "subtractBreaksAutomatically":
                                IsSubtractBreaksAutomatically = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "subtractFullIntervalForTimeDependentBreak":
                                IsSubtractFullIntervalForTimeDependentBreak = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "subtractAtLeastMinimumBreaks":
                                IsSubtractAtLeastMinimumBreaks = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundFirstClockInLastClockOutIfFlexiTime":
                                IsRoundFirstClockInLastClockOutIfFlexiTime =
                                    XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundFirstClockInLastClockOutIfFixedTime":
                                IsRoundFirstClockInLastClockOutIfFixedTime =
                                    XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundClockInClockOutAlwaysWithoutSmallBreaksIfFlexiTime":
                                IsRoundClockInClockOutAlwaysWithoutSmallBreaksIfFlexiTime =
                                    XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundClockInClockOutAlwaysWithoutSmallBreaksIfFixedTime":
                                IsRoundClockInClockOutAlwaysWithoutSmallBreaksIfFixedTime =
                                    XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundClockInClockOutAlwaysIfFlexiTime":
                                IsRoundClockInClockOutAlwaysIfFlexiTime =
                                    XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundClockInClockOutAlwaysIfFixedTime":
                                IsRoundClockInClockOutAlwaysIfFixedTime =
                                    XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundInwardsToFlexiTime":
                                IsRoundInwardsToFlexiTime = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundLastClockOutAfterEndOfFlexiTime":
                                IsRoundLastClockOutAfterEndOfFlexiTime = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundBetweenFlexiTimeAndCoreTime":
                                IsRoundBetweenFlexiTimeAndCoreTime = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            case "roundBetweenCoreTimeAndFlexiTime":
                                IsRoundBetweenCoreTimeAndFlexiTime = XmlConvert.ToBoolean(optionElement.Value);
                                break;
                            // An unknown attribute name is logged and ignored, so the remaining
                            // options are still read.
                            default:
                                logger.Warn(
                                    $"unknown weekly work schedule options element name {optionElement}");
                                break;
                        }
                    }

                    // The count flag stays true only when a start value other than 00:00 was
                    // given: count true with from 06:00 stays true, while count true with no from
                    // attribute becomes false.
                    IsCountSpecificBookedBreaksForBreaksRequiredAfterWork = IsCountSpecificBookedBreaksForBreaksRequiredAfterWork
                            && !SpecificBookedBreaksForBreaksRequiredAfterWorkFrom.Equals("00:00");
                }
                catch (Exception e)
                {
                    logger.Error("xml format error in weeklyWorkSchedule element", e);
                }
            }
            catch (Exception e)
            {
                logger.Error("xml format error", e);
            }
        }

        /// <summary>
        /// Deletes the file only; options already built keep their values. A new instance created
        /// afterwards logs the missing file and uses defaults, apart from the selected date, which
        /// comes from the settings.
        /// </summary>
        public static void DeleteImportFile()
        {
            File.Delete(Path.GetTempPath() + ExportDataXmlFileName);
        }
    }
}
