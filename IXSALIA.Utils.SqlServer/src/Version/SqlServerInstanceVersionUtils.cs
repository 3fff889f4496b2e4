/*
 * Turns a SQL Server version string into a release value. A regular expression cuts out the
 * leading number, separator and number, which is parsed as an invariant double. The double is
 * matched against a fixed table of release numbers: the smallest entry at or above it wins, and
 * anything more than one above the newest entry is Newer. The table and its maximum are built
 * once, when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.Utils.SqlServer.Version
{
    public static class SqlServerInstanceVersionUtils
    {
        /// <summary>
        /// Pairs of release number and release in ascending order; newestKnownVersion is its
        /// maximum, here 15.
        /// </summary>
        private static readonly (double, SqlServerInstanceVersionType)[] versionMapping = GenerateVersionMappingArray();
        private static readonly double newestKnownVersion = versionMapping.Max(tuple => tuple.Item1);

        public static SqlServerInstanceVersionType GetSqlServerVersionTypeFromVersionString(string versionString)
        {
            if(versionString == null)
            {
                throw new ArgumentNullException(nameof(versionString));
            }

            // The dot is unescaped and matches any single character: "10.50.1600.1" yields
            // "10.50", while "10,50" also matches and then fails to parse. Empty digit runs are
            // allowed, so ".5" matches too.
            Match regExMatch = Regex.Match(versionString, @"^[0-9]*.[0-9]*");
            if(!regExMatch.Success)
            {
                throw new ArgumentException("could not get SQL server version type from version string \"" + versionString + "\"");
            }

            // Invariant culture keeps the dot as decimal separator whatever the machine locale;
            // any other separator in the matched text makes TryParse fail and throws
            // ArgumentException.
            if (!double.TryParse(regExMatch.Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double versionAsDouble))
            {
                throw new ArgumentException("could not convert SQL Server version number \"" + regExMatch.Value + "\" to double (version string: " + versionString + ")");
            }

            return GetSqlServerVersionType(versionAsDouble);
        }

        /// <summary>
        /// Examples: 10.5 gives v2008R2; 10.1 gives vAzure, the nearest entry at or above being
        /// 10.25; 5 gives v6_0, so Older is never returned here; 15.5 has no entry at or above and
        /// gives the newest, v2019; 17 exceeds 15 + 1 and gives Newer.
        /// </summary>
        private static SqlServerInstanceVersionType GetSqlServerVersionType(double version)
        {
            if (version > newestKnownVersion + 1.0)
            {
                return SqlServerInstanceVersionType.Newer;
            }
            // Candidates are sorted ascending so First picks the nearest release at or above the
            // version.
            List<(double, SqlServerInstanceVersionType)> possibleTypes = versionMapping.Where(tuple => tuple.Item1 >= version).OrderBy(tuple => tuple.Item1).ToList();
            if (possibleTypes.Empty())
            {
                // Only versions above the newest entry but not beyond newest + 1, such as 15.5 or
                // 16.0, reach this branch.
                return versionMapping.First(tuple => tuple.Item1 == newestKnownVersion).Item2;
            }
            return possibleTypes.First().Item2;
        }

        private static (double, SqlServerInstanceVersionType)[] GenerateVersionMappingArray()
        {
            return new(double, SqlServerInstanceVersionType)[]
                {
                    (6, SqlServerInstanceVersionType.v6_0),
                    (6.5, SqlServerInstanceVersionType.v6_5),
                    (7, SqlServerInstanceVersionType.v7_0),
                    (8, SqlServerInstanceVersionType.v2000),
                    (9, SqlServerInstanceVersionType.v2005),
                    (10, SqlServerInstanceVersionType.v2008),
                    (10.25, SqlServerInstanceVersionType.vAzure),
                    (10.5, SqlServerInstanceVersionType.v2008R2),
                    (11, SqlServerInstanceVersionType.v2012),
                    (12, SqlServerInstanceVersionType.v2014),
                    (13, SqlServerInstanceVersionType.v2016),
                    (14, SqlServerInstanceVersionType.v2017),
                    (15, SqlServerInstanceVersionType.v2019)
                };
        }
    }
}
