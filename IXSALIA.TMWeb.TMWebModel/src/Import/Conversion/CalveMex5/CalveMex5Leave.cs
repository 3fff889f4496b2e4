/*
 * Loads staff leave figures from the yearly UR_ XML exports in the temp folder into a static list
 * shared by all callers. ReadFromFile reads the file for the given year. For each staff row it
 * adds a record for that year and, when a carried-over amount exists, a record for the previous
 * year. It then reads the next year's file, if present, for entitlements only.
 * DeleteStaffLeaveFile removes the files and clears the list so the next read starts over.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public class CalveMex5Leave
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CalveMex5Leave>();
        public const string XmlFileName = "UR_";
        /// <summary>
        /// The cache is not tied to the year passed in, so a later call with another date returns
        /// the first list until DeleteStaffLeaveFile clears it.
        /// </summary>
        private static List<CalveMex5Leave> importStaffLeaveList;
        public long StaffNumber { get; private set; }
        /// <summary>
        /// Nullable in type, but every record built in ReadFromFile gets a converted value here, so
        /// it is never null in those records.
        /// </summary>
        public double? BasicLeaveEntitlement { get; private set; }
        public double PaidOffLeave { get; private set; }
        public double ExpiredLeave { get; private set; }
        public double TakenOverLeave { get; private set; }
        public bool IsBasicLeaveEntitlementSetByUser { get; private set; }
        public Eq3Year Year { get; private set; }
        public double AdditionalLeaveEntitlement { get; private set; }

        /// <summary>
        /// The file name ends with the last two digits of the year: for 2024 the method reads
        /// UR_24.xml and then UR_25.xml. Of the date, only its year and month are used; the month
        /// drives the expired leave sum.
        /// </summary>
        public static IEnumerable<CalveMex5Leave> ReadFromFile(Date year)
        {
            if (importStaffLeaveList == null)
            {
                var xmlFileName = XmlFileName + year.Year.ToString().Substring(2, 2) + ".xml";
                // Unlike the daily schedules, the list is cached before reading, so an unreadable
                // file still leaves an empty or partial list in place and later calls do not
                // retry.
                importStaffLeaveList = new List<CalveMex5Leave>();
                using (var dataSet = new DataSet("staffLeave"))
                {
                    try
                    {
                        using (var xmlFile = XmlReader.Create(Path.GetTempPath() + xmlFileName,
                            new XmlReaderSettings()))
                        {
                            dataSet.ReadXml(xmlFile, XmlReadMode.Auto);
                            // A failure that is not caught per row, such as a missing file or a
                            // missing 'row' table, ends the current-year read and is logged; the
                            // next-year file is still tried.
                            foreach (DataRow row in dataSet.Tables["row"].Rows)
                            {
                                try
                                {
                                    var staffLeave = new CalveMex5Leave
                                    {
                                        StaffNumber = Convert.ToInt64(row["pers_nr"]),
                                        Year = new Eq3Year(year.Year),
                                        BasicLeaveEntitlement = ConvertDouble(row["anspruch"]),
                                        AdditionalLeaveEntitlement = ConvertDouble(row["data2"]),
                                        ExpiredLeave = GetExpiredLeave(year.Month, row),
                                        IsBasicLeaveEntitlementSetByUser = Convert.ToInt32(row["data1"]) == 2,
                                        TakenOverLeave = 0
                                    };
                                    try
                                    {
                                        staffLeave.PaidOffLeave = ConvertDouble(row["urlaub_ausbezahlt"]);
                                    }
                                    catch (InvalidCastException)
                                    {
                                        staffLeave.PaidOffLeave = 0;
                                        logger.Info("Paid off leave not set in tm5.");
                                    }

                                    // The main record is added before 'rest' is parsed, so if
                                    // 'rest' fails to convert, this record stays and only the
                                    // carried-over record is lost.
                                    importStaffLeaveList.Add(staffLeave);

                                    // A non-zero 'rest' becomes a separate record for the year
                                    // from GetPreviousYear holding only TakenOverLeave; e.g. rest
                                    // 3.5 adds a record with 3.5 taken over and every other amount
                                    // zero.
                                    double takenOverLeave = ConvertDouble(row["rest"]);
                                    if (takenOverLeave != 0)
                                    {
                                        var takenOver = new CalveMex5Leave
                                        {
                                            StaffNumber = staffLeave.StaffNumber,
                                            Year = staffLeave.Year.GetPreviousYear(),
                                            BasicLeaveEntitlement = 0,
                                            AdditionalLeaveEntitlement = 0,
                                            ExpiredLeave = 0,
                                            IsBasicLeaveEntitlementSetByUser = false,
                                            TakenOverLeave = takenOverLeave
                                        };
                                        importStaffLeaveList.Add(takenOver);
                                    }
                                }
                                catch (Exception e)
                                {
                                    logger.Warn("xml staffLeave format error", e);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Info("Xml staffLeave file " + xmlFileName + " not found.", e);
                    }
                }

                // The next-year file is read only if it exists. Its records carry entitlements
                // only; paid off, expired and taken over leave stay zero and the user-set flag is
                // false.
                xmlFileName = XmlFileName + (year.Year + 1).ToString().Substring(2, 2) + ".xml";
                if (File.Exists(Path.GetTempPath() + xmlFileName))
                try
                {
                    using (var dataSet = new DataSet("staffLeave"))
                    {
                        using (var xmlFile = XmlReader.Create(Path.GetTempPath() + xmlFileName,
                            new XmlReaderSettings()))
                        {
                            dataSet.ReadXml(xmlFile, XmlReadMode.Auto);
                        }

                        foreach (DataRow row in dataSet.Tables["row"].Rows)
                        {
                            try
                            {
                                var staffLeave = new CalveMex5Leave
                                {
                                    StaffNumber = Convert.ToInt64(row["pers_nr"]),
                                    Year = new Eq3Year(year.Year).GetNextYear(),
                                    BasicLeaveEntitlement = ConvertDouble(row["anspruch"]),
                                    AdditionalLeaveEntitlement = ConvertDouble(row["data2"]),
                                    IsBasicLeaveEntitlementSetByUser = false
                                };
                                importStaffLeaveList.Add(staffLeave);
                            }
                            catch (Exception e)
                            {
                                logger.Error("xml staffLeave next year format error", e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Xml staffLeave file " + xmlFileName + " could not be read.", e);
                }
            }

            return importStaffLeaveList;
        }

        /// <summary>
        /// Sums the monthly columns from ist1 up to the one before currentMonth: month 4 gives ist1
        /// + ist2 + ist3, and month 1 gives zero because the loop does not run. The default case
        /// throws only if the loop reaches 13.
        /// </summary>
        private static double GetExpiredLeave(int currentMonth, DataRow staffLeaveRow)
        {
            double expiredLeave = 0;
            for (int actualReducedMonth = 1; actualReducedMonth < currentMonth; actualReducedMonth++)
            {
                switch (actualReducedMonth)
                {
                    case 1:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist1"]);
                        break;
                    }
                    case 2:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist2"]);
                        break;
                    }
                    case 3:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist3"]);
                        break;
                    }
                    case 4:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist4"]);
                        break;
                    }
                    case 5:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist5"]);
                        break;
                    }
                    case 6:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist6"]);
                        break;
                    }
                    case 7:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist7"]);
                        break;
                    }
                    case 8:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist8"]);
                        break;
                    }
                    case 9:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist9"]);
                        break;
                    }
                    case 10:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist10"]);
                        break;
                    }
                    case 11:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist11"]);
                        break;
                    }
                    case 12:
                    {
                        expiredLeave += ConvertDouble(staffLeaveRow["ist12"]);
                        break;
                    }
                    default:
                    {
                        throw new ArgumentOutOfRangeException("The month can not be outside of range from 1 to 12 but is: " +actualReducedMonth);
                    }
                }
            }

            return expiredLeave;
        }

        /// <summary>
        /// Uses the invariant culture, so '2.5' means two and a half on any server. DBNull throws
        /// InvalidCastException, which the paid-off-leave step catches.
        /// </summary>
        private static double ConvertDouble(object takenLeaveRow)
        {
            return Convert.ToDouble(takenLeaveRow, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Clears the cache first, so the next ReadFromFile rebuilds it even if deleting a file
        /// throws. Deletes every file in the temp folder that matches the UR_ pattern, such as
        /// UR_24.xml and UR_25.xml, whatever year it holds.
        /// </summary>
        public static void DeleteStaffLeaveFile()
        {
            importStaffLeaveList = null;
            var files = Directory.EnumerateFiles(Path.GetTempPath(), XmlFileName+"??.xml");

            foreach (var file in files)
            {
                File.Delete(file);
                logger.Info("File " + file + " delete.");
            }
        }
    }
}
