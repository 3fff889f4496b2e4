/*
 * Exposes the running assembly's version as the API version, with helpers to compare, format and
 * parse versions. The version is read once, when the class is first used, and every method works
 * from that cached value.
 */
using System;
using System.Reflection;

namespace IXSALIA.Plus7.Model
{
    public static class ApiInformation
    {
        public static readonly Version Version = GetVersion();

        public static bool IsCompatible(Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            return Version.Equals(version);
        }

        public static string ConvertApiVersionToString()
        {
            return Version.ToString();
        }

        public static string ConvertApiVersionToString(Version apiVersion)
        {
            return apiVersion.ToString();
        }

        public static Version ConvertApiVersionStringToVersionObject(string versionAsString)
        {
            if (versionAsString == null)
            {
                throw new ArgumentNullException(nameof(versionAsString));
            }

            return Version.Parse(versionAsString);
        }

        private static Version GetVersion()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            return assembly.GetName().Version;
        }
    }
}
