using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using IXSALIA.Library.Utils.Logging;
using Itenso.TimePeriod;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    /// <summary>
    /// Objectified model for streaming an employee-time-account and the Credited hours from CalveMex 5.
    /// </summary>
    public class CalveMex5TimeAccount
    {
        /// <summary>
        /// The file name of the exported <see cref="CalveMex5TimeAccount"/> file.
        /// </summary>
        public const string XmlFileName = "Tm5.ZE_";

        /// <summary>
        /// Warnings and info messages from this class are written under the logger category of
        /// CalveMex5Leave.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CalveMex5Leave>();
        private static List<CalveMex5TimeAccount>? importTimeAccounts;

        /// <summary>
        /// Gets or sets the staff number.
        /// </summary>
        /// <value>
        /// The staff number.
        /// </value>
        public long StaffNumber { get; set; }

        /// <summary>
        /// Gets or sets the working day.
        /// </summary>
        /// <value>
        /// The working day.
        /// </value>
        public Date WorkingDay { get; set; }

        /// <summary>
        /// Gets or sets the credited hours for working day.
        /// </summary>
        /// <value>
        /// The credited hours.
        /// </value>
        public double CreditedHours { get; set; }

        [SuppressMessage("ReSharper", "AccessToModifiedClosure")]
        public static IEnumerable<CalveMex5TimeAccount> ReadFromFile(Date Startdate)
        {
            // The parsed rows are cached in a static list for the whole process, so later calls
            // ignore their Startdate and return the first result. Only DeleteTimeAccountFile
            // clears the cache.
            if (importTimeAccounts == null)
            {
                // The file name takes two pieces of the German date string of Startdate. For
                // 05.03.2023 this gives "Tm5.ZE_03_23.xml", with month and two-digit year.
                var fileName = XmlFileName + Startdate.GetGermanDateString().Substring(3, 2) + "_" + Startdate.GetGermanDateString().Substring(8, 2) + ".xml";
                // The list is assigned before reading, so a missing or broken file leaves an empty
                // cached list, and it is not read again.
                importTimeAccounts = new List<CalveMex5TimeAccount>();
                using (var dataSet = new DataSet("timeAccount"))
                {
                    try
                    {
                        using (var reader = System.Xml.XmlReader.Create(Path.GetTempPath() + fileName, new System.Xml.XmlReaderSettings()))
                        {
                            dataSet.ReadXml(reader, XmlReadMode.Auto);
                            // Each exported record is expected in a table named "row". pers_nr
                            // holds the staff number and data1 holds the credited hours.
                            foreach (DataRow row in dataSet.Tables["row"].Rows)
                            {
                                // A bad row is logged and skipped, and reading goes on with the
                                // next row.
                                try
                                {
                                    var timeAccount = new CalveMex5TimeAccount()
                                    {
                                        StaffNumber = Convert.ToInt64(row["pers_nr"]),
                                        CreditedHours = ConvertDouble(row["data1"]),
                                        WorkingDay = Startdate,
                                    };

                                    importTimeAccounts.Add(timeAccount);
                                }
                                catch (Exception ex)
                                {
                                    logger.Warn("xml timeAccount format error", ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure to open or parse the file is logged at info level as a
                        // missing file, and the rows added so far are kept.
                        logger.Info($"Xml timeAccount file {fileName} not found.", ex);
                    }
                }
            }
            return importTimeAccounts;
        }

        /// <summary>
        /// The value is parsed with the invariant culture so that "7.5" reads as 7.5 whatever the
        /// server culture is.
        /// </summary>
        private static double ConvertDouble(object timeAccountRow)
        {
            // Culture independent
            return Convert.ToDouble(timeAccountRow, CultureInfo.InvariantCulture);
        }

        public static void DeleteTimeAccountFile()
        {
            importTimeAccounts = null;
            // The pattern matches the five characters after "Tm5.ZE_", such as "03_23", so files
            // for every month are removed.
            foreach (var fname in Directory.EnumerateFiles(Path.GetTempPath(), "Tm5.ZE_?????.xml"))
            {
                File.Delete(fname);
                logger.Info($"File {fname} delete.");
            }
        }
    }
}
